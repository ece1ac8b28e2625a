// Stand-in for the rich-text document control's API: a plain document model of sections, headers,
// footers, hyperlinks and text boxes, with no layout and no file formats.
using System.Collections.Generic;
using DevExpress.XtraRichEdit.API.Native;

namespace DevExpress.XtraRichEdit {
    public interface IRichEditDocumentServer {
        Document Document { get; }
    }
    public class RichEditDocumentServer : IRichEditDocumentServer {
        public Document Document { get; } = new();
    }
}
namespace DevExpress.XtraRichEdit.API.Native {
    public enum HeaderFooterType { Primary, First, Odd, Even }
    public class Hyperlink {
        public string NavigateUri { get; set; }
    }
    public class HyperlinkCollection : List<Hyperlink> { }
    public class TextBox {
        public SubDocument Document { get; } = new();
    }
    public class ShapeFormat {
        public TextBox TextBox { get; set; }
    }
    public class Shape {
        public ShapeFormat ShapeFormat { get; set; }
    }
    public class SubDocument {
        public HyperlinkCollection Hyperlinks { get; } = new();
        public List<Shape> Shapes { get; } = new();
        /// <summary>
        /// Both do nothing here. In the rich-edit API they suspend and resume document updates.
        /// </summary>
        public void BeginUpdate() { }
        public void EndUpdate() { }
    }
    public class Document : SubDocument {
        public List<Section> Sections { get; } = new();
    }
    public class Section {
        readonly Dictionary<HeaderFooterType, SubDocument> headers = new();
        readonly Dictionary<HeaderFooterType, SubDocument> footers = new();
        public bool HasHeader(HeaderFooterType type) => headers.ContainsKey(type);
        public bool HasFooter(HeaderFooterType type) => footers.ContainsKey(type);
        public SubDocument BeginUpdateHeader(HeaderFooterType type) => BeginUpdate(headers, type);
        public SubDocument BeginUpdateFooter(HeaderFooterType type) => BeginUpdate(footers, type);
        /// <summary>
        /// Both do nothing here. In the rich-edit API they finish editing the header or footer.
        /// </summary>
        public void EndUpdateHeader(SubDocument header) { }
        public void EndUpdateFooter(SubDocument footer) { }
        static SubDocument BeginUpdate(Dictionary<HeaderFooterType, SubDocument> parts, HeaderFooterType type) {
            if(!parts.TryGetValue(type, out SubDocument part)) {
                part = new SubDocument();
                parts.Add(type, part);
            }
            return part;
        }
    }
}

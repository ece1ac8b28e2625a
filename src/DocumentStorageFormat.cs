/*
 * Declares the two document storage formats and a member-level model setting that selects one of
 * them, with its visibility in the model editor decided by a calculator type.
 */
using System.ComponentModel;
using DevExpress.ExpressApp.Model;

namespace DevExpress.ExpressApp.Office {
    public enum DocumentStorageFormat { Rtf, Html }
    public interface IModelRichTextFormatSettings : IModelNode {
        [Category("RichEdit Settings"),
        Description("Specifies the document format that is stored in the database and used by the Rich Text Property Editor."),
        ModelBrowsable(typeof(RichTextPropertyEditorStorageFormatCalculator))]
        DocumentStorageFormat DocumentStorageFormat { get; set; }
    }
}

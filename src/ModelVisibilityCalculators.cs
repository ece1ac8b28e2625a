using DevExpress.ExpressApp.Model;

namespace DevExpress.ExpressApp.Office {
    /// <summary>
    /// Shows DocumentStorageFormat only on a string member edited by the rich-text property editor;
    /// a byte[] member always holds its document as bytes.
    /// </summary>
    public class RichTextPropertyEditorStorageFormatCalculator : IModelIsVisible {
        public bool IsVisible(IModelNode node, string propertyName) {
            var member = node as IModelMember;
            return (member != null) && (member.Type == typeof(string)) && (member.PropertyEditorType?.Name == "RichTextPropertyEditor");
        }
    }
    /// <summary>
    /// Shows EnableFormulaBar only on a property editor node whose editor is the spreadsheet property editor.
    /// </summary>
    public class SpreadsheetModelVisibilityCalculator : IModelIsVisible {
        public bool IsVisible(IModelNode node, string propertyName) {
            var propertyEditor = node as IModelPropertyEditor;
            return (propertyEditor != null) && (propertyEditor.PropertyEditorType?.Name == "SpreadsheetPropertyEditor");
        }
    }
}

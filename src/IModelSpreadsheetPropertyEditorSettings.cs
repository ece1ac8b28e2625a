/*
 * Adds a formula bar switch to property editor model nodes, on by default, with its visibility
 * decided by a calculator type.
 */
using System.ComponentModel;
using DevExpress.ExpressApp.Model;

namespace DevExpress.ExpressApp.Office {
    public interface IModelSpreadsheetPropertyEditorSettings : IModelNode {
        [DefaultValue(true), Category("Spreadsheet Settings"), Description(""),
        ModelBrowsable(typeof(SpreadsheetModelVisibilityCalculator))]
        bool EnableFormulaBar { get; set; }
    }
}

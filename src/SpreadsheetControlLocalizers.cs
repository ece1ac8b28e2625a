/*
 * Three localizers cover spreadsheet UI strings, function names and cell error names, and all
 * three follow the same pattern. The base class's CreateResourceManagerCore call creates the logic
 * object that Setup and Reset need. Setup applies the model and registers the instance as the
 * active localizer for its own string ID type. Each class lazily caches resource manager
 * parameters that differ only in tag, resource base name, key prefix and source assembly type.
 * Here Setup and Reset are public, so callers can reach them without going through the interface.
 */
using System;
using System.ComponentModel;
using System.Resources;
using DevExpress.ExpressApp.Localization;
using DevExpress.ExpressApp.Model;
using DevExpress.Utils.Localization;
using DevExpress.XtraSpreadsheet.Localization;

namespace DevExpress.ExpressApp.Office {
    [DisplayName("Spreadsheet Control Cell Error Names")]
    public class SpreadsheetControlCellErrorNameLocalizer : XtraSpreadsheetCellErrorNameResLocalizer, IXafResourceLocalizer, IXafResourceManagerParametersProvider {
        /// <summary>
        /// Null until CreateResourceManagerCore has run; Setup and Reset require it.
        /// </summary>
        ControlResourcesLocalizerLogic logic;
        IXafResourceManagerParameters xafResourceManagerParameters;
        protected override ResourceManager CreateResourceManagerCore() {
            logic = new ControlResourcesLocalizerLogic(this);
            return logic.Manager;
        }
        public void Setup(IModelApplication applicationNode) {
            logic.Setup(applicationNode);
            // Static slot per string ID type; this assignment replaces any cell error name
            // localizer set earlier.
            XtraResXLocalizer<XtraSpreadsheetCellErrorNameStringId>.Active = this;
        }
        public void Reset() {
            logic.Reset();
        }
        IXafResourceManagerParameters IXafResourceManagerParametersProvider.XafResourceManagerParameters {
            get {
                // Created on first read and reused afterwards.
                if(xafResourceManagerParameters == null) {
                    var tag = "DevExpress.SpreadsheetCellErrorName";
                    string resourceItemPrefix = "XtraSpreadsheetCellErrorNameStringId.";
                    var tags = new string[] { "Controls", tag };
                    // Prefix test ignores case; keys without the cell error prefix are dropped.
                    Predicate<string> resourceItemFilter = (p => p.StartsWith(resourceItemPrefix, StringComparison.InvariantCultureIgnoreCase));
                    xafResourceManagerParameters = new XafResourceManagerParameters(tags, "DevExpress.XtraSpreadsheet.LocalizationCellErrorNamesRes", resourceItemPrefix, typeof(XtraSpreadsheetCellErrorNameResLocalizer).Assembly, resourceItemFilter);
                }
                return xafResourceManagerParameters;
            }
        }
    }
    [DisplayName("Spreadsheet Control Function Names")]
    public class SpreadsheetControlFunctionNameLocalizer : XtraSpreadsheetFunctionNameResLocalizer, IXafResourceLocalizer, IXafResourceManagerParametersProvider {
        /// <summary>
        /// Same ordering rule: assigned only when the base class creates the resource manager.
        /// </summary>
        ControlResourcesLocalizerLogic logic;
        IXafResourceManagerParameters xafResourceManagerParameters;
        protected override ResourceManager CreateResourceManagerCore() {
            logic = new ControlResourcesLocalizerLogic(this);
            return logic.Manager;
        }
        public void Setup(IModelApplication applicationNode) {
            logic.Setup(applicationNode);
            // The last instance set up becomes the one that serves function names.
            XtraResXLocalizer<XtraSpreadsheetFunctionNameStringId>.Active = this;
        }
        public void Reset() {
            logic.Reset();
        }
        IXafResourceManagerParameters IXafResourceManagerParametersProvider.XafResourceManagerParameters {
            get {
                // Cached after the first read, like the other localizers.
                if(xafResourceManagerParameters == null) {
                    var tag = "DevExpress.XtraSpreadsheetFunctionName";
                    string resourceItemPrefix = "XtraSpreadsheetFunctionNameStringId.";
                    var tags = new string[] { "Controls", tag };
                    // Only keys beginning with "XtraSpreadsheetFunctionNameStringId." in any case
                    // pass.
                    Predicate<string> resourceItemFilter = (p => p.StartsWith(resourceItemPrefix, StringComparison.InvariantCultureIgnoreCase));
                    xafResourceManagerParameters = new XafResourceManagerParameters(tags, "DevExpress.XtraSpreadsheet.LocalizationFunctionNamesRes", resourceItemPrefix, typeof(XtraSpreadsheetFunctionNameResLocalizer).Assembly, resourceItemFilter);
                }
                return xafResourceManagerParameters;
            }
        }
    }
    [DisplayName("Spreadsheet Control")]
    public class SpreadsheetControlLocalizer : XtraSpreadsheetResLocalizer, IXafResourceLocalizer, IXafResourceManagerParametersProvider {
        /// <summary>
        /// Holds the model-backed resource manager; must exist before Setup or Reset.
        /// </summary>
        ControlResourcesLocalizerLogic logic;
        IXafResourceManagerParameters xafResourceManagerParameters;
        protected override ResourceManager CreateResourceManagerCore() {
            logic = new ControlResourcesLocalizerLogic(this);
            return logic.Manager;
        }
        public void Setup(IModelApplication applicationNode) {
            logic.Setup(applicationNode);
            // Registers this instance globally for general spreadsheet strings, replacing any
            // earlier one.
            XtraResXLocalizer<XtraSpreadsheetStringId>.Active = this;
        }
        public void Reset() {
            logic.Reset();
        }
        IXafResourceManagerParameters IXafResourceManagerParametersProvider.XafResourceManagerParameters {
            get {
                // Lazily built; the tag and prefix separate these keys from the function and error
                // name sets.
                if(xafResourceManagerParameters == null) {
                    var tag = "DevExpress.XtraSpreadsheet";
                    string resourceItemPrefix = "XtraSpreadsheetStringId.";
                    var tags = new string[] { "Controls", tag };
                    // Filtering by the "XtraSpreadsheetStringId." prefix keeps function and error
                    // name keys out of this set.
                    Predicate<string> resourceItemFilter = (p => p.StartsWith(resourceItemPrefix, StringComparison.InvariantCultureIgnoreCase));
                    xafResourceManagerParameters = new XafResourceManagerParameters(tags, "DevExpress.XtraSpreadsheet.LocalizationRes", resourceItemPrefix, typeof(XtraSpreadsheetResLocalizer).Assembly, resourceItemFilter);
                }
                return xafResourceManagerParameters;
            }
        }
    }
}

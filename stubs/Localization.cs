// Stand-in for the host's localization of control texts through the application model, and for the
// controls' own localizers: each control reads its texts from the Active localizer of its id type.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Resources;
using DevExpress.ExpressApp.Model;
using DevExpress.Utils.Localization;

namespace DevExpress.ExpressApp.Localization {
    public interface IXafResourceLocalizer {
        void Setup(IModelApplication applicationNode);
        void Reset();
    }
    public interface IXafResourceManagerParameters {
        // The path of the localizer's group in the application model.
        string[] Tags { get; }
        string ResourceName { get; }
        string ResourceItemPrefix { get; }
        Assembly Assembly { get; }
        Predicate<string> ResourceItemFilter { get; }
    }
    public interface IXafResourceManagerParametersProvider {
        IXafResourceManagerParameters XafResourceManagerParameters { get; }
    }
    public record XafResourceManagerParameters(string[] Tags, string ResourceName, string ResourceItemPrefix, Assembly Assembly, Predicate<string> ResourceItemFilter) : IXafResourceManagerParameters;
    // Serves a localizer's resource texts, overridden by the translated texts in its model group.
    public class ControlResourcesLocalizerLogic {
        readonly IXafResourceManagerParameters parameters;
        readonly Dictionary<string, string> translations = new();
        public ControlResourcesLocalizerLogic(IXafResourceManagerParametersProvider provider) {
            parameters = provider.XafResourceManagerParameters;
            Manager = new TranslatedResourceManager(parameters.ResourceName, parameters.Assembly, translations);
        }
        public ResourceManager Manager { get; }
        public void Setup(IModelApplication applicationNode) {
            translations.Clear();
            if(applicationNode.Localization.TryGetValue(string.Join("/", parameters.Tags), out IDictionary<string, string> items)) {
                foreach(KeyValuePair<string, string> item in items) {
                    string key = parameters.ResourceItemPrefix + item.Key;
                    if(parameters.ResourceItemFilter(key)) {
                        translations[key] = item.Value;
                    }
                }
            }
        }
        public void Reset() => translations.Clear();
        class TranslatedResourceManager(string baseName, Assembly assembly, Dictionary<string, string> translations) : ResourceManager(baseName, assembly) {
            public override string GetString(string name, CultureInfo culture) => translations.TryGetValue(name, out string text) ? text : base.GetString(name, culture);
        }
    }
}
namespace DevExpress.Utils.Localization {
    public abstract class XtraResXLocalizer<T> where T : struct, Enum {
        readonly ResourceManager manager;
        protected XtraResXLocalizer() {
            manager = CreateResourceManagerCore();
        }
        public static XtraResXLocalizer<T> Active { get; set; }
        protected abstract ResourceManager CreateResourceManagerCore();
        public string GetLocalizedString(T id) => manager.GetString(typeof(T).Name + "." + id);
    }
}
namespace DevExpress.XtraRichEdit.Localization {
    /// <summary>
    /// Each id enum here has only two members. The controls' real enums list many more texts.
    /// </summary>
    public enum XtraRichEditStringId { Bold, Italic }
    public enum RichEditExtensionsStringId { InsertHyperlink, MailMerge }
    public abstract class XtraRichEditResLocalizer : XtraResXLocalizer<XtraRichEditStringId> { }
    public abstract class RichEditExtensionsResLocalizer : XtraResXLocalizer<RichEditExtensionsStringId> { }
}
namespace DevExpress.XtraSpreadsheet.Localization {
    public enum XtraSpreadsheetStringId { FormulaBar, InsertSheet }
    public enum XtraSpreadsheetFunctionNameStringId { Sum, Average }
    public enum XtraSpreadsheetCellErrorNameStringId { DivisionByZero, NotAvailable }
    public abstract class XtraSpreadsheetResLocalizer : XtraResXLocalizer<XtraSpreadsheetStringId> { }
    public abstract class XtraSpreadsheetFunctionNameResLocalizer : XtraResXLocalizer<XtraSpreadsheetFunctionNameStringId> { }
    public abstract class XtraSpreadsheetCellErrorNameResLocalizer : XtraResXLocalizer<XtraSpreadsheetCellErrorNameStringId> { }
}
namespace DevExpress.Office.Localization {
    public enum OfficeStringId { Save, Print }
    public abstract class OfficeResLocalizer : XtraResXLocalizer<OfficeStringId> { }
}

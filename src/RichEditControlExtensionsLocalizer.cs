/*
 * Localizes the rich edit extension strings through the application model. The base class calls
 * CreateResourceManagerCore, which creates the logic object, and Setup and Reset both rely on that
 * object. Setup applies the model and then makes this instance the active localizer for the
 * extension string IDs. The parameters property builds its description once and caches it: tags,
 * resource base name, key prefix, source assembly and a prefix filter.
 */
using System;
using System.ComponentModel;
using System.Resources;
using DevExpress.ExpressApp.Localization;
using DevExpress.ExpressApp.Model;
using DevExpress.Utils.Localization;
using DevExpress.XtraRichEdit.Localization;

namespace DevExpress.ExpressApp.Office {
    [DisplayName("XtraRichEdit Control Extensions")]
    public class RichEditControlExtensionsLocalizer : RichEditExtensionsResLocalizer, IXafResourceLocalizer, IXafResourceManagerParametersProvider {
        /// <summary>
        /// Stays null until CreateResourceManagerCore runs; both interface methods dereference it.
        /// </summary>
        ControlResourcesLocalizerLogic logic;
        IXafResourceManagerParameters xafResourceManagerParameters;
        protected override ResourceManager CreateResourceManagerCore() {
            logic = new ControlResourcesLocalizerLogic(this);
            return logic.Manager;
        }
        void IXafResourceLocalizer.Setup(IModelApplication applicationNode) {
            logic.Setup(applicationNode);
            // Active is static per string ID type, so whichever localizer was set up last serves
            // those strings.
            XtraResXLocalizer<RichEditExtensionsStringId>.Active = this;
        }
        void IXafResourceLocalizer.Reset() {
            logic.Reset();
        }
        IXafResourceManagerParameters IXafResourceManagerParametersProvider.XafResourceManagerParameters {
            get {
                // Built on first access; later reads return the same instance.
                if(xafResourceManagerParameters == null) {
                    var tag = "DevExpress.XtraRichEdit Extensions";
                    string resourceItemPrefix = "RichEditExtensionsStringId.";
                    var tags = new string[] { "Controls", tag };
                    // Keys are kept when they start with the prefix in any letter case, for
                    // example "richeditextensionsstringid.X"; all other keys are filtered out.
                    Predicate<string> resourceItemFilter = (p => p.StartsWith(resourceItemPrefix, StringComparison.InvariantCultureIgnoreCase));
                    xafResourceManagerParameters = new XafResourceManagerParameters(tags, "DevExpress.XtraRichEdit.LocalizationRes", resourceItemPrefix, typeof(RichEditExtensionsResLocalizer).Assembly, resourceItemFilter);
                }
                return xafResourceManagerParameters;
            }
        }
    }
}

/*
 * Localizes the Office controls' texts from the application model. CreateResourceManagerCore gives
 * the base localizer the resource manager of a ControlResourcesLocalizerLogic, whose own texts are
 * overridden by the translations in the model group "Controls/DevExpress.Office". Setup loads
 * those translations and makes this instance the Active localizer for OfficeStringId. Reset drops
 * the translations, so the resource texts show again.
 */
using System;
using System.ComponentModel;
using System.Resources;
using DevExpress.ExpressApp.Localization;
using DevExpress.ExpressApp.Model;
using DevExpress.Office.Localization;
using DevExpress.Utils.Localization;

namespace DevExpress.ExpressApp.Office {
    [DisplayName("Office Controls")]
    public class OfficeControlsLocalizer : OfficeResLocalizer, IXafResourceLocalizer, IXafResourceManagerParametersProvider {
        ControlResourcesLocalizerLogic logic;
        IXafResourceManagerParameters xafResourceManagerParameters;
        protected override ResourceManager CreateResourceManagerCore() {
            // The logic's constructor reads XafResourceManagerParameters during this call, so the
            // parameters must be buildable on first read rather than set up beforehand.
            logic = new ControlResourcesLocalizerLogic(this);
            return logic.Manager;
        }
        public void Setup(IModelApplication applicationNode) {
            logic.Setup(applicationNode);
            XtraResXLocalizer<OfficeStringId>.Active = this;
        }
        public void Reset() {
            logic.Reset();
        }
        IXafResourceManagerParameters IXafResourceManagerParametersProvider.XafResourceManagerParameters {
            get {
                // The parameters are built once and cached, so the logic and any later reader
                // share one object.
                if(xafResourceManagerParameters == null) {
                    var tag = "DevExpress.Office";
                    string resourceItemPrefix = "OfficeStringId.";
                    var tags = new string[] { "Controls", tag };
                    // Setup prepends the prefix to each model item name, so "Save" becomes
                    // "OfficeStringId.Save". The filter then accepts it, ignoring case.
                    Predicate<string> resourceItemFilter = (p => p.StartsWith(resourceItemPrefix, StringComparison.InvariantCultureIgnoreCase));
                    xafResourceManagerParameters = new XafResourceManagerParameters(tags, "DevExpress.Office.LocalizationRes", resourceItemPrefix, typeof(OfficeResLocalizer).Assembly, resourceItemFilter);
                }
                return xafResourceManagerParameters;
            }
        }
    }
}

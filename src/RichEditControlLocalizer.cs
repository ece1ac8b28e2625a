/*
 * Localizes the rich-text control's texts, keyed by XtraRichEditStringId, from the model group
 * "Controls/DevExpress.XtraRichEdit". CreateResourceManagerCore hands the base localizer the
 * resource manager of a ControlResourcesLocalizerLogic, whose texts are overridden by that group's
 * translations. Setup loads the translations and makes this instance the Active localizer that the
 * control reads. Reset clears them.
 */
using System;
using System.ComponentModel;
using System.Resources;
using DevExpress.ExpressApp.Localization;
using DevExpress.ExpressApp.Model;
using DevExpress.Utils.Localization;
using DevExpress.XtraRichEdit.Localization;

namespace DevExpress.ExpressApp.Office {
    [DisplayName("XtraRichEdit Control")]
    public class RichEditControlLocalizer : XtraRichEditResLocalizer, IXafResourceLocalizer, IXafResourceManagerParametersProvider {
        ControlResourcesLocalizerLogic logic;
        IXafResourceManagerParameters xafResourceManagerParameters;
        protected override ResourceManager CreateResourceManagerCore() {
            logic = new ControlResourcesLocalizerLogic(this);
            return logic.Manager;
        }
        public void Setup(IModelApplication applicationNode) {
            // Setup reads only this localizer's own group. A rich-text id placed under another
            // group, such as Italic under the extensions group, stays untranslated here.
            logic.Setup(applicationNode);
            // Whichever localizer of this id type runs Setup last becomes the one the control
            // reads. For example, a model item Bold with the text Fett becomes the key
            // XtraRichEditStringId.Bold, and GetLocalizedString(Bold) then gives Fett.
            XtraResXLocalizer<XtraRichEditStringId>.Active = this;
        }
        public void Reset() {
            logic.Reset();
        }
        IXafResourceManagerParameters IXafResourceManagerParametersProvider.XafResourceManagerParameters {
            get {
                // The parameters are built lazily because the logic's constructor reads them from
                // inside CreateResourceManagerCore.
                if(xafResourceManagerParameters == null) {
                    var tag = "DevExpress.XtraRichEdit";
                    string resourceItemPrefix = "XtraRichEditStringId.";
                    var tags = new string[] { "Controls", tag };
                    // Shares its resource file with the extensions localizer; the prefix tells their keys apart.
                    Predicate<string> resourceItemFilter = (p => p.StartsWith(resourceItemPrefix, StringComparison.InvariantCultureIgnoreCase));
                    xafResourceManagerParameters = new XafResourceManagerParameters(tags, "DevExpress.XtraRichEdit.LocalizationRes", resourceItemPrefix, typeof(XtraRichEditResLocalizer).Assembly, resourceItemFilter);
                }
                return xafResourceManagerParameters;
            }
        }
    }
}

/*
 * Registers the office module with the application framework. It extends model nodes with rich
 * text format, spreadsheet editor and report visibility settings. It also adjusts property editor
 * registrations and supplies localizers, controllers and model interface types.
 * RichTextMailMergeDataType drives both CustomizeTypesInfo and GetDeclaredExportedTypes, so it has
 * to be set before the framework calls them. Setup subscribes to LoggedOn, and each logon then
 * installs a report visibility indicator built over the application model current at that moment.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.ExpressApp.Core;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Design;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Localization;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Model.Core;
using DevExpress.ExpressApp.Updating;
using DevExpress.ExpressApp.Utils;
using DevExpress.Persistent.Base;
using DevExpress.Utils;

namespace DevExpress.ExpressApp.Office {
    [ToolboxTabName("DX.26.1: XAF Modules")]
    [Description("Contains base classes and services that are used by the OfficeWindowsFormsModule and OfficeAspNetModule.")]
    [ToolboxItem(true)]
    [DesignerCategory("Component")]
    public sealed class OfficeModule : ModuleBase {
        /// <summary>
        /// Null means no mail merge data type is configured, so nothing is exported or decorated.
        /// </summary>
        Type mailMergeDataType;
        [
        Description("Specifies the mail merge template data type."),
        TypeConverter(typeof(BusinessClassTypeConverter<IRichTextMailMergeData>))
        ]
        public Type RichTextMailMergeDataType {
            get {
                return mailMergeDataType;
            }
            set {
                // Null is accepted as "none". Any other type is checked by Guard against
                // IRichTextMailMergeData before it is stored.
                if(value != null) {
                    Guard.TypeArgumentIs(typeof(IRichTextMailMergeData), value, "value");
                }
                mailMergeDataType = value;
            }
        }
        /// <summary>
        /// Returns the first OfficeModule in list order, and null when the list is null or holds
        /// none.
        /// </summary>
        public static OfficeModule FindOfficeModule(ModuleList modules) {
            OfficeModule officeModule = null;
            if(modules != null) {
                foreach(ModuleBase module in modules) {
                    if(module is OfficeModule) {
                        officeModule = (OfficeModule)module;
                        break;
                    }
                }
            }
            return officeModule;
        }
        public override void ExtendModelInterfaces(ModelInterfaceExtenders extenders) {
            base.ExtendModelInterfaces(extenders);
            // Rich text format settings go on every model member, spreadsheet settings on property
            // editors, and report visibility on classes.
            extenders.Add<IModelMember, IModelRichTextFormatSettings>();
            extenders.Add<IModelPropertyEditor, IModelSpreadsheetPropertyEditorSettings>();
            extenders.Add<IModelClass, IModelClassReportsVisibility>();
        }
        public override void Setup(XafApplication application) {
            base.Setup(application);
            // The handler stays subscribed for the application's lifetime, so it runs on each
            // logon, not just the first.
            application.LoggedOn += Application_LoggedOn;
        }
        public override void CustomizeTypesInfo(ITypesInfo typesInfo) {
            base.CustomizeTypesInfo(typesInfo);
            if(RichTextMailMergeDataType != null) {
                var typeInfo = typesInfo.FindTypeInfo(RichTextMailMergeDataType);
                // A type that already declares a NavigationItemAttribute keeps its own group; only
                // an undecorated type is placed under "Reports".
                if((typeInfo != null) && (!typeInfo.IsAttributeDefined<NavigationItemAttribute>(true))) {
                    typeInfo.AddAttribute(new NavigationItemAttribute("Reports"));
                }
            }
        }
        void Application_LoggedOn(object sender, LogonEventArgs e) {
            // Replaces the process-wide indicator instance; the last logon's model determines
            // report visibility from then on.
            VisibleInReportsIndicator.SetInstance(new VisibleInReportsModelIndicator(Application.Model));
        }
        protected override void RegisterEditorDescriptors(EditorDescriptorsFactory editorDescriptorsFactory) {
            // The alias is registered before the search below, and the search removes only the
            // first descriptor it finds.
            editorDescriptorsFactory.RegisterPropertyEditorAlias("RichTextPropertyEditor", typeof(byte[]), false);
            // Picks the first property editor descriptor whose registration is an editor-type
            // registration under the RichTextPropertyEditor alias; null if there is none.
            var defaultRichTextDescriptor = editorDescriptorsFactory.List
                .OfType<PropertyEditorDescriptor>()
                .Where(d => CheckDescriptor(d))
                .FirstOrDefault();
            if(defaultRichTextDescriptor != null) {
                editorDescriptorsFactory.List.Remove(defaultRichTextDescriptor);
            }
            // The PDF viewer alias is registered for both raw byte arrays and file data objects.
            editorDescriptorsFactory.RegisterPropertyEditorAlias("PdfViewerPropertyEditor", typeof(byte[]), false);
            editorDescriptorsFactory.RegisterPropertyEditorAlias("PdfViewerPropertyEditor", typeof(IFileData), false);
        }
        /// <summary>
        /// Returns a new list on each call, holding all six rich edit, office and spreadsheet
        /// localizer types.
        /// </summary>
        public override ICollection<Type> GetXafResourceLocalizerTypes() {
            var types = new List<Type>();
            types.Add(typeof(RichEditControlLocalizer));
            types.Add(typeof(RichEditControlExtensionsLocalizer));
            types.Add(typeof(OfficeControlsLocalizer));
            types.Add(typeof(SpreadsheetControlLocalizer));
            types.Add(typeof(SpreadsheetControlFunctionNameLocalizer));
            types.Add(typeof(SpreadsheetControlCellErrorNameLocalizer));
            return types;
        }
        protected override IEnumerable<Type> GetDeclaredControllerTypes() {
            return new Type[] { typeof(DisableFullTextSearchController), typeof(RichTextShowInDocumentControllerBase) };
        }
        protected override IEnumerable<Type> GetRegularTypes() {
            return new Type[] { typeof(IModelRichTextFormatSettings), typeof(IModelSpreadsheetPropertyEditorSettings) };
        }
        public override IEnumerable<ModuleUpdater> GetModuleUpdaters(IObjectSpace objectSpace, Version versionFromDB) {
            // No updaters for any stored version, so this module makes no database changes.
            return ModuleUpdater.EmptyModuleUpdaters;
        }
        bool CheckDescriptor(PropertyEditorDescriptor descriptor) {
            // Descriptors registered any other way give a null cast and never match.
            var registration = descriptor.RegistrationParams as EditorTypeRegistration;
            return (registration != null) && registration.Alias == "RichTextPropertyEditor";
        }
        protected override IEnumerable<Type> GetDeclaredExportedTypes() {
            // Exported only when configured; otherwise the module exports no business types.
            if(RichTextMailMergeDataType != null) {
                return new[] { RichTextMailMergeDataType };
            }
            return Type.EmptyTypes;
        }
    }
}

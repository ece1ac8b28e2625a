// Stand-in for the host application framework: the application that sets modules up and logs on,
// the module base class with its hooks, an in-memory object space, the editor registrations and
// the host's small helpers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Localization;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Model.Core;
using DevExpress.ExpressApp.Updating;

namespace DevExpress.ExpressApp {
    public class ModuleList : List<ModuleBase> { }
    public class LogonEventArgs : EventArgs { }
    public interface IObjectSpace {
        IEnumerable GetObjects(Type objectType);
    }
    public class InMemoryObjectSpace : IObjectSpace {
        public List<object> Objects { get; } = new();
        public IEnumerable GetObjects(Type objectType) => Objects.Where(objectType.IsInstanceOfType).ToList();
    }
    public abstract class ModuleBase {
        public XafApplication Application { get; private set; }
        public virtual void Setup(XafApplication application) => Application = application;
        public virtual void ExtendModelInterfaces(ModelInterfaceExtenders extenders) { }
        public virtual void CustomizeTypesInfo(ITypesInfo typesInfo) { }
        public virtual ICollection<Type> GetXafResourceLocalizerTypes() => Type.EmptyTypes;
        public virtual IEnumerable<ModuleUpdater> GetModuleUpdaters(IObjectSpace objectSpace, Version versionFromDB) => ModuleUpdater.EmptyModuleUpdaters;
        protected internal virtual void RegisterEditorDescriptors(EditorDescriptorsFactory editorDescriptorsFactory) { }
        protected internal virtual IEnumerable<Type> GetDeclaredControllerTypes() => Type.EmptyTypes;
        protected internal virtual IEnumerable<Type> GetRegularTypes() => Type.EmptyTypes;
        protected internal virtual IEnumerable<Type> GetDeclaredExportedTypes() => Type.EmptyTypes;
    }
    public class XafApplication {
        public ModuleList Modules { get; } = new();
        public IModelApplication Model { get; set; }
        public ITypesInfo TypesInfo { get; } = new TypesInfo();
        public ModelInterfaceExtenders ModelExtenders { get; } = new();
        public EditorDescriptorsFactory EditorDescriptorsFactory { get; } = new();
        public List<Type> ControllerTypes { get; } = new();
        public List<IXafResourceLocalizer> Localizers { get; } = new();
        public event EventHandler<LogonEventArgs> LoggedOn;
        /// <summary>
        /// Runs every hook of one module before moving to the next module. XAF's module manager
        /// instead runs each stage across all modules before starting the next stage.
        /// </summary>
        public void Setup() {
            foreach(ModuleBase module in Modules) {
                module.Setup(this);
                foreach(Type type in module.GetDeclaredExportedTypes()) {
                    TypesInfo.RegisterEntity(type);
                }
                foreach(Type type in module.GetRegularTypes()) {
                    TypesInfo.FindTypeInfo(type);
                }
                module.CustomizeTypesInfo(TypesInfo);
                module.ExtendModelInterfaces(ModelExtenders);
                module.RegisterEditorDescriptors(EditorDescriptorsFactory);
                ControllerTypes.AddRange(module.GetDeclaredControllerTypes());
                foreach(Type type in module.GetXafResourceLocalizerTypes()) {
                    // Localizers are created and set up with the model as part of Setup itself, so
                    // the model must be assigned before Setup is called.
                    var localizer = (IXafResourceLocalizer)Activator.CreateInstance(type);
                    localizer.Setup(Model);
                    Localizers.Add(localizer);
                }
            }
        }
        public void Logon() => LoggedOn?.Invoke(this, new LogonEventArgs());
        public Frame CreateFrame() {
            var controllers = ControllerTypes.Where(t => !t.IsAbstract).Select(t => (Controller)Activator.CreateInstance(t));
            // Every frame here gets a FilterController, whatever modules are set up. In XAF it is
            // a system-module controller and comes with that module.
            return new Frame(this, controllers.Append(new FilterController()));
        }
    }
}
namespace DevExpress.ExpressApp.Updating {
    public class ModuleUpdater {
        public static readonly ModuleUpdater[] EmptyModuleUpdaters = new ModuleUpdater[0];
    }
}
namespace DevExpress.ExpressApp.Design {
    public class BusinessClassTypeConverter<T> : TypeConverter { }
}
namespace DevExpress.Utils {
    public class ToolboxTabNameAttribute(string tabName) : Attribute { }
}
namespace DevExpress.ExpressApp.Utils {
    public static class Guard {
        public static void TypeArgumentIs(Type expectedType, Type type, string argumentName) {
            if(!expectedType.IsAssignableFrom(type)) {
                throw new ArgumentException(type + " does not implement " + expectedType, argumentName);
            }
        }
    }
}
namespace DevExpress.Persistent.Base {
    public interface IFileData { }
    public class NavigationItemAttribute(string groupName) : Attribute {
        public string GroupName => groupName;
    }
    public abstract class VisibleInReportsIndicator {
        public static VisibleInReportsIndicator Instance { get; private set; }
        public static void SetInstance(VisibleInReportsIndicator instance) => Instance = instance;
        public abstract bool IsVisible(Type type);
    }
    public class VisibleInReportsModelIndicator(IModelApplication model) : VisibleInReportsIndicator {
        public override bool IsVisible(Type type) {
            var node = model.BOModel.FirstOrDefault(c => c.Type == type) as IModelClassReportsVisibility;
            return node != null && node.IsVisibleInReports;
        }
    }
}
namespace DevExpress.ExpressApp.Editors {
    public record EditorTypeRegistration(string Alias, Type ElementType, bool IsDefaultAlias);
    public class PropertyEditorDescriptor(object registrationParams) {
        public object RegistrationParams => registrationParams;
    }
    public class EditorDescriptorsFactory {
        public List<PropertyEditorDescriptor> List { get; } = new();
        public void RegisterPropertyEditorAlias(string alias, Type elementType, bool isDefaultAlias) {
            List.Add(new PropertyEditorDescriptor(new EditorTypeRegistration(alias, elementType, isDefaultAlias)));
        }
    }
}

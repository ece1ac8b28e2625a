// Stand-in for the host's application model. The host generates model nodes from these interfaces;
// here each node that the module reads is one plain record.
using System;
using System.Collections.Generic;

namespace DevExpress.ExpressApp.Model {
    public interface IModelNode { }
    public interface IModelApplication : IModelNode {
        IList<IModelClass> BOModel { get; }
        // Translated texts: the group path (its tags joined by "/") to the texts by item name.
        IDictionary<string, IDictionary<string, string>> Localization { get; }
    }
    public interface IModelClass : IModelNode {
        Type Type { get; }
    }
    public interface IModelMember : IModelNode {
        Type Type { get; }
        Type PropertyEditorType { get; }
    }
    public interface IModelPropertyEditor : IModelNode {
        Type PropertyEditorType { get; }
    }
    public interface IModelClassReportsVisibility : IModelNode {
        bool IsVisibleInReports { get; }
    }
    public interface IModelIsVisible {
        bool IsVisible(IModelNode node, string propertyName);
    }
    public class ModelBrowsableAttribute(Type visibilityCalculatorType) : Attribute {
        public Type VisibilityCalculatorType => visibilityCalculatorType;
    }
    public class ModelApplication : IModelApplication {
        public IList<IModelClass> BOModel { get; } = new List<IModelClass>();
        public IDictionary<string, IDictionary<string, string>> Localization { get; } = new Dictionary<string, IDictionary<string, string>>();
    }
    public record ModelClass(Type Type, bool IsVisibleInReports = false) : IModelClass, IModelClassReportsVisibility;
    public record ModelMember(Type Type, Type PropertyEditorType) : IModelMember;
    public record ModelPropertyEditor(Type PropertyEditorType) : IModelPropertyEditor;
}
namespace DevExpress.ExpressApp.Model.Core {
    public class ModelInterfaceExtenders {
        public List<(Type Node, Type Extension)> Extenders { get; } = new List<(Type, Type)>();
        public void Add<TNode, TExtension>() => Extenders.Add((typeof(TNode), typeof(TExtension)));
    }
}

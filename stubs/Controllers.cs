// Stand-in for the host's views, frames, controllers and actions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DevExpress.ExpressApp.DC;

namespace DevExpress.ExpressApp {
    public abstract class View {
        public IObjectSpace ObjectSpace { get; set; }
        public IList SelectedObjects { get; set; } = new List<object>();
    }
    public class ObjectView : View {
        public ITypeInfo ObjectTypeInfo { get; set; }
    }
    public class ListView : ObjectView { }
    public class Frame {
        public Frame(XafApplication application, IEnumerable<Controller> controllers) {
            Application = application;
            Controllers = controllers.ToList();
            Controllers.ForEach(c => c.Frame = this);
        }
        public XafApplication Application { get; }
        public List<Controller> Controllers { get; }
        public View View { get; private set; }
        public T GetController<T>() where T : Controller => Controllers.OfType<T>().FirstOrDefault();
        /// <summary>
        /// Activates the controllers that fit the new view but never deactivates those of the
        /// previous view. XAF deactivates a frame's view controllers when the view changes.
        /// </summary>
        public void SetView(View view) {
            View = view;
            foreach(Controller controller in Controllers.Where(c => c.Fits(view))) {
                controller.OnActivated();
            }
        }
    }
    public abstract class Controller {
        public Frame Frame { get; internal set; }
        public XafApplication Application => Frame.Application;
        internal virtual bool Fits(View view) => true;
        protected internal virtual void OnActivated() { }
    }
    public abstract class ViewController<TView> : Controller where TView : View {
        public TView View => (TView)Frame.View;
        public IObjectSpace ObjectSpace => View.ObjectSpace;
        internal override bool Fits(View view) => view is TView;
    }
    // Named reasons; true while none of them is false.
    public class BoolList {
        readonly Dictionary<string, bool> reasons = new();
        public bool this[string reason] {
            get => !reasons.TryGetValue(reason, out bool value) || value;
            set => reasons[reason] = value;
        }
        public static implicit operator bool(BoolList list) => list.reasons.Values.All(v => v);
    }
    public class ActionBase {
        public BoolList Active { get; } = new();
    }
    public record ChoiceActionItem(string Caption, object Data);
    public record SingleChoiceActionExecuteEventArgs(ChoiceActionItem SelectedChoiceActionItem);
    public class SingleChoiceAction : ActionBase {
        public List<ChoiceActionItem> Items { get; } = new();
        public event EventHandler<SingleChoiceActionExecuteEventArgs> Execute;
        public void DoExecute(ChoiceActionItem item) => Execute?.Invoke(this, new SingleChoiceActionExecuteEventArgs(item));
    }
    public class FilterController : ViewController<ListView> {
        public ActionBase FullTextFilterAction { get; } = new();
    }
}

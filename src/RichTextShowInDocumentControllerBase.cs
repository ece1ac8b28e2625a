/*
 * Offers the view's selected objects to mail-merge templates. Each activation rebuilds the
 * ShowInDocument choices from the objects of the module's mail-merge data type whose DataType
 * equals the view's object type. The action is hidden when none match. Executing wraps the
 * selected objects in a RichTextProxyCollection and passes it, with the chosen template, to
 * ShowInDocument, which each platform subclass implements.
 */
using System;

namespace DevExpress.ExpressApp.Office {
    /// <summary>
    /// The base of the platform controllers that show the selected objects in a mail-merge document.
    /// Its ShowInDocument action lists the templates whose DataType is the view's object type.
    /// </summary>
    public abstract class RichTextShowInDocumentControllerBase : ViewController<ObjectView> {
        protected RichTextShowInDocumentControllerBase() {
            ShowInDocumentAction = new SingleChoiceAction();
            ShowInDocumentAction.Execute += ShowInDocumentAction_Execute;
        }
        public SingleChoiceAction ShowInDocumentAction { get; }
        protected override void OnActivated() {
            base.OnActivated();
            // One controller instance serves every view set on its frame, so old choices must go
            // first. Otherwise templates of the previous view's type would stay listed.
            ShowInDocumentAction.Items.Clear();
            // There is no mail-merge type when the module is missing or has none set. The list
            // then stays empty and the action inactive.
            Type mailMergeDataType = OfficeModule.FindOfficeModule(Application.Modules)?.RichTextMailMergeDataType;
            if(mailMergeDataType != null) {
                foreach(IRichTextMailMergeData template in ObjectSpace.GetObjects(mailMergeDataType)) {
                    // The match is exact type equality, so a template for a base class is not
                    // offered on a view of a derived class.
                    if(template.DataType == View.ObjectTypeInfo.Type) {
                        ShowInDocumentAction.Items.Add(new ChoiceActionItem(template.Name, template));
                    }
                }
            }
            // The action is active only while this reason is true, that is, only when at least one
            // template matched.
            ShowInDocumentAction.Active["HasTemplates"] = ShowInDocumentAction.Items.Count > 0;
        }
        void ShowInDocumentAction_Execute(object sender, SingleChoiceActionExecuteEventArgs e) {
            var dataSource = new RichTextProxyCollection(ObjectSpace, View.ObjectTypeInfo, View.SelectedObjects);
            ShowInDocument((IRichTextMailMergeData)e.SelectedChoiceActionItem.Data, dataSource);
        }
        protected abstract void ShowInDocument(IRichTextMailMergeData template, RichTextProxyCollection dataSource);
    }
}

namespace DevExpress.ExpressApp.Office {
    /// <summary>
    /// Turns the full-text search off in list views of mail-merge templates and leaves it on in other list views.
    /// </summary>
    public class DisableFullTextSearchController : ViewController<ListView> {
        protected override void OnActivated() {
            base.OnActivated();
            FilterController filterController = Frame.GetController<FilterController>();
            if(filterController != null) {
                bool isTemplateView = typeof(IRichTextMailMergeData).IsAssignableFrom(View.ObjectTypeInfo.Type);
                filterController.FullTextFilterAction.Active["NotMailMergeTemplates"] = !isTemplateView;
            }
        }
    }
}

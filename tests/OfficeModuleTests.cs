/*
 * Exercises OfficeModule through the host classes. Each module test builds an application with
 * SetUp, which adds the modules in order and runs Setup. It then checks what the module
 * registered: model extenders, exported types, editor aliases, controllers, localizers and the
 * reports indicator. Other tests call a single helper directly, such as the visibility
 * calculators, the hyperlink sanitizer or the proxy collection. PlatformModule goes ahead of
 * OfficeModule where a test needs an earlier rich-text registration or a concrete ShowInDocument
 * controller.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Office;
using DevExpress.ExpressApp.Office.Internal;
using DevExpress.Office.Localization;
using DevExpress.Persistent.Base;
using DevExpress.Utils.Localization;
using DevExpress.XtraRichEdit;
using DevExpress.XtraRichEdit.API.Native;
using DevExpress.XtraRichEdit.Localization;
using DevExpress.XtraSpreadsheet.Localization;
using Xunit;

// The localizers and the reports indicator are static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Office.Tests;

/// <summary>
/// Both members default to null so tests can create bare templates. Implementing the interface lets
/// the type be used as RichTextMailMergeDataType.
/// </summary>
public record Template(string Name = null, Type DataType = null) : IRichTextMailMergeData;
/// <summary>
/// This template brings its own navigation group, so the module must not replace it with the
/// Reports group.
/// </summary>
[NavigationItem("Own")]
public record OwnGroupTemplate : Template;
/// <summary>
/// FindAttribute searches inherited attributes by default, so this type reports the base record's
/// "Own" group too.
/// </summary>
public record InheritedGroupTemplate : OwnGroupTemplate;
/// <summary>
/// Only InProgress has a Description, so the proxy captions it "In progress", while Done is shown
/// by its name.
/// </summary>
public enum Status { [Description("In progress")] InProgress, Done }
public class Customer { }
/// <summary>
/// Covers the three member kinds the proxy test checks: an entity reference, an enum and a nullable
/// enum.
/// </summary>
public class Order {
    public Customer Customer { get; set; }
    public Status Status { get; set; }
    public Status? PreviousStatus { get; set; }
}
/// <summary>
/// The calculators compare only the editor type's Name, so empty classes with these names are
/// enough.
/// </summary>
class RichTextPropertyEditor { }
class SpreadsheetPropertyEditor { }
// A platform module, set up before OfficeModule.
class PlatformModule : ModuleBase {
    /// <summary>
    /// Registered as the byte[] default before OfficeModule runs, so the editor test can see it
    /// reset to non-default.
    /// </summary>
    protected override void RegisterEditorDescriptors(EditorDescriptorsFactory factory) {
        factory.RegisterPropertyEditorAlias("RichTextPropertyEditor", typeof(byte[]), true);
    }
    /// <summary>
    /// CreateFrame instantiates only non-abstract controller types, so the abstract base needs this
    /// concrete subclass.
    /// </summary>
    protected override IEnumerable<Type> GetDeclaredControllerTypes() => new[] { typeof(ShowInDocumentController) };
}
class ShowInDocumentController : RichTextShowInDocumentControllerBase {
    public IRichTextMailMergeData Template;
    public RichTextProxyCollection DataSource;
    /// <summary>
    /// Keeps the arguments instead of showing a document, so tests can inspect what the base
    /// passed.
    /// </summary>
    protected override void ShowInDocument(IRichTextMailMergeData template, RichTextProxyCollection dataSource) {
        (Template, DataSource) = (template, dataSource);
    }
}

public class OfficeModuleTests {
    internal static XafApplication SetUp(params ModuleBase[] modules) => SetUp(new ModelApplication(), modules);
    /// <summary>
    /// SetUp never logs on. Tests that need the reports indicator call Logon themselves.
    /// </summary>
    internal static XafApplication SetUp(ModelApplication model, params ModuleBase[] modules) {
        var application = new XafApplication { Model = model };
        application.Modules.AddRange(modules);
        application.Setup();
        return application;
    }

    [Fact]
    public void SetupExtendsModelAndFindsModule() {
        var office = new OfficeModule();
        XafApplication application = SetUp(new PlatformModule(), office);
        // The extenders are compared in order, one per model node type the module extends.
        Assert.Equal(new[] {
            (typeof(IModelMember), typeof(IModelRichTextFormatSettings)),
            (typeof(IModelPropertyEditor), typeof(IModelSpreadsheetPropertyEditorSettings)),
            (typeof(IModelClass), typeof(IModelClassReportsVisibility))
        }, application.ModelExtenders.Extenders);
        Assert.Same(office, OfficeModule.FindOfficeModule(application.Modules));
        // A module list without OfficeModule, and a null list, both give null rather than
        // throwing.
        Assert.Null(OfficeModule.FindOfficeModule(new ModuleList { new PlatformModule() }));
        Assert.Null(OfficeModule.FindOfficeModule(null));
    }

    [Fact]
    public void MailMergeDataTypeIsCheckedExportedAndGrouped() {
        XafApplication application = SetUp(new OfficeModule { RichTextMailMergeDataType = typeof(Template) });
        var typeInfo = application.TypesInfo.FindTypeInfo(typeof(Template));
        Assert.True(typeInfo.IsDomainComponent);
        // Template declares no NavigationItem, so the module gives it the Reports group.
        Assert.Equal("Reports", typeInfo.FindAttribute<NavigationItemAttribute>().GroupName);
        application = SetUp(new OfficeModule { RichTextMailMergeDataType = typeof(InheritedGroupTemplate) });
        Assert.Equal("Own", application.TypesInfo.FindTypeInfo(typeof(InheritedGroupTemplate)).FindAttribute<NavigationItemAttribute>().GroupName);
        // Without a mail-merge type, Template is never exported as a domain component.
        Assert.False(SetUp(new OfficeModule()).TypesInfo.FindTypeInfo(typeof(Template)).IsDomainComponent);
        // The check happens on assignment, before any setup: Order does not implement
        // IRichTextMailMergeData.
        Assert.Throws<ArgumentException>(() => new OfficeModule { RichTextMailMergeDataType = typeof(Order) });
    }

    [Fact]
    public void ReportsVisibilityComesFromModelAtLogon() {
        // Customer keeps the record's default, which is not visible in reports.
        var model = new ModelApplication { BOModel = { new ModelClass(typeof(Order), true), new ModelClass(typeof(Customer)) } };
        // The indicator instance is only read after Logon, since the test relies on logon to
        // install it from this model.
        SetUp(model, new OfficeModule()).Logon();
        Assert.True(VisibleInReportsIndicator.Instance.IsVisible(typeof(Order)));
        Assert.False(VisibleInReportsIndicator.Instance.IsVisible(typeof(Customer)));
    }

    [Fact]
    public void EditorAliasesReplaceEarlierRichTextDefault() {
        XafApplication application = SetUp(new PlatformModule(), new OfficeModule());
        // The platform's byte[] entry is now non-default, and the module's PDF viewer aliases
        // follow for byte[] and IFileData.
        Assert.Equal(new[] {
            new EditorTypeRegistration("RichTextPropertyEditor", typeof(byte[]), false),
            new EditorTypeRegistration("PdfViewerPropertyEditor", typeof(byte[]), false),
            new EditorTypeRegistration("PdfViewerPropertyEditor", typeof(IFileData), false)
        }, application.EditorDescriptorsFactory.List.Select(d => d.RegistrationParams));
    }

    [Fact]
    public void ModelSettingsShowOnlyWhereTheyApply() {
        var storageFormat = new RichTextPropertyEditorStorageFormatCalculator();
        var formulaBar = new SpreadsheetModelVisibilityCalculator();
        // The storage format needs both a string member and the rich-text editor. A byte[] member,
        // or a property editor node that is not a member, gives false.
        Assert.True(storageFormat.IsVisible(new ModelMember(typeof(string), typeof(RichTextPropertyEditor)), null));
        Assert.False(storageFormat.IsVisible(new ModelMember(typeof(byte[]), typeof(RichTextPropertyEditor)), null));
        Assert.False(storageFormat.IsVisible(new ModelPropertyEditor(typeof(RichTextPropertyEditor)), null));
        // The formula bar follows the opposite rule: only property editor nodes qualify, so even a
        // member with the spreadsheet editor is rejected.
        Assert.True(formulaBar.IsVisible(new ModelPropertyEditor(typeof(SpreadsheetPropertyEditor)), null));
        Assert.False(formulaBar.IsVisible(new ModelPropertyEditor(typeof(RichTextPropertyEditor)), null));
        Assert.False(formulaBar.IsVisible(new ModelMember(typeof(string), typeof(SpreadsheetPropertyEditor)), null));
    }

    [Fact]
    public void ShowInDocumentListsTemplatesOfTheViewType() {
        XafApplication application = SetUp(new PlatformModule(), new OfficeModule { RichTextMailMergeDataType = typeof(Template) });
        var letter = new Template("Letter", typeof(Order));
        // Two templates target Order and one targets Customer, so an Order view should list
        // exactly two.
        var objectSpace = new InMemoryObjectSpace { Objects = { letter, new Template("Invoice", typeof(Order)), new Template("Card", typeof(Customer)) } };
        var order = new Order();
        Frame frame = application.CreateFrame();
        var controller = frame.GetController<ShowInDocumentController>();
        // Setting the view activates every controller whose view type fits, including the
        // ShowInDocument controller.
        frame.SetView(new ListView { ObjectSpace = objectSpace, ObjectTypeInfo = application.TypesInfo.FindTypeInfo(typeof(Order)), SelectedObjects = new[] { order } });
        // Active converts to true here because every named reason is true.
        Assert.True(controller.ShowInDocumentAction.Active);
        Assert.Equal(new[] { "Letter", "Invoice" }, controller.ShowInDocumentAction.Items.Select(i => i.Caption));
        // Items[0] is Letter. Executing raises the event the base class handles, which builds the
        // proxy from SelectedObjects.
        controller.ShowInDocumentAction.DoExecute(controller.ShowInDocumentAction.Items[0]);
        Assert.Same(letter, controller.Template);
        Assert.Equal(new[] { order }, controller.DataSource.Cast<Order>());
        // The same controller is reactivated for a Template view. No template has DataType
        // Template, so the cleared list stays empty and the action turns inactive.
        frame.SetView(new ListView { ObjectSpace = objectSpace, ObjectTypeInfo = application.TypesInfo.FindTypeInfo(typeof(Template)) });
        Assert.False(controller.ShowInDocumentAction.Active);
    }

    [Fact]
    public void FullTextSearchIsOffOnlyForTemplates() {
        // No module declares a FilterController, so the frame relies on the one CreateFrame adds.
        XafApplication application = SetUp(new OfficeModule());
        Frame frame = application.CreateFrame();
        ActionBase fullTextSearch = frame.GetController<FilterController>().FullTextFilterAction;
        // No object space is set, since this controller reads only the view's object type.
        frame.SetView(new ListView { ObjectTypeInfo = application.TypesInfo.FindTypeInfo(typeof(Template)) });
        // Template implements IRichTextMailMergeData, so the "NotMailMergeTemplates" reason is
        // false.
        Assert.False(fullTextSearch.Active);
        frame.SetView(new ListView { ObjectTypeInfo = application.TypesInfo.FindTypeInfo(typeof(Order)) });
        // On the next view the same reason is overwritten with true, so full-text search comes
        // back.
        Assert.True(fullTextSearch.Active);
    }

    [Fact]
    public void LocalizersGiveTheModelsTranslations() {
        // Tags and translatedIds pair up by index. Group i gets one translated id with the text
        // "T" plus i, for example FormulaBar in group 2 gives "T2".
        string[] tags = { "XtraRichEdit", "XtraRichEdit Extensions", "XtraSpreadsheet", "XtraSpreadsheetFunctionName", "SpreadsheetCellErrorName", "Office" };
        string[] translatedIds = { "Bold", "InsertHyperlink", "FormulaBar", "Sum", "DivisionByZero", "Save" };
        var model = new ModelApplication();
        for(int i = 0; i < tags.Length; i++) {
            model.Localization["Controls/DevExpress." + tags[i]] = new Dictionary<string, string> { [translatedIds[i]] = "T" + i };
        }
        // A text of the rich-text control in another localizer's group.
        model.Localization["Controls/DevExpress.XtraRichEdit Extensions"]["Italic"] = "Kursiv";
        XafApplication application = SetUp(model, new OfficeModule());
        // Two texts per localizer, in tag order. The first of each pair is the translated one.
        string[] english = { "Bold", "Italic", "Insert Hyperlink", "Mail Merge", "Formula Bar", "Insert Sheet", "SUM", "AVERAGE", "#DIV/0!", "#N/A", "Save", "Print" };
        // An even index i expects "T" plus i/2. Index 4, Formula Bar, expects "T2", while odd
        // indexes keep the English text.
        Assert.Equal(english.Select((text, i) => i % 2 == 0 ? "T" + i / 2 : text), ActiveTexts());
        // Reset clears only the translations, and each localizer stays Active, so every text falls
        // back to its resource English.
        application.Localizers.ForEach(l => l.Reset());
        Assert.Equal(english, ActiveTexts());
    }
    static string[] ActiveTexts() => new[] {
        Text(XtraRichEditStringId.Bold), Text(XtraRichEditStringId.Italic),
        Text(RichEditExtensionsStringId.InsertHyperlink), Text(RichEditExtensionsStringId.MailMerge),
        Text(XtraSpreadsheetStringId.FormulaBar), Text(XtraSpreadsheetStringId.InsertSheet),
        Text(XtraSpreadsheetFunctionNameStringId.Sum), Text(XtraSpreadsheetFunctionNameStringId.Average),
        Text(XtraSpreadsheetCellErrorNameStringId.DivisionByZero), Text(XtraSpreadsheetCellErrorNameStringId.NotAvailable),
        Text(OfficeStringId.Save), Text(OfficeStringId.Print)
    };
    /// <summary>
    /// Reads through whatever localizer is currently Active for the id type. A null Active here
    /// throws.
    /// </summary>
    static string Text<T>(T id) where T : struct, Enum => XtraResXLocalizer<T>.Active.GetLocalizedString(id);

    [Fact]
    public void SanitizerCleansLinksInEveryPartOfTheDocument() {
        var server = new RichEditDocumentServer();
        var section = new Section();
        server.Document.Sections.Add(section);
        var textBox = new TextBox();
        server.Document.Shapes.Add(new Shape { ShapeFormat = new ShapeFormat { TextBox = textBox } });
        // BeginUpdateHeader and BeginUpdateFooter create these parts, so the sanitizer has a
        // header and a footer to walk.
        SubDocument body = server.Document, header = section.BeginUpdateHeader(HeaderFooterType.First), footer = section.BeginUpdateFooter(HeaderFooterType.Even);
        var links = new[] {
            Link(body, "javascript:alert(1)"), Link(header, "data:text/html,x"), Link(footer, "HTTPS://a.example/x"), Link(textBox.Document, "x.html"),
            Link(body, "mailto:a@a.example"), Link(body, "tel:1"), Link(body, null), Link(body, " javascript:alert(1) "), Link(body, " http://a.example/y ")
        };
        new RichEditHyperLinkSanitizer(BaseUri).UpdateJavaScriptHyperLinks(server);
        // The javascript and data links, even with spaces around them, become about:blank. The
        // uppercase scheme is lowered, the relative link is resolved against BaseUri, surrounding
        // spaces are trimmed, and mailto, tel and null stay as they were.
        Assert.Equal(new[] {
            "about:blank", "about:blank", "https://a.example/x", "https://a.example/app/x.html",
            "mailto:a@a.example", "tel:1", null, "about:blank", "http://a.example/y"
        }, links.Select(l => l.NavigateUri));
    }
    [Fact]
    public void SanitizerBlanksRelativeLinksWithoutConversionAndAllLinksWithoutSchemes() {
        // With conversion off, a relative link is blanked rather than kept as written.
        Assert.Equal("about:blank", Sanitize(new RichEditHyperLinkSanitizer(BaseUri) { ConvertRelativeHyperLinksToAbsolute = false }, "x.html"));
        // With an empty set of allowed schemes, a link that has a scheme is blanked too.
        Assert.Equal("about:blank", Sanitize(new RichEditHyperLinkSanitizer(BaseUri) { AllowedHyperLinkSchemes = new HashSet<string>() }, "javascript:alert(1)"));
    }
    static readonly Uri BaseUri = new Uri("https://a.example/app/");
    static Hyperlink Link(SubDocument part, string uri) {
        var link = new Hyperlink { NavigateUri = uri };
        part.Hyperlinks.Add(link);
        return link;
    }
    /// <summary>
    /// Runs the sanitizer on a document holding just this one body link and returns its new target.
    /// </summary>
    static string Sanitize(RichEditHyperLinkSanitizer sanitizer, string uri) {
        var server = new RichEditDocumentServer();
        Hyperlink link = Link(server.Document, uri);
        sanitizer.UpdateJavaScriptHyperLinks(server);
        return link.NavigateUri;
    }

    [Fact]
    public void ProxyCollectionHidesLookupsAndCaptionsEnums() {
        var typesInfo = new TypesInfo();
        // Registering Customer as an entity makes Order.Customer a reference to another business
        // object.
        typesInfo.RegisterEntity(typeof(Customer));
        var order = new Order { Customer = new Customer(), Status = Status.InProgress, PreviousStatus = Status.Done };
        var proxy = new RichTextProxyCollection(new InMemoryObjectSpace(), typesInfo.FindTypeInfo(typeof(Order)), new[] { order });
        // The properties are read through ITypedList, as a data-bound consumer would see them.
        var properties = ((ITypedList)proxy).GetItemProperties(null).Cast<PropertyDescriptor>();
        Assert.Equal(new[] { "Customer", "Status", "PreviousStatus" }, properties.Select(p => p.Name));
        // The reference is passed through as the object itself. Status gives its Description
        // caption, and the nullable PreviousStatus gives the name of Done.
        Assert.Equal(new object[] { order.Customer, "In progress", "Done" }, properties.Select(p => p.GetValue(order)));
    }
}

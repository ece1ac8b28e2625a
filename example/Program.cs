// The start: does the host's part for the module and prints what the module set up.
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Office;
using DevExpress.Persistent.Base;
using DevExpress.Utils.Localization;
using DevExpress.XtraRichEdit.Localization;

// The true marks LetterTemplate visible in reports, which the last line prints.
var model = new ModelApplication { BOModel = { new ModelClass(typeof(LetterTemplate), true) } };
// The key joins the localizer's tags with "/", so Bold reaches RichEditControlLocalizer and prints
// as Fett.
model.Localization["Controls/DevExpress.XtraRichEdit"] = new Dictionary<string, string> { ["Bold"] = "Fett" };
var application = new XafApplication { Model = model };
application.Modules.Add(new OfficeModule { RichTextMailMergeDataType = typeof(LetterTemplate) });
application.Setup();
// Logon sets the reports indicator read at the end; Setup alone leaves it unset.
application.Logon();

void Print(string title, IEnumerable<string> items) => Console.WriteLine(title + ":\n  " + string.Join("\n  ", items));
Print("Model extenders", application.ModelExtenders.Extenders.Select(e => $"{e.Node.Name} with {e.Extension.Name}"));
Print("Editors", application.EditorDescriptorsFactory.List.Select(d => (EditorTypeRegistration)d.RegistrationParams).Select(r => $"{r.Alias} for {r.ElementType.Name}"));
Print("Localizers", application.Localizers.Select(l => l.GetType().Name));
Console.WriteLine("XtraRichEditStringId.Bold: " + XtraResXLocalizer<XtraRichEditStringId>.Active.GetLocalizedString(XtraRichEditStringId.Bold));
Print("Controllers", application.ControllerTypes.Select(t => t.Name));
Console.WriteLine("LetterTemplate navigation group: " + application.TypesInfo.FindTypeInfo(typeof(LetterTemplate)).FindAttribute<NavigationItemAttribute>().GroupName);
Console.WriteLine("LetterTemplate visible in reports: " + VisibleInReportsIndicator.Instance.IsVisible(typeof(LetterTemplate)));

/// <summary>
/// OfficeModule throws ArgumentException for a mail-merge type that does not implement
/// IRichTextMailMergeData.
/// </summary>
record LetterTemplate(string Name, Type DataType) : IRichTextMailMergeData;

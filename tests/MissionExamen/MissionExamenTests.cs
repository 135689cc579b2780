/*
 * Tests the review-engagement forms and the licence check against the real managers, templates and
 * print path. NewClientForms wires a MissionExamenManager by hand. Idle<T> proxies answer for the
 * managers the forms call. The static Entreprise, Form and Etat fields of the formula providers
 * are set. The manager's constructor is run on an already allocated object so its print factory
 * can hold it, and New() then builds the forms. Because those provider fields are static, every
 * call to NewClientForms replaces what an earlier test left, so each test calls it first and only
 * then reads the providers. Files and folders written to the temp folder are deleted in finally
 * blocks.
 */
using System;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Serialization;
using System.Runtime.Remoting.Proxies;
using Commons.Print.PrintEngines;
using PdfSharp.Pdf.IO;
using Xunit;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Core.Managers;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Types;
using ZENBELIO.Documents;
using ZENBELIO.Documents.Etats;
using ZENBELIO.Documents.Etats.Factories;
using ZENBELIO.Documents.Etats.Formules;
using ZENBELIO.Documents.Etats.Modeles;
using ZENBELIO.Documents.Etats.Modeles.Factories;
using ZENBELIO.Documents.Etats.Styles;
using ZENBELIO.Documents.MissionExamen;
using ZENBELIO.Documents.MissionExamen.Formulas;
using ZENBELIO.Documents.MissionExamen.Print;
using ZENBELIO.Documents.MissionExamen.UI;
using PrintDocument = Commons.Print.Documents.Document;

namespace ZENBELIO.Tests.MissionExamen
{
    /// <summary>
    /// Review-engagement forms (MSS, MCN built by MissionExamenManager from the templates
    /// 023 embeds) and the ICCA licence check.
    /// </summary>
    public class MissionExamenTests
    {
        /// <summary>
        /// Dot-separated section path that FormFormulas takes as its section argument; it names the
        /// same section that the document tree reaches through
        /// GetSection("main").GetSection("Facteurs quantitatifs").
        /// </summary>
        private const string FacteursQuantitatifs = "main.Facteurs quantitatifs";


        /// <summary>
        /// An interface whose calls return null, but for the members given: the managers the forms
        /// are handed and ask little or nothing of.
        /// </summary>
        private class Idle<T> : RealProxy
        {
            /// <summary>
            /// Maps the name of the called member to its return value; property getters arrive
            /// under their accessor names, such as "get_EntrepriseClient".
            /// </summary>
            private readonly Func<string, object> answer;

            /// <summary>
            /// The proxy is built for type T, so the transparent proxy it hands out can be cast to
            /// T.
            /// </summary>
            private Idle(Func<string, object> answer) : base(typeof(T))
            {
                this.answer = answer;
            }

            public static T Instance
            {
                // A new proxy on every read, returning null from every call.
                get { return Answering(member => null); }
            }

            public static T Answering(Func<string, object> answer)
            {
                // Every member call on the transparent proxy is routed to Invoke below.
                return (T)new Idle<T>(answer).GetTransparentProxy();
            }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                // Arguments are ignored, so the reply depends only on the method name; no out
                // parameters are returned (null array, count 0).
                return new ReturnMessage(answer(call.MethodName), null, 0, call.LogicalCallContext, call);
            }
        }

        /// <summary>
        /// The statement set-up of Program.cs, with the style sheet 016 embeds (its styleFile).
        /// </summary>
        private static EtatFactory NewEtatFactory(SimpleDataHeap heap, RowPageBreakManager pageBreaks)
        {
            // One identifier provider is shared by the column, row and cell factories, so they all
            // draw their ids from the same source.
            var identifierProvider = new IdentifierProvider();
            var styles = new StyleRepository();
            // The style sheet is read from a manifest resource of the assembly that holds
            // EtatFormulas and parsed into styles before the row factory receives them; the using
            // block disposes the stream.
            using (var css = typeof(EtatFormulas).Assembly.GetManifestResourceStream("ZENBELIO.Core.Documents.Etats.Models.Styles.css"))
                new CSSStyleParser().Parse(styles, css);
            // The same manual-value provider, over the caller's heap, is handed to EtatFactory,
            // RowFactory and CellFactory, so they all read and write one heap.
            var manualValues = new DataHeapManualValueProvider(heap);
            var visibility = new Templates.AllCellsVisible();
            return new EtatFactory(new HTMLEtatModelFactory(), manualValues, visibility, new ColumnFactory(identifierProvider),
                new RowFactory(identifierProvider, styles, manualValues, pageBreaks, visibility, new CellFactory(identifierProvider, manualValues)));
        }

        /// <summary>
        /// A manager for a new client, its formulas given their static dependencies as Program.cs
        /// injects them (form, etat, entreprise).
        /// </summary>
        private static MissionExamenManager NewClientForms(EntrepriseClient client)
        {
            // Only the EntrepriseClient getter answers, with the given client; every other call on
            // that manager returns null.
            var entreprise = new EntrepriseFormulas(Idle<IEntrepriseClientManager>.Answering(member => member == "get_EntrepriseClient" ? client : null));
            ImportanceRelativeFormulaProvider.Entreprise = entreprise;
            ComprehensionNatureEntiteFormulaProvider.Entreprise = entreprise;
            // The same heap and page-break manager go both to the manager and to its EtatFactory,
            // so the etats it builds use the manager's manual values.
            var heap = new SimpleDataHeap();
            var pageBreaks = new RowPageBreakManager();
            // The manager and its print factory need each other: as Program.cs's container does,
            // the manager is allocated first and its constructor run once the factory holds it.
            var manager = (MissionExamenManager)FormatterServices.GetUninitializedObject(typeof(MissionExamenManager));
            // Single() requires exactly one public constructor; Invoke(manager, args) runs it on
            // the object allocated above instead of creating a new one, so the FormPrintFactory
            // built in the argument list already holds the final manager. The arguments follow the
            // constructor's parameter order.
            typeof(MissionExamenManager).GetConstructors().Single().Invoke(manager, new object[]
                {
                    heap, null, pageBreaks, NewEtatFactory(heap, pageBreaks), null, Idle<IClientManager>.Instance,
                    new FormPrintFactory(new ObjectConvertionManager(), manager)
                });
            // FormFormulas needs the constructed manager, so it and the static Form and Etat
            // fields are set only after the constructor has run.
            var form = new FormFormulas(manager);
            ImportanceRelativeFormulaProvider.Form = form;
            ImportanceRelativeFormulaProvider.Etat = new EtatFormulas(Idle<IEtatsManager>.Instance);
            ComprehensionNatureEntiteFormulaProvider.Form = form;
            // New is called only once all static provider fields above are assigned.
            manager.New();
            return manager;
        }

        private static MissionExamenManager NewClientForms()
        {
            // A client with only a company name set, whose documents provider returns null from
            // every call.
            return NewClientForms(new EntrepriseClient(Idle<IDocumentsProvider>.Instance) { RaisonSociale = "Boulangerie Tremblay inc." });
        }

        [Fact]
        public void SeuilDeSignificationAddsTheAdjustmentsToTheAfterTaxProfit()
        {
            var manager = NewClientForms();
            // The FormFormulas that NewClientForms stored in the static provider.
            var form = ImportanceRelativeFormulaProvider.Form;

            Assert.Equal("420", manager.GetForm(FormTypes.ImportanceRelative).Section);
            // Worked numbers: 80000 + 5000 + (−2000) gives the normalised 83000 checked below,
            // while the estimated row stays at the entered 80000.
            form.SetCellValue(FormTypes.ImportanceRelative, FacteursQuantitatifs, "Benefice apres impots", "Courant", (Montant)80000);
            form.SetCellValue(FormTypes.ImportanceRelative, FacteursQuantitatifs, "Ajustements elements non recurrents", "Courant", (Montant)5000);
            form.SetCellValue(FormTypes.ImportanceRelative, FacteursQuantitatifs, "Ajustements autre", "Courant", (Montant)(-2000));

            Assert.Equal((Montant)83000, form.GetCell(FormTypes.ImportanceRelative, FacteursQuantitatifs, "Benefice apres impots normalise", "Courant").GetValue<Montant>());
            // Read through the form's section tree rather than through FormFormulas: the estimated
            // profit takes only the entered profit, not the adjustments.
            Assert.Equal((Montant)80000, manager.GetForm(FormTypes.ImportanceRelative).Document
                .GetSection("main").GetSection("Facteurs quantitatifs").GetRow("Benefice apres impots estimatif").GetCell("Courant").GetValue<Montant>());
        }

        /// <summary>
        /// Print provider that keeps the tasks it is handed instead of printing them, so tests can
        /// count them and read their names.
        /// </summary>
        private class Printed : Commons.Print.IPrintProvider
        {
            public readonly System.Collections.Generic.List<Commons.Print.IPrintTask> Tasks = new System.Collections.Generic.List<Commons.Print.IPrintTask>();
            public void Print(Commons.Print.IPrintTask task) { Tasks.Add(task); }
            public void Print(params Commons.Print.IPrintTask[] tasks) { Tasks.AddRange(tasks); }
        }

        /// <summary>
        /// The F5 screen as FormViewDisplayer fills it: the form's grid, its section, the preparer
        /// typed in kept on the form, and the Imprimer button handing the form's task to the
        /// print manager.
        /// </summary>
        [Fact]
        public void FormViewShowsTheFormKeepsItsPreparerAndPrintsIt()
        {
            var manager = NewClientForms();
            var printed = new Printed();
            // The view gets the recording provider, so its Imprimer button's task lands in
            // printed.Tasks.
            var view = new FormView(printed, new ObjectConvertionManager(), manager) { Dock = System.Windows.Forms.DockStyle.Fill };
            using (var window = new System.Windows.Forms.Form { Width = 1000, Height = 700 })
            {
                window.Controls.Add(view);
                window.Show();
                // The view is reset before its Form is assigned.
                view.Reset();
                view.Form = new DocumentEtat { Document = FormTypes.ImportanceRelative, Etat = manager.GetForm(FormTypes.ImportanceRelative).Document };

                // Find with true searches nested controls too, and Single demands exactly one
                // match.
                Assert.Equal("420", view.Controls.Find("txtSection", true).Single().Text);
                view.Controls.Find("txtPreparedBy", true).Single().Text = "M. Gagnon";
                ((System.Windows.Forms.ToolStrip)view.Controls.Find("bar1", true).Single()).Items
                    .Cast<System.Windows.Forms.ToolStripItem>().Single(i => i.Text == "Imprimer").PerformClick();
            }

            // Checked after the window is disposed: the preparer typed into the text box has
            // reached the form itself.
            Assert.Equal("M. Gagnon", manager.GetForm(FormTypes.ImportanceRelative).PreparedBy);
            // Exactly one task was handed to the provider, and it carries the form's title.
            Assert.Equal("Seuil de signification", printed.Tasks.Single().Name);
        }

        /// <summary>
        /// The form's print task, as its Imprimer button runs it, written to PDF: the worksheet
        /// heading with its section, the values of the form and the signature boxes.
        /// </summary>
        [Fact]
        public void SeuilDeSignificationPrintsWithItsSectionAndSignatories()
        {
            var manager = NewClientForms();
            var form = manager.GetForm(FormTypes.ImportanceRelative);
            form.PreparedBy = "M. Gagnon";
            // With no adjustments the normalised profit equals 80000, so the 5 % threshold the
            // page must show is 4000.
            ImportanceRelativeFormulaProvider.Form.SetCellValue(FormTypes.ImportanceRelative, FacteursQuantitatifs, "Benefice apres impots", "Courant", (Montant)80000);
            // PaperSize takes hundredths of an inch: 850 × 1100 is an 8.5 × 11 inch Letter page.
            var document = new PrintDocument(new PaperSize("Letter", 850, 1100)) { Name = "MSS" };
            // A Guid in "N" format gives each run its own file name.
            var path = Path.Combine(Path.GetTempPath(), "zenbelio-mss-" + Guid.NewGuid().ToString("N") + ".pdf");

            // manager.Print returns the form's print task, which lays the form onto document; the
            // PDF engine then writes that document to path.
            manager.Print(new DocumentEtat { Document = FormTypes.ImportanceRelative, Etat = form.Document }).Print(document);
            new PdfDocumentPrintEngine(new PrinterSettings(), document) { FilePath = path }.Print();

            try
            {
                // Import mode opens the file for reading its pages; only the first page is
                // searched.
                using (var pdf = PdfReader.Open(path, PdfDocumentOpenMode.Import))
                {
                    var text = Print.PrintTests.PageText(pdf.Pages[0]);
                    Assert.Contains("Feuille de travail", text);
                    Assert.Contains("420", text);
                    Assert.Contains("Seuil de signification", text);
                    // 5 % of the normalised after-tax profit.
                    Assert.Contains(((Montant)4000).ToString(), text);
                    Assert.Contains("M. Gagnon", text);
                }
            }
            finally
            {
                // Runs after the using block has closed the PDF.
                File.Delete(path);
            }
        }

        /// <summary>
        /// The four operating-duration boxes compare calendar years of the company's creation and
        /// of the end of the current period: one year or less, under 5, 5 to 10, over 10.
        /// </summary>
        [Fact]
        public void ComprehensionTicksTheOperatingDurationFromTheCalendarYears()
        {
            // Its year of creation lies three calendar years before the year of the period end, so
            // only the under-5 box may be ticked.
            var client = new EntrepriseClient(Idle<IDocumentsProvider>.Instance) { DateCreation = new DateTime(2017, 11, 30) };
            client.Periodes.Courant.Fin = new DateTime(2020, 1, 31);
            // The returned manager is not used: the form is reached through the static provider
            // this call sets.
            NewClientForms(client);
            var form = ComprehensionNatureEntiteFormulaProvider.Form;
            // Reads the boolean of one box column in the operating-duration row.
            Func<string, bool> ticked = box => form.GetCell(FormTypes.ComprehensionNatureEntite,
                "main.Informations generales.Situation duree exploitation", "Duree exploitation", box).GetValue<bool>();

            Assert.False(ticked("Phase initiale value"));
            Assert.True(ticked("Moins de 5 ans value"));
            Assert.False(ticked("5 a 10 ans value"));
            Assert.False(ticked("Plus de 10 ans value"));
        }

        /// <summary>
        /// EtatFactory takes each formula whose id matches a template cell or row, so whatever the
        /// provider still holds afterwards addresses nothing on the form.
        /// </summary>
        [Fact]
        public void EveryCellAndRowTheFormulasAddressIsInTheirTemplate()
        {
            // Called only so the providers' static Form and Entreprise fields are set before the
            // formulas are built.
            NewClientForms();
            // New provider instances, paired by index with the templates below.
            var providers = new IMissionExamenFormulasProvider[] { new ImportanceRelativeFormulaProvider(), new ComprehensionNatureEntiteFormulaProvider() };
            var templates = new[] { "ZENBELIO.Documents.MissionExamen.Models.ImportanceRelative.htm", "ZENBELIO.Documents.MissionExamen.Models.ComprehensionNatureEntite.htm" };
            var factory = NewEtatFactory(new SimpleDataHeap(), new RowPageBreakManager());

            for (var i = 0; i < providers.Length; i++)
            {
                // Building the etat takes each matching formula out of the provider.
                using (var stream = typeof(MissionExamenManager).Assembly.GetManifestResourceStream(templates[i]))
                    factory.BuildEtat(stream, providers[i].FormulasProvider, new ZENBELIO.Documents.Document(templates[i], templates[i]));
                // Selecting the ids makes a failure list the cells and rows left unmatched.
                Assert.Empty(providers[i].FormulasProvider.Cells.Select(c => c.Id));
                Assert.Empty(providers[i].FormulasProvider.Rows.Select(r => r.Id));
            }
        }

        /// <summary>
        /// A new empty folder on every call, so the licence tests share no files.
        /// </summary>
        private static string NewFolder()
        {
            var dir = Path.Combine(Path.GetTempPath(), "icca-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        [Fact]
        public void IccaLicenceIsRefusedWithoutItsFile()
        {
            var dir = NewFolder();
            try
            {
                // The folder is empty, so there is no licence file to find.
                Assert.False(MELicenceTool.isLicenced(dir, "Cabinet Tremblay", "2026"));
            }
            finally
            {
                // Deleted recursively along with anything written into it.
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void IccaLicenceIsRefusedWhenItsFileHoldsNoValidKey()
        {
            var dir = NewFolder();
            try
            {
                // Written as the licence dialog writes the key typed in it.
                MELicenceTool.CreateLicence(dir, "ceci n'est pas une licence", "2026");
                // The key comes back from the file unchanged, yet isLicenced still refuses it.
                Assert.Equal("ceci n'est pas une licence", MELicenceTool.getKey(dir, "2026"));
                Assert.False(MELicenceTool.isLicenced(dir, "Cabinet Tremblay", "2026"));
            }
            finally
            {
                // The licence file is named after the year passed to CreateLicence.
                File.Delete(dir + "\\icca2026.lic");
                Directory.Delete(dir, true);
            }
        }
    }
}

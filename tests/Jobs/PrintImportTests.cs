/*
 * Runs the program's print tasks and factories on a new client file and checks that they produce
 * documents, usually just that the document is not empty, and in some cases page counts,
 * orientation or PDF content. Run writes a task into a Letter-sized Document as the print manager
 * does, and WithNewFile opens an unsaved client file, hands the container to the test and closes
 * the file afterwards. Tests that change configuration flags or static switches keep the old
 * values and put them back in finally blocks. Several tests first add details to worksheet lines
 * so that the prints they check have content.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using Commons;
using Commons.DependencyInjection;
using Commons.Print;
using Commons.Print.Documents;
using Commons.Print.PrintEngines;
using Xunit;
using ZENBELIO.Core.Config;
using ZENBELIO.Core.Documents.Etats;
using ZENBELIO.Core.Print;
using ZENBELIO.Core.Print.Documents.Etats;
using ZENBELIO.Core.Print.FeuillesMaitresses;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Personnes;
using ZENBELIO.Documents.Lettres;
using ZENBELIO.Documents.Signatures;
using ZENBELIO.Controls.Print;
using ZENBELIO.Core.Managers;
using ZENBELIO.Core.Providers;
using ZENBELIO.Core.Print.FeuillesTravail.Chiffrier;
using ZENBELIO.Core.Print.FeuillesTravail.Regularisations;
using ZENBELIO.Core.Print.FeuillesTravail.Details.RowElements.Builders;
using ZENBELIO.Data.Chiffrier.Regularisations;
using ZENBELIO.Core.Print.Formulaires;
using ZENBELIO.Core.Print.Formulaires.TEDF;
using ZENBELIO.Core.ImportExport.Export.TEDF;
using ZENBELIO.Data.Types;
using ZENBELIO.Data.Agricole.Contingents;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Entreprises.Clients;
using IDocumentsOrderManager = ZENBELIO.Documents.IDocumentsOrderManager;
using ZENBELIO.Export.NoteComplementaires;
using ZENBELIO.ValueFinder;
using ZENBELIO.Tests.Converter;

namespace ZENBELIO.Tests.Jobs
{
    /// <summary>
    /// Printing on a new client file, through the print managers and factories of
    /// the program's container: each task is written into a document as PrintManager does.
    /// </summary>
    public class PrintImportTests
    {
        /// <summary>
        /// Every task is written into the same kind of document, so results can be compared through
        /// Empty and the page count.
        /// </summary>
        private static Document Run(IPrintTask task)
        {
            // PaperSize takes hundredths of an inch: 850 by 1100 is an 8.5 by 11 inch portrait
            // page. The document is named after the task.
            var document = new Document(new PaperSize("Letter", 850, 1100), null, null) { Name = task.Name };
            task.Print(document);
            return document;
        }

        /// <summary>
        /// Creates a uniquely named client file ("PI" plus 8 hex digits) that is never saved, runs
        /// the job, and closes the file even when the job throws.
        /// </summary>
        private static void WithNewFile(Action<IContainer> job)
        {
            IContainer container = ProgramContainer.Shared;
            var clientManager = container.Resolve<IClientManager>();
            clientManager.New(Path.Combine(ProgramContainer.ClientsDirectory, "PI" + Guid.NewGuid().ToString("N").Substring(0, 8) + ".g25"));
            try
            {
                job(container);
            }
            finally
            {
                clientManager.Close();
            }
        }

        /// <summary>
        /// The same manager call returns a PDF task or a paper task depending on the flag at the
        /// moment of the call.
        /// </summary>
        [Fact]
        public void PdfModeTurnsTheAccountingPrintIntoAPdfTask()
        {
            WithNewFile(container =>
            {
                var print = container.Resolve<IGEFConfigManager>().Config.Print;
                var manager = container.Resolve<ICompositePrintManager>();
                // The flag belongs to the shared configuration, so it is kept here and restored in
                // the finally block.
                bool before = print.PdfPrintActivated;
                try
                {
                    print.PdfPrintActivated = true;
                    IPrintTask pdf = manager.PrintComptable();
                    print.PdfPrintActivated = false;
                    IPrintTask paper = manager.PrintComptable();
                    Assert.IsAssignableFrom<IPdfPrintTask>(pdf);
                    Assert.False(paper is IPdfPrintTask);
                    // More than one page shows that the PDF task prints a real package, not an
                    // empty shell.
                    Assert.True(Run(pdf).Pages.Count() > 1);
                }
                finally
                {
                    print.PdfPrintActivated = before;
                }
            });
        }

        /// <summary>
        /// The accountant's signature image needs both the domain switch and the digital-signature
        /// switch on. The three checks turn them on and off one at a time.
        /// </summary>
        [Fact]
        public void AccountantSignatureShowsOnlyWithTheDigitalSignatureSwitchedOn()
        {
            WithNewFile(container =>
            {
                // A blank 60 by 20 PNG in the temp folder gives the signing accountant a readable
                // signature file.
                string image = Path.Combine(Path.GetTempPath(), "sig-" + Guid.NewGuid().ToString("N") + ".png");
                using (var bitmap = new Bitmap(60, 20))
                {
                    bitmap.Save(image, ImageFormat.Png);
                }
                container.Resolve<IEntrepriseClientManager>().EntrepriseClient.ComptableSignataire = new Comptable { SignatureFilePath = image };
                var print = container.Resolve<IGEFConfigManager>().Config.Print;
                bool wasActivated = print.SignatureNumeriqueActivated, wasDomain = SecurityUtils.IsDomainRenteza;
                // The signature object is fetched once; each GetSignature call below checks the
                // flags again, which is why changing them between calls changes the result.
                var signature = container.Resolve<ISignatureProvider>().GetSignature(TypeSignature.ComptableSignataire);
                try
                {
                    // Both switches on: the image is expected.
                    SecurityUtils.IsDomainRenteza = true;
                    print.SignatureNumeriqueActivated = true;
                    Assert.NotNull(((SignatureNumerique)signature.GetSignature()).Image);
                    // Digital signature off, domain on: no image.
                    print.SignatureNumeriqueActivated = false;
                    Assert.Null(((SignatureNumerique)signature.GetSignature()).Image);
                    print.SignatureNumeriqueActivated = true;
                    // Digital signature back on but domain off: still no image, so the domain
                    // switch is needed on its own terms.
                    SecurityUtils.IsDomainRenteza = false;
                    Assert.Null(((SignatureNumerique)signature.GetSignature()).Image);
                }
                finally
                {
                    // Both switches are static or shared state, so they are restored, and the
                    // signature disposed, whatever happened above.
                    print.SignatureNumeriqueActivated = wasActivated;
                    SecurityUtils.IsDomainRenteza = wasDomain;
                    ((IDisposable)signature).Dispose();
                }
            });
        }

        [Fact]
        public void FinancialInstitutionsPackagePrints()
        {
            WithNewFile(container =>
            {
                // The institutions package comes as a PDF task; a non-empty document shows it has
                // content on a new file.
                var task = container.Resolve<ICompositePrintManager>().PrintInstitutionsFinancieresPdf();
                Assert.IsAssignableFrom<IPdfPrintTask>(task);
                Assert.False(Run(task).Empty);
            });
        }

        [Fact]
        public void FederalAndProvincialTaxPrintsWithoutAVehicle()
        {
            WithNewFile(container =>
            {
                // A sale gives the tax summary an amount to print (a company prints no partners' statement).
                container.Resolve<IChiffrierManager>().Chiffrier.Lignes["600100"].SousLignes.First().BalanceVerificationCredit = new Montant(1000);
                var manager = container.Resolve<ICompositePrintManager>();
                Assert.False(Run(manager.PrintFiscaleFederale()).Empty);
                Assert.False(Run(manager.PrintFiscaleProvinciale()).Empty);
            });
        }

        [Fact]
        public void SimplifiedRentalPrintForTheClient()
        {
            // On a blank file the simplified rental print for the client still produces a
            // non-empty document.
            WithNewFile(container => Assert.False(Run(container.Resolve<ICompositePrintManager>().PrintLocationSimplifieClient()).Empty));
        }

        [Fact]
        public void WorksheetAndEntriesPrint()
        {
            WithNewFile(container =>
            {
                // The normal worksheet and the adjustments document both print on a new file.
                Assert.False(Run(container.Resolve<ChiffrierPrintFactory>().BuildDocumentNormal()).Empty);
                Assert.False(Run(container.Resolve<RegulPrintFactory>().BuildDocumentRegul()).Empty);

                // An entry longer than two pages: what the first page leaves is split again into
                // just its own lines, each part repeating the entry heading.
                var chiffrier = container.Resolve<IChiffrierManager>().Chiffrier;
                IEcriture ecriture = chiffrier.Ecritures.Create();
                ecriture.Description = "Reclassement";
                for (int i = 1; i <= 60; i++)
                {
                    // Sixty lines, one per new detail on the first sub-line of line "100100", each
                    // created with the amounts 10 and 0, make the entry long enough to span pages.
                    ecriture.Create((DetailDefault)chiffrier.Lignes["100100"].SousLignes.First().Details.CreateDetail("Caisse " + i), 10, 0);
                }
                // The same context is used for every height and split below, so the heights can be
                // compared.
                var context = new PrintContext(700, 1000, 1);
                // An element with no lines measures only the entry heading.
                int heading = new EcritureElement(ecriture, new ILigneEcriture[0]).GetHeight(context);
                // Split is given 300 and then 1000 as its two sizes; the last part is what is left
                // after the first pages.
                var rest = new EcritureElement(ecriture).Split(context, 300, 1000).Last();
                // Splitting that rest again must give parts whose heights add up to the rest's
                // height plus exactly one heading. Splitting it into two parts that each carry the
                // heading gives that sum.
                Assert.Equal(rest.GetHeight(context) + heading, rest.Split(context, 300, 1000).Sum(part => part.GetHeight(context)));
            });
        }

        /// <summary>
        /// The secondary (56) and fixed-asset (57) worksheets skip every line without details, so a
        /// new file prints nothing; a detail on the line brings its schedule.
        /// </summary>
        [Fact]
        public void SecondaryAndFixedAssetWorksheetsListTheLinesDetails()
        {
            // Built on the provider's tasks after Initialize, as in the batch print.
            WithNewFile(container =>
            {
                var provider = container.Resolve<PrintTasksProvider>();
                provider.Initialize();
                // Four secondary tasks and three fixed-asset tasks. On a new file no line has
                // details, so all seven are expected to print nothing.
                IPrintTask[] secondaires = { provider.Encaisse, provider.Placements, provider.DetailsImmobilisations, provider.EmpruntsBancaires };
                IPrintTask[] immobilisations = { provider.ImmobilisationsCorporelles, provider.ActifsIncorporels, provider.AutresElementsActifs };
                Assert.All(secondaires.Concat(immobilisations), task => Assert.True(Run(task).Empty));

                var lignes = container.Resolve<IChiffrierManager>().Chiffrier.Lignes;
                ((DetailDefault)lignes["100100"].SousLignes.First().Details.CreateDetail("Caisse")).Debit = 1500;
                ((DetailCout)lignes["155100"].CreateSousLigne("Obligations").Details.CreateDetail("Obligation")).CoutAnP = 8000;
                ((DetailImmobilisation)lignes["176900"].SousLignes.First().Details.CreateDetail("Tracteur")).CoutAnP = 50000;
                lignes["200100"].CreateSousLigne("Marge").Details.CreateDetail("Marge de crédit");

                // Each of the four secondary tasks now prints, together with the tangible fixed
                // assets; the intangible assets got no detail here, so that print stays empty.
                Assert.All(secondaires, task => Assert.False(Run(task).Empty));
                Assert.False(Run(provider.ImmobilisationsCorporelles).Empty);
                Assert.True(Run(provider.ActifsIncorporels).Empty);

                // A depreciation disposal above the opening balance floors the closing balance at
                // zero: the balance sheet (50 000) is 2 000 short of the rolled-forward value.
                var tracteur = (DetailImmobilisation)lignes["176900"].SousLignes.First().Details.Single();
                // Opening depreciation 1000, disposal 3000 and expense 0. Rolling this forward
                // gives 1000 - 3000 = -2000, which the closing balance floors at 0.
                tracteur.AmmSoldeAnP = 1000;
                tracteur.AmmDisposition = 3000;
                tracteur.AmmDepense = 0;
                var builder = new ImmoElementBuilder();
                // The builder turns the fixed-asset lists under "s175000" into rows of cells,
                // flattened here into one sequence.
                var cells = builder.ListToVNC(builder.GetImmoLists(container.Resolve<IChiffrierManager>().Chiffrier, "s175000")).SelectMany(row => row);
                // The cell right after the "Différence" label holds the amount; it is compared
                // through Montant's ToString so the formatting matches what is printed.
                Assert.Equal(new Montant(-2000).ToString(), cells.SkipWhile(cell => cell.Text != "Différence").ElementAt(1).Text);
            });
        }

        [Fact]
        public void ClientPrintHasTheWorksheetAndItsEntries()
        {
            WithNewFile(container =>
            {
                var provider = container.Resolve<PrintTasksProvider>();
                provider.Initialize();
                // The client print set: the worksheet and its four kinds of entries.
                IPrintTask[] client = { provider.Chiffrier, provider.EcritureRenversees, provider.EcrituresReclassement, provider.EcrituresRegularisation, provider.SommaireDesReguls };
                // The names are checked in this order, so the task order the provider gives
                // matters.
                Assert.Equal(new[] { "Chiffrier", "Écritures de renversement", "Écritures de reclassement", "Écritures de régularisation", "Sommaire des régularisations" }, client.Select(t => t.Name));
                Assert.All(client, task => Assert.False(Run(task).Empty));
            });
        }

        /// <summary>
        /// The print buttons of the worksheet (notes, complete listing), lead sheets and tax
        /// schedule screens.
        /// </summary>
        [Fact]
        public void InScreenPrints()
        {
            WithNewFile(container =>
            {
                ((DetailDefault)container.Resolve<IChiffrierManager>().Chiffrier.Lignes["100100"].SousLignes.First().Details.CreateDetail("Caisse")).Debit = 1500;
                var chiffrier = container.Resolve<ChiffrierPrintFactory>();
                Assert.False(Run(chiffrier.BuildDocumentNormalWithNotes()).Empty);
                // More than one page shows that the complete listing goes past the first page.
                Assert.True(Run(chiffrier.BuildDocumentComplet()).Pages.Count() > 1);
                var feuilles = container.Resolve<IFeuilleMaitresseManager>().FeuillesMaitresses;
                var feuillesMaitresses = container.Resolve<IFeuilleMaitressePrintFactory>();
                // The lead sheets (landscape) are previewed and printed on paper turned, as PrintManager
                // prints with PDF mode off.
                Document leadSheets = Run(feuillesMaitresses.Build(feuilles));
                Assert.False(leadSheets.Empty);
                // The engine takes default printer settings. The preview controller below makes
                // the print render pages to images instead of sending them to a printer.
                var engine = new Commons.Print.PrintEngines.PrintDocumentEngine(leadSheets, new PrinterSettings(), 100);
                var preview = new PreviewPrintController();
                engine.PrintDocument.PrintController = preview;
                engine.Print();
                // Width above height means the engine chose landscape paper for the lead sheets.
                Assert.True(engine.PrintDocument.DefaultPageSettings.PaperSize.Width > engine.PrintDocument.DefaultPageSettings.PaperSize.Height);
                // Every previewed page image is also wider than it is tall.
                Assert.All(preview.GetPreviewPageInfo(), p => Assert.True(p.Image.Width > p.Image.Height));
                Assert.False(Run(feuillesMaitresses.BuildIndex(feuilles, container.Resolve<IEntrepriseClientManager>().EntrepriseClient)).Empty);
                // ForcePrint makes the federal schedule print even on this new file.
                Assert.False(Run(container.Resolve<EtatPrintFactory>().BuildDocument(EtatTypes.Fisc_Cedule_Federale, PrintOptions.ForcePrint)).Empty);
            });
        }

        [Fact]
        public void BankConsentLetterPrintsForTheAccount()
        {
            WithNewFile(container =>
            {
                var task = container.Resolve<FormulairesPrintFactory>().PrintConsentementBancaire(new CompteBancaire { NoCompte = "12345" });
                // The task name is "Consentement_" followed by the account number.
                Assert.Equal("Consentement_12345", task.Name);
                Assert.False(Run(task).Empty);
                // Both other consent forms print as well, with no setup on the file.
                Assert.False(Run(container.Resolve<FormulairesPrintFactory>().PrintConsentementTEDF()).Empty);
                Assert.False(Run(container.Resolve<FormulairesPrintFactory>().PrintConsentementFadq()).Empty);
            });
        }

        // A supplier's No. TVQ typed in the firm profile is that supplier's (the box
        // follows the selected one), is saved with the firm and prints on the labour-cost form
        // (TP-1086) of a client that paid the supplier.
        [Fact]
        public void LabourCostFormPrintsTheSupplierTvqTypedInTheFirmProfile()
        {
            // The supplier's tax number goes into the view's box, the view switches suppliers, and
            // then the firm's data is saved and reread. The client pays the reloaded supplier, and
            // the number must appear in the PDF form.
            WithNewFile(container =>
            {
                var common = container.Resolve<ICommonDataManager>();
                // The tag makes both the supplier name and the tax number unique to this run, so
                // Single and Contains cannot match data left from earlier runs.
                string tag = Guid.NewGuid().ToString("N").Substring(0, 6), tvq = "1234567890TQ" + tag;
                var agence = common.Cabinet.Fournisseurs.CreateEntreprise();
                agence.RaisonSociale = "Agence " + tag;
                var autre = common.Cabinet.Fournisseurs.CreateEntreprise();
                // The address boxes of the view need the controllers' providers (set once per run).
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(ZENBELIO.Tests.Controls.ControlsTests).TypeHandle);
                using (var view = new ZENBELIO.Controls.Entreprises.Fournisseurs.EntrepriseFournisseurView())
                {
                    var noTvq = (ZENBELIO.Controls.Common.TextControl)view.Controls.Find("_NoTvq", true).Single();
                    // The number is typed while this supplier is shown. Showing another supplier
                    // must empty the box, so the typed value belongs to the first supplier only.
                    view.Fournisseur = agence;
                    noTvq.Text = tvq;
                    view.Fournisseur = autre;
                    Assert.Equal(string.Empty, noTvq.Text);
                }
                common.Save();
                ProgramContainer.ReadCommonDataAgain();
                var picked = common.Cabinet.Fournisseurs.Single(f => f.NomFournisseur == "Agence " + tag);
                // A 2500 amount paid to the supplier puts it on the labour-cost form.
                container.Resolve<IEntrepriseClientManager>().EntrepriseClient.FournisseursTravaux.Create(picked).Montant = new ZENBELIO.Data.Types.Montant(2500);

                string path = Path.Combine(Path.GetTempPath(), "zenbelio-tp1086-" + tag + ".pdf");
                // The suppliers form is printed to a real PDF file in the temp folder.
                new PdfDocumentPrintEngine(new PrinterSettings(), Run(container.Resolve<FormulairesPrintFactory>().PrintFournisseurs())) { FilePath = path }.Print();
                try
                {
                    // Opened in Import mode, read-only. The text of all pages is joined so the
                    // number is found whatever page it lands on.
                    using (var pdf = PdfSharp.Pdf.IO.PdfReader.Open(path, PdfSharp.Pdf.IO.PdfDocumentOpenMode.Import))
                        Assert.Contains(tvq, string.Concat(pdf.Pages.Cast<PdfSharp.Pdf.PdfPage>().Select(Print.PrintTests.PageText)));
                }
                finally
                {
                    // The PDF is deleted even when the assertion fails.
                    File.Delete(path);
                }
            });
        }

        [Fact]
        public void BatchDialogHandsBackTheProvidersSelectedTasks()
        {
            WithNewFile(container =>
            {
                var provider = container.Resolve<PrintTasksProvider>();
                provider.Initialize();
                // One task is selected on the provider before the dialog is built.
                provider.SetSelected(provider.Chiffrier, true);
                using (var dialog = new PrintBatchDialog { Provider = provider })
                {
                    Assert.Contains(provider.Chiffrier, dialog.SelectedTasks);
                    // The dialog's selection equals the provider's selected tasks in the
                    // provider's order, with none added or dropped.
                    Assert.Equal(provider.Tasks.Where(provider.IsSelected), dialog.SelectedTasks);
                }
            });
        }

        /// <summary>
        /// The TEDF prints; the balance-sheet equation takes the liabilities and the profit
        /// credit-positive (the model's Passif and Avoir sections are PosteInverse).
        /// </summary>
        [Fact]
        public void TEDFPrints()
        {
            WithNewFile(container =>
            {
                var chiffrier = container.Resolve<IChiffrierManager>().Chiffrier;
                ((DetailDefault)chiffrier.Lignes["100100"].SousLignes.First().Details.CreateDetail("Caisse")).Debit = 1000;
                ((DetailDefault)chiffrier.Lignes["215100"].SousLignes.First().Details.CreateDetail("Fournisseur")).Credit = 400;
                ((DetailDefault)chiffrier.Lignes["600100"].SousLignes.First().Details.CreateDetail("Ventes")).Credit = 600;
                var equation = new TEDFEquationBilan(chiffrier);
                // Both the liabilities and the profit come out as positive 400 and 600, though
                // they are credits.
                Assert.Equal(new Montant(400), equation.Passif);
                Assert.Equal(new Montant(600), equation.Benefice);
                Assert.Equal(new Montant(600), equation.BeneficeCTB);
                var factory = container.Resolve<TEDFPrintFactory>();
                Assert.False(Run(factory.PrintEquations()).Empty);
                Assert.False(Run(factory.PrintCompileStocks()).Empty);
                Assert.False(Run(factory.PrintCompileMontant()).Empty);
            });
        }
    
        [Fact]
        public void NotesExportToATextFile()
        {
            WithNewFile(container =>
            {
                string file = Path.Combine(Path.GetTempPath(), "nc-" + Guid.NewGuid().ToString("N") + ".txt");
                // Ticking this cell of the note's "Main" section, "Titre" row, includes the note
                // in the export.
                var checkBox = (ZENBELIO.Documents.Etats.Cell)container.Resolve<IEtatsManager>().GetEtat(ZENBELIO.Core.Documents.Etats.NoteTypes.NC_Continuite_Exploitation).GetSection("Main").GetRow("Titre").GetCell("CheckBox");
                checkBox.Value = true;
                // The notes are exported in the order manager's order.
                new NCExporter(container.Resolve<IDocumentsOrderManager>().OrderedNotes).Export(file);
                // Upper-cased text is searched for "CONTINUIT", so the check ignores case and
                // stops before any accented letter.
                Assert.Contains("CONTINUIT", File.ReadAllText(file).ToUpperInvariant());
            });
        }

        [Fact]
        public void FindAnAmountLeadsToTheWorksheetLine()
        {
            WithNewFile(container =>
            {
                var chiffrierManager = container.Resolve<IChiffrierManager>();
                // The first sub-line of a type that has a manual comparative column gets a known
                // amount.
                var sousLigne = chiffrierManager.Chiffrier.Lignes.SelectMany(l => l.SousLignes).OfType<SousLigneBase>().First();
                sousLigne.ComparatifManuelDebit = 1234.56;
                // With the Double option, searching the stored amount must point to this sub-line
                // and to its comparative debit column.
                var results = new MontantFinder(chiffrierManager).GetResults(1234.56, MontantFindOptions.Double).ToList();
                Assert.Contains(results, r => r.Source == sousLigne.NoLigne && r.Description == "Colonne comparatif au débit");
                // 617.28 is half of the stored amount; searched with no options, it must not match
                // that column.
                Assert.Empty(new MontantFinder(chiffrierManager).GetResults(617.28, 0).Where(r => r.Source == sousLigne.NoLigne && r.Description == "Colonne comparatif au débit"));
            });
        }
    
        /// <summary>
        /// Managed without WithNewFile because this test saves and reopens the file itself; the
        /// finally closes it after the check.
        /// </summary>
        [Fact]
        public void FarmQuotasAreKeptWithTheClientFile()
        {
            var clientManager = ProgramContainer.Shared.Resolve<IClientManager>();
            var agricoleManager = ProgramContainer.Shared.Resolve<IAgricoleManager>();
            string file = Path.Combine(ProgramContainer.ClientsDirectory, "PI" + Guid.NewGuid().ToString("N").Substring(0, 8) + ".g25");
            clientManager.New(file);
            // The first quota's type is used as the key both before and after the reopen.
            ContingentType type = agricoleManager.Contingents.First().ContingentType;
            // 12.5 is a fractional quantity, so it is checked exactly as stored, not rounded.
            agricoleManager.Contingents[type].Quantite = 12.5f;
            clientManager.Save();
            clientManager.Close();
            clientManager.Open(file, true, null);
            try
            {
                Assert.Equal(12.5f, agricoleManager.Contingents[type].Quantite);
            }
            finally
            {
                clientManager.Close();
            }
        }

        [Fact]
        public void PdfModePrintWritesTheFileInThePdfFolder()
        {
            WithNewFile(container =>
            {
                var configManager = container.Resolve<ZENBELIOConfigManager>();
                var print = configManager.Config.Print;
                string pdfFolder = configManager.Config.AppPaths.GetPath(AppPaths.Pdf);
                // The PDF folder may not exist yet. The files already in it are listed so that
                // only the one this print writes is checked.
                Directory.CreateDirectory(pdfFolder);
                var before = Directory.GetFiles(pdfFolder, "*.pdf");
                bool wasActivated = print.PdfPrintActivated;
                print.PdfPrintActivated = true;
                try
                {
                    // Built like the program's own print manager; with PDF mode on, printing the
                    // accounting package writes a file instead of sending it to a printer.
                    new ZENBELIO.Managers.PrintManager(configManager, container.Resolve<EntrepriseClientManager>(), container.Resolve<Commons.Activation.IActivationManager>(), container.Resolve<IActiveYearProvider>())
                        .Print(container.Resolve<ICompositePrintManager>().PrintComptable());
                }
                finally
                {
                    // The flag is restored before the checks, so a failed assertion cannot leave
                    // PDF mode switched on.
                    print.PdfPrintActivated = wasActivated;
                }
                // Single requires exactly one new PDF in the folder from this print.
                string written = Directory.GetFiles(pdfFolder, "*.pdf").Except(before).Single();
                Assert.Contains("Impression comptable", Path.GetFileName(written));
                using (var pdf = PdfSharp.Pdf.IO.PdfReader.Open(written, PdfSharp.Pdf.IO.PdfDocumentOpenMode.Import))
                {
                    Assert.True(pdf.PageCount > 1);
                }
            });
        }
}
}

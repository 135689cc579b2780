using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Commons.DependencyInjection;
using Commons.UI;
using Commons.Utils;
using Xunit;
using ZENBELIO.Core.Config;
using ZENBELIO.Core.Diagnostics;
using ZENBELIO.Core.Diagnostics.Etats;
using ZENBELIO.Core.ImportExport.Export.TEDF;
using ZENBELIO.Core.ImportExport.Import.TrialBalance;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Core.Managers;
using ZENBELIO.Core.Providers;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Managers;
using ZENBELIO.Tests.Converter;
using ZENBELIO.UI.Import;
using ZENBELIO.ValueFinder;

namespace ZENBELIO.Tests.Jobs
{
    /// <summary>
    /// The update check, the TEDF declaration, the trial balance import through its screen
    /// and the diagnostics, through the program's own classes.
    /// </summary>
    public class ToolsTests
    {
        private static void WithNewFile(Action<IContainer> job)
        {
            IContainer container = ProgramContainer.Shared;
            var clientManager = container.Resolve<IClientManager>();
            clientManager.New(Path.Combine(ProgramContainer.ClientsDirectory, "TO" + Guid.NewGuid().ToString("N").Substring(0, 8) + ".g25"));
            try
            {
                job(container);
            }
            finally
            {
                clientManager.Close();
            }
        }

        private static void Debit(IContainer container, string noLigne, double montant)
        {
            var sousLigne = container.Resolve<IChiffrierManager>().Chiffrier.Lignes[noLigne].SousLignes.First();
            ((DetailDefault)sousLigne.Details.CreateDetail("Test")).Debit = montant;
        }

        /// <summary>
        /// For a user the activation server lets update, with the updater beside the program,
        /// a package on the update server newer than the program brings the "Mise à jour" prompt
        /// (answered "Non" here); an older one brings nothing.
        /// </summary>
        [Fact]
        public void UpdateCheckOffersTheServersNewerPackage()
        {
            string folder = Path.Combine(Path.GetTempPath(), "upd-" + Guid.NewGuid().ToString("N"));
            string served = Path.Combine(folder, "srv");
            Directory.CreateDirectory(served);
            File.WriteAllText(Path.Combine(served, "update.zip"), "package");
            File.SetLastWriteTimeUtc(Path.Combine(served, "update.zip"), DateTime.UtcNow);
            int port = 19000 + new Random().Next(1000);
            var server = LocalServers.Program.Start(port, served);
            var settings = (ApplicationSettingsBase)typeof(ExportManager).Assembly.GetType("ZENBELIO.Properties.Settings")
                .GetProperty("Default").GetValue(null);
            object wwwUpd = settings["www_upd"];
            string previous = Environment.CurrentDirectory;
            try
            {
                Environment.CurrentDirectory = folder;
                File.WriteAllText("AppUpdaterLaunch.exe", "updater");
                string program = AppDomain.CurrentDomain.FriendlyName;
                File.WriteAllText(program, "program");
                settings["www_upd"] = "http://127.0.0.1:" + port + "/update/zenbelio/";
                UpdateTools.initSettings(null, settings, 2025);
                UpdateTools.InitActivationSettings(true);

                int prompts = 0;
                using (var timer = new Timer { Interval = 200 })
                {
                    // Answers "Non" to the prompt; any other box (an error) is closed too, so the run never hangs.
                    timer.Tick += (sender, e) =>
                    {
                        foreach (var form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                        {
                            if (form is MiseAJour)
                                prompts++;
                            form.DialogResult = DialogResult.No;
                        }
                    };
                    timer.Start();

                    File.SetLastWriteTimeUtc(program, DateTime.UtcNow.AddDays(-1));
                    UpdateTools.AutoUpdate();
                    Assert.Equal(1, prompts);

                    File.SetLastWriteTimeUtc(program, DateTime.UtcNow.AddDays(1));
                    UpdateTools.AutoUpdate();
                    Assert.Equal(1, prompts);
                }
            }
            finally
            {
                Environment.CurrentDirectory = previous;
                settings["www_upd"] = wwwUpd;
                UpdateTools.initSettings(null, settings, 2025);
                UpdateTools.InitActivationSettings(false);
                server.Stop();
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// The TEDF declaration writes the XML of the worksheet's TEDF amounts and, with the
        /// financial statements, their PDF.
        /// </summary>
        [Fact]
        public void TEDFDeclarationWritesTheXmlAndTheStatementsPdf()
        {
            WithNewFile(container =>
            {
                Debit(container, "100100", 1700);
                // As Program.Main registers it.
                var exportManager = new ExportManager(container.Resolve<IClientManager>(), container.Resolve<IAgricoleManager>(),
                    container.Resolve<ZENBELIOConfigManager>(), container.Resolve<IEntrepriseClientManager>(), container.Resolve<IChiffrierManager>(),
                    container.Resolve<ZENBELIO.Documents.IDocumentsOrderManager>(), container.Resolve<IActiveYearProvider>(),
                    container.Resolve<ICompositePrintManager>(), container.Resolve<EtatFormulas>());
                TEDFExportParams parameters = exportManager.GetParams();
                parameters.DataType = TEDFDataType.AE;
                parameters.DeclarationType = TEDFDeclarationType.Nouveau;
                parameters.PathXML = parameters.PathPDF = Path.Combine(Path.GetTempPath(), "tedf-" + Guid.NewGuid().ToString("N"));

                // Disaster explanations typed with an ampersand or an angle bracket.
                var catastrophe = container.Resolve<IAgricoleManager>().RenseignementsAgri.Catastrophe;
                catastrophe.Enabled = true;
                catastrophe.Production.Causes = ZENBELIO.Data.Agricole.Production.Cause.Climat;
                catastrophe.Production.Explications = "Grêle & gel";
                catastrophe.RevenusDepenses.Causes = ZENBELIO.Data.Agricole.RevenusDepenses.Cause.Prix;
                catastrophe.RevenusDepenses.Explications = "Prix < coûts";

                exportManager.ExportTEDF(parameters);

                string xml = File.ReadAllText(exportManager.XmlFilePath);
                Assert.Contains("<code>100081</code>", xml);
                Assert.Contains("<valeur>1700</valeur>", xml);
                Assert.Equal(new[] { "Grêle & gel", "Prix < coûts" },
                    System.Xml.Linq.XDocument.Parse(xml).Descendants("explication").Select(e => e.Value).ToArray());
                Assert.Equal("%PDF", new string(File.ReadAllText(exportManager.PdfFilePath).Take(4).ToArray()));
                Directory.Delete(parameters.PathXML, true);
            });
        }

        /// <summary>
        /// In the TEDF wizard's farm questions, with a disaster answered "Oui", checking a
        /// cause opens its productions box, and unchecking the only cause checked closes it again.
        /// </summary>
        [Fact]
        public void TEDFWizardCauseOpensItsDetailBoxes()
        {
            WithNewFile(container =>
            {
                var exportManager = new ExportManager(container.Resolve<IClientManager>(), container.Resolve<IAgricoleManager>(),
                    container.Resolve<ZENBELIOConfigManager>(), container.Resolve<IEntrepriseClientManager>(), container.Resolve<IChiffrierManager>(),
                    container.Resolve<ZENBELIO.Documents.IDocumentsOrderManager>(), container.Resolve<IActiveYearProvider>(),
                    container.Resolve<ICompositePrintManager>(), container.Resolve<EtatFormulas>());
                using (var wizard = new ZENBELIO.UI.Export.TEDFExportWizard(exportManager, container.Resolve<DiagnosticManager>(), null))
                {
                    Func<string, object> field = name => typeof(ZENBELIO.UI.Export.TEDFExportWizard)
                        .GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(wizard);
                    ((RadioButton)field("_CatastropheOui")).Checked = true;
                    foreach (var pair in new[] { Tuple.Create("_RevDepCauses", "_RevDepProductions"), Tuple.Create("_CausesUP", "_UPProductions") })
                    {
                        var causes = (CheckedListBox)field(pair.Item1);
                        var productions = (TextBox)field(pair.Item2);
                        causes.SetItemChecked(0, true);
                        Assert.True(productions.Enabled, pair.Item1);
                        causes.SetItemChecked(0, false);
                        Assert.False(productions.Enabled, pair.Item1);
                    }
                }
            });
        }

        /// <summary>
        /// A SimpleComptable trial balance opened in the import screen, its account mapped to
        /// a worksheet line and imported, lands in the trial-balance column of that line.
        /// </summary>
        [Fact]
        public void ImportedTrialBalanceLandsOnTheMappedLine()
        {
            WithNewFile(container =>
            {
                var importManager = container.Resolve<ImportManager>();
                var chiffrierManager = container.Resolve<IChiffrierManager>();
                string file = Path.Combine(Path.GetTempPath(), "bv-" + Guid.NewGuid().ToString("N") + ".csv");
                File.WriteAllText(file, "GL;Description;Debit;Credit\r\n1000;Encaisse;1500.00;\r\n");
                ImportTask task = importManager.Create(new ImportTaskConfig { UserId = importManager.DefaultUserId, ImporterId = "SimpleComptable", TrialBalanceFileName = file });

                using (new ImportViewWrapper(importManager, chiffrierManager, null, null, null))
                {
                    Assert.False(importManager.IsMappingCompleted());
                    task.AddOrReplace(new ItemMapping("1000") { NoLigne = "100100", Destination = chiffrierManager.Chiffrier.Lignes["100100"].SousLignes.First().NoSousLigneComplet });
                    Assert.True(importManager.IsMappingCompleted());
                    importManager.Import();
                }

                Assert.Contains(new MontantFinder(chiffrierManager).GetResults(1500, 0),
                    r => r.Source == "100100" && r.Description == "Colonne balance de vérification au débit");
                File.Delete(file);
            });
        }

        /// <summary>
        /// Two trial balances whose bank accounts map to the same bank sub-line each keep
        /// their own amount there when the import is run again.
        /// </summary>
        [Fact]
        public void TwoTrialBalancesOnOneSubLineKeepTheirAmountsOnReimport()
        {
            WithNewFile(container =>
            {
                var importManager = container.Resolve<ImportManager>();
                var comptesBancaires = container.Resolve<IChiffrierManager>().Chiffrier.Lignes["100200"];
                var sousLigne = comptesBancaires.SousLignes.FirstOrDefault() ?? comptesBancaires.CreateSousLigne("Banque");
                var files = new[] { "1500.00", "700.00" }.Select(debit =>
                {
                    string file = Path.Combine(Path.GetTempPath(), "bv-" + Guid.NewGuid().ToString("N") + ".csv");
                    File.WriteAllText(file, "GL;Description;Debit;Credit\r\n1000;Encaisse;" + debit + ";\r\n");
                    ImportTask task = importManager.Create(new ImportTaskConfig { UserId = importManager.DefaultUserId, ImporterId = "SimpleComptable", TrialBalanceFileName = file });
                    task.AddOrReplace(new ItemMapping("1000") { NoLigne = "100200", Destination = sousLigne.NoSousLigneComplet });
                    return file;
                }).ToList();

                importManager.Import();
                importManager.Import();

                Assert.Equal(new[] { 1500.0, 700.0 },
                    sousLigne.Details.OfType<DetailDefault>().Where(d => d.CodeGL != null && d.CodeGL.StartsWith("1000")).Select(d => d.Debit.Value).ToArray());
                files.ForEach(File.Delete);
            });
        }

        /// <summary>
        /// The mapping screen of a new file's trial balance with the accounts given (lines of
        /// code;description;debit;credit), shown; the work gets the import task and the grid.
        /// </summary>
        private static void WithMappingGrid(string accounts, Action<ImportTask, SourceGrid3.Grid> work)
        {
            WithNewFile(container =>
            {
                var importManager = container.Resolve<ImportManager>();
                string file = Path.Combine(Path.GetTempPath(), "bv-" + Guid.NewGuid().ToString("N") + ".csv");
                File.WriteAllText(file, "GL;Description;Debit;Credit\r\n" + accounts);
                ImportTask task = importManager.Create(new ImportTaskConfig { UserId = importManager.DefaultUserId, ImporterId = "SimpleComptable", TrialBalanceFileName = file });

                using (var form = new Form { Width = 1000 })
                {
                    var editor = new MappingEditor(task, container.Resolve<IChiffrierManager>(), null) { Dock = DockStyle.Fill };
                    form.Controls.Add(editor);
                    form.Show();
                    work(task, (SourceGrid3.Grid)editor.Controls[0]);
                }
                File.Delete(file);
            });
        }

        /// <summary>
        /// In the mapping grid, an account's destination typed in an edit started without a
        /// keystroke (F2, or a click on the active cell) maps the line typed, not the line chosen
        /// in the edit before.
        /// </summary>
        [Fact]
        public void DestinationTypedAfterAnotherEditIsTheLineMapped()
        {
            WithMappingGrid("1000;Encaisse;1500.00;\r\n1200;Clients;800.00;\r\n", (task, grid) =>
            {
                foreach (var edit in new[] { Tuple.Create(3, "100100"), Tuple.Create(4, "120100") })
                {
                    Assert.True(grid.Selection.Focus(new SourceGrid3.Position(edit.Item1, 4)));
                    if (edit.Item1 == 3)
                        DetailsTests.Raise(grid, "OnKeyPress", new KeyPressEventArgs('1'));
                    else
                        DetailsTests.Raise(grid, "OnKeyDown", new KeyEventArgs(Keys.F2));
                    var textBox = (TextBox)((SourceGrid3.Cells.Editors.EditorControlBase)grid[edit.Item1, 4].Editor).Control.Controls[0];
                    textBox.Text = edit.Item2;
                    DetailsTests.Raise(textBox, "OnPreviewKeyDown", new PreviewKeyDownEventArgs(Keys.Enter));
                }

                Assert.Equal(new[] { "100100", "120100" }, task.Items.Select(i => task.Mapping.Get(i).NoLigne));
            });
        }

        /// <summary>
        /// Enter on an account's destination moves to the next account, up to the last, so
        /// destinations typed one after the other map the accounts in order.
        /// </summary>
        [Fact]
        public void EnterMovesToTheNextAccountsDestination()
        {
            var lignes = new[] { "100100", "120100", "250200", "600100" };
            WithMappingGrid("1000;Encaisse;1500.00;\r\n1200;Clients;800.00;\r\n2500;Emprunt;;1300.00\r\n6000;Achats;;1000.00\r\n", (task, grid) =>
            {
                Assert.True(grid.Selection.Focus(new SourceGrid3.Position(3, 4)));
                foreach (string ligne in lignes)
                {
                    var row = grid.Selection.ActivePosition.Row;
                    DetailsTests.Raise(grid, "OnKeyPress", new KeyPressEventArgs('1'));
                    var textBox = (TextBox)((SourceGrid3.Cells.Editors.EditorControlBase)grid[row, 4].Editor).Control.Controls[0];
                    textBox.Text = ligne;
                    DetailsTests.Raise(textBox, "OnPreviewKeyDown", new PreviewKeyDownEventArgs(Keys.Enter));
                }

                Assert.Equal(6, grid.Selection.ActivePosition.Row);
                Assert.Equal(lignes, task.Items.Select(i => task.Mapping.Get(i)?.NoLigne));
            });
        }

        /// <summary>
        /// A new file passes every diagnostic; an asset with nothing against it unbalances
        /// the balance sheet, which the diagnostics report as an error.
        /// </summary>
        [Fact]
        public void DiagnosticsReportAnUnbalancedBalanceSheet()
        {
            WithNewFile(container =>
            {
                var diagnosticManager = container.Resolve<DiagnosticManager>();
                Assert.DoesNotContain(diagnosticManager.RunDiagnostics(), r => r.Result == Result.Error);

                Debit(container, "100100", 1500);

                Assert.Contains(diagnosticManager.RunDiagnostics<BilanDiagnostics>(), r => r.Result == Result.Error);
            });
        }
    }
}

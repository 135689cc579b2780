/*
 * Exercises the worksheet through the shared program container. Most tests open a new client file
 * with a random name in the clients directory, run their work, and close the file in a finally
 * block, so a failing assertion still releases it. Persistence tests go through Reopen, which
 * saves, closes and opens the same path, so what they assert afterwards was read back from the
 * saved file. The firm-profile test works on the common data instead of a client file. The
 * fiscal-rate test builds its category and view by hand, without the container.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Commons.DependencyInjection;
using Xunit;
using ZENBELIO.Controls.Chiffrier.Regularisations;
using ZENBELIO.Core.Config;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Core.Managers;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Chiffrier.LinkedFiles;
using ZENBELIO.Data.Chiffrier.Regularisations;
using ZENBELIO.Data.Chiffrier.Regularisations.Automatique;
using ZENBELIO.Data.Types;
using ZENBELIO.Managers;
using ZENBELIO.Tests.Converter;

namespace ZENBELIO.Tests.Jobs
{
    /// <summary>
    /// The worksheet (firm profile, balancing, automatic entries, lead sheets,
    /// linked files) through the program's container, on new client files.
    /// </summary>
    public class WorksheetTests
    {
        private static string NewFileName()
        {
            // Eight hex digits of a new GUID keep names apart between tests and runs sharing the
            // directory, giving for example WS3f9a01bc.g25.
            return Path.Combine(ProgramContainer.ClientsDirectory, "WS" + Guid.NewGuid().ToString("N").Substring(0, 8) + ".g25");
        }

        private static void WithNewClient(Action<IContainer, IClientManager, string> work)
        {
            IContainer container = ProgramContainer.Shared;
            var clientManager = container.Resolve<IClientManager>();
            string file = NewFileName();
            clientManager.New(file);
            // Close runs even when the work throws, so a failed test does not leave its file open
            // for the next one.
            try { work(container, clientManager, file); }
            finally { clientManager.Close(); }
        }

        private static void Reopen(IClientManager clientManager, string file)
        {
            // Saving before closing is what lets the reopened file carry the changes; a value kept
            // only in memory would fail the assertions that follow.
            clientManager.Save();
            clientManager.Close();
            clientManager.Open(file, true, null);
        }

        /// <summary>
        /// A closed list of automatic entries lets go of the container's settings, which outlive
        /// it (a later conversion on a worker thread would call on its check boxes).
        /// </summary>
        internal static void LetGoOfSettings(RegulAutoSettingListView view)
        {
            // CreateDelegate builds a delegate with the same target and method as the one
            // subscribed, and delegates with equal target and method compare equal, so -= removes
            // this view's handler from each setting.
            foreach (var setting in RegulAutoSettingListView.RegulAutoProvider.Items)
                setting.EnabledChanged -= (EventHandler)Delegate.CreateDelegate(typeof(EventHandler), view, "SettingEnabledChanged");
        }

        private static ISousLigne FirstSousLigne(IChiffrier chiffrier, string prefix)
        {
            // Takes the first sub-line of the first line, in the worksheet's order, whose number
            // starts with the prefix; First throws if no matching line has a sub-line.
            return chiffrier.Lignes.Where(l => l.NoLigne.StartsWith(prefix)).SelectMany(l => l.SousLignes).First();
        }

        [Fact]
        public void Firm_profile_saved_is_read_again_when_the_common_data_reopens()
        {
            IContainer container = ProgramContainer.Shared;
            var manager = container.Resolve<ICommonDataManager>();
            // A random four-character suffix makes the name differ from anything an earlier run
            // saved, so the assertion cannot pass on a stale value.
            manager.Cabinet.RaisonSociale = "Comptables Associés " + Guid.NewGuid().ToString("N").Substring(0, 4);
            string name = manager.Cabinet.RaisonSociale;
            manager.Save();

            // Setting the common-data folder makes the manager read the shared file again.
            var paths = container.Resolve<IGEFConfigManager>().Config.AppPaths;
            paths.SetPath(AppPaths.CommonData, paths[AppPaths.CommonData]);
            Assert.Equal(name, manager.Cabinet.RaisonSociale);
        }

        [Fact]
        public void Automatic_stock_entry_follows_its_check_box()
        {
            WithNewClient((container, clientManager, file) =>
            {
                var chiffrier = container.Resolve<IChiffrierManager>().Chiffrier;
                // Set before the view is created; LetGoOfSettings later walks the same static
                // provider's items to detach the view.
                RegulAutoSettingListView.RegulAutoProvider = container.Resolve<IRegulAutoProvider>();
                using (var form = new Form())
                {
                    var view = new RegulAutoSettingListView { Dock = DockStyle.Fill };
                    form.Controls.Add(view);
                    form.Show();
                    // The check boxes sit inside the view's child controls, so the search flattens
                    // two levels; Single fails unless exactly one box is labelled Stocks.
                    var box = view.Controls.Cast<Control>().SelectMany(c => c.Controls.Cast<Control>())
                        .OfType<ZENBELIO.Controls.Common.CheckBoxControl>().Single(c => c.Text == "Stocks");
                    // A new client file starts with the stock entry present.
                    Assert.Contains(chiffrier.Ecritures, e => e is EcritureVariationStocks);

                    box.Checked = false;
                    Assert.DoesNotContain(chiffrier.Ecritures, e => e is EcritureVariationStocks);
                    box.Checked = true;
                    Assert.Contains(chiffrier.Ecritures, e => e is EcritureVariationStocks);
                    form.Close();
                    // Done after the form closes, so the shared settings stop holding this view.
                    LetGoOfSettings(view);
                }
            });
        }

        [Fact]
        public void Automatic_stock_entry_takes_a_line_per_stock_detail_only()
        {
            WithNewClient((container, clientManager, file) =>
            {
                var chiffrier = container.Resolve<IChiffrierManager>().Chiffrier;
                var entry = chiffrier.Ecritures.OfType<EcritureVariationStocks>().Single();
                int lines = entry.LignesEcriture.Count();

                // 150200 is watched by the stock entry but holds plain details.
                chiffrier.Lignes["150200"].SousLignes.First().Details.CreateDetail("Marchandises");
                Assert.Equal(lines, entry.LignesEcriture.Count());
                // A detail on 140200 must add exactly one entry line, unlike the one on 150200
                // above.
                chiffrier.Lignes["140200"].SousLignes.First().Details.CreateDetail("Énergie");
                Assert.Equal(lines + 1, entry.LignesEcriture.Count());
            });
        }

        [Fact]
        public void Lead_sheet_totals_its_lines_and_keeps_its_preparer()
        {
            WithNewClient((container, clientManager, file) =>
            {
                var manager = container.Resolve<IFeuilleMaitresseManager>();
                var encaisse = manager.FeuillesMaitresses.First(f => f.Name == "Encaisse");
                // Debits 120 on the first sub-line of a line starting with 10. Refresh recomputes
                // the sheet before TotalBV is read, and 120 is expected because a new file holds
                // nothing else there.
                FirstSousLigne(container.Resolve<IChiffrierManager>().Chiffrier, "10").BalanceVerificationDebit = new Montant(120);
                encaisse.Refresh(container.Resolve<IChiffrierManager>().Chiffrier);
                Assert.Equal(120, encaisse.TotalBV.Value);
                encaisse.PreparePar = "JT";

                // The sheet is looked up again by name after the reopen, so the preparer must have
                // been saved with the client file.
                Reopen(clientManager, file);
                Assert.Equal("JT", manager.FeuillesMaitresses.First(f => f.Name == "Encaisse").PreparePar);
            });
        }

        [Fact]
        public void Linked_file_of_a_sub_line_is_kept_with_the_client_file()
        {
            WithNewClient((container, clientManager, file) =>
            {
                var manager = container.Resolve<ILinkedFilesManager>();
                var linked = Path.Combine(Path.GetTempPath(), "facture.pdf");
                manager.AddFile(FirstSousLigne(container.Resolve<IChiffrierManager>().Chiffrier, "10"), linked);

                Reopen(clientManager, file);
                // Fetched again after the reopen instead of reusing the earlier sub-line object;
                // the linked path is then compared as a string.
                var sousLigne = FirstSousLigne(container.Resolve<IChiffrierManager>().Chiffrier, "10");
                Assert.Equal(new[] { linked }, manager.GetFiles(sousLigne).ToArray());
            });
        }

        [Fact]
        public void Balancing_a_balanced_bilan_plans_no_move()
        {
            WithNewClient((container, clientManager, file) =>
            {
                var balancer = new BilanBalanceManager(container.Resolve<EtatFormulas>(), container.Resolve<IChiffrierManager>());
                // A new file's balance sheet is expected to balance already, so the plan is
                // possible with no moves.
                var actions = balancer.Balance();
                Assert.True(actions.Possible);
                Assert.Empty(actions.Moves);
            });
        }

        [Fact]
        public void Fiscal_rate_typed_for_a_category_can_be_put_back_to_its_default()
        {
            // Default rate 0.2; the reset button starts disabled while the category keeps that
            // rate.
            var categorie = new ZENBELIO.Data.Fiscal.CategorieAmortissement("8", "Catégorie 8", new ZENBELIO.Data.Types.TauxAmortissement(0.2f), false, true);
            var view = new ZENBELIO.Controls.Fiscal.CategorieAmortissementView { CategorieAmortissement = categorie };
            var reset = view.Controls.OfType<DevComponents.DotNetBar.ButtonX>().Single();
            Assert.False(reset.Enabled);

            // Entering 0.25 in the rate control must mark the rate manual and enable reset;
            // clicking reset then clears the manual flag.
            view.Controls.OfType<ZENBELIO.Controls.Common.TauxAmortissementControl>().Single().TauxAmortissement = new ZENBELIO.Data.Types.TauxAmortissement(0.25f);
            Assert.True(categorie.IsTauxManuel);
            Assert.True(reset.Enabled);
            reset.PerformClick();
            Assert.False(categorie.IsTauxManuel);
        }
    }
}

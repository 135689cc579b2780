using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Commons.DependencyInjection;
using Xunit;
using ZENBELIO.Core.Managers;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Chiffrier.Regularisations;
using ZENBELIO.Data.Chiffrier.Regularisations.Automatique;
using ZENBELIO.Data.Types;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Managers;
using ZENBELIO.Core.Documents.Etats;
using ZENBELIO.Tests.Converter;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.UI.Chiffrier;
using ZENBELIO.Controls.Chiffrier.Details;

namespace ZENBELIO.Tests.Jobs
{
    /// <summary>
    /// Line details, calculators, summary grids, balancing and adjusting entries
    /// through the program's container, on new client files.
    /// </summary>
    public class DetailsTests
    {
        private static void WithNewClient(Action<IContainer, IChiffrier> work)
        {
            IContainer container = ProgramContainer.Shared;
            var clientManager = container.Resolve<IClientManager>();
            clientManager.New(Path.Combine(ProgramContainer.ClientsDirectory, "DT" + Guid.NewGuid().ToString("N").Substring(0, 8) + ".g25"));
            // The details views' static injections of Program.Main.
            new StaticDependenciesInjector(container).InjectDependencies<DetailDetteLongTermeView>();
            try { work(container, container.Resolve<IChiffrierManager>().Chiffrier); }
            finally { clientManager.Close(); }
        }

        /// <summary>
        /// Runs the work with a shown form, pumping its messages after each step; the exceptions
        /// the message loop reports (paint errors) are returned instead of showing their dialog.
        /// </summary>
        private static List<Exception> Pumped(Control control, params Action[] steps)
        {
            var errors = new List<Exception>();
            ThreadExceptionEventHandler handler = (sender, e) => errors.Add(e.Exception);
            Application.ThreadException += handler;
            try
            {
                using (var form = new Form { Width = 900, Height = 110 })
                {
                    control.Dock = DockStyle.Fill;
                    form.Controls.Add(control);
                    form.Show();
                    foreach (var step in steps)
                    {
                        step();
                        for (int i = 0; i < 20; i++) { Application.DoEvents(); Thread.Sleep(10); }
                    }
                    form.Close();
                }
            }
            finally { Application.ThreadException -= handler; }
            return errors;
        }

        [Fact]
        public void Details_panel_shows_a_line_s_details_and_clears_on_a_line_without_them()
        {
            WithNewClient((container, chiffrier) =>
            {
                var details = chiffrier.Lignes["100100"].SousLignes.Single().Details;
                var wrapper = new DetailsWrapper();
                var errors = Pumped(wrapper,
                    () => wrapper.Details = details,
                    () => ((DetailDefault)details.CreateDetail("Petite caisse")).Debit = new Montant(75),
                    // A line row (no sub-line selected) hands the panel no details.
                    () => wrapper.Details = null,
                    () => wrapper.Details = details);

                Assert.Empty(errors);
                Assert.Equal(75, details.OperationDebit.Value);
            });
        }

        private static IEnumerable<Control> AllControls(Control control)
        {
            return control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(AllControls(c)));
        }

        private static ISousLigne SousLigne(IChiffrier chiffrier, string noLigne)
        {
            return chiffrier.Lignes[noLigne].SousLignes.First();
        }

        [Fact]
        public void Bilan_off_by_rounding_units_balances_once_the_cent_moves_are_written()
        {
            WithNewClient((container, chiffrier) =>
            {
                SousLigne(chiffrier, "100100").BalanceVerificationDebit = new Montant(300.40);
                SousLigne(chiffrier, "120100").BalanceVerificationDebit = new Montant(100.40);
                SousLigne(chiffrier, "215100").BalanceVerificationCredit = new Montant(142.55);
                SousLigne(chiffrier, "600100").BalanceVerificationCredit = new Montant(300.50);
                SousLigne(chiffrier, "710100").BalanceVerificationDebit = new Montant(10.25);
                SousLigne(chiffrier, "714500").BalanceVerificationDebit = new Montant(10.80);
                SousLigne(chiffrier, "719500").BalanceVerificationDebit = new Montant(10.30);
                SousLigne(chiffrier, "714000").BalanceVerificationDebit = new Montant(10.90);
                var etat = container.Resolve<EtatFormulas>();
                Func<string, Montant> total = ligne => etat.GetCell(EtatTypes.Bilan, "main", ligne, "Courant").GetValue<Montant>();
                var balancer = new BilanBalanceManager(etat, container.Resolve<IChiffrierManager>());

                var actions = balancer.Balance();
                Assert.True(actions.Possible);
                Assert.Equal(new[] { 0.21, 0.19, 0.07 }, actions.Moves.Select(m => Math.Round(m.Decimals.Value, 2)));
                balancer.ApplyBalanceActions(actions);

                // The cents go through labelled details; the expenses keep their total, and the
                // retained earnings follow the results as shown, so the bilan balances.
                Assert.Equal(10.51, SousLigne(chiffrier, "719500").Courant.Value, 2);
                Assert.Equal(42.25, new[] { "710100", "714500", "719500", "714000" }.Sum(n => SousLigne(chiffrier, n).Courant.Value), 2);
                Assert.Equal(total("Total Actif"), total("Total Passif Capitaux"));
            });
        }

        private static DetailDetteLongTerme NewDebt(IChiffrier chiffrier, Montant solde, Montant rembourse)
        {
            var dette = (DetailDetteLongTerme)chiffrier.Lignes["250200"].CreateSousLigne("Hypothèque").Details.Single();

            dette.SoldeAnP = solde;
            dette.CapitalRembourse = rembourse;
            return dette;
        }

        [Fact]
        public void Debt_line_details_show_the_loan_rows()
        {
            WithNewClient((container, chiffrier) =>
            {
                var dette = NewDebt(chiffrier, new Montant(80000), new Montant(15000));
                var wrapper = new DetailsWrapper();
                SourceGrid3.Grid grid = null;
                var errors = Pumped(wrapper,
                    () => wrapper.Details = chiffrier.Lignes["250200"].SousLignes.Single().Details,
                    () => grid = AllControls(wrapper.Controls.OfType<DetailDetteLongTermeView>().Single()).OfType<SourceGrid3.Grid>().Single());

                Assert.Empty(errors);
                Assert.True(grid.Rows[0].Height > 5);
                Assert.Equal(65000, dette.SoldeAnC.Value);
            });
        }

        private static Montant Bilan(IContainer container, string section, string row) =>
            container.Resolve<EtatFormulas>().GetCell(ZENBELIO.Core.Documents.Etats.EtatTypes.Bilan, section, row, "Courant").GetValue<Montant>();

        /// <summary>The depreciation the details compute is posted by the automatic entry
        /// (expense debited, the asset's accumulated-depreciation sub-line credited) and the Bilan shows the
        /// fixed assets net of it.</summary>
        [Fact]
        public void Fixed_asset_at_20_percent_depreciates_a_fifth_of_its_cost()
        {
            WithNewClient((container, chiffrier) =>
            {
                // The switch as a program just started has it: the shared container's switches keep what an
                // earlier test's conversion or opened file left (ChiffrierDao.Load, ClientStage6 turn them off).
                container.Resolve<IRegulAutoProvider>().Enable(EcritureDotationsAmortissement.RegulAutoSetting);
                var sousLigne = chiffrier.Lignes["176900"].SousLignes.First();
                var immo = (DetailImmobilisation)sousLigne.Details.CreateDetail("Tracteur");
                immo.Taux = TauxAmortissement.Parse("20 %");
                immo.CoutAnP = new Montant(50000);
                Assert.Equal(10000, immo.AmmDepense.Value);

                immo.Taux = TauxAmortissement.Parse("5 ans");
                Assert.Equal(10000, immo.AmmDepense.Value);

                sousLigne.BalanceVerificationDebit = new Montant(50000);
                SousLigne(chiffrier, "321000").BalanceVerificationCredit = new Montant(50000);
                var ac = chiffrier.Lignes["176900"].SousLignes.OfType<SousLigneAcImmo>().Single();
                Assert.Equal(10000, ac.CourantCredit.Value);
                Assert.Equal(40000, Bilan(container, "main.Autres actifs", "Immobilisations corporelles").Value);
                Assert.Equal(Bilan(container, "main", "Total Actif"), Bilan(container, "main", "Total Passif Capitaux"));
            });
        }

        internal static void Raise(Control control, string method, EventArgs e) =>
            typeof(Control).GetMethod(method, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic, null, new[] { e.GetType() }, null)
                .Invoke(control, new object[] { e });

        /// <summary>On a fixed-asset line's details, the half-year option leaves the calculator link
        /// uncovered and a click on it asks for the calculator; a month-year typed without the date separator
        /// in the acquisition column (shown for a "/mois" rate) is refused.</summary>
        [Fact]
        public void Fixed_asset_calculator_link_is_clickable_and_a_month_year_without_separator_is_refused()
        {
            WithNewClient((container, chiffrier) =>
            {
                new StaticDependenciesInjector(container).InjectDependencies<DetailsImmobilisationList>();
                var details = SousLigne(chiffrier, "176900").Details;
                var immo = (DetailImmobilisation)details.CreateDetail("Tracteur");
                immo.Taux = TauxAmortissement.Parse("2/mois");
                var acquisition = immo.DateAcquisition;
                var wrapper = new DetailsWrapper();
                int requests = 0;
                wrapper.CalculImmobilisationRequested += (sender, e) => requests++;
                SourceGrid3.Grid grid = null;
                Control covering = null;
                var errors = Pumped(wrapper, () => wrapper.Details = details,
                    () =>
                    {
                        grid = AllControls(wrapper).OfType<SourceGrid3.Grid>().Single();
                        var link = System.Drawing.Point.Add(grid.PositionToDisplayRect(new SourceGrid3.Position(0, 0)).Location, new System.Drawing.Size(4, 4));
                        covering = grid.GetChildAtPoint(link);
                        Raise(grid, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, link.X, link.Y, 0));
                        Raise(grid, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, link.X, link.Y, 0));
                    },
                    () =>
                    {
                        Assert.True(grid.Selection.Focus(new SourceGrid3.Position(4, 4)));
                        Raise(grid, "OnKeyPress", new KeyPressEventArgs('0'));
                        var editor = (SourceGrid3.Cells.Editors.EditorControlBase)grid[4, 4].Editor;
                        var textBox = (TextBox)editor.Control.Controls[0];
                        textBox.Text = "042025";
                        Raise(textBox, "OnPreviewKeyDown", new PreviewKeyDownEventArgs(Keys.Enter));
                    });

                Assert.Empty(errors);
                Assert.Null(covering);
                Assert.Equal(1, requests);
                Assert.Equal(acquisition, immo.DateAcquisition);
            });
        }

        /// <summary>Delete on a line's prior-period amounts, which are shown read-only, leaves the line's
        /// current amounts as they are.</summary>
        [Fact]
        public void Delete_on_a_prior_period_amount_keeps_the_line_s_current_credit()
        {
            WithNewClient((container, chiffrier) =>
            {
                var details = chiffrier.Lignes["100100"].SousLignes.Single().Details;
                var detail = (DetailDefault)details.CreateDetail("Petite caisse");
                detail.Credit = new Montant(40);
                var wrapper = new DetailsWrapper();
                SourceGrid3.Grid grid = null;
                Action<int> delete = column =>
                {
                    Assert.True(grid.Selection.Focus(new SourceGrid3.Position(3, column)));
                    Raise(grid, "OnKeyDown", new KeyEventArgs(Keys.Delete));
                };
                var errors = Pumped(wrapper, () => wrapper.Details = details,
                    () => grid = AllControls(wrapper).OfType<SourceGrid3.Grid>().Single(),
                    // The prior-period debit and credit columns.
                    () => delete(5),
                    () => delete(6));

                Assert.Empty(errors);
                Assert.Equal(40, detail.Credit.Value);
            });
        }

        /// <summary>An amount typed in the blank row of the fixed assets makes one new asset; once the
        /// first asset is deleted, the calculator link asks for the asset that now comes first.</summary>
        [Fact]
        public void Fixed_asset_blank_row_makes_one_asset_and_the_calculator_follows_the_first_one()
        {
            WithNewClient((container, chiffrier) =>
            {
                new StaticDependenciesInjector(container).InjectDependencies<DetailsImmobilisationList>();
                var details = SousLigne(chiffrier, "176900").Details;
                var tracteur = (DetailImmobilisation)details.CreateDetail("Tracteur");
                int before = details.Count();
                var wrapper = new DetailsWrapper();
                DetailImmobilisation asked = null;
                wrapper.CalculImmobilisationRequested += (sender, e) => asked = e.DetailImmobilisation;
                SourceGrid3.Grid grid = null;
                var errors = Pumped(wrapper, () => wrapper.Details = details,
                    () =>
                    {
                        grid = AllControls(wrapper).OfType<SourceGrid3.Grid>().Single();
                        // The previous depreciation balance (column 10) of the blank last row.
                        grid[grid.RowsCount - 1, 10].Value = new Montant(1200);
                    },
                    () => details.Remove(tracteur),
                    () =>
                    {
                        var link = System.Drawing.Point.Add(grid.PositionToDisplayRect(new SourceGrid3.Position(0, 0)).Location, new System.Drawing.Size(4, 4));
                        Raise(grid, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, link.X, link.Y, 0));
                        Raise(grid, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, link.X, link.Y, 0));
                    });

                Assert.Empty(errors);
                Assert.Equal(before, details.Count());
                var added = details.Cast<DetailImmobilisation>().Single();
                Assert.Equal(1200, added.AmmSoldeAnP.Value);
                Assert.Same(added, asked);
            });
        }

        /// <summary>The current portion the loan calculator gives a debt stands on the current-liabilities
        /// side of the Bilan and comes off the long-term debt.</summary>
        [Fact]
        public void Loan_current_portion_stands_with_the_current_liabilities()
        {
            WithNewClient((container, chiffrier) =>
            {
                var dette = NewDebt(chiffrier, new Montant(50000), Montant.Zero);
                dette.CapitalPortionCT1 = new Montant(9338.69);
                SousLigne(chiffrier, "250200").BalanceVerificationCredit = new Montant(50000);
                SousLigne(chiffrier, "100100").BalanceVerificationDebit = new Montant(50000);

                Assert.Equal(9339, Bilan(container, "main.Passif", "Dette LT echeant").Value);
                Assert.Equal(9339, Bilan(container, "main", "Sous total passif CT").Value);
                Assert.Equal(40661, Bilan(container, "main.Autres passifs", "Dette long terme").Value);
                Assert.Equal(Bilan(container, "main", "Total Actif"), Bilan(container, "main", "Total Passif Capitaux"));
            });
        }

        [Fact]
        public void Debts_summary_counts_the_debts_and_totals_their_closing_balance()
        {
            WithNewClient((container, chiffrier) =>
            {
                NewDebt(chiffrier, new Montant(80000), new Montant(15000));
                var view = new DettesView(container.Resolve<IPeriodeProvider>(), container.Resolve<IChiffrierManager>());
                SourceGrid3.Grid footer = null;
                SourceGrid3.Grid debts = null;
                var errors = Pumped(view, () => view.Reset(),
                    () => footer = AllControls(view).OfType<SourceGrid3.Grid>().Single(g => g.RowsCount > 2 && g[0, 0] != null && g[0, 0].DisplayText == "Nbre de dettes"),
                    () => debts = AllControls(view).OfType<SourceGrid3.Grid>().Single(g => g != footer));

                Assert.Empty(errors);
                Assert.Equal("1", footer[2, 0].DisplayText);
                Assert.Equal(65000, ((Montant)footer[3, 3].Value).Value);
                // The amount renegotiable next year is typed in, beside its heading.
                int renego = Enumerable.Range(0, debts.RowsCount).Single(r => debts[r, 2] != null && debts[r, 2].DisplayText == "Renégo. prochain ex.");
                Assert.NotNull(debts[renego, 3].Editor);
            });
        }

        [Fact]
        public void Details_panel_shows_every_kind_of_line_details()
        {
            WithNewClient((container, chiffrier) =>
            {
                new StaticDependenciesInjector(container).InjectDependencies<DetailApportReporteView>().InjectDependencies<DetailObligationView>()
                    .InjectDependencies<DetailsActionsRachetablesView>().InjectDependencies<DetailsImmobilisationList>().InjectDependencies<DetailsStockList>()
                    .InjectDependencies<DetailsStockAgricoleList>().InjectDependencies<DetailsStockAgricoleReventeList>().InjectDependencies<DetailsPlacementList>()
                    .InjectDependencies<DetailsPlacementAvecCourtTermeList>().InjectDependencies<DetailsPlacementPartsList>()
                    .InjectDependencies<DetailsPlacementAvecJusteValeurList>().InjectDependencies<DetailsPlacementAvecGainLatentList>();
                var byKind = chiffrier.Lignes
                    .Select(l => l.SousLignes.FirstOrDefault() ?? (l.AllowDynamic ? l.CreateSousLigne("Essai") : null))
                    .Where(sl => sl != null)
                    .GroupBy(sl => sl.Details.GetType())
                    .Select(g => g.First().Details).ToList();
                var wrapper = new DetailsWrapper();
                var errors = Pumped(wrapper, byKind.Select(d => (Action)(() => wrapper.Details = d)).ToArray());
                Assert.True(byKind.Count > 15);
                Assert.Empty(errors);
            });
        }

        /// <summary>The fixed-asset depreciation. A "/mois" rate counts the months from the acquisition
        /// to the end of a period that spans two years (an acquisition in February of the end year gives 2
        /// months, not 14); a rate in years divides the net base when disposals pass acquisitions; the cap
        /// brings the closing accumulated depreciation to the closing cost, disposals' depreciation included.</summary>
        [Fact]
        public void Fixed_asset_depreciation_counts_months_divides_by_years_and_caps_at_the_cost()
        {
            WithNewClient((container, chiffrier) =>
            {
                var details = SousLigne(chiffrier, "176900").Details;

                var vendu = (DetailImmobilisation)details.CreateDetail("Camion");
                vendu.Taux = TauxAmortissement.Parse("5 ans");
                vendu.CoutAnP = new Montant(10000);
                vendu.AmmSoldeAnP = new Montant(4000);
                vendu.CoutDisposition = new Montant(2000);
                vendu.AmmDisposition = new Montant(800);
                // (10000 - 4000 - 2000 + 800) / 5
                Assert.Equal(960, vendu.AmmDepense.Value);

                var remplace = (DetailImmobilisation)details.CreateDetail("Outillage");
                remplace.Taux = TauxAmortissement.Parse("2 ans");
                remplace.CoutAnP = new Montant(10000);
                remplace.AmmSoldeAnP = new Montant(9500);
                remplace.CoutAcquisition = new Montant(1000);
                remplace.CoutDisposition = new Montant(1000);
                remplace.AmmDisposition = new Montant(950);
                Assert.Equal(1450, remplace.AmmDepense.Value);
                Assert.Equal(remplace.CoutAnC, remplace.AmmSoldeAnC);

                var periode = container.Resolve<IEntrepriseClientManager>().EntrepriseClient.Periodes.Courant;
                periode.Debut = new DateTime(2023, 4, 1);
                periode.Fin = new DateTime(2024, 3, 31);
                var achete = (DetailImmobilisation)details.CreateDetail("Ordinateur");
                achete.Taux = TauxAmortissement.Parse("2/mois");
                achete.CoutAcquisition = new Montant(10000);
                achete.DateAcquisition = new DateTime(2024, 2, 15);
                // 10000 × 2 % × 2 months (February and March)
                Assert.Equal(400, achete.AmmDepense.Value);
            });
        }

        /// <summary>The loan calculator works on a copy of the loan, so what is changed in it leaves the
        /// loan's own schedule as it was; 18 months paid yearly makes 2 payments, and the payment is sized for
        /// 2 (it was sized for 1, the whole loan and its interest in the first payment).</summary>
        [Fact]
        public void Loan_copy_leaves_the_loan_s_schedule_and_the_payment_is_sized_for_every_payment()
        {
            var emprunt = new Emprunt(new DateTime(2023, 1, 1), new DateTime(2023, 2, 1), 12000, 0, 0.06, 12, Frequence.Mensuel);
            Assert.Equal(12000, emprunt.TotalCapital, 2);
            var copie = emprunt.Clone();
            copie.CapitalEmprunte = 30000;
            Assert.Equal(30000, copie.TotalCapital, 2);
            Assert.Equal(12000, emprunt.TotalCapital, 2);

            var annuel = new Emprunt(new DateTime(2023, 1, 1), new DateTime(2024, 1, 1), 10000, 0, 0.10, 18, Frequence.Annuel);
            var versements = annuel.Versements.ToList();
            Assert.Equal(2, versements.Count);
            Assert.All(versements, v => Assert.Equal(annuel.Versement, v.Capital + v.Interet, 1));
            Assert.Equal(0, versements.Last().Solde, 2);
        }

        /// <summary>A detail inserted with no place, or past the end of the list, goes at the end, and
        /// the sub-line and the other listeners are told of it as of any insert (nothing was told for no
        /// place, and past the end threw once the detail was already in the list).</summary>
        [Fact]
        public void Detail_inserted_without_a_place_or_past_the_end_goes_last_and_is_told()
        {
            WithNewClient((container, chiffrier) =>
            {
                var sousLigne = SousLigne(chiffrier, "100100");
                var details = sousLigne.Details;
                var premier = details.CreateDetail("Petite caisse");
                var told = new List<IDetail>();
                details.DetailInserted += (sender, e) => told.Add(e.Detail);
                var sansPlace = new DetailDefault(details, sousLigne);
                var apresFin = new DetailDefault(details, sousLigne);

                details.InsertAtIndex(null, sansPlace);
                details.InsertAtIndex(5, apresFin);

                Assert.Equal(new IDetail[] { premier, sansPlace, apresFin }, details.ToArray());
                Assert.Equal(new IDetail[] { sansPlace, apresFin }, told);
            });
        }

        /// <summary>At the year's rollover a placement with unrealized gains clears its fair value as well
        /// as its gains, both being the closing year's figures (the fair value stayed).</summary>
        [Fact]
        public void Year_rollover_clears_a_placement_s_fair_value_and_unrealized_gains()
        {
            WithNewClient((container, chiffrier) =>
            {
                var ligne = chiffrier.Lignes["152000"];
                var sousLigne = ligne.SousLignes.FirstOrDefault() ?? ligne.CreateSousLigne("Actions");
                var placement = (DetailPlacementAvecGainLatent)sousLigne.Details.CreateDetail("Actions");
                placement.CoutAnP = new Montant(10000);
                placement.JusteValeur = new Montant(12000);
                placement.GainsLatents = new Montant(2000);

                placement.DecalerAnnee(new DateTime(2024, 1, 1));

                Assert.Equal(10000, placement.CoutAnP.Value);
                Assert.Equal(Montant.Zero, placement.JusteValeur);
                Assert.Equal(Montant.Zero, placement.GainsLatents);
            });
        }

        /// <summary>The half-year option ticked on a fixed-asset line's details stays ticked when the
        /// details are shown again (reading it threw, no program-wide provider being set).</summary>
        [Fact]
        public void Fixed_asset_half_year_option_stays_ticked_when_the_details_are_shown_again()
        {
            WithNewClient((container, chiffrier) =>
            {
                new StaticDependenciesInjector(container).InjectDependencies<DetailsImmobilisationList>();
                var details = SousLigne(chiffrier, "176900").Details;
                details.CreateDetail("Tracteur");
                var wrapper = new DetailsWrapper();
                Func<CheckBox> box = () => wrapper.Controls.Find("cmbDemiAnnuite", true).OfType<CheckBox>().Single();
                bool shownTicked = false;
                var errors = Pumped(wrapper, () => wrapper.Details = details,
                    () => box().Checked = true,
                    () => wrapper.Details = null,
                    () => wrapper.Details = details,
                    () => shownTicked = box().Checked);

                Assert.Empty(errors);
                Assert.True(shownTicked);
                Assert.True(((DetailsImmo)details).DemieAnnuiteEnabled);
            });
        }

        /// <summary>An automobile's tax detail has a non-deductible part whatever reference reads it, so
        /// its description and the schedule show it (through the base type it read the category's flag).</summary>
        [Fact]
        public void Automobile_tax_detail_has_a_non_deductible_part_through_the_base_type()
        {
            WithNewClient((container, chiffrier) =>
            {
                var sousLigne = SousLigne(chiffrier, "176900");
                sousLigne.Details.CreateDetail("Camionnette");
                ZENBELIO.Data.Chiffrier.Fiscal.Immobilisations.DetailImmoFiscale auto =
                    new ZENBELIO.Data.Chiffrier.Fiscal.Immobilisations.ImmoFiscaleAuto(sousLigne, null).Items.Single();

                Assert.True(auto.HasPNA);
                Assert.EndsWith(" (P. A.)", auto.Description);
            });
        }
    }
}

/*
 * Checks that data entered on a client file, or picked from the firm's shared data, survives a
 * save and a reopen, and that the title editor, options window and about dialog store or show the
 * expected values. The client-file tests run inside WithNewFile, which creates a uniquely named
 * file, gives the test a callback that saves, closes and reopens it, and closes the file at the
 * end. Firm data is saved and then reread with ProgramContainer.ReadCommonDataAgain before it is
 * looked up, so the tests work on the reloaded objects. The UI tests use Descendants to find
 * controls in a window and drive them as a user would.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Commons.DependencyInjection;
using Commons.FormManagement;
using Commons.FormManagement.ControlRepository;
using Commons.FormManagement.DockPanelSuite;
using Xunit;
using ZENBELIO.Core.Config;
using ZENBELIO.Core.Managers;
using ZENBELIO.Data.Dao.Entreprises;
using ZENBELIO.Data.Dao.Fournisseurs;
using ZENBELIO.Data.Dao.Personnes;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Fournisseurs;
using ZENBELIO.Data.Personnes;
using ZENBELIO.Data.Types;
using ZENBELIO.Controls.Personnes;
using ZENBELIO.Tests.Converter;
using ZENBELIO.UI;
using ZENBELIO.UI.Personnes;

namespace ZENBELIO.Tests.Jobs
{
    /// <summary>
    /// Client identification, what it picks from the firm profile and its options, through
    /// the program's container, on new client files saved and opened again.
    /// </summary>
    public class IdentificationTests
    {
        /// <summary>
        /// Runs the work on a new client file; the action it is given saves, closes and opens the
        /// file again.
        /// </summary>
        private static void WithNewFile(Action<Action> work)
        {
            // The client manager is one shared service, so the callback's Save, Close and Open
            // below act on the same file that New opened here.
            var clientManager = ProgramContainer.Shared.Resolve<IClientManager>();
            // The name is "ID" plus the first 8 of the Guid's 32 hex digits, so each run gets a
            // fresh file in the clients directory and does not clash with files left by earlier
            // runs.
            string file = Path.Combine(ProgramContainer.ClientsDirectory, "ID" + Guid.NewGuid().ToString("N").Substring(0, 8) + ".g25");
            clientManager.New(file);
            // The callback saves, closes and reopens the same path, so anything asserted after it
            // comes from the file. The finally closes the file even when an assertion inside work
            // throws.
            try { work(() => { clientManager.Save(); clientManager.Close(); clientManager.Open(file, true, null); }); }
            finally { clientManager.Close(); }
        }

        /// <summary>
        /// Firm records are made and saved first, then looked up again after the reload. The client
        /// file refers to these reloaded objects, and after reopening it must resolve to the same
        /// instances.
        /// </summary>
        [Fact]
        public void Accountant_bank_account_and_labour_supplier_picked_from_the_firm_come_back_with_the_client_file()
        {
            IContainer container = ProgramContainer.Shared;
            var common = container.Resolve<ICommonDataManager>();
            // A 6-hex-digit tag makes the names unique, so the Single lookups below find this
            // run's records and not ones saved by earlier runs.
            string tag = Guid.NewGuid().ToString("N").Substring(0, 6);
            var comptable = common.Cabinet.Comptables.CreateComptable();
            comptable.Nom = "Gagnon" + tag;
            var institution = common.Cabinet.InstitutionsFinancieres.Create();
            institution.RaisonSociale = "Caisse " + tag;
            var fournisseur = common.Cabinet.Fournisseurs.CreateEntreprise();
            fournisseur.RaisonSociale = "Agence " + tag;
            common.Save();
            // After the reload the objects created above are not used again; the three lookups
            // below fetch the instances now held by the firm's data.
            ProgramContainer.ReadCommonDataAgain();
            comptable = common.Cabinet.Comptables.Single(c => c.Nom == "Gagnon" + tag);
            institution = common.Cabinet.InstitutionsFinancieres.Single(i => i.RaisonSociale == "Caisse " + tag);
            // The lookup matches NomFournisseur against the RaisonSociale set above, so the test
            // relies on a company supplier's name being its RaisonSociale.
            var picked = common.Cabinet.Fournisseurs.Single(f => f.NomFournisseur == "Agence " + tag);

            // The client save writes these picks through the firm's DAOs: already in the firm's
            // data, they are not inserted again (an insert fails, and the client save with it).
            Assert.Null(Record.Exception(() => container.Resolve<IComptableDao>("commonComptableDao").Save(comptable)));
            Assert.Null(Record.Exception(() => container.Resolve<IInstitutionFinanciereDao>("commonInstitutionFinanciereDao").Save(institution)));
            Assert.Null(Record.Exception(() => container.Resolve<IFournisseurDao>("commonFournisseurDao").Save(picked)));

            // Resolved once, outside the file. EntrepriseClient is read again after each reopen
            // instead of keeping the first reference.
            var entrepriseClientManager = container.Resolve<IEntrepriseClientManager>();
            WithNewFile(saveAndReopen =>
            {
                var client = entrepriseClientManager.EntrepriseClient;
                client.ComptableResponsable = comptable;
                client.ComptesBancaires.Add(new CompteBancaire { NoCompte = "12345-001", Institution = institution });
                // Create links the firm's supplier to the client and returns the line whose amount
                // is set to 1500.
                client.FournisseursTravaux.Create(picked).Montant = new Montant(1500);

                saveAndReopen();
                // Read again so the assertions check the client loaded from the file, not the
                // object edited before saving.
                client = entrepriseClientManager.EntrepriseClient;
                // Assert.Same, not Equal: the reopened file must give back the firm's own object,
                // not a copy with the same values.
                Assert.Same(comptable, client.ComptableResponsable);
                var compte = client.ComptesBancaires.Single();
                Assert.Equal("12345-001", compte.NoCompte);
                Assert.Same(institution, compte.Institution);
                var travail = client.FournisseursTravaux.Single();
                Assert.Same(picked, travail.Fournisseur);
                Assert.Equal(1500, travail.Montant.Value);
            });
        }
        /// <summary>
        /// Walks the control tree depth first and yields each child before that child's own
        /// descendants. The control passed in is not yielded, and a control with no children yields
        /// nothing.
        /// </summary>
        private static IEnumerable<Control> Descendants(Control control)
        {
            foreach (Control child in control.Controls)
            {
                yield return child;
                foreach (Control grandChild in Descendants(child))
                    yield return grandChild;
            }
        }

        /// <summary>
        /// Company dates, provincial number, mandate flags and print options are set, then read
        /// back after a save and a reopen.
        /// </summary>
        [Fact]
        public void Company_mandate_and_print_options_come_back_with_the_client_file()
        {
            IContainer container = ProgramContainer.Shared;
            var entrepriseClientManager = container.Resolve<IEntrepriseClientManager>();
            WithNewFile(saveAndReopen =>
            {
                var client = entrepriseClientManager.EntrepriseClient;
                client.DateCreation = new DateTime(2010, 3, 15);
                client.NumerosProvinciaux.NoNEQ = "1170000001";
                // Flipping the current value means the saved value differs from the default
                // whatever that default is. The flipped value is kept for the assertion after the
                // reopen.
                client.Mandat.ComptableUnique = !client.Mandat.ComptableUnique;
                bool comptableUnique = client.Mandat.ComptableUnique;
                client.Mandat.TransformationFabrication = true;
                client.Mandat.MandatOptionsImpression.MentionText = "BROUILLON";
                client.Mandat.MandatOptionsImpression.ImprimerBnr = false;

                saveAndReopen();
                client = entrepriseClientManager.EntrepriseClient;
                Assert.Equal(new DateTime(2010, 3, 15), client.DateCreation);
                Assert.Equal("1170000001", client.NumerosProvinciaux.NoNEQ);
                Assert.Equal(comptableUnique, client.Mandat.ComptableUnique);
                Assert.True(client.Mandat.TransformationFabrication);
                Assert.Equal("BROUILLON", client.Mandat.MandatOptionsImpression.MentionText);
                Assert.False(client.Mandat.MandatOptionsImpression.ImprimerBnr);
            });
        }

        [Fact]
        public void Shareholder_entered_as_a_person_comes_back_with_shares_function_and_signed_document()
        {
            IContainer container = ProgramContainer.Shared;
            var entrepriseClientManager = container.Resolve<IEntrepriseClientManager>();
            WithNewFile(saveAndReopen =>
            {
                // As the owners screen does: the person from the person editor joins the client's
                // persons, then becomes a shareholder.
                var personne = new Personne { Prenom = "Jean", Nom = "Tremblay" };
                personne.InformationContact.Adresse.Ville = "Rimouski";
                entrepriseClientManager.PersonneProvider.Add(personne);
                var proprietaires = entrepriseClientManager.EntrepriseClient.Proprietaires;
                // The cast assumes that creating an owner from a person gives a shareholder; any
                // other kind would throw here.
                var actionnaire = (IActionnaire)proprietaires.Create(personne);
                proprietaires.Add(actionnaire);
                actionnaire.PourcentageParts = new Pourcentage(100);
                actionnaire.Fonctions = AdministrateurFonctions.President;
                var bilan = proprietaires.GetDocuments().First();
                proprietaires.SetActivation(actionnaire, new[] { bilan }, true);

                saveAndReopen();
                proprietaires = entrepriseClientManager.EntrepriseClient.Proprietaires;
                // Single also checks that the save made exactly one signatory and no extra one.
                var back = (IActionnaire)proprietaires.GetSignataires().Single();
                Assert.Equal("Tremblay", back.Nom);
                Assert.Equal("Rimouski", back.InformationContact.Adresse.Ville);
                Assert.Equal(new Pourcentage(100), back.PourcentageParts);
                Assert.Equal(AdministrateurFonctions.President, back.Fonctions);
                // Documents are compared through ToString because after the reopen they are
                // different instances from the one captured before saving.
                Assert.Equal(new[] { bilan.ToString() }, proprietaires.GetDocuments(back).Select(d => d.ToString()).ToArray());
            });
        }

        // Supprimer hands the owners' list the person (ProprietairesController), who
        // leaves the shareholders the file saves.
        [Fact]
        public void Shareholder_removed_with_Supprimer_does_not_come_back_with_the_client_file()
        {
            var entrepriseClientManager = ProgramContainer.Shared.Resolve<IEntrepriseClientManager>();
            WithNewFile(saveAndReopen =>
            {
                var proprietaires = entrepriseClientManager.EntrepriseClient.Proprietaires;
                // Two owners are made and saved, so the removal below works on owners loaded from
                // the file rather than on ones still only in memory.
                foreach (string nom in new[] { "Tremblay", "Gagnon" })
                {
                    var personne = new Personne { Nom = nom };
                    entrepriseClientManager.PersonneProvider.Add(personne);
                    proprietaires.Create(personne);
                }
                saveAndReopen();
                proprietaires = entrepriseClientManager.EntrepriseClient.Proprietaires;
                // The owner is removed through the signatories list read after the reopen. The
                // second save and reopen then show whether the removal reached the file.
                proprietaires.Remove(proprietaires.GetSignataires().Single(p => p.Nom == "Tremblay"));

                saveAndReopen();
                Assert.Equal(new[] { "Gagnon" }, entrepriseClientManager.EntrepriseClient.Proprietaires.GetSignataires().Select(p => p.Nom).ToArray());
            });
        }

        // A title made with "+" in the person editor joins the firm's titles and is saved
        // with the firm's data (a contact's title is read back from them at the next start).
        [Fact]
        public void Title_made_in_the_person_editor_is_saved_with_the_firms_titles()
        {
            var common = ProgramContainer.Shared.Resolve<ICommonDataManager>();
            // A unique full title, so the final Contains finds the title made by this run and not
            // one left by an earlier run.
            string complet = "Docteur " + Guid.NewGuid().ToString("N").Substring(0, 6);
            var formManager = new FormManager(new BasicControlRepositoryFactory(), new DockPanelFormInitializer());
            // Registers AppellationEditor as the modifier for Appellation, so the "+" click below
            // opens that editor.
            formManager.Configure(new ReviewTests.Configuration(manager => manager.AddModifier<Appellation, AppellationEditor>()));
            // The title editor, modal, is filled in and accepted as the user does.
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                var editor = Application.OpenForms.Cast<Form>().SelectMany(Descendants).OfType<AppellationEditor>().FirstOrDefault();
                // The editor may not be open yet; returning keeps the timer polling on the next
                // tick.
                if (editor == null) return;
                // Stopped first, so a later tick cannot fill in or click a second time while this
                // one runs.
                timer.Stop();
                ((ZENBELIO.Controls.Common.TextControl)editor.Controls.Find("_Complet", true).Single()).Text = complet;
                Descendants(editor).OfType<DevComponents.DotNetBar.ButtonX>().Single(b => b.Text == "OK").PerformClick();
            };
            using (formManager.MainForm)
            using (timer)
            using (var personneEditor = new PersonneEditor(formManager, common))
            {
                timer.Start();
                var appellation = Descendants(personneEditor).OfType<AppellationControl>().Single();
                // Calls the control's private "+" handler through reflection, with a null sender
                // and empty args, as the button click would. It returns once the modal editor has
                // been accepted.
                typeof(AppellationControl).GetMethod("_Control_ButtonCustomClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(appellation, new object[] { null, EventArgs.Empty });
            }
            // The firm's data is reread so the assertion sees the titles as they were saved, not
            // the list held in memory.
            ProgramContainer.ReadCommonDataAgain();
            Assert.Contains(common.AppellationProvider.Values, a => a.Complet == complet);
        }

        [Fact]
        public void Fiscal_rate_and_personal_share_come_back_with_the_client_file()
        {
            IContainer container = ProgramContainer.Shared;
            var fiscal = container.Resolve<IFiscalManager>();
            WithNewFile(saveAndReopen =>
            {
                // Setting a rate on category "8" should make it manual; after the reopen both the
                // manual flag and the rate are checked.
                fiscal.CategoriesAmortissement.Single(c => c.Id == "8").Taux = new ZENBELIO.Data.Types.TauxAmortissement(0.25f);
                fiscal.PartiePersonnelles[ZENBELIO.Data.Fiscal.PartieType.Automobile].Pourcentage = new Pourcentage(20);

                saveAndReopen();
                var categorie = fiscal.CategoriesAmortissement.Single(c => c.Id == "8");
                Assert.True(categorie.IsTauxManuel);
                Assert.Equal(new ZENBELIO.Data.Types.TauxAmortissement(0.25f), categorie.Taux);
                Assert.Equal(new Pourcentage(20), fiscal.PartiePersonnelles[ZENBELIO.Data.Fiscal.PartieType.Automobile].Pourcentage);
            });
        }

        [Fact]
        public void Options_window_saves_the_autosave_interval_in_the_configuration()
        {
            var configManager = (ZENBELIOConfigManager)ProgramContainer.Shared.Resolve<IGEFConfigManager>();
            // The current interval is kept so the finally block can put it back.
            int before = configManager.Config.AutoSave.Interval;
            // The wanted value always differs from the current one: 15 becomes 20, and anything
            // else becomes 15. A value that was never saved therefore cannot pass the check.
            int wanted = before == 15 ? 20 : 15;
            try
            {
                using (var form = new Form())
                {
                    // The view is given the config manager itself and hosted in a shown form, as
                    // it is in the program, before its controls are driven.
                    var view = new ZENBELIO.Config.UI.ZENBELIOConfigView(configManager) { Dock = DockStyle.Fill };
                    form.Controls.Add(view);
                    form.Show();
                    // Single also checks that the view has exactly one NumericUpDown, the interval
                    // box.
                    Descendants(view).OfType<NumericUpDown>().Single().Value = wanted;
                    Descendants(view).OfType<DevComponents.DotNetBar.ButtonX>().Single(b => b.Text == "Ok").PerformClick();
                }
                // Load reads the configuration again, so the assertion checks what the Ok button
                // saved and not only the in-memory value.
                configManager.Load();
                Assert.Equal(wanted, configManager.Config.AutoSave.Interval);
            }
            finally
            {
                // The original interval is put back and saved even when the test fails, so other
                // tests and runs see an unchanged configuration.
                configManager.Config.AutoSave.Interval = before;
                configManager.Save();
            }
        }

        [Fact]
        public void About_names_the_year_the_program_works_on()
        {
            // The dialog gets the active-year provider; one of its labels must end with a space
            // followed by the year the test expects.
            using (var about = new ZENBELIO.UI.AboutDialog(ProgramContainer.Shared.Resolve<IActiveYearProvider>()))
                Assert.Contains(about.Controls.OfType<Label>(), l => l.Text.EndsWith(" 2025"));
        }
    }
}

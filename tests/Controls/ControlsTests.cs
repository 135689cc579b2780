/*
 * Tests that drive WinForms screens through their own controls and check the data objects behind
 * them. A static constructor gives the controllers their providers once, and NewChiffrier builds a
 * one-section chiffrier from an inline XML model through the factory chain. Helpers walk a control
 * tree depth-first, find the inner SourceGrid3 grid and locate rows by the text shown in a column.
 * Tests either set a cell value or a control's text and assert on the data, or change the data and
 * assert on what the screen shows. Some tests show a Form so controls are really created and
 * visible, and a few reach non-public members by reflection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Xunit;
using ZENBELIO.Controls.Chiffrier;
using ZENBELIO.Controls.Chiffrier.Editors;
using ZENBELIO.Controls.Chiffrier.Regularisations;
using ZENBELIO.Controls.Entreprises.Clients;
using ZENBELIO.Controls.Etats;
using ZENBELIO.Controls.Lettres;
using ZENBELIO.Data;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Chiffrier.Contraintes;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Chiffrier.Factories;
using ZENBELIO.Data.Chiffrier.Model.File;
using ZENBELIO.Data.Entreprises;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Fiscal;
using ZENBELIO.Data.Types;
using ZENBELIO.Data.Managers.Lettres;
using ZENBELIO.Documents;
using ZENBELIO.Documents.Etats;
using ZENBELIO.Documents.Etats.Factories;
using ZENBELIO.Documents.Etats.Formules;
using ZENBELIO.Documents.Etats.Modeles;
using ZENBELIO.Documents.Etats.Modeles.Factories;
using ZENBELIO.Documents.Etats.Styles;
using ZENBELIO.Documents.Factories;
using ZENBELIO.Documents.Lettres;
using ZENBELIO.Documents.Managers.Lettres;

namespace ZENBELIO.Tests.Controls
{
    /// <summary>
    /// Screens of 015 driven through their own classes: the chiffrier grid, the client
    /// identification sections, a statement and a letter.
    /// </summary>
    public class ControlsTests
    {
        /// <summary>
        /// One section with two lines: 1000 has one sous-ligne of the same number, and 1100 has
        /// none but AllowDynamic, so the grid offers a row for creating one.
        /// </summary>
        private const string ChiffrierModel =
            "<Chiffrier><MetaSection ModelID=\"A\" Titre=\"Actif\"><Section ModelID=\"S1\" Titre=\"Actif a court terme\">" +
            "<Ligne ModelID=\"1000\" Libelle=\"Encaisse\" Type=\"Default\"><SousLigne ModelID=\"1000\" Libelle=\"Encaisse\" /></Ligne>" +
            "<Ligne ModelID=\"1100\" Libelle=\"Autres actifs\" Type=\"Default\" AllowDynamic=\"true\"></Ligne>" +
            "</Section></MetaSection></Chiffrier>";

        /// <summary>
        /// Column indexes of the chiffrier grid used by the tests; if the grid's column layout
        /// changes, RowOf finds nothing and cell writes land in another column.
        /// </summary>
        private const int NoLigneColumn = 1;
        private const int DescriptionColumn = 5;
        private const int BalanceDebitColumn = 9;

        /// <summary>
        /// A document provider whose every list is empty, so the clients built here have no
        /// documents.
        /// </summary>
        private sealed class NoDocuments : IDocumentsProvider
        {
            public IEnumerable<Document> AllDocuments { get { return new Document[0]; } }
            public IEnumerable<Document> EtatsDocuments { get { return new Document[0]; } }
            public IEnumerable<Document> NotesDocuments { get { return new Document[0]; } }
            public IEnumerable<Document> LettresDocuments { get { return new Document[0]; } }
        }

        /// <summary>
        /// One object serves the three provider interfaces LigneFactory takes, with no depreciation
        /// categories, no personal parts and a fixed legal entity.
        /// </summary>
        private sealed class Providers : ICategoriesAmortissementProvider, IPartiePersonnellesProvider, IEntiteJuridiqueProvider
        {
            public IEnumerable<CategorieAmortissement> CategoriesAmortissement { get { return new CategorieAmortissement[0]; } }
            public Dictionary<PartieType, PartiePersonnelle> PartiePersonnelles { get { return new Dictionary<PartieType, PartiePersonnelle>(); } }
            public EntiteJuridique EntiteJuridique { get { return EntiteJuridique.Societe_Capital_Action; } }
        }

        /// <summary>
        /// A minimal list provider that raises ProviderValuesChanged after each Add or Remove, so
        /// bound controls hear of every change.
        /// </summary>
        private class Liste<T> : ZENBELIO.Data.Controllers.IListProvider<T>
        {
            private readonly List<T> values = new List<T>();
            public IEnumerable<T> Values { get { return values; } }
            public void Add(T item) { values.Add(item); ProviderValuesChanged?.Invoke(this, EventArgs.Empty); }
            public void Remove(T item) { values.Remove(item); ProviderValuesChanged?.Invoke(this, EventArgs.Empty); }
            public event EventHandler ProviderValuesChanged;
        }

        /// <summary>
        /// These subclasses only give the list the interface types the controllers' provider
        /// properties ask for.
        /// </summary>
        private sealed class Personnes : Liste<ZENBELIO.Data.Personnes.IPersonne>, ZENBELIO.Data.Controllers.Personnes.IPersonneProvider { }
        private sealed class Comptables : Liste<ZENBELIO.Data.Personnes.IComptable>, ZENBELIO.Data.Controllers.Personnes.IComptableProvider { }
        private sealed class Appellations : Liste<ZENBELIO.Data.Personnes.Appellation>, ZENBELIO.Data.Controllers.Personnes.IAppellationProvider { }

        /// <summary>
        /// Any exception other than InvalidOperationException still escapes and makes the static
        /// constructor fail.
        /// </summary>
        private static void SetOnce(Action set)
        {
            // The controllers' providers can be set once per process; another test class of the
            // run may have set them already.
            try { set(); } catch (InvalidOperationException) { }
        }

        /// <summary>
        /// The providers Program.cs injects into the controllers, set before any view is built
        /// (controls attached before a provider is set never get it).
        /// </summary>
        static ControlsTests()
        {
            // One Personnes list is shared by every controller that takes a person provider, so a
            // person added through one is seen by all.
            var personnes = new Personnes();
            SetOnce(() => ZENBELIO.Data.Controllers.Coordonnees.AdresseController.ProvincesCanadienneProvider = new ZENBELIO.Data.Controllers.Coordonnees.ProvincesCanadienneProvider());
            SetOnce(() => ZENBELIO.Data.Controllers.Coordonnees.AdresseController.EtatsEtatsUnisProvider = new ZENBELIO.Data.Controllers.Coordonnees.EtatsEtatsUnisProvider());
            SetOnce(() => ZENBELIO.Data.Controllers.Personnes.PersonneController.AppellationProvider = new Appellations());
            SetOnce(() => ZENBELIO.Data.Controllers.Personnes.AdministrateurController.PersonneProvider = personnes);
            SetOnce(() => ZENBELIO.Data.Controllers.Personnes.AssocieController.PersonneProvider = personnes);
            SetOnce(() => ZENBELIO.Data.Controllers.Personnes.ProprietaireUniqueController.PersonneProvider = personnes);
            SetOnce(() => ZENBELIO.Data.Controllers.Personnes.ActionnaireController.PersonneProvider = personnes);
            SetOnce(() => ZENBELIO.Data.Controllers.Personnes.ActionnaireController.AdministrateurFonctionsProvider = new ZENBELIO.Data.Personnes.AdministrateurFonctionsProvider());
            SetOnce(() => ZENBELIO.Data.Controllers.Entreprises.Clients.EntrepriseClientController.PersonneProvider = personnes);
            SetOnce(() => ZENBELIO.Data.Controllers.Entreprises.Clients.EntrepriseClientController.ComptableProvider = new Comptables());
            SetOnce(() => ZENBELIO.Data.Controllers.Entreprises.Clients.EntrepriseClientController.NatureActivitesProvider = new ZENBELIO.Data.Controllers.Entreprises.Clients.NatureActivitesProvider());
            SetOnce(() => ZENBELIO.Data.Controllers.Entreprises.Clients.EntrepriseClientController.EntiteJuridiqueProvider = new ZENBELIO.Data.Controllers.Entreprises.Clients.EntiteJuridiqueProvider());
        }

        /// <summary>
        /// The model, template and letter factories read streams, so inline text is wrapped in a
        /// UTF-8 memory stream.
        /// </summary>
        private static Stream Utf8(string text)
        {
            return new MemoryStream(Encoding.UTF8.GetBytes(text));
        }

        /// <summary>A chiffrier of the small model, built by the factories Program.cs registers.</summary>
        private static IChiffrier NewChiffrier()
        {
            // Each new chiffrier gets fresh sequence generators instead of reusing the ones left
            // on these static properties by an earlier test.
            Ligne.SequenceIDGenerator = new SequenceIDGenerator();
            SousLigneBase.SequenceIDGenerator = new SequenceIDGenerator();
            Detail.SequenceIDGenerator = new SequenceIDGenerator();
            var providers = new Providers();
            var client = new EntrepriseClient(new NoDocuments());
            var factory = new ChiffrierFactory(new MetaSectionFactory(new SectionFactory(
                new LigneFactory(new SousLigneFactory(), providers, providers, providers))));
            // The model file is read from the inline XML and narrowed by the constraint value
            // Tous, then the factory builds the chiffrier for the client's mandat.
            var model = new ChiffrierModelFile(Utf8(ChiffrierModel)).SelectModel(ChiffrierContraintes.Tous);
            return factory.Create(client.Mandat, model, client);
        }

        /// <summary>
        /// Depth-first: each child is returned before its own descendants; the control passed in is
        /// not returned itself.
        /// </summary>
        private static IEnumerable<Control> Descendants(Control control)
        {
            foreach (Control child in control.Controls)
            {
                yield return child;
                foreach (var descendant in Descendants(child)) yield return descendant;
            }
        }

        // The texts shown in every cell of the grid.
        private static List<string> CellTexts(SourceGrid3.Grid grid)
        {
            // Every row crossed with every column; null cells are skipped, and DisplayText gives
            // the formatted text, so a computed 200 appears as "200".
            return Enumerable.Range(0, grid.RowsCount)
                .SelectMany(r => Enumerable.Range(0, grid.ColumnsCount).Select(c => grid[r, c]))
                .Where(c => c != null).Select(c => c.DisplayText).ToList();
        }

        private static SourceGrid3.Grid InnerGrid(Control control)
        {
            // The first grid in depth-first order; First throws InvalidOperationException when the
            // control holds no grid.
            return Descendants(control).OfType<SourceGrid3.Grid>().First();
        }

        /// <summary>
        /// Scans one column from row from downwards and returns the first row whose display text
        /// equals text exactly, or -1; from lets a search start below a known row.
        /// </summary>
        private static int RowOf(SourceGrid3.Grid grid, int column, string text, int from = 0)
        {
            for (var row = from; row < grid.RowsCount; row++)
            {
                var cell = grid[row, column];
                if (cell != null && cell.DisplayText == text) return row;
            }
            return -1;
        }

        [Fact]
        public void Chiffrier_grid_writes_an_amount_typed_on_a_line_into_its_sous_ligne()
        {
            var chiffrier = NewChiffrier();
            var sousLigne = chiffrier.Lignes["1000"].SousLignes.Single();
            var chiffrierGrid = new ChiffrierGrid { Chiffrier = chiffrier };
            var grid = InnerGrid(chiffrierGrid);

            var row = RowOf(grid, NoLigneColumn, "1000");
            Assert.NotEqual(-1, row);
            // Setting Value goes through the grid's cell, which writes the amount into the line's
            // single sous-ligne.
            grid[row, BalanceDebitColumn].Value = new Montant(150);

            Assert.Equal(150, sousLigne.BalanceVerificationDebit.Value);
            // The cell then reads the amount back from the sous-ligne, so the screen and the data
            // agree.
            Assert.Equal(sousLigne.BalanceVerificationDebit, (Montant)grid[row, BalanceDebitColumn].Value);
        }

        [Fact]
        public void Chiffrier_grid_adds_a_row_for_a_sous_ligne_typed_on_a_dynamic_line()
        {
            var chiffrier = NewChiffrier();
            var ligne = chiffrier.Lignes["1100"];
            var chiffrierGrid = new ChiffrierGrid { Chiffrier = chiffrier };
            var grid = InnerGrid(chiffrierGrid);
            // The row count before typing, to check that exactly one row is added.
            var rows = grid.RowsCount;

            // Under the line's row, the "nouvelle sous-ligne" row shows the line's own label until
            // a sous-ligne exists.
            var optional = RowOf(grid, DescriptionColumn, "Autres actifs", RowOf(grid, NoLigneColumn, "1100") + 1);
            Assert.NotEqual(-1, optional);
            // Typing a description in that row creates a sous-ligne with that label.
            grid[optional, DescriptionColumn].Value = "Placements";

            // Single also checks that exactly one sous-ligne was created.
            var created = ligne.SousLignes.Single();
            Assert.Equal("Placements", created.Libelle);
            // The new sous-ligne gets its own row, so the grid grows by exactly one.
            Assert.Equal(rows + 1, grid.RowsCount);
            var row = RowOf(grid, DescriptionColumn, "Placements");
            // The new row is found by its label and takes amounts, which reach the created
            // sous-ligne.
            grid[row, BalanceDebitColumn].Value = new Montant(40);
            Assert.Equal(40, created.BalanceVerificationDebit.Value);
        }

        /// <summary>Records the files the linked-files screen asks to link, and how.</summary>
        private sealed class LinkRecorder : ZENBELIO.Data.Chiffrier.LinkedFiles.ILinkedFilesManager
        {
            /// <summary>
            /// One entry per link, as method then file name, e.g. "Copy facture-1a2b3c4d.txt", in
            /// the order the view asks.
            /// </summary>
            public readonly List<string> Links = new List<string>();
            public void New() { }
            public void Load() { }
            public void Save() { }
            public void Close() { }
            public void DecalerAnnee() { }
            /// <summary>
            /// The two-argument overload records the link as ExternalLink.
            /// </summary>
            public void AddFile(ISousLigne sousLigne, string file) { AddFile(sousLigne, file, ZENBELIO.Data.Chiffrier.LinkedFiles.LinkMethod.ExternalLink); }
            public void AddFile(ISousLigne sousLigne, string file, ZENBELIO.Data.Chiffrier.LinkedFiles.LinkMethod method) { Links.Add(method + " " + Path.GetFileName(file)); }
            public void RemoveFile(ISousLigne sousLigne, string file) { }
            public void ClearFiles(ISousLigne sousLigne) { }
            public bool HasLinkedFiles(ISousLigne sousLigne) { return false; }
            public bool HasLinkedFilesErrors(ISousLigne sousLigne) { return false; }
            public IEnumerable<string> GetFiles(ISousLigne sousLigne) { return new string[0]; }
            public void StartLoad() { }
            public void FinishLoad() { }
        }

        // "Copier..." under "Lier un fichier", with a file picked in the file dialog, links a copy
        // of the file; "Lien externe..." links the file where it is.
        [Fact]
        public void Linked_files_copy_entry_links_a_copy_and_external_entry_the_file_itself()
        {
            // A random eight-character part keeps the file name from clashing with another run.
            string file = Path.Combine(Path.GetTempPath(), "facture-" + Guid.NewGuid().ToString("N").Substring(0, 8) + ".txt");
            File.WriteAllText(file, "facture");
            var recorder = new LinkRecorder();
            // Mono's file dialog opens on the desktop folder and refuses any pick while it is missing.
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory));
            // The form is shown so the view's tool strip items can open the file dialog.
            using (var form = new Form())
            using (var timer = new Timer { Interval = 200 })
            {
                var view = new ZENBELIO.UI.LinkedFiles.LinkedFilesView(recorder) { Dock = DockStyle.Fill };
                view.SousLigne = NewChiffrier().Lignes["1000"].SousLignes.Single();
                form.Controls.Add(view);
                form.Show();
                // Picks the file in the file dialog once it is shown.
                timer.Tick += (sender, e) =>
                {
                    // The dialog is taken to be the open form that is modal and visible; until one
                    // appears each tick returns, and the timer tries again every 200 ms.
                    var dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && f.Visible);
                    if (dialog == null) return;
                    // The dialog form's private owner field, read by name, gives the FileDialog,
                    // whose private name box and open button are then reached by name; if a name
                    // is absent GetField returns null and GetValue throws.
                    var owner = dialog.GetType().GetField("owner", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(dialog);
                    Func<string, object> field = name => typeof(FileDialog).GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(owner);
                    ((ComboBox)field("fileNameComboBox")).Text = file;
                    ((Button)field("openSaveButton")).PerformClick();
                };
                timer.Start();
                // Single requires the view's tool strips to hold exactly one drop-down item, the
                // one holding the link entries.
                var add = Descendants(view).OfType<ToolStrip>().SelectMany(strip => strip.Items.OfType<ToolStripDropDownItem>()).Single();
                Func<string, ToolStripItem> entry = text => add.DropDownItems.Cast<ToolStripItem>().Single(item => item.Text == text);

                // PerformClick opens the modal dialog and returns only after the timer's handler
                // has picked the file and pressed open, so each link is recorded before the next
                // click.
                entry("Copier...").PerformClick();
                entry("Lien externe...").PerformClick();

                // The order and the methods show that each entry links with its own method: Copy
                // first, then ExternalLink.
                Assert.Equal(new[] { "Copy " + Path.GetFileName(file), "ExternalLink " + Path.GetFileName(file) }, recorder.Links);
                form.Close();
            }
            File.Delete(file);
        }

        /// <summary>
        /// An options double whose Changed raises DisplayOptionChanged when the test chooses, the
        /// signal the grid reacts to.
        /// </summary>
        private sealed class AffichageOptions : IAffichageOptions
        {
            public event EventHandler DisplayOptionChanged;
            public void Changed() { DisplayOptionChanged?.Invoke(this, EventArgs.Empty); }
        }

        [Fact]
        public void Chiffrier_grid_hides_the_empty_lines_when_asked()
        {
            var chiffrier = NewChiffrier();
            var options = new AffichageOptions();
            var chiffrierGrid = new ChiffrierGrid { Chiffrier = chiffrier, AffichageOptions = options };
            var grid = InnerGrid(chiffrierGrid);
            chiffrier.Lignes["1000"].SousLignes.Single().BalanceVerificationDebit = new Montant(150);
            // The row objects are kept so their heights can be read again after each option
            // change.
            var encaisse = grid.Rows[RowOf(grid, NoLigneColumn, "1000")];
            var autres = grid.Rows[RowOf(grid, NoLigneColumn, "1100")];

            // The flag is set first and Changed then raises the event, so the grid sees the new
            // value when it reacts.
            chiffrier.VisibilityOptions.AfficherLignesVides = false;
            options.Changed();
            Assert.NotEqual(0, encaisse.Height);
            // A hidden empty line keeps its row at height 0 instead of losing it.
            Assert.Equal(0, autres.Height);

            chiffrier.VisibilityOptions.AfficherLignesVides = true;
            options.Changed();
            // Turning the option back on gives the empty line's row a height again.
            Assert.NotEqual(0, autres.Height);
        }

        [Fact]
        public void Adjusting_entry_screen_posts_a_line_typed_by_its_number()
        {
            var chiffrier = NewChiffrier();
            var sousLigne = chiffrier.Lignes["1000"].SousLignes.Single();
            // The list asks its host through this event for the items an entry can post to; here
            // they are all sous-lignes of the chiffrier.
            var list = new EcrituresList();
            // The host offers the chiffrier's sub-lines as the lines an entry can post to.
            list.AvailableRegularisablesRequested += (sender, e) => e.Items = chiffrier.Lignes.SelectMany(l => l.SousLignes).Cast<IChiffrierItem>().ToList();
            list.Ecritures = chiffrier.Ecritures;
            // The entry is created after the list is bound, so the control found below comes from
            // the list following its collection.
            var ecriture = chiffrier.Ecritures.Create();

            // Single: one entry gives exactly one EcritureControl.
            var control = Descendants(list).OfType<EcritureControl>().Single();
            var grid = InnerGrid(control);
            // Row 0 is the header and row 1 the blank row of an entry without lines.
            grid[1, 0].Value = "1000";
            // Typing 1000 in column 0 of the blank row creates the entry's single line, tied to
            // the sous-ligne with that number.
            var ligneEcriture = ecriture.LignesEcriture.Single();
            Assert.Same(sousLigne, ligneEcriture.Regularisable);

            // Column 2 of the same row is the debit, as the assertions below show.
            grid[1, 2].Value = new Montant(25);
            Assert.Equal(25, ligneEcriture.Debit.Value);
            // The entry's debit also reaches the sous-ligne's adjustment debit, read through
            // IRegularisable.
            Assert.Equal(25, ((ZENBELIO.Data.Chiffrier.Regularisations.IRegularisable)sousLigne).RegulDebit.Value);
        }

        /// <summary>
        /// In the line-number editor of the adjusting entries and the import mapping, a line chosen
        /// from the pop-up list is dropped when another number is typed: Enter then takes the line
        /// of the typed number, and none once the number is erased.
        /// </summary>
        [Fact]
        public void Chiffrier_item_editor_takes_the_number_typed_after_a_choice()
        {
            var chiffrier = NewChiffrier();
            // The items the import mapping offers: the sub-line 1000 and the dynamic line 1100.
            var editor = new ChiffrierItemEditor { ChiffrierItems = chiffrier.GetItems(ChiffrierItemFlags.SousLignes | ChiffrierItemFlags.LignesOptionelles,
                i => i is ISousLigne || (i is ILigne && ((ILigne)i).AllowDynamic)) };
            // The editor's control holds the text box as its first child.
            var textBox = (ChiffrierItemTextBox)editor.Control.Controls[0];
            // OnPreviewKeyDown is not public, so it is called by reflection to press Enter without
            // focus or a message loop.
            Action enter = () => typeof(Control).GetMethod("OnPreviewKeyDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(textBox, new object[] { new PreviewKeyDownEventArgs(Keys.Return) });

            // The user types "100" and chooses the first line of the list, as Enter in the list does.
            editor.SetEditValue(string.Empty);
            // For "100" the first line of the list is 1000, the one chosen below.
            textBox.Text = "100";
            // The handler is not public and is called as choosing an item in the pop-up list calls
            // it.
            typeof(ChiffrierItemTextBox).GetMethod("selector_SelectionCompleted", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(textBox, new object[] { null, EventArgs.Empty });
            enter();
            Assert.Equal("1000", editor.GetEditedValue());

            // Typing "11" after the choice drops it, and Enter takes the line of the typed number,
            // 1100, the dynamic line.
            textBox.Text = "11";
            enter();
            Assert.Equal("1100", editor.GetEditedValue());

            // With the number erased, Enter leaves no line, not the earlier choice.
            textBox.Text = string.Empty;
            enter();
            Assert.Equal(string.Empty, editor.GetEditedValue());
        }

        [Fact]
        public void Identification_screen_shows_the_section_of_each_tab()
        {
            // The form is shown because Visible reports false for a control whose parent is not
            // shown, which would make every assertion below meaningless.
            using (var form = new Form())
            {
                var view = new IdentificationClientView2 { Dock = DockStyle.Fill };
                form.Controls.Add(view);
                form.Show();

                // Each tab shows its own section and hides the one shown before; Amortissements
                // shows the fiscal section.
                view.DisplayTab(IdentificationClientView.Tabs.Amortissements);
                Assert.True(Descendants(view).OfType<UserControlFiscal>().Single().Visible);
                Assert.False(Descendants(view).OfType<UserControlIdentification>().Single().Visible);

                view.DisplayTab(IdentificationClientView.Tabs.MainOeuvre);
                Assert.True(Descendants(view).OfType<UserControlMainOeuvre>().Single().Visible);
                Assert.False(Descendants(view).OfType<UserControlFiscal>().Single().Visible);

                view.DisplayTab(IdentificationClientView.Tabs.Comptes);
                Assert.True(Descendants(view).OfType<UserControlCompteBancaire>().Single().Visible);
                form.Close();
            }
        }

        [Fact]
        public void Identification_entreprise_section_edits_the_client_it_is_given()
        {
            // No form here: the binding works on controls that were never shown.
            var view = new IdentificationClientView2();
            var client = new EntrepriseClient(new NoDocuments());
            view.EntrepriseClient = client;

            var raisonSociale = Descendants(view).OfType<UserControlIdentification>().Single();
            // The company-name box is found by its control name.
            var text = Descendants(raisonSociale).OfType<ZENBELIO.Controls.Common.TextControl>().First(c => c.Name == "_RaisonSociale");
            text.Text = "Ferme Tremblay inc.";
            // The name is read through IEntreprise, where the client exposes RaisonSociale.
            Assert.Equal("Ferme Tremblay inc.", ((IEntreprise)client).RaisonSociale);
        }

        [Fact]
        public void Bank_account_rows_make_an_account_only_from_a_typed_number()
        {
            // A row that stops showing an account does not make a new, empty one.
            var row = new ZENBELIO.Controls.Entreprises.Clients.ComptesBancaires.CompteBancaireView();
            // Counts CompteCreated events; none may be raised in this test.
            int created = 0;
            row.CompteCreated += (sender, e) => created++;
            row.Compte = new CompteBancaire { NoCompte = "12345-001" };
            // Clearing a row that showed an account must neither raise CompteCreated nor leave an
            // account behind.
            row.Compte = null;
            Assert.Equal(0, created);
            Assert.Null(row.Compte);

            // With no client loaded, a number typed in the list reaches no missing collection.
            var list = new ZENBELIO.Controls.Entreprises.Clients.ComptesBancaires.ComptesBancairesView { ComptesBancaires = null };
            // The boxes are copied with ToList first so that a text change altering the control
            // tree cannot break the enumeration; Record.Exception returns null when typing throws
            // nothing.
            foreach (var numero in Descendants(list).OfType<TextBox>().Where(t => t.Name == "_Numero").ToList())
                Assert.Null(Record.Exception(() => numero.Text = "12345-002"));
        }

        [Fact]
        public void Print_options_screen_shows_the_options_of_the_next_client()
        {
            // Once filled, the screen follows the options of the client opened next.
            var manager = new ZENBELIO.Tests.Core.LetterVariableTests.ClientManagerDouble { EntrepriseClient = new EntrepriseClient(new NoDocuments()) };
            // The view is put on a shown form so it fills itself from the manager's current
            // client.
            using (var form = new Form())
            {
                var view = new ZENBELIO.Controls.Entreprises.Clients.Print.PrintOptionsView { EntrepriseClientManager = manager };
                form.Controls.Add(view);
                form.Show();

                var next = new EntrepriseClient(new NoDocuments());
                next.Mandat.MandatOptionsImpression.MentionText = "BROUILLON";
                // Replacing the manager's client makes the view read the mention text from the
                // next client's mandat options.
                manager.EntrepriseClient = next;
                Assert.Equal("BROUILLON", view.MentionText);
                form.Close();
            }
        }

        /// <summary>
        /// Table Main has the columns Libelle and Courant and the rows Encaisse, whose value cell
        /// holds an input, and Total; the ids join as "Main.Encaisse.Courant" in the formula keys.
        /// </summary>
        private const string EtatTemplate =
            "<html><body id=\"Bilan\">" +
            "<table id=\"Main\"><col id=\"Libelle\"/><col id=\"Courant\"/>" +
            "<tr id=\"Encaisse\"><td id=\"Libelle\">Encaisse</td><td id=\"Courant\"><input type=\"text\" value=\"\"/></td></tr>" +
            "<tr id=\"Total\"><td id=\"Libelle\">Total</td><td id=\"Courant\"></td></tr>" +
            "</table></body></html>";


        /// <summary>The statement set-up of Program.cs on a two-row template.</summary>
        private static Etat BuildEtat(Document document)
        {
            var identifierProvider = new IdentifierProvider();
            // Identifiers of int type are turned into text with ToString.
            identifierProvider.Add<int>(i => i.ToString());
            var styles = new StyleRepository();
            var manualValues = new DataHeapManualValueProvider(new SimpleDataHeap());
            var visibility = new Templates.AllCellsVisible();
            var factory = new EtatFactory(new HTMLEtatModelFactory(), manualValues, visibility, new ColumnFactory(identifierProvider),
                new RowFactory(identifierProvider, styles, manualValues, new RowPageBreakManager(), visibility, new CellFactory(identifierProvider, manualValues)));
            // etat is declared before the formulas so the Total formula can capture it; the lambda
            // reads it only when the value is asked for, after BuildEtat has assigned it.
            Etat etat = null;
            var formulas = new FormulasProvider();
            formulas.SetCell("Main.Encaisse.Courant", new Value<int>(() => 100));
            // Total is twice Encaisse: 100 times 2 gives 200, the value the screen tests look for.
            formulas.SetCell("Main.Total.Courant", new Value<int>(() => etat.GetSection("Main").GetRow("Encaisse").GetCell("Courant").GetValue<int>() * 2));
            etat = factory.BuildEtat(Utf8(EtatTemplate), formulas, document);
            return etat;
        }

        [Fact]
        public void Etat_screen_shows_the_rows_and_values_of_the_statement()
        {
            var document = new Document("Bilan", "Bilan");
            var etat = BuildEtat(document);
            var conversions = new ObjectConvertionManager();
            // Cell values of type int are parsed and formatted by these converters, so Total shows
            // as "200".
            conversions.SetConverters<int>(int.Parse, i => i.ToString());
            using (var form = new Form())
            {
                var view = new EtatView(conversions) { Dock = DockStyle.Fill };
                form.Controls.Add(view);
                form.Show();
                // The statement is set, then FocusDocument makes the view show the document's
                // grid.
                view.Etat = new DocumentEtat { Document = document, Etat = etat };
                view.FocusDocument(document);

                var texts = CellTexts(InnerGrid(view));
                Assert.Contains("Encaisse", texts);
                Assert.Contains("Total", texts);
                Assert.Contains("200", texts);
                form.Close();
            }
        }

        // A series may hold a note the client's statements do not have (no sheet), as the notes
        // of a non-profit client do: the screen shows the other statements.
        [Fact]
        public void Etat_screen_shows_a_series_holding_a_document_without_statement()
        {
            var document = new Document("Bilan", "Bilan");
            var etat = BuildEtat(document);
            var conversions = new ObjectConvertionManager();
            conversions.SetConverters<int>(int.Parse, i => i.ToString());
            using (var form = new Form())
            {
                var view = new EtatView(conversions) { Dock = DockStyle.Fill };
                form.Controls.Add(view);
                form.Show();
                // The second document of the series has no statement; the screen must skip it and
                // still show the first one's 200.
                view.Etats = new OrderedDocuments(document, new[] { new DocumentEtat { Document = document, Etat = etat }, new DocumentEtat { Document = new Document("Note", "Note") } });
                view.FocusDocument(document);

                Assert.Contains("200", CellTexts(InnerGrid(view)));
                form.Close();
            }
        }

        /// <summary>Listeners the statement grid leaves on a statement cell's ValueChanged.</summary>
        private static int ValueChangedListeners(ZENBELIO.Documents.Etats.ICell cell)
        {
            // A field-like event keeps its handlers in a private field of the same name, read here
            // on CellElement.
            var field = typeof(CellElement).GetField("ValueChanged", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            var listeners = (Delegate)field.GetValue(cell);
            // The length of the invocation list counts the handlers; a null field means none.
            return listeners == null ? 0 : listeners.GetInvocationList().Length;
        }

        // Shown again with the statement (the grid is rebuilt), the screen listens to each cell
        // once, not once per build; closed, it listens no more.
        [Fact]
        public void Etat_screen_rebuilt_or_closed_leaves_no_listener_on_the_statement_cells()
        {
            var document = new Document("Bilan", "Bilan");
            var etat = BuildEtat(document);
            var cell = etat.GetSection("Main").GetRow("Encaisse").GetCell("Courant");
            // The baseline is taken before any screen is built, so only the screen's own listeners
            // are measured after.
            int before = ValueChangedListeners(cell);
            var conversions = new ObjectConvertionManager();
            conversions.SetConverters<int>(int.Parse, i => i.ToString());
            using (var form = new Form())
            {
                var view = new EtatView(conversions) { Dock = DockStyle.Fill };
                form.Controls.Add(view);
                form.Show();
                view.Etat = new DocumentEtat { Document = document, Etat = etat };
                view.FocusDocument(document);
                int shown = ValueChangedListeners(cell);
                Assert.True(shown > before);

                // Setting the statement and focusing again rebuilds the grid; twice more must
                // leave the count at shown, not shown plus the listeners of each build.
                view.Etat = new DocumentEtat { Document = document, Etat = etat };
                view.FocusDocument(document);
                view.Etat = new DocumentEtat { Document = document, Etat = etat };
                view.FocusDocument(document);
                Assert.Equal(shown, ValueChangedListeners(cell));
                form.Close();
            }
            // The form has been disposed by its using block, and the count is back to the
            // baseline.
            Assert.Equal(before, ValueChangedListeners(cell));
        }

        /// <summary>
        /// Throws for any GetValue variable, so a letter using one fails at once; the letter below
        /// uses none.
        /// </summary>
        private sealed class NoGetValue : IGetValueVariableFactory
        {
            public IVariable BuildGetValue(string @params) { throw new NotSupportedException(@params); }
        }

        /// <summary>
        /// A centred non-editable title, one text paragraph and a manual paragraph with id "note".
        /// </summary>
        private const string Letter =
            "<Lettre titre=\"Lettre de mission\" fontSize=\"11\">\n" +
            "  <Paragraphe id=\"titre\"><ParagraphePart id=\"1\" alignment=\"Center\" editable=\"false\">MISSION</ParagraphePart></Paragraphe>\n" +
            "  <Paragraphe id=\"p1\"><ParagraphePart id=\"1\">Madame, Monsieur,</ParagraphePart></Paragraphe>\n" +
            "  <ParagrapheManuel id=\"note\"/>\n" +
            "</Lettre>";

        [Fact]
        public void Letter_screen_follows_the_paragraphs_of_the_letter()
        {
            // Paragraphs read these static properties, so they are set before the letter is built.
            Paragraphe.RowPageBreakManager = new RowPageBreakManager();
            ParagraphePart.LettreVariableResolver = new DelegateLettreVariableResolver(new NoGetValue());
            var document = new Document("Mission", "Lettre de mission");
            var lettre = new XmlLettreFactory().BuildLettre(Utf8(Letter), document, () => true);

            var view = new LettreView { LettreDoc = document, Lettre = lettre };
            Func<int> paragraphes = () => Descendants(view).OfType<ParagrapheControl>().Count();
            // One control per paragraph of the letter, the manual one included: 3.
            Assert.Equal(3, paragraphes());

            // Typing in the manual paragraph makes the letter add the next one, and the screen
            // follows.
            lettre["note_1"].FirstPart().Text = "Note";
            // Text typed in the first manual paragraph, addressed as note_1, makes the letter add
            // another paragraph, and the view adds its control: 4.
            Assert.Equal(4, paragraphes());
        }

        [Fact]
        public void Owner_rows_show_the_person_of_the_owner_they_are_given()
        {
            // One person is given to four kinds of owner; each row must show that very instance,
            // not an equal copy.
            var personne = new ZENBELIO.Data.Personnes.Personne { Nom = "Tremblay", Prenom = "Jean" };
            // Single: each owner row holds exactly one PersonneControl.
            Func<Control, object> picked = row => Descendants(row).OfType<ZENBELIO.Controls.Personnes.PersonneControl>().Single().Personne;
            Assert.Same(personne, picked(new ZENBELIO.Controls.Entreprises.Clients.Proprietaires.ActionnaireItemView(false) { Actionnaire = new ZENBELIO.Data.Personnes.Actionnaire(personne) }));
            Assert.Same(personne, picked(new ZENBELIO.Controls.Entreprises.Clients.Proprietaires.AdministrateurItemView(false) { Administrateur = new ZENBELIO.Data.Personnes.Administrateur(personne) }));
            Assert.Same(personne, picked(new ZENBELIO.Controls.Entreprises.Clients.Proprietaires.AssocieItemView(false) { Associe = new ZENBELIO.Data.Personnes.Associe(personne) }));
            Assert.Same(personne, picked(new ZENBELIO.Controls.Entreprises.Clients.Proprietaires.ProprietaireUniqueView(false) { ProprietaireUnique = new ZENBELIO.Data.Personnes.ProprietaireUnique(personne) }));
        }

        [Fact]
        public void Accountant_whose_signature_file_is_not_an_image_is_shown_and_edited()
        {
            // A temp file with text instead of an image is the signature, which the view must bind
            // without throwing.
            string signature = Path.GetTempFileName();
            File.WriteAllText(signature, "not an image");
            var comptable = new ZENBELIO.Data.Personnes.Comptable { SignatureFilePath = signature };
            var view = new ZENBELIO.Controls.Personnes.ComptableView();
            view.Comptable = comptable;

            // The licence box found by its control name edits the accountant's NoPermis.
            Descendants(view).OfType<ZENBELIO.Controls.Common.TextControl>().Single(c => c.Name == "_NoPermisCPA").Text = "A1234";
            Assert.Equal("A1234", comptable.NoPermis);
        }
    }
}

/*
 * Tests for statement documents built from an HTML template, letters built from XML, letter
 * sequences, fiscal statement cells and embedded questionnaire files. For statements, BuildEtat
 * wires the model, row, column and cell factories around one shared manual-value heap and the
 * parsed CSS. Each test supplies its formulas through a lambda that gets a getter for the
 * statement being built, so a formula can read other cells of the finished statement. The letter
 * tests set static page-break and variable-resolver hooks before building, so these hooks stay
 * shared across tests. Fiscal cells are read through a StatementsHarness container.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;
using ZENBELIO.Core.Documents.Etats;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Core.Managers;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Entreprises.Clients;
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
using ZENBELIO.Documents.Questionnaires;
using ZENBELIO.Documents.Sequences;
using ZENBELIO.Tests.Statements;

namespace ZENBELIO.Tests.Documents
{
    public class DocumentsTests
    {
        /// <summary>
        /// The body id names the statement, the table id is the section, the col ids are the column
        /// ids, and each tr id is a row id. Formula keys join these as section.row.column, for
        /// example "Main.Encaisse.Courant". The Titre row's checked checkbox is the state the
        /// section-activation test starts from, and the Encaisse cell's text input is the cell that
        /// the first test sets by hand.
        /// </summary>
        private const string Template =
            "<html><body id=\"Bilan\">" +
            "<table id=\"Main\"><col id=\"Libelle\"/><col id=\"Courant\"/>" +
            "<tr id=\"Titre\"><td><input type=\"checkbox\" value=\"true\"/></td><td>Actif</td></tr>" +
            "<tr id=\"Encaisse\"><td id=\"Libelle\">Encaisse</td><td id=\"Courant\" class=\"Montant\"><input type=\"text\" value=\"\"/></td></tr>" +
            "<tr id=\"Item\"><td id=\"Libelle\">Item</td><td id=\"Courant\"></td></tr>" +
            "<tr id=\"Total\"><td id=\"Libelle\">Total</td><td id=\"Courant\"></td></tr>" +
            "</table></body></html>";

        /// <summary>
        /// The td.Montant rule targets the Encaisse cell's class; the first test reads it back as
        /// right alignment, a width of 0.3 and a double bottom border, so the leading comment must
        /// be skipped by the parser.
        /// </summary>
        private const string Css = "/* montants */ td.Montant { text-align: right; width: 30%; font-weight: bold; border-bottom: 3px double #000 }";


        private static Stream Utf8(string text)
        {
            return new MemoryStream(Encoding.UTF8.GetBytes(text));
        }

        /// <summary>
        /// The statement set-up of Program.cs: model factory, CSS styles, manual values on a heap.
        /// </summary>
        private static Etat BuildEtat(Func<Func<Etat>, FormulasProvider> formulas)
        {
            // The dynamic row and column tests use Items<int>, and int items are turned into
            // identifiers with ToString.
            var identifierProvider = new IdentifierProvider();
            identifierProvider.Add<int>(i => i.ToString());
            var styles = new StyleRepository();
            // The styles must be filled before the factories are built, because RowFactory
            // receives the repository.
            new CSSStyleParser().Parse(styles, Utf8(Css));
            // A single provider is passed to EtatFactory, RowFactory and CellFactory, so a value
            // set by hand on a cell is the one every formula reads.
            var manualValues = new DataHeapManualValueProvider(new SimpleDataHeap());
            var visibility = new Templates.AllCellsVisible();
            var cellFactory = new CellFactory(identifierProvider, manualValues);
            var factory = new EtatFactory(new HTMLEtatModelFactory(), manualValues, visibility, new ColumnFactory(identifierProvider),
                new RowFactory(identifierProvider, styles, manualValues, new RowPageBreakManager(), visibility, cellFactory));
            // The etat variable is declared before the call so the lambda can capture it. A
            // formula calls e() only when it is evaluated, which happens after the assignment;
            // calling it during factory.BuildEtat would return null.
            Etat etat = null;
            etat = factory.BuildEtat(Utf8(Template), formulas(() => etat), new Document("Bilan", "Bilan"));
            return etat;
        }

        private static ICell GetCell(Etat etat, string sectionId, string rowId, string cellId)
        {
            // Looks up the section, then the row, then the cell by their ids; dynamic rows use the
            // overload taking an item.
            return etat.GetSection(sectionId).GetRow(rowId).GetCell(cellId);
        }

        [Fact]
        public void Statement_cells_follow_formulas_and_manual_values()
        {
            var etat = BuildEtat(e =>
            {
                var provider = new FormulasProvider();
                // Total reads Encaisse through e() at evaluation time: 100 × 2 gives 200.
                provider.SetCell("Main.Encaisse.Courant", new Value<int>(() => 100));
                provider.SetCell("Main.Total.Courant", new Value<int>(() => GetCell(e(), "Main", "Encaisse", "Courant").GetValue<int>() * 2));
                return provider;
            });

            var total = GetCell(etat, "Main", "Total", "Courant");
            Assert.Equal(200, total.GetValue<int>());

            var encaisse = (Cell)GetCell(etat, "Main", "Encaisse", "Courant");
            // Setting Value marks the cell as manual and overrides its formula, so Total
            // recomputes from 150 to 300.
            encaisse.Value = 150;
            Assert.True(encaisse.IsManual);
            Assert.Equal(300, total.GetValue<int>());

            // A row's Id is prefixed with its section, while Model.ID (used in the dynamic row
            // test) is the bare template id.
            var row = etat.Rows.Single(r => r.Id == "Main.Encaisse");
            Assert.Equal(HorizontalAlignement.Droite, encaisse.Style.HorizontalAlignement);
            Assert.True(encaisse.Style.BottomBorder.DoubleDash);
            Assert.Equal(0.3f, encaisse.Width(VisibleState.PrintVisible), 3);
            Assert.True(row.IsVisible(VisibleState.PrintVisible));
        }

        [Fact]
        public void Section_checkbox_switches_its_rows_off()
        {
            var etat = BuildEtat(e =>
            {
                var provider = new FormulasProvider();
                provider.SetCell("Main.Total.Courant", new Value<int>(() => 5));
                return provider;
            });
            var section = etat.GetSection("Main");
            var total = etat.Rows.Single(r => r.Id == "Main.Total");

            Assert.True(section.IsActivated);
            Assert.True(total.IsVisible(VisibleState.PrintVisible));
            // Switching the section off hides its Total row for printing.
            section.IsActivated = false;
            Assert.False(section.IsActivated);
            Assert.False(total.IsVisible(VisibleState.PrintVisible));
        }

        [Fact]
        public void Dynamic_row_repeats_per_item_and_sums_over_the_section()
        {
            var etat = BuildEtat(e =>
            {
                var provider = new FormulasProvider();
                // Main.Item is repeated once per item 1, 2 and 3. The cell formula receives each
                // row's item, giving 10, 20 and 30.
                provider.SetRow("Main.Item", new Items<int>(() => new[] { 1, 2, 3 }));
                provider.SetCell("Main.Item.Courant", new Value<int, int>(i => i * 10));
                return provider;
            });

            Assert.Equal(3, etat.Rows.Count(r => r.Model.ID == "Item"));
            // The row for item 2 yields 2 × 10 = 20.
            Assert.Equal(20, etat.GetSection("Main").GetRow("Item", 2).GetCell("Courant").GetValue<int>());
            // Without an item, GetRow covers every Item row, and the aggregate folds their cells:
            // 10 + 20 + 30 = 60.
            Assert.Equal(60, etat.GetSection("Main").GetRow("Item").GetCell("Courant").GetValue<int>((a, b) => a + b));
        }

        [Fact]
        public void Dynamic_column_cell_sums_the_new_columns_after_the_items_change()
        {
            var items = new[] { 1, 2, 3 };
            EventHandler itemsChanged = null;
            var etat = BuildEtat(e =>
            {
                var provider = new FormulasProvider();
                // The Courant column repeats per item. Register runs while the statement is built,
                // so itemsChanged holds its handler by the time the test raises it.
                provider.SetColumn("Main.Courant", new Items<int>(() => items) { Register = h => itemsChanged += h, Unregister = h => itemsChanged -= h });
                // On a repeated column, the cell formula gets the column's item; summed over items
                // 1 to 3 that is 60.
                provider.SetCell("Main.Total.Courant", new Value<int, int>(i => i * 10));
                return provider;
            });
            var total = etat.GetSection("Main").GetRow("Total").GetCell("Courant");
            Assert.Equal(60, total.GetValue<int>((a, b) => a + b));

            items = new[] { 1, 2, 3, 4 };
            // Raising the event makes the statement rebuild its columns from the new array: 10 +
            // 20 + 30 + 40 = 100.
            itemsChanged(null, EventArgs.Empty);
            Assert.Equal(100, total.GetValue<int>((a, b) => a + b));
        }

        [Fact]
        public void Row_given_a_visibility_and_then_fixed_keeps_both()
        {
            var etat = BuildEtat(e =>
            {
                var provider = new FormulasProvider();
                // Both a visibility and a fixed flag are set on the same row; the test checks that
                // the second setting does not replace the first.
                provider.SetRow("Main.Item", new Visibility(r => VisibleState.Hidden));
                provider.SetFixedRow("Main.Item");
                return provider;
            });
            var item = etat.Rows.Single(r => r.Id == "Main.Item");

            Assert.True(item.IsFixedRow);
            Assert.False(item.IsVisible(VisibleState.PrintVisible));
        }

        /// <summary>
        /// Any attempt to build a value-reading variable throws, carrying the parameters, so the
        /// letter tests rely only on variables added by name.
        /// </summary>
        private class NoGetValue : IGetValueVariableFactory
        {
            public IVariable BuildGetValue(string @params) { throw new NotSupportedException(@params); }
        }

        private class ConstantVariable : IVariable
        {
            private readonly string text;
            public ConstantVariable(string text) { this.text = text; }
            public string GetText(Document document) { return text; }
            /// <summary>
            /// The text never changes, so the accessors drop every subscription.
            /// </summary>
            public event EventHandler TextChanged { add { } remove { } }
        }

        /// <summary>
        /// Per this test's assertions, p1 has no alignment attribute and defaults to Justified, and
        /// its indented multi-line text resolves to the lines trimmed and joined by a single
        /// newline, with [Nom] replaced. ParagrapheManuel expands into numbered paragraphs note_1,
        /// note_2 and onward.
        /// </summary>
        private const string Letter =
            "<Lettre titre=\"Lettre de mission\" fontSize=\"11\">\n" +
            "  <Paragraphe id=\"titre\"><ParagraphePart id=\"1\" alignment=\"Center\" bold=\"true\" editable=\"false\">MISSION</ParagraphePart></Paragraphe>\n" +
            "  <Paragraphe id=\"p1\" activable=\"true\" activated=\"false\" pageBreakBefore=\"true\">\n" +
            "    <ParagraphePart id=\"1\" paddingTop=\"20\">\n      Madame, Monsieur [Nom],\n      bonjour\n    </ParagraphePart>\n" +
            "  </Paragraphe>\n" +
            "  <ParagrapheManuel id=\"note\"/>\n" +
            "</Lettre>";

        [Fact]
        public void Letter_template_builds_paragraphs_and_resolves_variables()
        {
            // Paragraphe and ParagraphePart read these static hooks, so they must be set before
            // BuildLettre runs.
            Paragraphe.RowPageBreakManager = new RowPageBreakManager();
            var resolver = new DelegateLettreVariableResolver(new NoGetValue());
            resolver.AddVariable("Nom", new ConstantVariable("Tremblay"));
            ParagraphePart.LettreVariableResolver = resolver;
            var document = new Document("Mission", "Lettre de mission");

            var lettre = new XmlLettreFactory().BuildLettre(Utf8(Letter), document, () => true);

            Assert.Equal("Mission", lettre.Id);
            Assert.Equal("Lettre de mission", lettre.Titre);
            Assert.True(lettre.Activated);
            // The manual paragraph appears as note_1, after the template's paragraphs.
            Assert.Equal(new[] { "titre", "p1", "note_1" }, lettre.Paragraphes.Select(p => p.Id));

            var p1 = lettre["p1"];
            Assert.True(p1.IsActivable);
            Assert.False(p1.IsActivated);
            Assert.True(p1.HasPageBreakBefore);
            Assert.Equal(20, p1.FirstPart().Padding.Top);
            Assert.Equal(ParagrapheAlignment.Justified, p1.FirstPart().Alignment);
            Assert.Equal("Madame, Monsieur Tremblay,\nbonjour", p1.FirstPart().ResolvedText);
            Assert.False(lettre["titre"].FirstPart().IsEditable);

            // typing in the manual paragraph adds the next one
            Assert.False(lettre["note_1"].IsManual);
            // Typing into the last manual paragraph makes it manual and appends an empty note_2.
            lettre["note_1"].FirstPart().Text = "Note";
            Assert.True(lettre["note_1"].IsManual);
            Assert.NotNull(lettre["note_2"]);
        }

        [Fact]
        public void Letter_forwards_the_text_of_manual_paragraphs_added_after_the_first()
        {
            Paragraphe.RowPageBreakManager = new RowPageBreakManager();
            ParagraphePart.LettreVariableResolver = new DelegateLettreVariableResolver(new NoGetValue());
            var lettre = new XmlLettreFactory().BuildLettre(Utf8(Letter), new Document("Mission", "Lettre de mission"), () => true);
            lettre["note_1"].FirstPart().Text = "Note";
            int changes = 0;
            // The handler is attached after note_2 exists, so only the later edit is counted.
            lettre.TextChanged += (s, e) => changes++;

            // Editing note_2, which was added after construction, must still reach the letter's
            // TextChanged exactly once, and it appends note_3.
            lettre["note_2"].FirstPart().Text = "Deuxième note";
            Assert.Equal(1, changes);
            Assert.Equal(new[] { "titre", "p1", "note_1", "note_2", "note_3" }, lettre.Paragraphes.Select(p => p.Id));
        }

        [Fact]
        public void Sequence_numbers_only_activated_items()
        {
            bool a = true, b = false, c = true;
            EventHandler changed = null;
            // Only activated items take the next letter from the provider. With b off, the items
            // read "a", "", "b".
            var sequence = new Sequence(new LetterSequenceValueProvider());
            var itemA = sequence.CreateItem(() => a, h => changed += h, h => changed -= h);
            var itemB = sequence.CreateItem(() => b, h => changed += h, h => changed -= h);
            var itemC = sequence.CreateItem(() => c, h => changed += h, h => changed -= h);
            Assert.Equal(new[] { "a", "", "b" }, new[] { itemA.Text, itemB.Text, itemC.Text });

            var raised = 0;
            itemC.TextChanged += (s, e) => raised++;
            b = true;
            // The three items are registered on the same event. Once b is activated, the letters
            // shift, so c goes from "b" to "c" and its TextChanged fires once.
            changed(null, EventArgs.Empty);
            Assert.Equal(1, raised);
            Assert.Equal("c", itemC.Text);
        }

        private static Montant Cell(StatementsHarness harness, Document etat, string section, string row, string column)
        {
            // Resolves the statement formulas from the harness container and reads one cell as a
            // Montant, by statement, section, row and column.
            return harness.Container.Resolve<EtatFormulas>().GetCell(etat, section, row, column).GetValue<Montant>();
        }

        /// <summary>
        /// The vehicle schedule's federal proceeds come from the federal asset: a car sold for
        /// 15 000 (cost 20 000) whose provincial asset has a current-year cost keeps its federal
        /// proceeds, and its federal recapture (no UCC) is those proceeds.
        /// </summary>
        [Fact]
        public void Vehicle_disposal_federal_proceeds_come_from_the_federal_asset()
        {
            var harness = new StatementsHarness(EntiteJuridique.Societe_Capital_Action);
            var sousLigne = harness.Chiffrier.Lignes["177500"].SousLignes.First();
            var detail = (DetailImmobilisation)sousLigne.Details.CreateDetail("Camionnette");
            detail.CoutAnP = new Montant(20000);
            detail.Disposition = new Montant(15000);
            var fiscal = harness.Container.Resolve<IFiscalManager>();
            // The two schedules are given different current-year costs, so the federal cell is
            // only right if it reads the federal asset.
            fiscal.CeduleFederale.Items.Single(i => i.Comptable == sousLigne).CoutAnC = Montant.Zero;
            fiscal.CeduleProvinciale.Items.Single(i => i.Comptable == sousLigne).CoutAnC = new Montant(5000);

            Assert.Equal(new Montant(15000), Cell(harness, EtatTypes.Fisc_Disposition_Auto, "main.Produits Disposition", "Categorie", "Federal"));
            Assert.Equal(Montant.Zero, Cell(harness, EtatTypes.Fisc_Disposition_Auto, "main.Produits Disposition", "Categorie", "Provincial"));
        }

        /// <summary>
        /// A sale of an amortized intangible asset (185800 with a rate) is in the amortized table's
        /// sales row only, not also in the non-amortized one.
        /// </summary>
        [Fact]
        public void Intangible_sale_of_an_amortized_asset_is_not_in_the_non_amortized_table()
        {
            var harness = new StatementsHarness(EntiteJuridique.Societe_Capital_Action);
            // Solde gives the sub-line a 5000 balance. The declining 20 % rate is what makes the
            // patent an amortized intangible, so its cost of 5000 lands in the Amortis sales row.
            var sousLigne = harness.Solde("185800", 5000);
            var detail = (DetailImmobilisation)sousLigne.Details.CreateDetail("Brevet");
            detail.Taux = new TauxAmortissement(20, TauxAmortissement.TauxAmortissementType.Degressif);

            Assert.Equal(new Montant(5000), Cell(harness, NoteTypes.NC_Actifs_Incorporels, "Main.Amortis", "Vente", "Cout"));
            Assert.Equal(Montant.Zero, Cell(harness, NoteTypes.NC_Actifs_Incorporels, "Main.Non Amortis", "Vente", "Cout"));
        }

        [Fact]
        public void Questionnaire_templates_are_embedded()
        {
            Assert.NotEmpty(AuditsList.GetResource("A000.doc"));
            Assert.NotEmpty(AuditsList.GetResource("A445.xls"));
            // An unknown resource name yields null, not an empty result.
            Assert.Null(AuditsList.GetResource("---"));
            Assert.NotEmpty(ExamensList.getResource("E001.doc"));
            Assert.NotEmpty(RIF900List.getResource("RIF001.doc"));
        }
    }
}

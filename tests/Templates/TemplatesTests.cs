/*
 * Checks that the statement templates in the core project's resources folder exist and build into
 * statements whose columns line up. Root walks up from the test run directory to the folder that
 * holds 016_ZENBELIOCore, and Resources joins the resources path to it. Factory parses the shared
 * style sheet and wires an EtatFactory around it, with a visibility provider that keeps every
 * cell. The alignment tests turn each row into a string of its cells' printer widths or right
 * edges, so a header and an amount row can be compared whole.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using ZENBELIO.Documents;
using ZENBELIO.Documents.Etats;
using ZENBELIO.Documents.Etats.Factories;
using ZENBELIO.Documents.Etats.Formules;
using ZENBELIO.Documents.Etats.Modeles;
using ZENBELIO.Documents.Etats.Modeles.Factories;
using ZENBELIO.Documents.Etats.Styles;

namespace ZENBELIO.Tests.Templates
{
    /// <summary>
    /// The statement templates and the style sheet that 016 embeds (016_ZENBELIOCore/resources),
    /// read the way the program reads them: HTMLEtatModelFactory, CSSStyleParser, EtatFactory.
    /// </summary>
    /// <summary>Shows every cell of a template (the tests that build statements share it).</summary>
    internal sealed class AllCellsVisible : ICellVisibilityProvider
    {
        /// <summary>
        /// Returns true for every cell, so no condition drops a cell from the widths the tests
        /// compare.
        /// </summary>
        public bool IsCellVisible(CellModel cell) { return true; }
        /// <summary>
        /// The accessors do nothing: visibility never changes, so no subscriber ever needs a
        /// notice.
        /// </summary>
        public event EventHandler ConditionsChanged { add { } remove { } }
    }

    public class TemplatesTests
    {
        /// <summary>
        /// Every template file in resources is named with this prefix, for example Prefix +
        /// "Fiscal.Fisc_Cedule.htm".
        /// </summary>
        private const string Prefix = "ZENBELIO.Core.Documents.Etats.Models.";


        private static string Root
        {
            get
            {
                // Climbs parent directories until one contains 016_ZENBELIOCore; if none does, dir
                // ends as null and the assert below fails the test instead of a null dereference.
                var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
                while (dir != null && !Directory.Exists(Path.Combine(dir.FullName, "016_ZENBELIOCore")))
                    dir = dir.Parent;
                Assert.NotNull(dir);
                return dir.FullName;
            }
        }

        private static string Resources
        {
            get { return Path.Combine(Root, "016_ZENBELIOCore", "resources"); }
        }

        [Fact]
        public void EveryTemplateTheEtatsManagerNamesIsThere()
        {
            var manager = File.ReadAllText(Path.Combine(Root, "016_ZENBELIOCore", "src", "Managers", "EtatsManager.cs"));
            // Captures each quoted string that starts with the escaped prefix and ends in .htm;
            // Distinct keeps a name the manager repeats only once.
            var names = Regex.Matches(manager, "\"(" + Regex.Escape(Prefix) + "[^\"]+\\.htm)\"").Cast<Match>().Select(m => m.Groups[1].Value).Distinct().ToList();

            // Without this floor, a pattern that matched nothing would leave the next assert with
            // an empty list, and it would pass.
            Assert.True(names.Count > 90);
            // The assert failure lists the referenced names that have no file.
            Assert.Empty(names.Where(n => !File.Exists(Path.Combine(Resources, n))));
        }

        private static EtatFactory Factory()
        {
            var styles = new StyleRepository();
            // The style sheet is parsed before the factory is built, because RowFactory receives
            // the filled repository and rows take their Style from it.
            using (var css = File.OpenRead(Path.Combine(Resources, Prefix + "Styles.css")))
                new CSSStyleParser().Parse(styles, css);
            // One identifier provider is shared by the column, row and cell factories.
            var identifierProvider = new IdentifierProvider();
            var manualValues = new DataHeapManualValueProvider(new SimpleDataHeap());
            var visibility = new AllCellsVisible();
            return new EtatFactory(new HTMLEtatModelFactory(), manualValues, visibility, new ColumnFactory(identifierProvider),
                new RowFactory(identifierProvider, styles, manualValues, new RowPageBreakManager(), visibility, new CellFactory(identifierProvider, manualValues)));
        }

        [Fact]
        public void EveryTemplateBuildsWithAStyleForEachRow()
        {
            var factory = Factory();

            var files = Directory.GetFiles(Resources, Prefix + "*.htm");
            Assert.True(files.Length > 90);
            var failures = new List<string>();
            // Each template is built inside its own try, so one broken template is recorded and
            // the loop still checks the rest; all failures are reported together at the end.
            foreach (var file in files)
            {
                try
                {
                    Etat etat;
                    using (var stream = File.OpenRead(file))
                        etat = factory.BuildEtat(stream, new FormulasProvider(), new Document(Path.GetFileNameWithoutExtension(file), "Etat"));
                    Assert.NotEmpty(etat.Rows);
                    foreach (var row in etat.Rows)
                    {
                        Assert.NotNull(row.Style);
                        // ToList enumerates Cells, so an exception raised while the cells are
                        // produced is caught for this file.
                        Assert.NotNull(row.Cells.ToList());
                    }
                }
                catch (Exception e)
                {
                    // Records the file name, exception type and message, which is what the final
                    // assert prints.
                    failures.Add(Path.GetFileName(file) + ": " + e.GetType().Name + " " + e.Message);
                }
            }
            Assert.Empty(failures);
        }

        /// <summary>
        /// A printed row lays its cells side by side by their own widths (EtatRowElement): each row
        /// of the capital-cost schedule has the cells and widths of its header, so every amount
        /// stands under its column.
        /// </summary>
        [Fact]
        public void CapitalCostScheduleRowsKeepTheHeaderColumns()
        {
            Etat etat;
            using (var stream = File.OpenRead(Path.Combine(Resources, Prefix + "Fiscal.Fisc_Cedule.htm")))
                etat = Factory().BuildEtat(stream, new FormulasProvider(), new Document("Fisc_Cedule", "Etat"));
            // Each row becomes its cells' printer widths at three decimals, such as "2.000 1.250
            // 1.250", so a row matches the header only if its count and every width agree.
            var widths = etat.Rows.Select(r => string.Join(" ", r.Cells.Select(c => c.Width(VisibleState.Printer).ToString("0.000")))).ToList();

            // The schedule must have six rows, and every row must equal the first row's string.
            Assert.Equal(6, widths.Count);
            Assert.All(widths, w => Assert.Equal(widths[0], w));
        }

        /// <summary>
        /// A tax statement's column header and a note's year row have the widths
        /// of their amount rows, so Fédéral, Provincial and the years stand over their
        /// amounts (not over the labels or the neighbouring column).
        /// </summary>
        [Fact]
        public void HeadersStandOverTheirColumns()
        {
            var headers = new[]
            {
                "Fiscal.Fisc_Sommaire_Revenus main.Dollars", "Fiscal.Fisc_Sommaire_Revenus_Location main.Dollars",
                "Fiscal.Fisc_Disposition_Auto main.Dollars", "Fiscal.Fisc_Disposition_BIA main.Dollars",
                "Fiscal.Fisc_Gain_Capital main.Dollars", "Fiscal.Fisc_Gain_Capital_Residence main.Dollars",
                "Fiscal.Fisc_Recup_Amortissement main.Dollars", "Fiscal.Fisc_Recup_Amortissement_Location main.Dollars",
                "NotesComplementaires.NC_Immobilisations_Corporelles Main.Header.Periode Main.Corporelles.Item",
                "NotesComplementaires.NC_Actifs_Incorporels Main.Amortis.Periode Main.Amortis.Item",
                "NotesComplementaires.NC_Biens_Loue_Contrats_Location_Acquisition Main.Biens.Periode Main.Biens.Item",
                "NotesComplementaires.NC_Materiel_Destine_Location Main.Materiel.Periode Main.Materiel.Item",
                "NotesComplementaires.NC_Actifs_Financiers_Vente Main.Actifs.Periode Main.Actifs.Item",
                "NotesComplementaires.NC_Additionnelle_5Col Main.Tableau.Periode Main.Tableau.Item",
                "NotesComplementaires.NC_Subventions_Reportees Main.Tableau.Periode Main.Tableau.Item",
                "NotesComplementaires.NC_Troupeau_Reproducteur Main.Troupeau.Periode Main.Troupeau.Item",
                "NotesComplementaires.NC_Effet_A_Recevoir Main.Periode Main.Effets.Total"
            };
            // With two parts, parts[1] is the amount row and the header is the first row; with
            // three, parts[1] is the header row's id and parts[2] is the amount row.
            Func<Row, string> widths = r => string.Join(" ", r.Cells.Select(c => c.Width(VisibleState.Printer).ToString("0.000")));
            foreach (var parts in headers.Select(h => h.Split(' ')))
            {
                Etat etat;
                using (var stream = File.OpenRead(Path.Combine(Resources, Prefix + parts[0] + ".htm")))
                    etat = Factory().BuildEtat(stream, new FormulasProvider(), new Document(parts[0], "Etat"));
                var header = parts.Length == 2 ? etat.Rows.First() : etat.Rows.First(r => r.Id == parts[1]);

                // The template name is prefixed to both sides, so a mismatch names the template
                // that failed.
                Assert.Equal(parts[0] + " " + widths(etat.Rows.First(r => r.Id == parts.Last())), parts[0] + " " + widths(header));
            }
        }

        /// <summary>
        /// The partners' income statement repeats its Associe cells once per partner;
        /// the header has a cell for each column of the amount rows, so each name stands over that
        /// partner's figures and Total over the total (the names stood one column to the right).
        /// </summary>
        [Fact]
        public void PartnersNamesStandOverTheirFigures()
        {
            var formulas = new FormulasProvider();
            // Two partner names make the Associe cells repeat twice in the Federal section.
            formulas.SetColumn("main.Federal.associesCol", new Items<string>(() => new[] { "Luc Tremblay", "Julie Roy" }));
            // The identity formula puts each partner's name in its repeated header cell.
            formulas.SetCell("main.Federal.Header.Associe", new Value<string, string>(a => a));
            Etat etat;
            using (var stream = File.OpenRead(Path.Combine(Resources, Prefix + "Fiscal.Fisc_Etablissement_Revenu.htm")))
                etat = Factory().BuildEtat(stream, formulas, new Document("Fisc_Etablissement_Revenu", "Etat"));
            var federal = etat.GetSection("main").GetSection("Federal");
            Func<string, string> columns = id =>
            {
                // x is declared inside the lambda, so each call starts its running total at zero.
                var x = 0F;
                // x accumulates widths, so each cell is reported by its right edge. Skip(1) hides
                // the first cell's entry, but that cell's width still counts. For widths 3, 1, 1,
                // 1 the result is "ends at 4.000", then 5.000 and 6.000.
                return string.Join(" ", ((Row)federal.GetRow(id)).Cells.Select(c => c.Id + " ends at " + (x += c.Width(VisibleState.Printer)).ToString("0.000")).Skip(1));
            };

            // Equal ids and right edges mean each header cell ends exactly where its amount column
            // ends.
            Assert.Equal(columns("Part Perte Nette"), columns("Header"));
            // The header must show the Fédéral label, one name per partner in order, then Total.
            Assert.Equal(new object[] { "Fédéral", "Luc Tremblay", "Julie Roy", "Total" }, ((Row)federal.GetRow("Header")).Cells.Select(c => c.Value));
        }
    }
}

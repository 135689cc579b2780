using System;
using System.IO;
using System.Linq;
using Commons.DependencyInjection;
using Xunit;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Core.Managers;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Types;
using ZENBELIO.Core.ImportExport.Export.IGRF;
using ZENBELIO.Core.ImportExport.Export.TEDF;

using ZENBELIO.Tests.Statements;

namespace ZENBELIO.Tests.Exports
{
    /// <summary>
    /// The exports of the File menu (IGRF, T2042/T2125, TaxPrep Annexe 1) start behind the
    /// activation check of MainFormConfigurator, which shows a message box when the copy is not
    /// activated; these tests call the exporters behind it as ExportManager and the T2042/2125
    /// action do. The client and worksheet are those of the StatementsHarness, for a sole proprietor.
    /// </summary>
    public class ExportsTests
    {
        private readonly StatementsHarness harness = new StatementsHarness(EntiteJuridique.Particulier_En_Affaires);
        private DependencyInjectionContainer container { get { return harness.Container; } }
        private IEntrepriseClientManager client { get { return harness.ClientManager; } }

        private ISousLigne Solde(string noLigne, double montant) { return harness.Solde(noLigne, montant); }

        [Fact]
        public void IGRFFileHoldsTheWorksheetAmountsByCode()
        {
            Solde("600100", -10000);   // ventes, code 8000
            Solde("714000", 3000);     // loyer, code 8910
            string file = Path.GetTempFileName();

            new IGRFExporter(harness.Chiffrier).Export(file, client.EntrepriseClient);

            string[] lines = File.ReadAllLines(file);
            Assert.Contains("\"20231231\"", lines[0]);
            Assert.Contains("\"8000\",10000,1,", lines);
            Assert.Contains("\"8910\",3000,1,", lines);
            Assert.Equal("\"GIFI02\",\"681\"", lines.Last());
        }

        [Fact]
        public void TaxPrepAnnexe1HoldsTheSummaryAmounts()
        {
            Solde("767000", 400);      // intérêts et pénalités sur impôts
            Solde("724000", 1200);     // prime d'assurance-vie
            string file = Path.GetTempFileName();

            new T2AnnexeExport(container.Resolve<EtatFormulas>(), client).Export(file);

            string[] lines = File.ReadAllLines(file, System.Text.Encoding.GetEncoding(1252));
            Assert.Contains("FDONE.Ttwone13;\"400\"", lines);
            Assert.Contains("FDONE.Ttwone149;\"1200\"", lines);
        }

        [Fact]
        public void T2125FileHoldsTheWorksheetAmounts()
        {
            client.EntrepriseClient.Proprietaires.Create(new ZENBELIO.Data.Personnes.Personne { Nom = "Tremblay", Prenom = "Luc" });
            Solde("600100", -10000);
            Solde("714000", 3000);
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "zbexp-" + Guid.NewGuid().ToString("N"))).FullName;

            var files = container.Resolve<TaxprepT1Exporter>().Export(new T1ExportConfiguration { DeclarationType = DeclarationType.T2125, ExportFolderPath = dir });

            string[] lines = File.ReadAllLines(files.Single(), System.Text.Encoding.GetEncoding("iso-8859-1"));
            Assert.Equal("[Tremblay Luc|0|1];;;", lines[0]);
            Assert.Contains("T2125.FinExercice;2023-12-31;;FinExercice", lines);
            Assert.Contains("T2125.Ligne8000;10000;;8000", lines);
            Assert.Contains("T2125.Ligne8910;3000;;8910", lines);
            // Fields of the definition left without an amount are written as zero.
            Assert.Contains("T2125.Ligne8300;0;;8300", lines);
        }

        /// <summary>
        /// On a farm client: the TEDF income equation reads every revenue and expense line
        /// by the TEDF code the model gives it, so revenue less expenses is the worksheet's net
        /// income (an extraordinary gain, in the expense range, by its sign-inverted code).
        /// </summary>
        [Fact]
        public void TEDFIncomeEquationOfAFarmGivesTheNetIncome()
        {
            client.EntrepriseClient.NatureActivites = NatureActivites.Agricole;
            Solde("400200", -10000);   // ventes de lait, code de l'unité productive
            Solde("400050", -5000);
            Solde("461100", -2000);
            Solde("581800", -200);
            Solde("796250", -300);
            Solde("510200", 3000);
            Solde("501200", 700);
            Solde("575600", 800);
            Solde("563200", 1000);
            Solde("100200", 12500);
            Solde("215100", -2000);

            var equation = new TEDFEquationResultats(client.EntrepriseClient, harness.Chiffrier);

            Assert.Equal(new Montant(17200), equation.Revenus);
            Assert.Equal(new Montant(5200), equation.Depenses);
            Assert.Equal(harness.Chiffrier.Lignes["302000"].Courant, equation.Benefice);
            Assert.Equal(new Montant(12000), equation.Benefice);
        }

        /// <summary>
        /// A farm that changed its legal status in the fiscal years ending in its period's year and
        /// the next declares those two years (the period here ends in 2023), not fixed ones.
        /// </summary>
        [Fact]
        public void TEDFLegalStatusChangeGivesTheYearsOfTheClientsPeriod()
        {
            client.EntrepriseClient.NatureActivites = NatureActivites.Agricole;
            var renseignements = new ZENBELIO.Data.Agricole.RenseignementsAgri();
            renseignements.ModificationJuridique.AnneeCourante = true;
            renseignements.ModificationJuridique.AnneeSuivante = true;
            string file = Path.GetTempFileName();
            new StaticDependenciesInjector(container).InjectDependencies(typeof(TEDFValues));    // as Program.cs does

            new TEDFExporter(client.EntrepriseClient, harness.Chiffrier, renseignements).Export(file, TEDFDataType.A, TEDFDeclarationType.Nouveau);

            string[] lines = File.ReadAllLines(file).Select(l => l.Trim()).ToArray();
            Assert.Equal(new[] { "<annee>2023</annee>", "<annee>2024</annee>" }, lines.Where(l => l.StartsWith("<annee>")));
        }
    }
}

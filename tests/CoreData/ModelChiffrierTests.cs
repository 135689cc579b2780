/*
 * Builds the embedded worksheet model through the same factory chain the program uses. It checks
 * the model against the section and line numbers the code refers to, the order of the sections,
 * the detail kinds of certain sub-lines and the class of fixed-asset lines. Two tests build the
 * worksheet on its own with Build. The company test instead opens a new client through the shared
 * program container, so it goes through the managers and must close that client afterwards. The
 * last test traces a posted amount into the running total.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;
using ZENBELIO.Core;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Chiffrier.Contraintes;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Chiffrier.Factories;
using ZENBELIO.Data.Chiffrier.Model.File;
using ZENBELIO.Data.Entreprises;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Entreprises.Clients.Mandats;
using ZENBELIO.Data.Fiscal;
using ZENBELIO.Data.Types;
using ZENBELIO.Core.Managers;
using ZENBELIO.Tests.Converter;

namespace ZENBELIO.Tests.CoreData
{
    /// <summary>
    /// The worksheet model embedded in 016 (ZENBELIO.Core.ModelChiffrier.xml), built the way
    /// the program builds it: ChiffrierModelFile, then the 018 factories.
    /// </summary>
    public class ModelChiffrierTests
    {
        /// <summary>
        /// One object answers for the four provider interfaces the line factory and the worksheet
        /// factory need. Its accounting type is settable, its change event never fires and its
        /// amortization categories are empty. Every PartieType value gets its own
        /// PartiePersonnelle, so a lookup by any party type finds an entry.
        /// </summary>
        private class Providers : ITypeComptabiliteProvider, IEntiteJuridiqueProvider, ICategoriesAmortissementProvider, IPartiePersonnellesProvider
        {
            public TypeComptabilite TypeComptabilite { get; set; }
            public event EventHandler TypeComptabiliteChanged { add { } remove { } }
            public EntiteJuridique EntiteJuridique { get; set; }
            public IEnumerable<CategorieAmortissement> CategoriesAmortissement { get { return new CategorieAmortissement[0]; } }
            public Dictionary<PartieType, PartiePersonnelle> PartiePersonnelles { get; } =
                Enum.GetValues(typeof(PartieType)).Cast<PartieType>().ToDictionary(t => t, t => new PartiePersonnelle(t));
        }

        // Section ids and line numbers the code names (formula providers, managers, diagnostics,
        // exporters, 018 sub-lines and automatic entries), listed by a scan of the sources.
        private static readonly string[] NamedSections =
        {
            "100000", "110000", "115000", "118000", "120000", "130000", "135000", "140000", "144500", "145000",
            "149000", "150000", "150500", "151000", "152000", "155000", "165000", "170000", "175000",
            "178400", "185000", "185720", "186000", "187000", "188000", "200000", "205000", "210000", "215000",
            "230000", "235000", "240000", "245000", "245370", "248000", "249000", "250000", "283000", "285000",
            "287000", "288000", "288900", "289100", "300000", "310000", "320000", "330000", "338000", "339000",
            "400100", "418000", "462000", "500000", "510000", "530000", "536000", "539000", "541000",
            "543000", "545000", "560000", "570000", "575000", "580000", "581300", "600000", "610000", "620000",
            "623000", "700000", "707000", "710000", "713000", "755000", "760000", "770000", "775500", "794000",
            "795000", "796000", "800000", "820000", "840000"
        };

        /// <summary>
        /// These are line numbers, looked up through the worksheet's line dictionary rather than
        /// its sections. Some, such as 140000, 151000 and 152000, appear in both lists because a
        /// section and a line can share a number.
        /// </summary>
        private static readonly string[] NamedLignes =
        {
            "114000", "120100", "123300", "123400", "124000", "124600", "125000", "125500", "126000", "126100",
            "127000", "127100", "127500", "127600", "127700", "127800", "128200", "128300", "130100", "140000",
            "140200", "140400", "140600", "140800", "141000", "141500", "142000", "142100", "142400", "142500",
            "143000", "143500", "143600", "144000", "144100", "144600", "145010", "145100", "145500", "146100",
            "150200", "150600", "151000", "152000", "155100", "155200", "156400", "156800", "157000", "157200",
            "158300", "158400", "158700", "158900", "158950", "159500", "160000", "175100", "175200", "175300",
            "176900", "176950", "176960", "177000", "177500", "177700", "177750", "177800", "177900", "178350",
            "185100", "186100", "187100", "188050", "188100", "188300", "215100", "217100", "217200",
            "218300", "218800", "219000", "219100", "219400", "219800", "221100", "221200", "222000",
            "222200", "222300", "230100", "230300", "230400", "230500", "245100", "245400", "245500", "245600",
            "246100", "248100", "249100", "249110", "249300", "249310", "249500", "249510", "249700", "249900",
            "250200", "278600", "278800", "279500", "279900", "280000", "280600", "282000", "282500", "282800",
            "284000", "284100", "284400", "284600", "286000", "286600", "287100", "287200", "287300", "288500",
            "289000", "289500", "301000", "302000", "303000", "303010", "304000", "305000", "310500", "312500",
            "313000", "313010", "315000", "319000", "321000", "321010", "322000", "323000", "324000", "325000",
            "326000", "326100", "326200", "326300", "326310", "326320", "326330", "326340", "326350", "326360",
            "327000", "328000", "330500", "331000", "332500", "333000", "333500", "334500", "335000", "336000",
            "336500", "337000", "337100", "337500", "338100", "338200", "338300", "338400", "408400", "408420",
            "415500", "415510", "420100", "420110", "420290", "420300", "420350", "423900", "423910", "453500",
            "457800", "458000", "461100", "461110", "461150", "461500", "468000", "468500", "469000", "469100",
            "469500", "469600", "469700", "469800", "470000", "470100", "470500", "470600", "500200", "500600",
            "500610", "501200", "501250", "502000", "505000", "505200", "510200", "510600", "510610", "510800",
            "510810", "511080", "511150", "511200", "511400", "511700", "513000", "518600", "518610", "521500",
            "521510", "522600", "526000", "528850", "528900", "528910", "530400", "536200", "536600", "537600",
            "537800", "537900", "541200", "541400", "541410", "543200", "543400", "543800", "548600", "553800",
            "560200", "561100", "563200", "568200", "570200", "570600", "570800", "575200", "575400", "575450",
            "575600", "575650", "575800", "576000", "576200", "576400", "576600", "578000", "580200", "580400",
            "580600", "580800", "581000", "581400", "581600", "581800", "582000", "582200", "582400",
            "604500", "605000", "605500", "605600", "610100", "611000", "619500", "621400", "627000", "627200",
            "627500", "628000", "628500", "629000", "629500", "700100", "701000", "706000", "706200", "706500",
            "709500", "709900", "709955", "710100", "711100", "711150", "711200", "711300", "712200", "715000",
            "715100", "715200", "719500", "724000", "726500", "732000", "748200", "749100", "750000", "751000",
            "752000", "753000", "755300", "755350", "755375", "756000", "761000", "762000", "762100", "763000",
            "763650", "764000", "765000", "766000", "767000", "768000", "769000", "770500", "771000", "772000",
            "773000", "774000", "776000", "777000", "778000", "779000", "780000", "781000", "794250",
            "794500", "794600", "796250", "796500", "829250", "829275", "829500", "829750", "841000", "868500",
            "868600", "868610", "900050", "900100", "900200", "900400", "900500", "900600"
        };

        /// <summary>
        /// Sets the balance-verification accounting type and selects the model under every
        /// constraint (ChiffrierContraintes.Tous). The resource stream is disposed once
        /// ChiffrierModelFile has read it.
        /// </summary>
        private static IChiffrier Build()
        {
            var providers = new Providers { TypeComptabilite = TypeComptabilite.Balance_Verification };
            ChiffrierModelFile modelFile;
            using (var stream = ResourceStreams.ModelChiffrier)
                modelFile = new ChiffrierModelFile(stream);
            // The factories nest from the worksheet down to the sub-line. The same providers
            // object fills all three provider parameters of the line factory.
            var factory = new ChiffrierFactory(new MetaSectionFactory(new SectionFactory(
                new LigneFactory(new SousLigneFactory(), providers, providers, providers))));
            // The providers object is also the first argument of Create, and the third argument is
            // null.
            return factory.Create(providers, modelFile.SelectModel(ChiffrierContraintes.Tous), null);
        }

        [Fact]
        public void ModelHoldsEverySectionAndLineTheCodeNames()
        {
            var chiffrier = Build();

            // Collects every id missing from the model, so a failure lists them all instead of
            // stopping at the first.
            Assert.Empty(NamedSections.Where(s => !chiffrier.Sections.Contains(s)));
            ILigne ligne;
            // The out value of TryGetValue is discarded; only presence is tested.
            Assert.Empty(NamedLignes.Where(l => !chiffrier.Lignes.TryGetValue(l, out ligne)));

            // Sections are in ascending order: ranges such as "s545000-570000" walk them in order.
            var numeros = chiffrier.Sections.Select(s => s.NoSection).ToList();
            // Ids are compared as ordinal strings. For six-digit ids such as "155000" and
            // "165000", ordinal order and numeric order agree.
            Assert.Equal(numeros.OrderBy(n => n, StringComparer.Ordinal), numeros);

            // The kinds of details the short-term sub-lines and the statements look for; lines open
            // to the user's own sub-lines get one, as on import.
            foreach (var l in chiffrier.Lignes.Where(l => l.AllowDynamic).ToList())
                l.CreateSousLigne("Essai");
            // Each check passes if any sub-line in the section carries details of the given kind.
            // The section's lines are flattened to their sub-lines, so both model sub-lines and
            // the "Essai" ones just created are searched.
            Assert.Contains(chiffrier.Sections["155000"].SelectMany(l => l.SousLignes), sl => sl.Details is IDetails<DetailPlacementAvecCourtTerme>);
            Assert.Contains(chiffrier.Sections["155000"].SelectMany(l => l.SousLignes), sl => sl.Details is IDetails<DetailPlacementParts>);
            Assert.Contains(chiffrier.Sections["250000"].SelectMany(l => l.SousLignes), sl => sl.Details is IDetails<DetailDetteLongTerme>);
            Assert.Contains(chiffrier.Sections["249000"].SelectMany(l => l.SousLignes), sl => sl.Details is IDetails<DetailObligation>);
            Assert.Contains(chiffrier.Sections["283000"].SelectMany(l => l.SousLignes), sl => sl.Details is IDetails<DetailActionsRachetables>);
            Assert.Contains(chiffrier.Sections["287000"].SelectMany(l => l.SousLignes), sl => sl.Details is IDetails<DetailApportReporte>);
            // Every line of each listed section must be a LigneImmobilisation, not just one. A
            // section with no lines would pass Assert.All.
            foreach (var section in new[] { "165000", "170000", "175000", "178400", "185000", "185720", "840000" })
                Assert.All(chiffrier.Sections[section], l => Assert.IsType<LigneImmobilisation>(l));
            // These three are checked one by one by line number rather than section by section.
            Assert.All(new[] { "188100", "188300", "282500" }, no => Assert.IsType<LigneImmobilisation>(chiffrier.Lignes[no]));
        }

        // A company's worksheet carries the net income on its retained-earnings line only
        // (each equity section is kept to its legal forms), so its balance sheet balances.
        [Fact]
        public void CompanyWorksheetCarriesTheNetIncomeOnItsOwnEquityLineOnly()
        {
            // The shared container holds the client, entity and worksheet managers resolved below.
            // The new client file is given a unique name: the GUID in "N" format is 32 hex digits,
            // and the first 8 are kept.
            var container = ProgramContainer.Shared;
            var clientManager = container.Resolve<IClientManager>();
            clientManager.New(Path.Combine(ProgramContainer.ClientsDirectory, "MC" + Guid.NewGuid().ToString("N").Substring(0, 8) + clientManager.FileExtension));
            try
            {
                // Setting the legal form to a share-capital company is the case under test, and it
                // is set before the worksheet is read from its manager.
                container.Resolve<IEntrepriseClientManager>().EntrepriseClient.EntiteJuridique = EntiteJuridique.Societe_Capital_Action;
                var chiffrier = container.Resolve<IChiffrierManager>().Chiffrier;
                chiffrier.Lignes["400050"].SousLignes.First().BalanceVerificationCredit = new Montant(1000);
                chiffrier.Lignes["100100"].SousLignes.First().BalanceVerificationDebit = new Montant(1000);

                ILigne ligne;
                // Of the three candidate equity lines, only 332500 may exist in this company's
                // worksheet.
                Assert.Equal(new[] { "332500" }, new[] { "302000", "312500", "332500" }.Where(no => chiffrier.Lignes.TryGetValue(no, out ligne)));
                // The balance sheet is every section whose id sorts ordinally before "400000". For
                // example, "330000" is included and "400100" is not.
                var bilan = chiffrier.Sections.Where(s => string.CompareOrdinal(s.NoSection, "400000") < 0).SelectMany(s => s).ToList();
                // Current debits and current credits must sum equal across the balance sheet.
                // Given the 1000 debit on 100100, the carried net income must supply the matching
                // credit.
                Assert.Equal(bilan.Aggregate(Montant.Zero, (m, l) => m + l.CourantDebit), bilan.Aggregate(Montant.Zero, (m, l) => m + l.CourantCredit));
            }
            finally
            {
                // Close runs in the finally block, so the shared container does not keep this
                // client open for later tests, even when an assertion fails.
                clientManager.Close();
            }
        }

        // The worksheet totals take a row range up to its last section, so the income
        // side "400001-999999" counts the amounts of section 900000 (other comprehensive income).
        [Fact]
        public void WorksheetTotalsCountTheLinesOfTheLastSection()
        {
            var chiffrier = Build();
            // Takes the model's first sub-line on 900050 if it has one, otherwise creates a
            // "Gains" sub-line, and posts a 250 debit to it.
            var ligne = chiffrier.Lignes["900050"];
            (ligne.SousLignes.FirstOrDefault() ?? ligne.CreateSousLigne("Gains")).BalanceVerificationDebit = new Montant(250);

            // The range "900050-900600" must contain the line itself, so the range's lower bound
            // is inclusive.
            Assert.Contains(ligne, new ListeLignes("900050-900600").GetMatchingLignes(chiffrier));
            // The freshly built worksheet has only this 250 debit, so a result debit of exactly
            // 250 shows that section 900000 counts on the income side.
            Assert.Equal(250, new ZENBELIO.Data.Chiffrier.Totaux.CourantTotal(chiffrier).ResultatDebit.Value);
        }
    }
}

/*
 * Saves a worksheet with details and an adjusting entry through ChiffrierDao into a fresh database
 * file. It then loads that file into a second worksheet built from the same model and compares the
 * two. Both worksheets come from NewChiffrier, which replaces the static id generators with new
 * ones before each build. Each test instance gets its own temporary folder, which Dispose deletes.
 * The second test repeats the round trip with a loan held by a bond detail.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Commons.Serialization.Database;
using Xunit;
using ZENBELIO.Data;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Chiffrier.Contraintes;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Chiffrier.Factories;
using ZENBELIO.Data.Chiffrier.Model.File;
using ZENBELIO.Data.Chiffrier.Regularisations;
using ZENBELIO.Data.Dao.Chiffrier;
using ZENBELIO.Data.Entreprises;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Fiscal;

namespace ZENBELIO.Tests.Dao
{
    /// <summary>
    /// Saving and opening the trial balance: lines, details and an adjusting entry are saved by
    /// ChiffrierDao into a new chiffrier database and read back into a new chiffrier of the same model.
    /// </summary>
    public class ChiffrierDaoTests : IDisposable
    {
        /// <summary>
        /// A one-section model with two Default lines, 1000 and 1100, each with a single sub-line.
        /// SousLigne depends on there being exactly one.
        /// </summary>
        private const string Model =
            "<Chiffrier><MetaSection ModelID=\"A\" Titre=\"Actif\"><Section ModelID=\"S1\" Titre=\"Actif a court terme\">" +
            "<Ligne ModelID=\"1000\" Libelle=\"Encaisse\" Type=\"Default\"><SousLigne ModelID=\"1000\" Libelle=\"Encaisse\" /></Ligne>" +
            "<Ligne ModelID=\"1100\" Libelle=\"Debiteurs\" Type=\"Default\"><SousLigne ModelID=\"1100\" Libelle=\"Debiteurs\" /></Ligne>" +
            "</Section></MetaSection></Chiffrier>";

        /// <summary>
        /// Each test instance gets a fresh folder under the temp path. The database file sits
        /// inside it, so Dispose can delete the whole folder.
        /// </summary>
        private readonly string file = Path.Combine(Path.GetTempPath(), "zb-chf-" + Guid.NewGuid().ToString("N"), "chiffrier.data");

        public void Dispose()
        {
            // Skipped when no folder was ever created; when it exists, the recursive delete
            // removes the database file with it.
            if (Directory.Exists(Path.GetDirectoryName(file)))
                Directory.Delete(Path.GetDirectoryName(file), true);
        }

        /// <summary>
        /// Serves as every provider the factories and the DAO need. The entity type is fixed at
        /// share-capital company, and the automatic-adjustment settings hold two enabled items
        /// tagged "Stocks" and "Amortissements".
        /// </summary>
        private sealed class Providers : ICategoriesAmortissementProvider, IPartiePersonnellesProvider, IEntiteJuridiqueProvider, IRegulAutoProvider
        {
            private readonly List<RegulAutoSetting> items = new List<RegulAutoSetting> { new RegulAutoSetting("Stocks", true), new RegulAutoSetting("Amortissements", true) };
            public IEnumerable<CategorieAmortissement> CategoriesAmortissement { get { return new CategorieAmortissement[0]; } }
            public Dictionary<PartieType, PartiePersonnelle> PartiePersonnelles { get { return new Dictionary<PartieType, PartiePersonnelle>(); } }
            public EntiteJuridique EntiteJuridique { get { return EntiteJuridique.Societe_Capital_Action; } }
            public IEnumerable<RegulAutoSetting> Items { get { return items; } }
            /// <summary>
            /// Looks an item up by its Tag. Only the two tags above are present.
            /// </summary>
            public RegulAutoSetting this[string ligneID] { get { return items.FirstOrDefault(i => i.Tag == ligneID); } }
            public void Enable(string ligneID) { this[ligneID].Enabled = true; }
            public void Disable(string ligneID) { this[ligneID].Enabled = false; }
            public bool IsEnabled(string ligneID) { return this[ligneID].Enabled; }
        }

        /// <summary>A chiffrier of the model, built by the factories Program.cs registers.</summary>
        private static Chiffrier NewChiffrier(Providers providers, string xml = Model)
        {
            // Instance ids come from the sequences ChiffrierManager installs before it builds a chiffrier.
            Ligne.SequenceIDGenerator = new SequenceIDGenerator();
            SousLigneBase.SequenceIDGenerator = new SequenceIDGenerator();
            Detail.SequenceIDGenerator = new SequenceIDGenerator();
            // The client gets an empty document provider. Its mandate becomes the first argument
            // of Create and the client itself the last.
            var client = new EntrepriseClient(new ClientDaoTests.NoDocuments());
            var factory = new ChiffrierFactory(new MetaSectionFactory(new SectionFactory(
                new LigneFactory(new SousLigneFactory(), providers, providers, providers))));
            // The XML is parsed from a UTF-8 memory stream and the model is selected under every
            // constraint.
            var model = new ChiffrierModelFile(new MemoryStream(Encoding.UTF8.GetBytes(xml))).SelectModel(ChiffrierContraintes.Tous);
            return factory.Create(client.Mandat, model, client);
        }

        private static ISousLigne SousLigne(IChiffrier chiffrier, string noLigne)
        {
            // Single throws unless the line has exactly one sub-line, which each line of the
            // models here has.
            return chiffrier.Lignes[noLigne].SousLignes.Single();
        }

        /// <summary>
        /// With create set to true, the chiffrier create script builds a new database at the file.
        /// With false, the existing file is opened as it is. The log DAO shares the same provider.
        /// </summary>
        private ChiffrierDao Dao(bool create)
        {
            var provider = new SqlCeDatabaseManagerProvider { Location = file };
            if (create)
                provider.InitializeDatabase(ClientDaoTests.CreateScript("database_chiffrier_create.sql"));
            provider.Open();
            return new ChiffrierDao(provider, new LogDao(provider));
        }

        [Fact]
        public void ChiffrierSavedThroughTheDaoLoadsBackEqual()
        {
            var providers = new Providers();
            Chiffrier chiffrier = NewChiffrier(providers);
            var caisse = (DetailDefault)SousLigne(chiffrier, "1000").Details.CreateDetail("Petite caisse");
            caisse.CodeGL = "1010";
            caisse.Debit = 250.25;
            var client = (DetailDefault)SousLigne(chiffrier, "1100").Details.CreateDetail("Client A");
            client.Credit = 40;
            IEcriture ecriture = chiffrier.Ecritures.Create();
            ecriture.Description = "Reclassement";
            // The entry moves 100 between the two details. Its first line is 100 debit and 0
            // credit on the first detail, its second 0 debit and 100 credit on the second, which
            // the assertions below read back in that order.
            ecriture.Create(caisse, 100, 0);
            ecriture.Create(client, 0, 100);

            // Save and Load each build their own provider on the same file.
            Dao(true).Save(chiffrier, providers);

            // A second worksheet from the same model with fresh providers, so nothing in memory is
            // shared with the saved one.
            Chiffrier loaded = NewChiffrier(new Providers());
            Dao(false).Load(loaded, new Providers());

            var loadedCaisse = (DetailDefault)SousLigne(loaded, "1000").Details.Single();
            Assert.Equal("Petite caisse", loadedCaisse.Description);
            Assert.Equal("1010", loadedCaisse.CodeGL);
            // Amounts are compared to two decimal places, so 250.25 must come back as 250.25.
            Assert.Equal(250.25, loadedCaisse.Debit.Value, 2);
            var loadedClient = (DetailDefault)SousLigne(loaded, "1100").Details.Single();
            Assert.Equal(40, loadedClient.Credit.Value, 2);
            IEcriture loadedEcriture = loaded.Ecritures.Single();
            Assert.Equal("Reclassement", loadedEcriture.Description);
            ILigneEcriture[] lignes = loadedEcriture.LignesEcriture.ToArray();
            Assert.Equal(2, lignes.Length);
            // Assert.Same checks that the loaded entry lines point at the loaded detail instances
            // themselves. It also checks that the entry lines keep their creation order.
            Assert.Same(loadedCaisse, lignes[0].Regularisable);
            Assert.Equal(100, lignes[0].InputDebit.Value.Value, 2);
            Assert.Same(loadedClient, lignes[1].Regularisable);
            Assert.Equal(100, lignes[1].InputCredit.Value.Value, 2);
        }

        [Fact]
        public void ObligationLoanSavedThroughTheDaoLoadsBack()
        {
            // A single line of type Obligation, so CreateDetail on its sub-line yields a
            // DetailObligation.
            const string model =
                "<Chiffrier><MetaSection ModelID=\"P\" Titre=\"Passif\"><Section ModelID=\"S2\" Titre=\"Passif a long terme\">" +
                "<Ligne ModelID=\"2500\" Libelle=\"Obligations\" Type=\"Obligation\"><SousLigne ModelID=\"2500\" Libelle=\"Obligations\" /></Ligne>" +
                "</Section></MetaSection></Chiffrier>";
            var providers = new Providers();
            Chiffrier chiffrier = NewChiffrier(providers, model);
            var obligation = (DetailObligation)SousLigne(chiffrier, "2500").Details.CreateDetail();
            // After loading, only the borrowing date, the 50000 capital, the 60-month term and the
            // monthly frequency are checked.
            obligation.Emprunt = new Emprunt(new DateTime(2025, 1, 15), new DateTime(2025, 2, 15), 50000, 0, 0.05, 60, Frequence.Mensuel);

            Dao(true).Save(chiffrier, providers);

            Chiffrier loaded = NewChiffrier(new Providers(), model);
            Dao(false).Load(loaded, new Providers());

            // Single fails if the load produced no detail or several.
            Emprunt emprunt = ((DetailObligation)SousLigne(loaded, "2500").Details.Single()).Emprunt;
            Assert.NotNull(emprunt);
            Assert.Equal(new DateTime(2025, 1, 15), emprunt.DateEmprunt);
            Assert.Equal(50000, emprunt.CapitalEmprunte, 2);
            Assert.Equal(60, emprunt.DureeMois);
            Assert.Equal(Frequence.Mensuel, emprunt.Frequence);
        }
    }
}

/*
 * Writes a client through one set of DAOs into a new client database and a new common database,
 * then closes both. It reads the client back through a second set of DAOs on the same files and
 * compares it field by field. The accountant DAO writes its persons through DAOs bound to the
 * common database, while the client's own persons go to the client database. The second test
 * round-trips the report value store through ReportDao, including a cell that keeps only a
 * converted value. Each instance works in its own temporary folder, removed in Dispose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Commons.Serialization.Database;
using Xunit;
using ZENBELIO.Data.Dao.Coordonnees;
using ZENBELIO.Data.Dao.Coordonnees.Adresses;
using ZENBELIO.Data.Dao.Entreprises;
using ZENBELIO.Data.Dao.Personnes;
using ZENBELIO.Data.Dao.Report;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Entreprises.Clients.Mandats;
using ZENBELIO.Data.Personnes;
using ZENBELIO.Data.Types;
using ZENBELIO.Documents;
using ZENBELIO.Documents.Etats;

namespace ZENBELIO.Tests.Dao
{
    /// <summary>
    /// A client is saved through the DAOs into new client and common databases
    /// built by the create scripts, then read back by a fresh set of DAOs.
    /// </summary>
    public class ClientDaoTests : IDisposable
    {
        /// <summary>
        /// A fixed GUID is registered before saving and passed to Get, which ties the saved client
        /// to the loaded one.
        /// </summary>
        private static readonly Guid ClientGuid = new Guid("7ceed29a-8f8d-439b-ad41-78a243d4e4ab");
        private readonly string folder = Path.Combine(Path.GetTempPath(), "zb-dao-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
        }

        /// <summary>
        /// Supplies empty document lists. It is internal so that the chiffrier DAO tests can reuse
        /// it.
        /// </summary>
        internal sealed class NoDocuments : IDocumentsProvider
        {
            public IEnumerable<Document> AllDocuments { get { return new Document[0]; } }
            public IEnumerable<Document> EtatsDocuments { get { return new Document[0]; } }
            public IEnumerable<Document> NotesDocuments { get { return new Document[0]; } }
            public IEnumerable<Document> LettresDocuments { get { return new Document[0]; } }
        }

        /// <summary>The DAOs of a client file, wired as Program.cs registers them.</summary>
        private static EntrepriseClientDao ClientDaos(IDatabaseManagerProvider client, IDatabaseManagerProvider common, IDocumentsProvider documents)
        {
            // The appellation DAO is bound to the common database and shared by both person DAOs.
            var appellationDao = new AppellationDao(common);
            var commonContactDao = new InformationContactDao(common) { AdresseDao = new AdresseDao(common) };
            var commonPersonneDao = new PersonneDao(common) { InformationContactDao = commonContactDao, AppellationDao = appellationDao };
            // A second contact and person DAO pair, this one on the client database, serves the
            // owner DAOs below.
            var contactDao = new InformationContactDao(client) { AdresseDao = new AdresseDao(client) };
            var personneDao = new PersonneDao(client) { InformationContactDao = contactDao, AppellationDao = appellationDao };
            return new EntrepriseClientDao(client, documents)
            {
                PersonneDao = personneDao,
                ComptableDao = new ComptableDao(common) { PersonneDao = commonPersonneDao },
                CompteBancaireDao = new CompteBancaireDao(client),
                FournisseurTravauxDao = new FournisseurTravauxDao(client),
                ActionnaireDao = new ActionnaireDao(client) { PersonneDao = personneDao },
                AdministrateurDao = new AdministrateurDao(client) { PersonneDao = personneDao },
                AssocieDao = new AssocieDao(client) { PersonneDao = personneDao },
                ProprietaireUniqueDao = new ProprietaireUniqueDao(client) { PersonneDao = personneDao },
                InformationContactDao = contactDao,
                PeriodesDao = new PeriodesDao(client),
                NumerosFederauxDao = new NumerosFederauxDao(client),
                NumerosProvinciauxDao = new NumerosProvinciauxDao(client),
                NumerosAgricolesDao = new NumerosAgricolesDao(client),
                MandatDao = new MandatDao(client),
                SignatairesDao = new SignatairesDao(client, documents),
            };
        }

        /// <summary>A create script that 016 embeds as ZENBELIO.Core.Database.name, read from the source tree.</summary>
        internal static string CreateScript(string name)
        {
            // Climbs from the test output directory to the folder holding the core project's
            // sources, then reads the named script from its src/Database folder.
            var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!Directory.Exists(Path.Combine(dir.FullName, "016_ZENBELIOCore")))
                dir = dir.Parent;
            return File.ReadAllText(Path.Combine(dir.FullName, "016_ZENBELIOCore", "src", "Database", name));
        }

        private SqlCeDatabaseManagerProvider Open(string file)
        {
            // Each call yields a new provider on a file inside this test's folder.
            return new SqlCeDatabaseManagerProvider { Location = Path.Combine(folder, file) };
        }

        [Fact]
        public void ClientSavedThroughTheDaosLoadsBackEqual()
        {
            var documents = new NoDocuments();
            var client = new EntrepriseClient(documents)
            {
                IDDossier = "DOS-1",
                RaisonSociale = "Ferme Tremblay inc.",
                EntiteJuridique = EntiteJuridique.Societe_Capital_Action,
                NatureActivites = NatureActivites.Agricole
            };
            // The fiscal period's start and end are checked back exactly after loading.
            client.Periodes.Courant.Debut = new DateTime(2025, 4, 1);
            client.Periodes.Courant.Fin = new DateTime(2026, 3, 31);
            client.Mandat.TypeRapport = TypeRapport.Compilation;
            client.Mandat.MandatOptionsImpression.ImprimerBilan = true;
            var personne = new Personne { Nom = "Tremblay", Prenom = "Lucie" };
            personne.InformationContact.Adresse.Ville = "Rimouski";
            // The cast to IActionnaire is repeated on the loaded owner.
            var actionnaire = (IActionnaire)client.Proprietaires.Create(personne);
            actionnaire.PourcentageParts = 0.6;

            var clientDb = Open("client.data");
            var commonDb = Open("commonv2.data");
            // Each database is created from its own script before the DAOs write to it.
            clientDb.InitializeDatabase(CreateScript("database_client_create.sql"));
            commonDb.InitializeDatabase(CreateScript("database_common_create.sql"));
            var saveDao = ClientDaos(clientDb, commonDb, documents);
            // The GUID is registered before Save, so the client is stored under the key Get uses
            // later.
            saveDao.RegisterEntrepriseClientGuid(client, ClientGuid);
            saveDao.Save(client);
            // Both providers are closed before reading, so the load goes through new providers on
            // the files alone.
            clientDb.Close();
            commonDb.Close();

            IEntrepriseClient loaded = ClientDaos(Open("client.data"), Open("commonv2.data"), documents).Get(ClientGuid);

            // NotSame shows a new object was built rather than the saved instance being returned.
            Assert.NotSame(client, loaded);
            Assert.Equal("DOS-1", loaded.IDDossier);
            Assert.Equal("Ferme Tremblay inc.", loaded.RaisonSociale);
            Assert.Equal(EntiteJuridique.Societe_Capital_Action, loaded.EntiteJuridique);
            Assert.Equal(NatureActivites.Agricole, loaded.NatureActivites);
            Assert.Equal(new DateTime(2025, 4, 1), loaded.Periodes.Courant.Debut);
            Assert.Equal(new DateTime(2026, 3, 31), loaded.Periodes.Courant.Fin);
            Assert.Equal(TypeRapport.Compilation, loaded.Mandat.TypeRapport);
            Assert.True(loaded.Mandat.MandatOptionsImpression.ImprimerBilan);
            var owner = (IActionnaire)loaded.Proprietaires.GetProprietaires().Single();
            Assert.Equal("Tremblay", owner.Nom);
            Assert.Equal("Lucie", owner.Prenom);
            Assert.Equal("Rimouski", owner.InformationContact.Adresse.Ville);
            // PourcentageParts is cast to double and compared to five decimal places.
            Assert.Equal(0.6, (double)owner.PourcentageParts, 5);
        }

        [Fact]
        public void ReportCellWithOnlyAConvertedValueSavesAndLoadsBack()
        {
            var heap = new SimpleDataHeap();
            // Cell A1 gets 125.5 and a converted 80, then its plain value is deleted, which leaves
            // only the converted value. Cell A2 gets a plain 40.
            heap.Set("BIL", "A1", (Montant)125.5);
            heap.SetConverted("BIL", "A1", (Montant)80);
            heap.Delete("BIL", "A1");
            heap.Set("BIL", "A2", (Montant)40);

            var clientDb = Open("client.data");
            clientDb.InitializeDatabase(CreateScript("database_client_create.sql"));
            // Save writes the heap into a newly created client database, which is closed before
            // the load opens it again.
            new ReportDao(clientDb).Save(heap);
            clientDb.Close();

            var loaded = new SimpleDataHeap();
            new ReportDao(Open("client.data")).Load(loaded);

            // A1 loads with no plain value but with its converted 80, and A2 loads its plain 40.
            Assert.Null(loaded.Get("BIL", "A1"));
            Assert.Equal(80, loaded.GetConverted<Montant>("BIL", "A1").Value, 2);
            Assert.Equal(40, loaded.Get<Montant>("BIL", "A2").Value, 2);
        }
    }
}

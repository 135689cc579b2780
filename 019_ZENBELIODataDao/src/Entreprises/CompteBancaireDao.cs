/*
 * Reads and writes bank accounts in the Comptes table. Each row holds the account number and the
 * Guids of its financial institution and its advisor. Loading a row resolves those two Guids
 * through InstitutionFinanciereDao and ConseillerFinancierDao. Saving first saves the institution
 * and the advisor through the same DAOs, then stores whatever their Save returns as the row's
 * foreign keys. LoadAll reads every id and loads each one, and SaveAll saves each item of a
 * collection in turn.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Commons.Serialization.Database;
using Commons.Serialization.DAO;
using Commons.Serialization.InstanceManipulation;
using ZENBELIO.Data;
using ZENBELIO.Data.Entreprises;
using ZENBELIO.Data.Fournisseurs;
using ZENBELIO.Data.Personnes;
using Clients = ZENBELIO.Data.Entreprises.Clients;

namespace ZENBELIO.Data.Dao.Entreprises
{
    public class CompteBancaireDao : DaoBase<Clients.CompteBancaire>, ICompteBancaireDao
    {
        private static readonly string SELECT_COMPTE_BANCAIRE = @"
            SELECT institutionId, conseillerId, noCompte
            FROM Comptes
            WHERE id = @Id
        ";

        private static readonly string INSERT_COMPTE_BANCAIRE = @"
            INSERT INTO Comptes(id, institutionId, conseillerId, noCompte)
            VALUES(@id, @institutionId, @conseillerId, @noCompte)
        ";

        private const string SELECT_COMPTES = @"Select id from Comptes";
        public IInstitutionFinanciereDao InstitutionFinanciereDao { get; set; }
        public ZENBELIO.Data.Dao.Personnes.IConseillerFinancierDao ConseillerFinancierDao { get; set; }

        public CompteBancaireDao(IDatabaseManagerProvider databaseManagerProvider)
            : base(databaseManagerProvider)
        {
        }

        /// <summary>
        /// Each id read from the table goes through Load. A row whose institution is missing still
        /// yields an account, just without an institution or an advisor.
        /// </summary>
        public IEnumerable<Clients.CompteBancaire> LoadAll()
        {
            lock (this)
            {
                List<Clients.CompteBancaire> result = new List<Clients.CompteBancaire>();
                using (DbCommandCreator command = CreateCommand(SELECT_COMPTES))
                using (IDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        result.Add(Load((Guid) reader["id"]));
                    }
                }
                return result;
            }
        }

        public void SaveAll(IEnumerable<Clients.CompteBancaire> items)
        {
            if (items == null)
                return;

            // The lock is taken on the collection passed in, not on this DAO, so two SaveAll calls
            // with different collections do not exclude each other.
            lock (items)
            {
                foreach (var item in items)
                {
                    Save(item);
                }
            }
        }

        protected override Clients.CompteBancaire Load(Guid id)
        {
            using (DbCommandCreator command = CreateCommand(SELECT_COMPTE_BANCAIRE))
            using (IDataReader reader = command.AddParameter("@Id", id).ExecuteReader())
            {
                // A missing id is an error here, while Exists reports the same case as false.
                if (!reader.Read())
                    throw new ArgumentException("Id not found.");

                Clients.CompteBancaire compte = PrepareInstance(id);
                InstanceInformations info = new InstanceInformations();
                info["NoCompte"] = reader["noCompte"];
                var institutionId = (Guid)reader["institutionId"];
                // The advisor is read only when the institution exists. Otherwise neither value
                // goes into info, and ApplyInstanceInformations receives only the account number.
                if (InstitutionFinanciereDao.Exists(institutionId))
                {
                    info["InstitutionFinanciere"] = InstitutionFinanciereDao.Get((Guid) reader["institutionId"]);
                    info["Conseiller"] = ConseillerFinancierDao.Get((Guid) reader["conseillerId"]);
                }
                ApplyInstanceInformations(compte, info);
                return compte;
            }
        }

        protected override void Save(Clients.CompteBancaire value, Guid id)
        {
            InstanceInformations info = GetInstanceInformations(value);

            // This runs a plain INSERT with no update path, so the result for an id already in
            // Comptes depends on the table's constraints. The institution and advisor Save calls
            // run while the parameters are built, before ExecuteNonQuery.
            using (DbCommandCreator command = CreateCommand(INSERT_COMPTE_BANCAIRE))
            {
                command.AddParameter("@id", id)
                       .AddParameter("@noCompte", info.Get<string>("NoCompte"))
                       .AddParameter("@institutionId", InstitutionFinanciereDao.Save(info.Get<IInstitutionFinanciere>("InstitutionFinanciere")))
                       .AddParameter("@conseillerId", ConseillerFinancierDao.Save(info.Get<ConseillerFinancier>("Conseiller")))
                       .ExecuteNonQuery();
            }
        }

        /// <summary>
        /// True when a row has the id. The reader is disposed before returning.
        /// </summary>
        public override bool Exists(Guid id)
        {
            using (DbCommandCreator command = CreateCommand(SELECT_COMPTE_BANCAIRE))
            using (IDataReader reader = command.AddParameter("@Id", id).ExecuteReader())
                return reader.Read();
        }
    }
}

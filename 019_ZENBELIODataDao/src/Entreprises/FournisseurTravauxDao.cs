/*
 * Stores supplier work entries in the Travaux table, each row holding an amount and its supplier's
 * Guid. Load reads one row and resolves the supplier through FournisseurDao. Save saves the
 * supplier first and writes the value it returns as fournisseurId next to the amount. LoadAll and
 * SaveAll loop over these single-row operations under a lock on this DAO.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Commons.Serialization.Database;
using Commons.Serialization.DAO;
using Commons.Serialization.InstanceManipulation;
using ZENBELIO.Data;
using ZENBELIO.Data.Fournisseurs;

namespace ZENBELIO.Data.Dao.Entreprises
{
    public class FournisseurTravauxDao : DaoBase<IFournisseurTravail>, IFournisseurTravauxDao
    {
        private static readonly string SELECT_TRAVAIL = @"
            SELECT fournisseurId, montant
            FROM Travaux
            WHERE id = @Id
        ";

        private static readonly string INSERT_TRAVAIL = @"
            INSERT INTO Travaux(id, fournisseurId, montant)
            VALUES(@id, @fournisseurId, @montant)
        ";

        private const string SELECT_TRAVAUX = @"Select id from Travaux";
        public Data.Dao.Fournisseurs.IFournisseurDao FournisseurDao { get; set; }

        public FournisseurTravauxDao(IDatabaseManagerProvider databaseManagerProvider)
            : base(databaseManagerProvider)
        {
        }

        /// <summary>
        /// The result keeps the order in which the database returns the ids, since the query has no
        /// ORDER BY.
        /// </summary>
        public IEnumerable<IFournisseurTravail> LoadAll()
        {
            lock (this)
            {
                List<IFournisseurTravail> result = new List<IFournisseurTravail>();
                using (DbCommandCreator command = CreateCommand(SELECT_TRAVAUX))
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

        public void SaveAll(IEnumerable<IFournisseurTravail> items)
        {
            if (items == null)
                return;

            lock (this)
            {
                // The loop variable is the concrete FournisseurTravail, so an item of any other
                // IFournisseurTravail class throws InvalidCastException when reached, after
                // earlier items are already saved.
                foreach (FournisseurTravail item in items)
                {
                    Save(item);
                }
            }
        }

        protected override IFournisseurTravail Load(Guid id)
        {
            using (DbCommandCreator command = CreateCommand(SELECT_TRAVAIL))
            using (IDataReader reader = command.AddParameter("@Id", id).ExecuteReader())
            {
                if (!reader.Read())
                    throw new ArgumentException("Id not found.");

                FournisseurTravail travail = PrepareInstance<FournisseurTravail>(id);

                InstanceInformations info = new InstanceInformations();
                // The unboxing cast needs the montant column to come back as a double. A float,
                // decimal or NULL value throws InvalidCastException.
                info["Montant"] = (double) reader["montant"];
                info["Fournisseur"] = FournisseurDao.Get((Guid) reader["fournisseurId"]);
                ApplyInstanceInformations(travail, info);
                return travail;
            }
        }

        protected override void Save(IFournisseurTravail value, Guid id)
        {
            InstanceInformations info = GetInstanceInformations(value);

            // This is a plain INSERT, so no existing row is updated. The supplier is saved through
            // FournisseurDao while the parameters are built, before the insert runs.
            using (DbCommandCreator command = CreateCommand(INSERT_TRAVAIL))
            {
                command.AddParameter("@id", id)
                       .AddParameter("@montant", info.Get<double>("Montant"))
                       .AddParameter("@fournisseurId", FournisseurDao.Save(info.Get<global::ZENBELIO.Data.Fournisseurs.IFournisseur>("Fournisseur")))
                       .ExecuteNonQuery();
            }
        }

        /// <summary>
        /// True when a row has the id.
        /// </summary>
        public override bool Exists(Guid id)
        {
            // Exists reuses the single-row select and only checks whether a row came back. Unlike
            // Load, it takes the lock.
            lock (this)
            using (DbCommandCreator command = CreateCommand(SELECT_TRAVAIL))
                using (IDataReader reader = command.AddParameter("@Id", id).ExecuteReader())
                    return reader.Read();
        }
    }
}

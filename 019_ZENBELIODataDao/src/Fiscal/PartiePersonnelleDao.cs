/*
 * Stores personal-portion entries in PartiePersonnelle as a type, a percentage and an amount under
 * a Guid id. Exists, Load and the protected Save implement the base DaoBase contract. SaveAll
 * hands each entry to the base Save. Update reads every stored entry through GetAll and copies the
 * stored Pourcentage and Montant onto the caller's items of the same Type, without writing to the
 * database.
 */
namespace ZENBELIO.Data.Dao.Fiscal
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;

    using Commons.Serialization.Database;
    using Commons.Serialization.DAO;
    using Commons.Serialization.InstanceManipulation;

    using ZENBELIO.Data.Dao.Convertion;
    using ZENBELIO.Data.Fiscal;

    public class PartiePersonnelleDao : DaoBase<PartiePersonnelle>, IPartiePersonnelleDao
    {
        private static readonly string SELECT_PARTIE = @"
            SELECT partieType, pourcentage, montant
            FROM PartiePersonnelle
            WHERE id = @Id
        ";

        private static readonly string INSERT_PARTIE = @"
            INSERT INTO PartiePersonnelle(id, partieType, pourcentage, montant)
            VALUES(@id, @partieType, @pourcentage, @montant)
        ";

        private static readonly string SELECT_PARTIES_ID = @"
            SELECT id FROM PartiePersonnelle;
        ";

        public PartiePersonnelleDao(IDatabaseManagerProvider databaseManagerProvider) : base(databaseManagerProvider)
        {
        }

        /// <summary>
        /// True when at least one row has this id. The reader is disposed on return.
        /// </summary>
        public override bool Exists(Guid id)
        {
            using (var command = CreateCommand(SELECT_PARTIE))
            {
                command.AddParameter("@Id", id);
                using (var reader = command.ExecuteReader())
                    return reader.Read();
            }
        }
        
        protected override PartiePersonnelle Load(Guid id)
        {
            using (var command = CreateCommand(SELECT_PARTIE))
            {
                command.AddParameter("@Id", id);
                using (var reader = command.ExecuteReader())
                {
                    // Unlike Exists, a missing id is an error here.
                    if (!reader.Read())
                        throw new ArgumentException("Id not found.");

                    var instance = PrepareInstance(id);

                    var infos = new InstanceInformations();
                    // This is an unboxing cast, so the column's runtime type must be the enum's
                    // underlying type, or it throws InvalidCastException.
                    infos["PartieType"] = (PartieType)reader["partieType"];
                    infos["Pourcentage"] = reader["pourcentage"];
                    infos["Montant"] = reader["montant"];

                    ApplyInstanceInformations(instance, infos);

                    return instance;
                }
            }

        }

        protected override void Save(PartiePersonnelle value, Guid id)
        {
            var infos = GetInstanceInformations(value);

            using (var command = CreateCommand(INSERT_PARTIE))
            {
                command.AddParameter("@id", id)
                    .AddParameter("@partieType", (int)(PartieType)infos["PartieType"])
                    .AddParameter("@pourcentage", infos.Get<Types.Pourcentage>("Pourcentage").ToDbType())
                    .AddParameter("@montant", infos.Get<Types.Montant>("Montant").ToDbType())
                    .ExecuteNonQuery();
            }
        }

        private IEnumerable<PartiePersonnelle> GetAll()
        {
            // The ids are collected and the reader disposed before Get runs any other command. The
            // returned Select is lazy, so each enumeration calls Get again for every id.
            var ids = new List<Guid>();

            using (var command = CreateCommand(SELECT_PARTIES_ID))
            using (var reader = command.ExecuteReader())
            {
                while (reader.Read())
                    ids.Add((Guid)reader["id"]);
            }

            return ids.Select(Get);
        }

        /// <summary>
        /// The loop variable itemFromDao holds the caller's item and itemFromLocal the stored one.
        /// GetAll is re-run for each caller item. For example, a caller item of type A at 10% with
        /// stored type A at 25% ends at 25%. The first stored match in enumeration order wins, and
        /// an item with no match is left unchanged.
        /// </summary>
        public void Update(IEnumerable<PartiePersonnelle> partiePersonnelles)
        {
            foreach (var itemFromDao in partiePersonnelles)
            {
                foreach (var itemFromLocal in GetAll())
                {
                    if (itemFromLocal.Type == itemFromDao.Type)
                    {
                        itemFromDao.Pourcentage = itemFromLocal.Pourcentage;
                        itemFromDao.Montant = itemFromLocal.Montant;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// The base one-argument Save receives each entry in turn. An exception stops the loop,
        /// leaving earlier entries already saved.
        /// </summary>
        public void SaveAll(IEnumerable<PartiePersonnelle> partiePersonnelles)
        {
            foreach (var entry in partiePersonnelles)
                base.Save(entry);
        }
    }
}

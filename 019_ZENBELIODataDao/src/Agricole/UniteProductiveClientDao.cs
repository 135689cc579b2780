/*
 * Persists per-client figures for productive units in the UnitesProductives table. Each row holds
 * a Guid ID, the linked unit's integer UPID, the yield, the unit price, the current and previous
 * value and quantity, and notes. LoadAll reads every ID, then rebuilds each record through the
 * protected Load, which binds it to a matching object from the caller's UniteProductive list.
 * SaveAll hands each item to the inherited Save, and the override here writes one row with
 * INSERT_ONE. The single-id Load and Exists throw, so records are read only in bulk.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ZENBELIO.Data.Agricole.UnitesProductives;
using ZENBELIO.Data.Types;
using Commons.Serialization.Database;
using Commons.Serialization.DAO;

namespace ZENBELIO.Data.Dao.Agricole
{
    public class UniteProductiveClientDao : DaoBase<UniteProductiveClient>, IUniteProductiveClientDao
    {
        public UniteProductiveClientDao(IDatabaseManagerProvider databaseManagerProvider)
            : base(databaseManagerProvider)
        { }


        public IEnumerable<UniteProductiveClient> LoadAll(IEnumerable<UniteProductive> _UnitesProductives)
        {
            // Locking on the instance keeps two LoadAll calls on the same DAO from running at the
            // same time.
            lock (this)
            {
                List<UniteProductiveClient> _Items = new List<UniteProductiveClient>();
                using (DbCommandCreator command = this.CreateCommand(SELECT_ALL))
                {
                    using (IDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                            _Items.Add(this.Load((Guid)reader["id"], _UnitesProductives));
                    }
                }
                return _Items;
            }
        }

        /// <summary>
        /// Sauvegarde d'une liste de fiches client d'unité productive
        /// </summary>
        /// <param name="_items"></param>
        public void SaveAll(IEnumerable<UniteProductiveClient> _items)
        {
            // The lock is taken on the caller's collection, not on this DAO, while the items are
            // saved one after another.
            lock (_items)
            {
                foreach (UniteProductiveClient item in _items)
                    this.Save(item);
            }
        }

        /// <summary>
        /// Throws ArgumentException when no row has the id. The unit is found by comparing UPID
        /// with each given unit's ID. When none matches, FirstOrDefault passes the default value to
        /// the constructor.
        /// </summary>
        protected UniteProductiveClient Load(Guid id, IEnumerable<UniteProductive> _UnitesProductives)
        {
            IDataReader reader;
            using (DbCommandCreator command = this.CreateCommand(SELECT_ONE))
            {
                using (reader = command.AddParameter("@ID", id).ExecuteReader())
                {
                    //is the ID not found ?
                    if (!reader.Read())
                        throw new ArgumentException("Id not found.");

                    UniteProductiveClient value = new UniteProductiveClient(_UnitesProductives.FirstOrDefault(u => u.ID == (int)reader["UPID"]));
                    //valeur rendement
                    if (!reader["Rendement"].Equals(DBNull.Value))
                        value.Rendement = (float)(double)reader["Rendement"];
                    //valeur prix unitaire
                    if (!reader["PrixUnitaire"].Equals(DBNull.Value))
                        value.PrixUnitaire = (Montant)(double)reader["PrixUnitaire"];

                    // CourantValeur is NULL whenever Save saw a value that was not manual, and
                    // ValeurCourant then stays as the constructor left it.
                    if (!reader["CourantValeur"].Equals(DBNull.Value))
                        value.ValeurCourant = (Montant)(double)reader["CourantValeur"];
                    // CourantQuantite, PrecedentValeur and PrecedentQuantite are read with no
                    // DBNull check, so these columns must hold a number. Values come back as
                    // double and are narrowed to float, so 0.1 becomes 0.100000001490116.
                    value.QuantiteCourant = (float)(double)reader["CourantQuantite"];  //quantite courant

                    value.ValeurPrecedent = (Montant)(double)reader["PrecedentValeur"];
                    value.QuantitePrecedent = (float)(double)reader["PrecedentQuantite"];  //quantite precedent

                    //valeur notes
                    if (!reader["Notes"].Equals(DBNull.Value))
                        value.Notes = reader["Notes"].ToString();
                    return value;
                }
            }
        }

        #region Requetes
        /// <summary>
        /// Reads one row by its Guid ID. Load uses it for each id that SELECT_ALL returns.
        /// </summary>
        private static readonly string SELECT_ONE = @"
            SELECT UPID, Rendement, PrixUnitaire, CourantValeur, CourantQuantite, PrecedentValeur, PrecedentQuantite, Notes 
            FROM UnitesProductives
            WHERE ID = @ID
        ";
        /// <summary>
        /// Only the IDs are fetched. LoadAll then runs one more query per record to load each row.
        /// </summary>
        private const string SELECT_ALL = "Select ID from UnitesProductives";
        /// <summary>
        /// This is the only write statement, so Save always inserts a new row under the given id.
        /// </summary>
        private static readonly string INSERT_ONE = @"
            INSERT INTO UnitesProductives(ID, UPID, Rendement, PrixUnitaire, CourantValeur, CourantQuantite, PrecedentValeur, PrecedentQuantite, Notes)
            VALUES(@ID, @UPID, @Rendement, @PrixUnitaire, @CourantValeur, @CourantQuantite, @PrecedentValeur, @PrecedentQuantite, @Notes)
        ";
        #endregion

        /// <summary>
        /// Nullable members map to DBNull: Rendement and PrixUnitaire when they have no value,
        /// CourantValeur unless ValeurCourantIsManual() is true, and Notes when it is null. UPID is
        /// taken from value.UniteProductive.ID, so the linked unit must be set.
        /// </summary>
        protected override void Save(UniteProductiveClient value, Guid id)
        {
            using (DbCommandCreator command = this.CreateCommand(INSERT_ONE))
            {
                command.AddParameter("@ID", id)
                        .AddParameter("@UPID", value.UniteProductive.ID)
                        .AddParameter("@Rendement", value.Rendement.HasValue ? (object)value.Rendement.Value : DBNull.Value)
                        .AddParameter("@PrixUnitaire", value.PrixUnitaire.HasValue ? (object)value.PrixUnitaire.Value.Value : DBNull.Value)
                        .AddParameter("@CourantValeur", value.ValeurCourantIsManual() ? (object)value.ValeurCourant.Value : DBNull.Value)
                        .AddParameter("@CourantQuantite", value.QuantiteCourant)
                        .AddParameter("@PrecedentValeur", value.ValeurPrecedent.Value)
                        .AddParameter("@PrecedentQuantite", value.QuantitePrecedent)
                        .AddParameter("@Notes", (object)value.Notes ?? DBNull.Value)
                        .ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Loading a record needs the UniteProductive list, so this base entry point throws
        /// NotSupportedException. Use LoadAll instead.
        /// </summary>
        protected override UniteProductiveClient Load(Guid id)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Exists throws NotSupportedException too, so callers cannot use it with this DAO.
        /// </summary>
        public override bool Exists(Guid id)
        {
            throw new NotSupportedException();
        }
    }
}

/*
 * Loads and stores surface rows from the Superficies table into a SuperficieCollection. Fill reads
 * every row and updates the collection entry chosen by the row's type, and Save inserts one row
 * per entry. Both methods lock on the DAO instance, and Save also locks the collection while
 * enumerating it. A null collection passed to Save writes nothing. The Guid-keyed operations
 * inherited from DaoBase throw NotSupportedException.
 */
using System;

using Commons.Serialization.DAO;
using Commons.Serialization.Database;
using ZENBELIO.Data.Agricole.Superficies;


namespace ZENBELIO.Data.Dao.Agricole
{
    /// <summary>
    /// Classe d'accès aux superficies
    /// </summary>
    public class SuperficieDao : DaoBase<Superficie>, ISuperficieDao
    {
        #region Attributs
        private const string _SELECT_ALL = "Select * from Superficies";
        /// <summary>
        /// No column list is given, so the parameters must follow the column order of the
        /// Superficies table.
        /// </summary>
        private const string _INSERT_ONE = "Insert into Superficies values(@Type, @Description, @Quantite)";
        #endregion
        #region Constructeur
        public SuperficieDao(IDatabaseManagerProvider databaseManagerProvider)
            : base(databaseManagerProvider)
        {
        }
        #endregion
        #region Methodes

        #region ISuperficieDao Membres

        public void Fill(SuperficieCollection _collection)
        {
            lock (this)
            {
                using (var command = CreateCommand(_SELECT_ALL))
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var type = (int)reader["Type"];
                        // The row's type selects the entry through the collection's indexer; Fill
                        // creates no entry itself.
                        var _Superficie = _collection[(SuperficieType)type];
                        _Superficie.Description = DBNull.Value.Equals(reader["Description"]) ? string.Empty : reader["Description"].ToString();
                        // Parsing the text form of the value uses the current culture on both
                        // ToString and Single.Parse, so the value round-trips whatever numeric
                        // type the column has.
                        _Superficie.Quantite = Single.Parse(reader["Quantite"].ToString());
                    }
                }
            }
        }


        public void Save(SuperficieCollection _collection)
        {
            lock (this)
            {
                // The null check runs after the DAO lock is taken, but before locking the
                // collection, because lock on a null reference throws ArgumentNullException.
                if (_collection == null)
                {
                    return;
                }

                // Locking the collection keeps code that locks the same collection from changing
                // it while it is enumerated.
                lock (_collection)
                {
                    foreach (var superficie in _collection)
                    {
                        using (var command = CreateCommand(_INSERT_ONE))
                        {
                            command
                                .AddParameter("@Type", (int)superficie.SuperficieType)
                                .AddParameter("@Description", string.IsNullOrEmpty(superficie.Description) ? string.Empty : superficie.Description)
                                .AddParameter("@Quantite", superficie.Quantite)
                                .ExecuteNonQuery();
                        }
                    }
                }
            }
        }

        #endregion
        #endregion

        /// <summary>
        /// Rows are read and written as a whole collection through Fill and Save, so the Guid-keyed operations do not apply.
        /// </summary>
        public override bool Exists(Guid id)
        {
            throw new NotSupportedException();
        }

        protected override Superficie Load(Guid id)
        {
            throw new NotSupportedException();
        }

        protected override void Save(Superficie value, Guid id)
        {
            throw new NotSupportedException();
        }
    }
}

/*
 * Loads and stores contingent rows from the Contingents table into a ContingentCollection. Fill
 * reads every row and copies its description and quantity onto the collection entry chosen by the
 * row's type, and Save issues one insert per entry of the collection. Both methods lock on the DAO
 * instance, so calls on the same instance run one at a time. The Guid-keyed operations inherited
 * from DaoBase throw NotSupportedException.
 */
using System;
using Commons.Serialization.DAO;
using Commons.Serialization.Database;
using ZENBELIO.Data.Agricole.Contingents;


namespace ZENBELIO.Data.Dao.Agricole
{
    /// <summary>
    /// Classe d'accès aux contingences
    /// </summary>
    public class ContingentDao : DaoBase<Contingent>, IContingentDao
    {
        #region Attributs
        private const string _SELECT_ALL = "Select * from Contingents";
        /// <summary>
        /// The insert names no columns, so the parameter order Type, Description, Quantite must
        /// match the column order of the Contingents table.
        /// </summary>
        private const string _INSERT_ONE = "Insert into Contingents values(@Type, @Description, @Quantite)";
        #endregion
        #region Constructeur
        public ContingentDao(IDatabaseManagerProvider databaseManagerProvider)
            : base(databaseManagerProvider)
        {
        }
        #endregion
        #region Methodes

        #region IContingenceDao Membres

        public void Fill(ContingentCollection _collection)
        {
            lock (this)
            {
                using (var command = CreateCommand(_SELECT_ALL))
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var type = (int)reader["Type"];
                        // Each row updates the entry the collection's indexer returns for its
                        // type; Fill adds no entry itself. The stored int is cast straight to
                        // ContingentType.
                        var _contingent = _collection[(ContingentType)type];
                        // A NULL description is loaded as an empty string, matching Save, which
                        // writes empty text instead of null.
                        _contingent.Description = DBNull.Value.Equals(reader["Description"]) ? string.Empty : reader["Description"].ToString();
                        // Quantite goes through ToString and Single.Parse, both using the current
                        // culture, so the column may hold any numeric type whose text parses as a
                        // float.
                        _contingent.Quantite = Single.Parse(reader["Quantite"].ToString());

                    }
                }
            }
        }


        public void Save(ContingentCollection _collection)
        {
            lock (this)
            {
                foreach (var contingent in _collection)
                {
                    using (var command = CreateCommand(_INSERT_ONE))
                    {
                        command
                            .AddParameter("@Type", (int)contingent.ContingentType)
                            .AddParameter("@Description", string.IsNullOrEmpty(contingent.Description) ? string.Empty : contingent.Description)
                            .AddParameter("@Quantite", contingent.Quantite)
                            .ExecuteNonQuery();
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

        protected override Contingent Load(Guid id)
        {
            throw new NotSupportedException();
        }

        protected override void Save(Contingent value, Guid id)
        {
            throw new NotSupportedException();
        }
    }
}

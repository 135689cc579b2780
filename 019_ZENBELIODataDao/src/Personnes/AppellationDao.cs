/*
 * Stores forms of address (full form, abbreviation, feminine flag) in the Appellation table. Load
 * and Exists query by id, and Load returns null rather than throwing when the id is absent. Save
 * inserts only when Exists finds no row, so it never rewrites an id already stored. GetAll first
 * ties the two built-in defaults to matching stored rows through RegisterInstance. It then loads
 * every id through Get and marks the DAO as loaded.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using Commons;
using Commons.Serialization.DAO;
using Commons.Serialization.Database;
using Commons.Serialization.InstanceManipulation;
using ZENBELIO.Data.Personnes;

namespace ZENBELIO.Data.Dao.Personnes
{
    /// <summary>
    /// Provides save and load mechanisms for <see cref="Appellation"/> objects.
    /// </summary>
    public class AppellationDao : DaoBase<Appellation>, IAppellationDao
    {
        #region Constants
        #region Sql statements
        /// <summary>
        /// Finds a row by its values rather than by id; GetAll uses it to find the stored rows of
        /// the built-in defaults.
        /// </summary>
        private const string SELECT_DEFAULT_APPELLATION = @"
            SELECT id
            FROM Appellation
            WHERE complet = @complet and abbrege = @abbrege and feminin = @feminin
        ";
        private const string SELECT_APPELLATION = @"
            SELECT complet, abbrege, feminin
            FROM Appellation
            WHERE id = @Id
        ";
        /// <summary>
        /// Lists every id with no filter; GetAll resolves each one through Get.
        /// </summary>
        const string SELECT_APPELLATIONS = @"
            SELECT id 
            FROM Appellation
        ";
        private const string INSERT_APPELLATION = @"
            INSERT INTO Appellation(
                id, complet, abbrege, feminin)
            VALUES(
                @id, @complet, @abbrege, @feminin)
        ";
        #endregion
        #endregion
        #region Constructor
        public AppellationDao(IDatabaseManagerProvider databaseManagerProvider)
            : base(databaseManagerProvider)
        {
        }
        #endregion
        #region Public methods
        
        public override bool Exists(Guid id)
        {
            using (DbCommandCreator command = CreateCommand(SELECT_APPELLATION))
            {
                using (IDataReader reader = command.AddParameter("@Id", id).ExecuteReader())
                    return reader.Read();
            }
        }
        #endregion
        #region Protected methods
        
        protected override Appellation Load(Guid id)
        {

            using (DbCommandCreator command = CreateCommand(SELECT_APPELLATION))
            using (IDataReader results = command.AddParameter("@Id", id).ExecuteReader())
            {
                // An absent id yields null rather than an exception. GetAll only passes ids it has
                // just read from the same table.
                if (!results.Read()) return null;                
                var appellation = PrepareInstance<Appellation>(id);
                // Complet, Abbrege and Feminin are the keys Save reads back, taken here as raw
                // column values.
                var infos = new InstanceInformations
                {
                    #region Instance information caching
                    { "Complet",
                        results["complet"] },
                    { "Abbrege",
                        results["abbrege"] },
                    { "Feminin",
                        results["feminin"]}
                    #endregion
                };
                ApplyInstanceInformations(appellation, infos);
                return appellation;
            }
        }
        protected override void Save(Appellation value, Guid id)
        {
            // The client's persons save their appellation into the common data, where it already
            // stands once the common data has been loaded or saved.
            if (Exists(id))
                return;
            // Reached only for a new id. The three values go into the INSERT as they stand in the
            // instance information, with no conversion.
            var infos = this.GetInstanceInformations(value);
            using (DbCommandCreator command = CreateCommand(INSERT_APPELLATION))
            {
                command
                    .AddParameter("@Id", id)
                    .AddParameter("@complet", infos["Complet"])
                    .AddParameter("@abbrege", infos["Abbrege"])
                    .AddParameter("@feminin", infos["Feminin"])
                    .ExecuteNonQuery();
            }
        }
        #endregion

        /// <summary>
        /// Returns every stored appellation. For example, a table with the default male row plus
        /// two custom rows gives a list of three, and the male default is registered under its
        /// stored id before Get reaches that id.
        /// </summary>
        public IEnumerable<Appellation> GetAll()
        {
            List<Appellation> appellations = new List<Appellation>();

            //Register the default appellations when they already exist.
            using (DbCommandCreator command = this.CreateCommand(SELECT_DEFAULT_APPELLATION))
            using (var results = command
                .AddParameter("@complet", Appellation.DefaultMale.Complet)
                .AddParameter("@abbrege", Appellation.DefaultMale.Abbrege)
                .AddParameter("@feminin", Appellation.DefaultMale.Feminin)
                .ExecuteReader())
            {
                // Only the first matching row is used. With no match the default stays
                // unregistered and GetAll carries on.
                if (results.Read())
                    RegisterInstance(Appellation.DefaultMale, results["id"].Cast<Guid>());
            }
            // The same lookup for the female default, with its own command and reader.
            using (DbCommandCreator command = this.CreateCommand(SELECT_DEFAULT_APPELLATION))
            using (var results = command
                .AddParameter("@complet", Appellation.DefaultFemale.Complet)
                .AddParameter("@abbrege", Appellation.DefaultFemale.Abbrege)
                .AddParameter("@feminin", Appellation.DefaultFemale.Feminin)
                .ExecuteReader())
            {
                if (results.Read())
                    RegisterInstance(Appellation.DefaultFemale, results["id"].Cast<Guid>());
            }
            // Runs after both registrations, so the defaults are already tied to their stored ids
            // when the scan reaches them.
            using (DbCommandCreator command = this.CreateCommand(SELECT_APPELLATIONS))
            using (var results = command
                .ExecuteReader())
            {
                while (results.Read())
                {
                    appellations.Add(Get(results["id"].Cast<Guid>()));
                }                
            }
            // Set only after the scan completes; if Get throws during the scan, Loaded is not set
            // here.
            this.Loaded = true;
            return appellations;
        }
    }
}

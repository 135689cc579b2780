/*
 * Persists financial advisers in the ConseillerFinancier table, each pointing to a financial
 * institution and to a person through two DAOs set as properties. Rows are fetched one id at a
 * time: Load returns null for an unknown id, and Exists runs the same query under a lock on the
 * instance. Save does nothing when the id is already stored. Otherwise it saves the institution
 * and the person first and writes the ids their DAOs return alongside the contact flag.
 */
using System;
using System.Data;
using System.Data.Common;
using Commons.Serialization.DAO;
using Commons.Serialization.Database;
using Commons.Serialization.InstanceManipulation;
using ZENBELIO.Data.Dao.Entreprises;
using ZENBELIO.Data.Entreprises;
using ZENBELIO.Data.Personnes;

namespace ZENBELIO.Data.Dao.Personnes
{
    /// <summary>
    /// Rows are read only by id, through Load and Exists; this class has no pass over the whole
    /// table.
    /// </summary>
    public class ConseillerFinancierDao : DaoBase<IConseillerFinancier>, IConseillerFinancierDao
    {
        #region Constants
        #region Sql statements
        private static readonly string SELECT_CONSEILLER_FINANCIER = @"
            SELECT institutionFinanciereId, 
                utiliserContactInstitutionFinanciere,
                personneId
            FROM ConseillerFinancier
            WHERE id = @Id
        ";
        private static readonly string INSERT_CONSEILLER_FINANCIER = @"
            INSERT INTO ConseillerFinancier(
                id, institutionFinanciereId,
                utiliserContactInstitutionFinanciere,
                personneId)
            VALUES(
                @id, @institutionFinanciereId,
                @utiliserContactInstitutionFinanciere,
                @personneId)
        ";
        #endregion
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets a <see cref="IInstitutionFinanciereDao"/> collaborator.
        /// </summary>
        public IInstitutionFinanciereDao InstitutionFinanciereDao { get; set; }

        /// <summary>
        /// Gets or sets a <see cref="IPersonneDao"/> collaborator.
        /// </summary>
        public IPersonneDao PersonneDao { get; set; }
        #endregion

        #region Constructor
        public ConseillerFinancierDao(IDatabaseManagerProvider databaseManagerProvider)
            : base(databaseManagerProvider)
        {
        }
        #endregion
        #region Protected methods
        protected override IConseillerFinancier Load(Guid id)
        {
            using (DbCommandCreator command = CreateCommand(SELECT_CONSEILLER_FINANCIER))
            using (IDataReader results = command.AddParameter("@Id", id).ExecuteReader())
            {
                // An unknown id yields null, so no instance is prepared for it.
                if (!results.Read()) return null;
                var conseillerFinancier = PrepareInstance<ConseillerFinancier>(id);
                // The institution and the person are resolved through their DAOs, so loading an
                // adviser also loads both. Both collaborators must be set before Load runs.
                var infos = new InstanceInformations
                {
                    #region Instance information caching
                    { "InstitutionFinanciere",
                        InstitutionFinanciereDao.Get((Guid)results["institutionFinanciereId"]) },
                    { "UtiliserContactInstitutionFinanciere",
                        results["utiliserContactInstitutionFinanciere"] },
                    { "Personne",
                        PersonneDao.Get((Guid)results["personneId"]) },
                    #endregion
                };
                ApplyInstanceInformations(conseillerFinancier, infos);
                return conseillerFinancier;
            }
        }

        protected override void Save(IConseillerFinancier value, Guid id)
        {
            // A client file saves the adviser it picked from the firm's data, where it already
            // stands once the firm's data has been loaded or saved.
            if (Exists(id))
                return;
            // Reached only for an id with no existing row.
            var infos = this.GetInstanceInformations(value);
            using (DbCommandCreator command = CreateCommand(INSERT_CONSEILLER_FINANCIER))
            {
                // InstitutionFinanciereDao.Save and PersonneDao.Save run while the chain is built,
                // before ExecuteNonQuery, and their return values fill institutionFinanciereId and
                // personneId. The contact flag is passed as stored in the instance information.
                command
                    .AddParameter("@id", id)
                    .AddParameter("@institutionFinanciereId", InstitutionFinanciereDao.Save((infos.Get<IInstitutionFinanciere>("InstitutionFinanciere"))))
                    .AddParameter("@utiliserContactInstitutionFinanciere", infos["UtiliserContactInstitutionFinanciere"])
                    .AddParameter("@personneId", PersonneDao.Save(infos.Get<Personne>("Personne")))
                    .ExecuteNonQuery();
            }
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Row existence only, under a lock on this instance; the reader is disposed with the command.
        /// </summary>
        public override bool Exists(Guid id)
        {
            // Monitor locks are re-entrant, so Save can call Exists from a thread that already
            // holds this instance's lock without blocking.
            lock(this)
            using (DbCommandCreator command = CreateCommand(SELECT_CONSEILLER_FINANCIER))
            {
                using (IDataReader reader = command.AddParameter("@Id", id).ExecuteReader())
                    return reader.Read();
            }
        }
        #endregion
    }
}

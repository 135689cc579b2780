/*
 * Persists financial institutions. Each InstitutionFinanciere row points to a firm through
 * entrepriseId, and advisers are found by their institutionFinanciereId. LoadAll reads every id
 * and builds each institution through Load, which resolves the firm through EntrepriseDao and the
 * advisers through ConseillerFinancierDao. Save skips ids that are already stored; otherwise it
 * saves the firm first to get its id, inserts the row, then saves each adviser. EntrepriseDao and
 * ConseillerFinancierDao must be set before anything is loaded or saved.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Commons.Serialization.Database;
using Commons.Serialization.DAO;
using Commons.Serialization.InstanceManipulation;
using ZENBELIO.Data.Dao.Personnes;
using ZENBELIO.Data.Entreprises;
using ZENBELIO.Data.Dao.Entreprises;
using ZENBELIO.Data.Personnes;

namespace ZENBELIO.Data.Dao.Entreprises
{
    public class InstitutionFinanciereDao : DaoBase<IInstitutionFinanciere>, IInstitutionFinanciereDao
    {
        /// <summary>
        /// Reads ids only. LoadAll builds each institution from its id.
        /// </summary>
        private const string SELECT_INSTITUTIONS = "Select id from InstitutionFinanciere";

        private const string SELECT_INSTITUTION = @"
            SELECT entrepriseId
            FROM InstitutionFinanciere
            WHERE id = @Id
        ";

        private const string INSTITUTION_TABLE = "InstitutionFinanciere";

        private const string INSERT_INSTITUTION = @"
            INSERT INTO InstitutionFinanciere(id, entrepriseId)
            VALUES(@id, @entrepriseId)
        ";

        private const string SELECT_CONSEILLER_FINANCIERS = @"
            SELECT id FROM ConseillerFinancier WHERE institutionFinanciereId = @Id
        ";


        public IEntrepriseDao EntrepriseDao { get; set; }
        public IConseillerFinancierDao ConseillerFinancierDao { get; set; }
        
        public InstitutionFinanciereDao(IDatabaseManagerProvider databaseManagerProvider)
            : base(databaseManagerProvider)
        {
        }

        /// <summary>
        /// Runs under the instance lock and calls Load directly for each id, then sets Loaded. An
        /// empty table gives an empty list and still sets Loaded to true.
        /// </summary>
        public IEnumerable<IInstitutionFinanciere> LoadAll()
        {
            lock (this)
            {
                List<IInstitutionFinanciere> institutions = new List<IInstitutionFinanciere>();
                using (DbCommandCreator command = CreateCommand(SELECT_INSTITUTIONS))
                {
                    using (IDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            institutions.Add(Load((Guid)reader["id"]));
                        }
                    }
                }

                Loaded = true;
                return institutions;
            }
        }

        /// <summary>
        /// Saves the items one at a time through the one-argument Save, not the id-taking override
        /// below. No lock is taken here.
        /// </summary>
        public void SaveAll(IEnumerable<IInstitutionFinanciere> _items)
        {
            foreach (IInstitutionFinanciere inst in _items)
            {
                Save(inst);
            }
        }

        protected override IInstitutionFinanciere Load(Guid id)
        {
            // The instance is prepared with its id before either query runs.
            InstitutionFinanciere instance = PrepareInstance<InstitutionFinanciere>(id);

            InstanceInformations infos = new InstanceInformations();

            using (DbCommandCreator command = CreateCommand(SELECT_INSTITUTION))
            {
                using (IDataReader reader = command.AddParameter("@Id", id).ExecuteReader())
                {
                    // An unknown id throws instead of producing an empty institution.
                    if (!reader.Read())
                    {
                        throw new ArgumentException("Id not found.");
                    }

                    infos["Entreprise"] = EntrepriseDao.Get((Guid) reader["entrepriseId"]);
                }
            }

            // When there are no adviser rows, the result is an empty list, never null.
            List<IConseillerFinancier> cfs = new List<IConseillerFinancier>();

            using (DbCommandCreator command = CreateCommand(SELECT_CONSEILLER_FINANCIERS))
            {
                using (IDataReader reader = command.AddParameter("@Id", id).ExecuteReader())
                {
                    while (reader.Read())
                    {
                        cfs.Add(ConseillerFinancierDao.Get((Guid)reader["id"]));
                    }
                }
            }
            infos["ConseillerFinanciers"] = cfs;

            ApplyInstanceInformations(instance, infos);

            return instance;
        }

        protected override void Save(IInstitutionFinanciere value, Guid id)
        {
            // A client file saves the institution it picked from the firm's data, where it already
            // stands once the firm's data has been loaded or saved.
            if (Exists(id))
                return;
            InstanceInformations instanceInformations = GetInstanceInformations(value);
            using (DbCommandCreator command = CreateCommand(INSERT_INSTITUTION))
            {
                command.AddParameter("@id", id).
                        AddParameter("@entrepriseId", 
                            EntrepriseDao.Save(instanceInformations.Get<IEntreprise>("Entreprise"))).
                        ExecuteNonQuery();
            }

            // The foreach casts each item to ConseillerFinancier, so any other
            // IConseillerFinancier implementation throws InvalidCastException. Advisers are saved
            // only after the institution row is inserted.
            foreach (ConseillerFinancier cf in (IEnumerable<IConseillerFinancier>)instanceInformations["ConseillerFinanciers"])
            {
                ConseillerFinancierDao.Save(cf);
            }
        }

        public override bool Exists(Guid id)
        {
            // Locks on this, as LoadAll does. Save calls this first to decide whether to write
            // anything.
            lock (this)
            {
                using (DbCommandCreator command = CreateCommand(SELECT_INSTITUTION))
                {
                    using (IDataReader result = command.AddParameter("@Id", id).ExecuteReader())
                        return result.Read();
                }
            }
        }
    }
}

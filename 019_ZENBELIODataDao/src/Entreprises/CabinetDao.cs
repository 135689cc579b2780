/*
 * Builds a cabinet from data that other DAOs own, with no table of its own. The enterprise part
 * comes from EntrepriseDao under the same Guid. The accountants, suppliers and financial
 * institutions are each loaded through their DAO's LoadAll. Save does the reverse: it takes each
 * part out of the instance information and hands it back to the matching DAO. Existence checks and
 * Guid registration also go through EntrepriseDao, so a cabinet and its enterprise share one Guid,
 * and all four DAO properties must be set before use.
 */
using System;
using System.Collections.Generic;
using Commons.Serialization.Database;
using Commons.Serialization.DAO;
using Commons.Serialization.InstanceManipulation;
using Commons.Wrappers;
using ZENBELIO.Data;
using ZENBELIO.Data.Dao.Personnes;
using ZENBELIO.Data.Entreprises;
using ZENBELIO.Data.Fournisseurs;
using ZENBELIO.Data.Personnes;

namespace ZENBELIO.Data.Dao.Entreprises
{
    public class CabinetDao : DaoBase<ICabinet>, ICabinetDao
    {
        public IEntrepriseDao EntrepriseDao { get; set; }
        public IComptableDao ComptableDao { get; set; }
        public IInstitutionFinanciereDao InstitutionFinanciereDao { get; set; }
        public Data.Dao.Fournisseurs.IFournisseurDao FournisseurDao { get; set; }

        public CabinetDao(IDatabaseManagerProvider databaseManagerProvider)
            : base(databaseManagerProvider)
        {
        }

        protected override ICabinet Load(Guid id)
        {
            Cabinet cabinet = PrepareInstance<Cabinet>(id);
            InstanceInformations info = new InstanceInformations();
            // Only the enterprise is looked up by id. The three lists below are the full contents
            // of each DAO, not rows filtered by this cabinet.
            info["Entreprise"] = EntrepriseDao.Get(id);
            info["Comptables"] = ComptableDao.LoadAll();
            info["Fournisseurs"] = FournisseurDao.LoadAll();
            info["InstitutionsFinancieres"] = InstitutionFinanciereDao.LoadAll();
            ApplyInstanceInformations(cabinet, info);
            return cabinet;
        }

        protected override void Save(ICabinet value, Guid id)
        {
            InstanceInformations info = GetInstanceInformations(value);
            EntrepriseDao.Save(info.Get<IEntreprise>("Entreprise"));
            ComptableDao.SaveAll((IEnumerable<IComptable>) info["Comptables"]);
            FournisseurDao.SaveAll((IEnumerable<IFournisseur>) info["Fournisseurs"]);
            InstitutionFinanciereDao.SaveAll((IEnumerable<IInstitutionFinanciere>) info["InstitutionsFinancieres"]);
        }

        public override bool Exists(Guid id)
        {
            lock (this)
                return EntrepriseDao.Exists(id);
        }

        public void RegisterCabinetGuid(ICabinet cabinet, Guid guid)
        {
            lock (this)
            {
                RegisterInstance(cabinet, guid);
                // The cast throws InvalidCastException when the cabinet does not wrap an
                // IEntreprise, and by then RegisterInstance has already run.
                EntrepriseDao.RegisterEntrepriseGuid(((IWrapper<IEntreprise>) cabinet).Internal, guid);
            }
        }
    }
}

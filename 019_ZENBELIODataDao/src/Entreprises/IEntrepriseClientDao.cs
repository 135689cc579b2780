/*
 * Declares data access for IEntrepriseClient, the widest of these interfaces. It exposes a
 * settable DAO for each related part of a client: persons, accountants, bank accounts, work
 * suppliers, shareholders, associates, sole owner, contact information, periods, federal,
 * provincial and agricultural numbers, mandate and signatories.
 */
using System;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Dao.Personnes;
using Commons.Serialization.DAO;
using ZENBELIO.Data.Dao.Coordonnees;

namespace ZENBELIO.Data.Dao.Entreprises
{
    public interface IEntrepriseClientDao : IDaoBase<IEntrepriseClient>
    {
        /// <summary>
        /// Each property must be set to a DAO before the parts it handles can be read or written
        /// through it.
        /// </summary>
        IPersonneDao PersonneDao { get; set; }
        IComptableDao ComptableDao { get; set; }
        ICompteBancaireDao CompteBancaireDao { get; set; }
        IFournisseurTravauxDao FournisseurTravauxDao { get; set; }
        IActionnaireDao ActionnaireDao { get; set; }
        IAssocieDao AssocieDao { get; set; }
        IProprietaireUniqueDao ProprietaireUniqueDao { get; set; }
        IInformationContactDao InformationContactDao { get; set; }
        IPeriodesDao PeriodesDao { get; set; }
        INumerosFederauxDao NumerosFederauxDao { get; set; }
        INumerosProvinciauxDao NumerosProvinciauxDao { get; set; }
        INumerosAgricolesDao NumerosAgricolesDao { get; set; }
        IMandatDao MandatDao { get; set; }
        ISignatairesDao SignatairesDao { get; set; }

        /// <summary>
        /// Links a client object to the Guid passed with it.
        /// </summary>
        void RegisterEntrepriseClientGuid(IEntrepriseClient entrepriseClient, Guid guid);
    }
}

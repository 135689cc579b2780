using System.Collections.Generic;

using ZENBELIO.Data.Personnes;

using Commons.Serialization.DAO;
using Commons.Serialization.InstanceManipulation;

namespace ZENBELIO.Data.Entreprises
{
    /// <summary>
    /// Représente une institution financière
    /// </summary>
    public class InstitutionFinanciere : EntrepriseWrapper, IInstitutionFinanciere
    {
        #region Variables Membres
        /// <summary>
        /// Assigned in both the constructor and load, so it is never null once the instance exists.
        /// </summary>
        private ConseillerFinancierCollection _Conseillers = null!;
         #endregion

        #region Propriétées

        /// <summary>
        /// Permet d'obtenir l'entreprise
        /// </summary>
        public IEntreprise Entreprise
        {
            get { return this.Internal; }
        }

        /// <summary>
        /// Permet d'obtenir les conseillers de cette institution financières
        /// </summary>
        public ConseillerFinancierCollection Conseillers
        {
            get { return this._Conseillers; }
        }
        #endregion

        #region Methodes
        /// <summary>
        /// Construit une nouvelle institution avec un entrepôt de données
        /// </summary>
        public InstitutionFinanciere() : base(new Entreprise())
        {
            // The collection is given this institution as owner.
            this._Conseillers = new ConseillerFinancierCollection(this);
        }
        #endregion

        #region Serialisation
        
         // Methodes de sauvegarde et de restoration de données

        /// <summary>
        /// Methode de sauvegarde de l'objet. Cette methode n'est appelee que
        /// lorsque une nouvelle unite de stockage est creee pour stocker un 
        /// nouveau contenu. Une sauvegarde vers un objet existant retourne une 
        /// unite de stockage partielle.
        /// </summary>
        [ObjectSaver()]
        private void save(InstanceInformations infos)
        {
            infos["Entreprise"] = Internal;
            // The collection itself is stored, and load reads it back as an IEnumerable of
            // advisors.
            infos["ConseillerFinanciers"] = this._Conseillers;
        }

        /// <summary>
        /// Methode de restoration des donnees. Cette methode est appelee lors de la creation de l'instance.
        /// </summary>
        [ObjectLoader()]
        private void load(InstanceInformations infos)
        {
            // Variables deserialisees
            Internal = infos.Get<Entreprise>("Entreprise");
            // variables reinitialisees
            this._Conseillers = new ConseillerFinancierCollection(this);
            // variables deserialisees utilisant les variables reinitialisees
            this._Conseillers.Add(infos.Get<IEnumerable<IConseillerFinancier>>("ConseillerFinanciers"));
        }
        #endregion
    }
}

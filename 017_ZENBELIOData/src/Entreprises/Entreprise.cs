using System;

using ZENBELIO.Data.Coordonnees;

using Commons.Serialization.DAO;
using Commons.Serialization.InstanceManipulation;
using Commons;

namespace ZENBELIO.Data.Entreprises
{
    
    /// <summary>
    /// Classe représentant une entreprise
    /// </summary>
    public class Entreprise : IEntreprise, ICloneable
    {
        #region Variables Membres
        private string _RaisonSociale;
        private IInformationsContact _InformationContact;
        #endregion

        #region Propriétées

        /// <summary>
        /// Permet d'obtenir ou de définir la raison sociale de l'entreprise
        /// </summary>
        public string RaisonSociale
        {
            get { return this._RaisonSociale; }
            set
            {
                this._RaisonSociale = value;
                // The event is raised on every assignment, including during load and when the
                // value does not change.
                this.RaisonSocialeChanged.Raise(this);
            }
        }

        /// <summary>
        /// Permet d'obtenir les informations de contact de l'entreprise
        /// </summary>
        public IInformationsContact InformationContact
        {
            get { return this._InformationContact; }
            protected set { this._InformationContact = value; }
        }
        #endregion

        #region Events

        /// <summary>
        /// Est déclenché lorsque la raison sociale de l'entreprise change
        /// </summary>
        public event EventHandler? RaisonSocialeChanged;

        #endregion

        #region Methodes

        /// <summary>
        /// Crée une copie de cette entreprise
        /// </summary>
        /// <returns>Une nouvelle <see cref="Entreprise"/> copiée de celle-ci</returns>
        public object Clone()
        {
            // The copy gets its own cloned contact information, but no event handlers are copied.
            return new Entreprise(this);
        }

        /// <summary>
        /// Construit une entreprise à partir des informations de base.
        /// </summary>
        public Entreprise()
        {
            this._RaisonSociale = string.Empty;
            this._InformationContact = new InformationsContact();
        }

        /// <summary>
        /// Copie l'entreprise spécifiée
        /// </summary>
        /// <param name="_tocopy">L'entreprise à copier</param>
        public Entreprise(Entreprise _tocopy)
        {
            this._RaisonSociale = _tocopy.RaisonSociale;
            // The cast requires the source's contact information to clone into an
            // InformationsContact.
            this._InformationContact = ObjectUtils.Cast<InformationsContact>(_tocopy.InformationContact.Clone());
        }

        /// <summary>
        /// Permet d'obtenir la description de cette entreprise
        /// </summary>
        /// <returns>La raison sociale de cette entreprise</returns>
        public override string ToString()
        {
            return this.RaisonSociale;
        }
        #endregion

        #region Serialisation

        // Methodes de sauvegarde et de restoration de données

        /// <summary>
        /// Méthode de sauvegarde de l'objet. Cette methode n'est appelee que
        /// lorsque une nouvelle unité de stockage est creee pour stocker un 
        /// nouveau contenu. Une sauvegarde vers un objet existant retourne une 
        /// unité de stockage partielle.
        /// </summary>
        [ObjectSaver()]
        private void save(InstanceInformations infos)
        {
            infos["RaisonSociale"] = this.RaisonSociale;
            infos["InformationContact"] = this.InformationContact;
        }

        /// <summary>
        /// Méthode de restoration des données. Cette methode est appelée lors de la création de l'instance.
        /// </summary>
        [ObjectLoader()]
        private void load(InstanceInformations infos)
        {
            // Goes through the property, so RaisonSocialeChanged is raised while loading.
            this.RaisonSociale = infos.Get<string>("RaisonSociale");
            this._InformationContact = infos.Get<IInformationsContact>("InformationContact");
        }
        #endregion
    }
}

using System;
using ZENBELIO.Data.Coordonnees;
using ZENBELIO.Data.Entreprises;
using Commons.Serialization.DAO;
using Commons.Serialization.InstanceManipulation;

namespace ZENBELIO.Data.Fournisseurs
{
    /// <summary>
    /// Classe encapsulant un <see cref="IEntreprise"/> pouvant servir comme <see cref="IFournisseur"/>
    /// </summary>
    public class EntrepriseFournisseur : EntrepriseWrapper, IFournisseur
    {
        #region (sur pro)Properties

        /// <summary>
        /// Permet d'obtenir ou de définir le numéro TVQ du fournisseur
        /// </summary>
        public string? TVQ { get; set; }

        #endregion

        #region (sur pro)Constructors

        /// <summary>
        /// Construit une instance de la classe <see cref="EntrepriseFournisseur"/>
        /// </summary>
        public EntrepriseFournisseur() : base(new Entreprise())
        {

        }

        /// <summary>
        /// Construit une instance de la classe <see cref="EntrepriseFournisseur"/>
        /// </summary>
        /// <param name="_Entreprise"></param>
        public EntrepriseFournisseur(IEntreprise _Entreprise) : base(_Entreprise)
        {

        }

        #endregion

        #region IFournisseur Members

        /// <summary>
        /// Permet d'obtenir le nom du fournisseur
        /// </summary>
        public string? NomFournisseur
        {
            // Returns the wrapped entreprise's raison sociale, so renaming the entreprise renames
            // every supplier that wraps it.
            get { return Internal.RaisonSociale; }
        }

        /// <summary>
        /// Permet d'obtenir le type du fournisseur
        /// </summary>
        public FournisseurType FournisseurType
        {
            // A constant Entreprise type is what lets FournisseurCollection.Add cast this instance
            // to EntrepriseFournisseur.
            get { return FournisseurType.Entreprise; }
        }

        #endregion

        #region (sur IFournisseur)Events

        /// <summary>
        /// Est déclenché lorsque le nom du fournisseur change
        /// </summary>
        public event EventHandler NomFournisseurChanged
        {
            // Handlers are attached to the wrapped entreprise itself, so they stay on the old
            // object if Internal is later replaced.
            add { Internal.RaisonSocialeChanged += value; }
            remove { Internal.RaisonSocialeChanged -= value; }
        }

        #endregion

        #region Serialization
        // Each instance of EntrepriseFournisseur has its persistence methodes defined like that

        [ObjectSaver()]
        private void save(InstanceInformations infos)
        {
            // Saves the informations using a simple key/value method
            infos["TVQ"] = TVQ;
            // Saves the internal Entreprise field using a reference to its object
            // so many instances of the same object share it.
            infos["Entreprise"] = Internal;
        }

        /// <summary>
        /// The load replaces Internal, so handlers added to NomFournisseurChanged before loading
        /// are not carried over to the new entreprise.
        /// </summary>
        [ObjectLoader()]
        private void load(InstanceInformations infos)
        {
            // Loads informations using key
            TVQ = infos.Get<string>("TVQ");
            // Loads internal reference
            Internal = infos.Get<Entreprise>("Entreprise");
        }

        #endregion
    }

}

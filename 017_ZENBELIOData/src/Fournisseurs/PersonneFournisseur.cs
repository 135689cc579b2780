using ZENBELIO.Data.Personnes;
using ZENBELIO.Data.Types;
using Commons.Serialization.DAO;
using Commons.Serialization.InstanceManipulation;
using ZENBELIO.Data.Coordonnees;
using System;

namespace ZENBELIO.Data.Fournisseurs
{
    /// <summary>
    /// Classe encapsulant un <see cref="IPersonne"/> pouvant servir comme <see cref="IFournisseur"/>
    /// </summary>
    public class PersonneFournisseur : PersonneWrapper, IFournisseur
    {
        #region (sur pro)Properties

        /// <summary>
        /// Permet d'obtenir ou de définir le NAS du fournisseur
        /// </summary>
        public NAS NAS { get; set; }

        #endregion

        #region (sur pro)Constructors

        /// <summary>
        /// Construit une instance de la classe <see cref="PersonneFournisseur"/>.
        /// </summary>
        public PersonneFournisseur() : base(new Personne())
        {
            // Starts at NAS.Empty rather than the default struct value, so a new supplier has a
            // defined NAS.
            this.NAS = NAS.Empty;
        }

        /// <summary>
        /// Construit une instance de la classe <see cref="PersonneFournisseur"/>.
        /// </summary>
        /// <param name="_Personne">Personne.</param>
        public PersonneFournisseur(IPersonne _Personne) : base(_Personne)
        {
            this.NAS = NAS.Empty;
        }

        #endregion

        #region IFournisseur Members

        /// <summary>
        /// Permet d'obtenir le nom du fournisseur.
        /// </summary>
        public string NomFournisseur
        {
            // The name comes from the wrapped person, so it changes when the person's name or
            // first name changes.
            get { return Internal.NomPrenom; }
        }

        /// <summary>
        /// Permet d'obtenir le type du fournisseur.
        /// </summary>
        public FournisseurType FournisseurType
        {
            // A constant Personne type is what lets FournisseurCollection.Add cast this instance
            // to PersonneFournisseur.
            get { return FournisseurType.Personne; }
        }

        #endregion

        #region (sur IFournisseur)Events

        /// <summary>
        /// Est déclenché lorsque le nom du fournisseur change.
        /// </summary>
        public event EventHandler? NomFournisseurChanged
        {
            add
            {
                // A name is made of both the nom and the prénom, so the handler is subscribed to
                // both change events.
                Internal.NomChanged += value;
                Internal.PrenomChanged += value;
            }
            remove
            {
                Internal.NomChanged -= value;
                Internal.PrenomChanged -= value;
            }
        }

        #endregion

        #region Serialization
        // Each instance of PersonneFournisseur has its persistence methodes defined like that

        [ObjectSaver()]
        private void save(InstanceInformations infos)
        {
            // Saves the informations using a simple key/value method
            infos["NAS"] = NAS;
            // Saves the internal Personne field using a reference to its object
            // so many instances of the same object share it.
            infos["Personne"] = Internal;
        }

        /// <summary>
        /// NAS is stored as its string form and cast back; the key name must stay the same as the
        /// one in save.
        /// </summary>
        [ObjectLoader()]
        private void load(InstanceInformations infos)
        {
            // Loads informations using key
            NAS = (NAS)infos.Get<string>("NAS");
            // Loads internal reference
            Internal = infos.Get<IPersonne>("Personne");
        }

        #endregion
    }
}

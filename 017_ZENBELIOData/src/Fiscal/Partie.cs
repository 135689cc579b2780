using System;

using Commons.Serialization.DAO;
using Commons.Serialization.InstanceManipulation;

namespace ZENBELIO.Data.Fiscal
{
    /// <summary>
    /// Représente une partie exprimée en pourcentage ou en montant.
    /// </summary>
    public class Partie
    {
        /// <summary>
        /// At most one of the percentage or the amount is non-zero at a time; the setters clear the
        /// other one.
        /// </summary>
        private Types.Pourcentage _Pourcentage;
        private Types.Montant _Montant;
        private PartiePersonnelle partiePersonnelle;
        private PartieType type;

        /// <summary>
        /// Provide le Montant a partir du Pourcentage
        /// </summary>
        public IPartieValueProvider? PartieValueProvider 
        { get; set; }

        /// <summary>
        /// Donne accès au taux de la partie.
        /// </summary>
        public Types.Pourcentage Pourcentage
        {
            get { return this._Pourcentage; }
            set
            {
                this._Pourcentage = value;
                // Setting a non-zero percentage clears the amount; setting zero leaves the amount
                // as it is.
                if (this._Pourcentage != Types.Pourcentage.Zero)
                    this._Montant = Types.Montant.Zero;
            }
        }

        /// <summary>
        /// Donne accès au montant de la partie.
        /// </summary>
        public Types.Montant Montant
        {
            get { return _Montant; }
            set
            {
                this._Montant = value;
                // Setting a non-zero amount clears the percentage; setting zero leaves the
                // percentage as it is.
                if (this._Montant != Types.Montant.Zero)
                    this._Pourcentage = Types.Pourcentage.Zero;
            }
        }

        /// <summary>
        /// Donne le type de la partie.
        /// </summary>
        public PartieType Type
        {
            // When the part is linked to a PartiePersonnelle, that type wins over the one that was
            // loaded.
            get { return (PartiePersonnelle == null) ? type : PartiePersonnelle.Type; }
            
        }
        /// <summary>
        /// Donne la valeur determinant l'assignation a PartiePersonnelle.
        /// </summary>
        public bool IsAssigned
        {
            get { return (PartiePersonnelle != null); }
        }

        /// <summary>
        /// Donne la valeur de l'objet en $.
        /// </summary>
        public Types.Montant Valeur
        {
            get 
            { 
                // A zero amount means the value comes from the percentage; for example 0.25 times
                // a provider value of 400 gives 100, and with no provider it gives zero.
                if(_Montant == Types.Montant.Zero)
                    return (PartieValueProvider != null) ? (double)_Pourcentage * PartieValueProvider.Value : Types.Montant.Zero;
                return _Montant;
            }
        }
        /// <summary>
        /// Constructeur de Partie(Montant).
        /// </summary>
        public Partie()
        {
            this._Pourcentage = Types.Pourcentage.Zero;
            this._Montant = Types.Montant.Zero;
        }

        /// <summary>
        /// Overide de la méthode ToString.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            if (_Montant == Types.Montant.Zero)
                return this._Pourcentage.ToString();

            return this._Montant.ToString();
        }


        /// <summary>
        /// Obtient ou Assigne la Partie Personnelle à Montant
        /// </summary>
        public PartiePersonnelle PartiePersonnelle
        {
            get { return partiePersonnelle; }
            set { partiePersonnelle = value; }
        }


        #region Serialisation

        // Méthodes de sauvegarde et de restoration de données

        /// <summary>
        /// Methode de sauvegarde de l'objet.
        /// </summary>
        /// <param name="infos"></param>
        [ObjectSaver()]
        private void save(InstanceInformations infos)
        {
            // Type is saved through the property, so a linked part saves its PartiePersonnelle's
            // type.
            infos["PartieType"] = this.Type;
            infos["Pourcentage"] = this._Pourcentage;
            infos["Montant"] = this._Montant;
        }

        /// <summary>
        /// Methode de restoration de l'objet
        /// </summary>
        /// <param name="infos"></param>
        [ObjectLoader()]
        private void load(InstanceInformations infos)
        {
            // The link to the PartiePersonnelle and the provider are not stored, so after loading,
            // Type comes from this field and Valeur gives zero until a provider is set.
            this.type = infos.Get<PartieType>("PartieType");
            this._Pourcentage = (Types.Pourcentage)infos.Get<double>("Pourcentage");
            this._Montant = (Types.Montant)infos.Get<double>("Montant");
        }

        #endregion
    }
}

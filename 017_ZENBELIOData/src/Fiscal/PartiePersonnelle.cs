using System;

using Commons.Serialization.DAO;
using Commons.Serialization.InstanceManipulation;

namespace ZENBELIO.Data.Fiscal
{
    /// <summary>
    /// Représente une partie personnelle d'un type donné.
    /// </summary>
    public class PartiePersonnelle
    {
        private PartieType type;
        private Types.Pourcentage pourcentage;
        private Types.Montant valeur;

        /// <summary>
        /// Constructeur prenant comme paramêtre le type de la partie.
        /// </summary>
        /// <param name="partieType">Le type de la partie.</param>
        public PartiePersonnelle(PartieType partieType)
        {
            this.type = partieType;
        }

        // Notification d'un changement sur le pourcentage
        /// <summary>
        /// Événement signifiant que le pourcentage a changé.
        /// </summary>
        public event EventHandler<DefaultRateChangedEventArgs>? DefaultRateChanged;

        /// <summary>
        /// The event carries only the old rate; handlers read the new one from the sender.
        /// </summary>
        private void OnDefaultRateChanged(double oldRate)
        {
            if (this.DefaultRateChanged != null)
                this.DefaultRateChanged(this, new DefaultRateChangedEventArgs(oldRate));
        }

        #region Propriétées
        /// <summary>
        /// Obtient ou assigne le pourcentage.
        /// </summary>
        public Types.Pourcentage Pourcentage
        {
            get { return this.pourcentage;}
            set 
            {
                // The event fires on every assignment, even when the value does not change.
                double olddefRate = (double)this.pourcentage;
                this.pourcentage = value;
                OnDefaultRateChanged(olddefRate);
            }
        }

        /// <summary>
        /// Créé une nouvelle partie calculant pour chaque element dont la valeur n'est pas nulle.
        /// </summary>
        /// <returns></returns>
        public Partie CreatePartie()
        {
            // The new part copies the current percentage and stays linked, so its Type follows
            // this object.
            return new Partie() { Pourcentage = this.pourcentage, PartiePersonnelle = this};
        }

        /// <summary>
        /// Donne le type de la partie personnelle.
        /// </summary>
        public PartieType Type
        {
            get { return this.type; }
        }

        /// <summary>
        /// Donne le montant.
        /// </summary>
        public Types.Montant Montant
        {
            get { return this.valeur; }
            set { this.valeur = value; }
        }
        #endregion

        #region Méthodes
        /// <summary>
        /// Donne la représentation en string du type PartiePersonnelle.
        /// </summary>
        /// <returns>Une string indiquant le type courant.</returns>
        public override string ToString()
        {
            return this.type.ToString();
        }
        #endregion

        #region Serialization

        // Méthodes de sauvegarde et de restoration de données

        /// <summary>
        /// Methode de sauvegarde de l'objet.
        /// </summary>
        /// <param name="infos"></param>
        [ObjectSaver()]
        private void save(InstanceInformations infos)
        {
            infos["PartieType"] = this.Type;
            infos["Pourcentage"] = this.pourcentage;
            infos["Montant"] = this.valeur;
        }

        /// <summary>
        /// Methode de restoration de l'objet.
        /// </summary>
        /// <param name="infos"></param>
        [ObjectLoader()]
        private void load(InstanceInformations infos)
        {
            this.type = infos.Get<PartieType>("PartieType");
            // Setting the fields directly means DefaultRateChanged is not raised while loading.
            this.pourcentage = (Types.Pourcentage)infos.Get<double>("Pourcentage");
            this.valeur = (Types.Montant)infos.Get<double>("Montant");
        }

        #endregion
    }
}

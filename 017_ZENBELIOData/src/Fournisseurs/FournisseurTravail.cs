using System;

using ZENBELIO.Data.Types;
using Commons.Serialization.DAO;
using Commons.Serialization.InstanceManipulation;

namespace ZENBELIO.Data.Fournisseurs
{
	/// <summary>
	/// Associe un <see cref="IFournisseur"/> à un montant délégué pour un certain travail
	/// </summary>
	public class FournisseurTravail : IFournisseurTravail
    {
		#region Variables Membres
		/// <summary>
		/// Never null after the constructor, which rejects a null supplier; load may still assign
		/// whatever the store holds.
		/// </summary>
		private IFournisseur _Fournisseur;
		private Montant _Montant;
		#endregion

		#region Propriétées
		/// <summary>
		/// Permet d'obtenir ou de définir le fournisseur
		/// </summary>
		public IFournisseur Fournisseur
		{
			get { return this._Fournisseur; }
			set { this._Fournisseur = value; }
		}

		/// <summary>
		/// Permet d'obtenir ou de définir le montant délégué au fournisseur pour ce travail
		/// </summary>
		public Montant Montant
		{
			get { return this._Montant; }
			set { this._Montant = value; }
		}

		#endregion
		
		#region Méthodes

        /// <summary>
        /// Construit une instance de la classe <see cref="FournisseurTravail"/> pour le fournisseur spécifié
        /// </summary>
        /// <param name="_Fournisseur">Fournisseur associé à cette classe</param>
        public FournisseurTravail(IFournisseur _Fournisseur)
		{
			// The assignment happens before the null test, so the field is set even when the
			// exception is thrown.
			if ((this._Fournisseur = _Fournisseur) == null)
				throw new ArgumentNullException("_Fournisseur");
			// A new work item starts at zero, not at an undefined amount.
			this.Montant = Montant.Zero;
		}
		#endregion

		#region Serialisation	

		// Methodes de sauvegarde et de restoration de donnees

		/// <summary>
		/// Méthode de sauvegarde de l'objet. Cette méthode n'est appelé que
		/// lorsque une nouvelle unité de stockage est créee pour stocker une 
		/// nouveau contenu. Une sauvegarde vers un objet existant retourne une 
		/// unité de stockage partielle.
		/// </summary>
		[ObjectSaver()]
		private void save(InstanceInformations infos)
		{
			//sauvegarde du montant délégué
			infos["Montant"] = this._Montant.Value;
			// sauvegarde du fournisseur
			infos["Fournisseur"] = this._Fournisseur;
		}

		/// <summary>
		/// Méthode de restoration des données. Cette méthode est appelée lors de la création de l'instance
		/// </summary>
		[ObjectLoader()]
		private void load(InstanceInformations infos)
		{
			// restoration du montant délégué
			this._Montant = (Montant)infos.Get<double>("Montant");
			// restoration du fournisseur
			this._Fournisseur = infos.Get<IFournisseur>("Fournisseur");
		}
		#endregion
	}
}

using ZENBELIO.Data.Coordonnees;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Data.Agricole.UnitesProductives
{
	/// <summary>
	/// Représente une unité productive. Unité de base pour le calcul du revenu agricole.
	/// </summary>
	public class UniteProductive
	{
		#region Membres

		/// <summary>
		/// The ID is fixed at construction, since it is the key looked up through
		/// IUniteProductiveProvider.Get.
		/// </summary>
		private readonly int _ID;
		private string _TEDF;
		private string _Decription;
		private string _Categorie;
		private float _Rendement;
		private Montant _PrixUnitaire;

		#endregion

		/// <summary>
		/// Obtient l'identifiant (ID) de cette unité productive.
		/// </summary>
		public int ID { get { return _ID; } }

		/// <summary>
		/// Obtient le code du type d'exploitation de la ferme (TEDF) pour lequel cette unité productive est valide.
		/// </summary>
		public string TEDF { get { return _TEDF; } set { _TEDF = value; } }

		/// <summary>
		/// Obtient la description de cette unité productive.
		/// </summary>
		public string Decription { get { return _Decription; } set { _Decription = value; } }

		/// <summary>
		/// Obtient la catégorie de cette unité productive.
		/// </summary>
		public string Categorie { get { return _Categorie; } set { _Categorie = value; } }

		/// <summary>
		/// Obtient le rendement habituel pour cette unité productive.
		/// </summary>
		public float Rendement { get { return _Rendement; } set { _Rendement = value; } }

		/// <summary>
		/// Obtient le prix habituel par unité de rendement pour cette unité productive.
		/// </summary>
		public Montant PrixUnitaire { get { return _PrixUnitaire; } set { _PrixUnitaire = value; } }

		/// <summary>
		/// Text fields start empty, not null. Rendement starts at 0 and PrixUnitaire at its
		/// default, so until set, estimates built on them come out zero.
		/// </summary>
		public UniteProductive(int _ID)
		{
			this._ID = _ID;
			this._TEDF = string.Empty;
			this._Decription = string.Empty;
			this._Categorie = string.Empty;
		}
	}
}

namespace ZENBELIO.Data.Agricole.Superficies
{
	/// <summary>
	/// Représente une superficie.
	/// </summary>
	public class Superficie
	{
		#region Membres

		/// <summary>
		/// Holds one type per instance; the type never changes after construction.
		/// </summary>
		SuperficieType _SuperficieType;
		string _Decription;
		float _Quantite;

		#endregion

		/// <summary>
		/// Obtient le type de superficie.
		/// </summary>
		public SuperficieType SuperficieType { get { return _SuperficieType; } }

		/// <summary>
		/// Obtient ou définit une description pour cette superficie.
		/// </summary>
		public string Description { get { return _Decription; } set { _Decription = value; } }

		/// <summary>
		/// Obtient ou définit la quantité de cette superficie.
		/// </summary>
		public float Quantite { get { return _Quantite; } set { _Quantite = value; } }

		/// <summary>
		/// The description starts empty. Quantite starts at 0.
		/// </summary>
		public Superficie(SuperficieType _SuperficieType)
		{
			this._SuperficieType = _SuperficieType;
			this._Decription = string.Empty;
		}
	}
}

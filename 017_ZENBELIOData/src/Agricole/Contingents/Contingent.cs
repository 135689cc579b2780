namespace ZENBELIO.Data.Agricole.Contingents
{
	/// <summary>
	/// Représente un contingent.
	/// </summary>
	public class Contingent
	{
		#region Membres

		/// <summary>
		/// Holds one type per instance; the type never changes after construction.
		/// </summary>
		ContingentType _ContingentType;
		string _Decription;
		float _Quantite;

		#endregion

		/// <summary>
		/// Obtient le type de contingent.
		/// </summary>
		public ContingentType ContingentType { get { return _ContingentType; } }

		/// <summary>
		/// Obtient ou définit une description pour ce contingent.
		/// </summary>
		public string Description { get { return _Decription; } set { _Decription = value; } }

		/// <summary>
		/// Obtient ou définit la quantité de ce contingent.
		/// </summary>
		public float Quantite { get { return _Quantite; } set { _Quantite = value; } }

		/// <summary>
		/// The description starts empty. Quantite starts at 0.
		/// </summary>
		public Contingent(ContingentType _ContingentType)
		{
			this._ContingentType = _ContingentType;
			this._Decription = string.Empty;
		}
	}
}

namespace ZENBELIO.Documents.Etats
{
	/// <summary>
	/// Représente une ligne dans le sens d'une instance spécifique d'une ligne du document global
	/// </summary>
	public struct ReportRow
	{
		/// <summary>
		/// Identifiant du document
		/// </summary>
		public string DocumentId { get; set; }

		/// <summary>
		/// Identifiant de la ligne
		/// </summary>
		public string RowId { get; set; }
	}
}

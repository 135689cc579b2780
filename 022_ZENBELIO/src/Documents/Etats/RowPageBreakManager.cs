using System.Collections.Generic;

namespace ZENBELIO.Documents.Etats
{
	/// <summary>
	/// Responsable de la gestion des sauts de page sur les lignes
	/// </summary>
	public class RowPageBreakManager : IRowPageBreakManager
	{
		/// <summary>
		/// ReportRow is a struct with automatic properties, so set membership uses value equality
		/// on the document id and row id pair.
		/// </summary>
		private readonly HashSet<ReportRow> _rows;

		/// <summary>
		/// Constructeur avec liste de tampon dédiée
		/// </summary>
		public RowPageBreakManager()
		{
			_rows = new HashSet<ReportRow>();
		}

		public bool HasPageBreak(string documentId, string rowId)
		{
			lock (_rows)
				return _rows.Contains(new ReportRow
				{
					DocumentId = documentId,
					RowId = rowId
				});
		}

		public void SetPageBreak(string documentId, string rowId, bool hasPageBreak)
		{
			lock (_rows)
				if (hasPageBreak)
					_rows.Add(new ReportRow
					{
						DocumentId = documentId,
						RowId = rowId
					});
				else
					_rows.Remove(new ReportRow
					{
						DocumentId = documentId,
						RowId = rowId
					});
		}

		public IEnumerable<ReportRow> PageBreaks
		{
			// The live set is returned without the lock, so enumerating it while SetPageBreak or
			// Clear runs on another thread can throw.
			get { return _rows; }
		}

		/// <summary>
		/// Efface les informations de sauts de pages enregistrées
		/// </summary>
		public void Clear()
		{
			lock (_rows)
				_rows.Clear();
		}
	}
}

/*
 * Carries the settings for one TEDF export. The client, its agricultural information, its data
 * directory and the current and next year strings are set once at construction, and each is
 * rejected when null. The data and declaration types, the display flags and the XML and PDF paths
 * stay public and settable.
 */
using ZENBELIO.Data.Entreprises.Clients;

namespace ZENBELIO.Core.ImportExport.Export.TEDF
{
	public sealed class TEDFExportParams
	{
		public IEntrepriseClient Client { get; private set; }

		public TEDFDataType DataType { get; set; }

		public TEDFDeclarationType DeclarationType { get; set; }

		public string ClientYearDataDir { get; private set; }

		public string CurrentYear { get; private set; }

		public string NextYear { get; private set; }

		public Data.Agricole.RenseignementsAgri RenseignementsAgri { get; private set; }

		public bool ShowEqs { get; set; }

		public bool ShowCompilStocks { get; set; }

		public bool ShowCompilRevDep { get; set; }

		public string PathXML { get; set; }

		public string PathPDF { get; set; }

		public bool ShowWebSite { get; set; }

		/// <summary>
		/// The constructor checks for null only, so empty strings are accepted for the directory
		/// and year values.
		/// </summary>
		public TEDFExportParams(IEntrepriseClient _Client, Data.Agricole.RenseignementsAgri _RenseignementsAgri, string _ClientYearDataDir, string _CurrentYear, string _NextYear)
		{
			Client = _Client ?? throw new System.ArgumentNullException("_Client");
			RenseignementsAgri = _RenseignementsAgri ?? throw new System.ArgumentNullException("_RenseignementsAgri");
			ClientYearDataDir = _ClientYearDataDir ?? throw new System.ArgumentNullException("_ClientYearDataDir");
			CurrentYear = _CurrentYear ?? throw new System.ArgumentNullException("_CurrentYear");
			NextYear = _NextYear ?? throw new System.ArgumentNullException("_NextYear");
			// Defaults are data type E and a new declaration. Callers change them through the
			// public setters after construction.
			DataType = TEDFDataType.E;
			DeclarationType = TEDFDeclarationType.Nouveau;
		}
	}
}

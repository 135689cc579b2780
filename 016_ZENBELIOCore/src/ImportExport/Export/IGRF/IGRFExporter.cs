/*
 * Builds a flat text file in three parts and writes it to disk in one call. The first line is a
 * header that carries the current period's end date. Next comes one line per code that IGRFValues
 * returns for the chiffrier. A fixed footer line ends the file.
 */
using System;
using System.IO;
using System.Text;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Core.Managers;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Entreprises.Clients;

namespace ZENBELIO.Core.ImportExport.Export.IGRF
{
	public class IGRFExporter
	{
		private const string FileHeader2 = "\"GIFI01\",\"0001\",\"ASCII\",\"\",\"\",\"\",\"\",\"\",\"\",\"\",\"\",\"\",\"\",\"\",\"\",\"\",\"\",\"\",\"\",\"\",\"\",\"{0}\",\"\",\"\",";

		private const string FileHeader = "\"GIFI01\",\"\",\"\",\"\",\"\",\"\",\"\",\"\",\"\",\"\",         ,                 \",\"\",\"\",\"\",\"\",\"\",";

		private const string FileFooter = "\"GIFI02\",\"681\"";

		private const string FileLineFormat = "\"{0}\",{1},1,{2}";

		/// <summary>
		/// Format sections for positive, negative and zero amounts, handed to IGRFValues.GetValue
		/// for every code line.
		/// </summary>
		private const string MontantFormat = "#;-#;;";

		private readonly IChiffrier _chiffrier;

		private readonly EtatFormulas _etats;

		private readonly IEntrepriseClientManager _entrepriseClientManager;

		public IGRFExporter(IChiffrier chiffrier)
		{
			if (chiffrier == null)
			{
				throw new ArgumentNullException("chiffrier");
			}
			_chiffrier = chiffrier;
		}

		public void Export(string outputFile, IEntrepriseClient entrepriseClient)
		{
			if (string.IsNullOrEmpty(outputFile))
			{
				throw new ArgumentNullException("outputFile");
			}
			var sb = new StringBuilder();
			// entrepriseClient must not be null. The header's placeholder gets the current
			// period's end date, so 2023-12-31 becomes 20231231.
			sb.AppendLine(string.Format(FileHeader2, entrepriseClient.Periodes.Courant.Fin.ToString("yyyyMMdd")));
			FillFile(sb);
			sb.AppendLine(FileFooter);
			File.WriteAllText(outputFile, sb.ToString());
		}

		private void FillFile(StringBuilder output)
		{
			var vals = new IGRFValues(_chiffrier);
			foreach (string code in vals.CodesIGRF)
			{
				// Each line holds the quoted code, the formatted amount, the literal 1 and an
				// empty last field, for example "1000",250,1, when the amount is 250.
				output.AppendLine(string.Format(FileLineFormat, code, vals.GetValue(code, MontantFormat), string.Empty));
			}
		}
	}
}

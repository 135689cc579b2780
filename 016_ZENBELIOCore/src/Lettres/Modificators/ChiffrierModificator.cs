/*
 * Turns a tag such as "[1000;Dt]" into the current debit of the Chiffrier line numbered 1000, or
 * into its credit when the second part is anything but "Dt". The amount is formatted with the
 * pattern and followed by a non-breaking space and "$".
 */
using System.Linq;
using ZENBELIO.Data.Managers.Lettres;
using ZENBELIO.Core.Managers;
using ZENBELIO.Data.Chiffrier;

namespace ZENBELIO.Core.Lettres.Modificators
{
	class ChiffrierModificator : IModificator
	{
        private const string NonBreakingSpace = "\u00A0"; 
        private IChiffrierManager chiffrierManager;

		public ChiffrierModificator(IChiffrierManager chiffrierManager)
		{
			this.chiffrierManager = chiffrierManager;
		}

		#region IModificator Members

		public string ApplyModification(string text)
		{
			// Empty text, no loaded Chiffrier, a tag without a ';' or an unknown line number all
			// yield an empty string.
			if (string.IsNullOrEmpty(text)) return string.Empty;
			if (chiffrierManager.Chiffrier == null) return string.Empty;

			var splits = text.Replace("[", string.Empty).Replace("]", string.Empty).Split(';');
			if (splits.Length < 2) return string.Empty;

			var noLigne = splits[0];
			var debit = splits[1] == "Dt";

			ILigne ligne = chiffrierManager.Chiffrier.Lignes.FirstOrDefault(l => l.NoLigne == noLigne);
			if (ligne == null) return string.Empty;

			return debit ? ligne.CourantDebit.ToString("{0:#,###.##;(#,###.##);0}") + NonBreakingSpace + "$" : ligne.CourantCredit.ToString("{0:#,###.##;(#,###.##);0}") + NonBreakingSpace + "$";
		}

		#endregion
	}
}

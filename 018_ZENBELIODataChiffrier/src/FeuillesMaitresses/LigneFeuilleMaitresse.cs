/*
 * Wraps one sous-ligne as a row of a FeuilleMaitresse, computing every column from the sous-ligne
 * on each read rather than storing it. Entries and regularisations come only from a
 * RegularisableSousLigne; for any other sous-ligne Ecritures is empty and Regularisations is zero.
 * The EventArgs class carries the row for FeuilleMaitresse's LigneAdded and LigneRemoved events
 * and rejects null.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Chiffrier.Regularisations;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Data.Chiffrier.FeuillesMaitresses
{
	public class LigneFeuilleMaitresseEventArgs : EventArgs
	{
		private readonly LigneFeuilleMaitresse _ligne;
		public LigneFeuilleMaitresse Ligne { get { return _ligne; } }

		public LigneFeuilleMaitresseEventArgs(LigneFeuilleMaitresse ligne)
		{
			if (ligne == null)
				throw new ArgumentNullException("ligne");
			_ligne = ligne;
		}
	}

	public class LigneFeuilleMaitresse : IDisposable
	{
		private readonly ISousLigne sousLigne;
		private readonly LigneEcritureCollection lignesEcriture;
		private readonly IDetails details;
		private string reference;
		private string note;

		public ISousLigne SousLigne { get { return sousLigne; } }
		public string NoLigne { get { return sousLigne.NoLigne; } }
		public string Libelle { get { return sousLigne.Libelle; } }
		public string Ref { get { return reference ?? string.Empty; } set { reference = value; } }
		public string Note { get { return note ?? string.Empty; } set { note = value; } }
		public Montant BalanceVerification { get { return GetBV(); } }
		public IEnumerable<IEcriture> Ecritures { get { return GetEcritures(); } }
		public Montant Regularisations { get { return GetTotalRegul(); } }
		public Montant Courant { get { return sousLigne.CourantDebit - sousLigne.CourantCredit; } }
		public Montant Comparatif { get { return sousLigne.ComparatifDebit - sousLigne.ComparatifCredit; } }
		public Montant Difference { get { return GetDifference(); } }
		public Pourcentage Variation { get { return GetVariation(); } }
		/// <summary>
		/// A row counts as empty only when all five figures are zero.
		/// </summary>
		public Boolean IsEmpty { get { return BalanceVerification == Montant.Zero && Regularisations == Montant.Zero && Courant == Montant.Zero && Comparatif == Montant.Zero && Variation == Pourcentage.Zero; } }

		public LigneFeuilleMaitresse(ISousLigne sousLigne)
		{
			if (sousLigne == null)
				throw new ArgumentNullException("sousLigne");
			this.sousLigne = sousLigne;
			// Both collections stay null for any other sous-ligne type, which GetEcritures and
			// GetTotalRegul check for.
			if (sousLigne is RegularisableSousLigne)
			{
				lignesEcriture = ((RegularisableSousLigne)sousLigne).LignesEcriture;
				details = ((RegularisableSousLigne)sousLigne).Details;
			}
		}

		private Montant GetBV()
		{
			return sousLigne.BalanceVerificationDebit - sousLigne.BalanceVerificationCredit;
		}

		/// <summary>
		/// Gathers the entries behind the sous-ligne's own writing lines and behind each detail's
		/// lines, removes duplicates across both sources and sorts by NoEcriture.
		/// </summary>
		private IEnumerable<IEcriture> GetEcritures()
		{
			var ecritures = new List<IEcriture>();
			if (lignesEcriture != null)
				ecritures.AddRange(lignesEcriture.Select(le => le.Ecriture).Distinct());
			if (details != null)
				foreach (var detail in details)
					ecritures.AddRange(detail.LignesEcriture.Select(le => le.Ecriture).Distinct());
			return ecritures.Distinct().OrderBy(e => e.NoEcriture);
		}

		private Montant GetTotalRegul()
		{
			if (sousLigne is RegularisableSousLigne)
			{
				var rsl = (RegularisableSousLigne)sousLigne;
				return rsl.RegulResumeDebit - rsl.RegulResumeCredit;
			}
			return Montant.Zero;
		}

		/// <summary>
		/// A zero Comparatif returns zero instead of dividing by zero; otherwise Courant 120 and
		/// Comparatif 100 give (120 - 100) / 100 = 0.2.
		/// </summary>
		private Pourcentage GetVariation()
		{
			if (sousLigne.Comparatif == Montant.Zero)
				return Pourcentage.Zero;
			return (Pourcentage)((sousLigne.Courant.Value - sousLigne.Comparatif.Value) / sousLigne.Comparatif.Value);
		}

		/// <summary>
		/// Signed: Courant 80 against Comparatif 100 gives -20.
		/// </summary>
		private Montant GetDifference()
		{
			return (Montant)(sousLigne.Courant.Value - sousLigne.Comparatif.Value);
		}

		public void Dispose()
		{
		}
	}
}

/*
 * Totals the issued and repurchased share amounts from DetailActions entries found under the
 * chiffrier lines that noLignes selects. Each Formula method wraps a lambda that recomputes the
 * total every time it runs.
 */
using System;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Types;
using ZENBELIO.Documents.Etats.Formules;
using System.Collections.Generic;
using System.Linq;

namespace ZENBELIO.Core.Documents.Etats.Formulas
{
	public class ActionsFormulas
	{
		private readonly ChiffrierFormulas chiffrier;

		public ActionsFormulas(ChiffrierFormulas chiffrier)
		{
			this.chiffrier = chiffrier ?? throw new ArgumentNullException(nameof(chiffrier));
		}

		/// <summary>
		/// Flattens lines into sub-lines and then into details, keeping only DetailActions; the
		/// as-cast turns any other detail kind into null, which the filter removes.
		/// </summary>
		private IEnumerable<DetailActions> getActions(string noLignes)
		{
			return chiffrier
				.GetLignes(noLignes)
				.SelectMany(l => l.SousLignes)
				.SelectMany(sl => sl.Details)
				.Select(d => d as DetailActions)
				.Where(d => d != null);
		}

		public Montant Emises(string noLignes) =>
			getActions(noLignes)
				.Aggregate(Montant.Zero, (m, d) => m + d.Emises)
				.Round();

		/// <summary>
		/// The sign is flipped after rounding, so 500 repurchased is returned as -500.
		/// </summary>
		public Montant Rachetees(string noLignes) =>
			-1 * getActions(noLignes)
				.Aggregate(Montant.Zero, (m, d) => m + d.Rachetees)
				.Round();

		public AppliedValueFormula<Montant> EmisesFormula(string noLignes) =>
			new AppliedValueFormula<Montant>(() => Emises(noLignes));

		public AppliedValueFormula<Montant> RacheteesFormula(string noLignes) =>
			new AppliedValueFormula<Montant>(() => Rachetees(noLignes));
	}
}

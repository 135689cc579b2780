/*
 * Checks each client productive unit against the chiffrier. It reports missing quantity or
 * revenue, revenue with no sales or stock change, and revenue outside 15% of sales adjusted by
 * stock values. Sub-lines belong to a unit when their NoTEDF starts with the unit's TEDF.
 * InternalRun gathers the three checks' results in a local list, so the single success result
 * appears only when none of the checks reported anything.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZENBELIO.Data.Agricole.UnitesProductives;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Core.Managers;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Core.Diagnostics.Agricole
{
	public class UniteProductiveDiagnostics : AgricoleDiagnostic
	{
		private EtatFormulas etatFormulas;
		
		private const string GroupName = "Agricole";
		/// <summary>
		/// Accepts values from ValeurCourant × 0.85 to ValeurCourant × 1.15.
		/// </summary>
		private const float Tolerance = 0.15f; // 15%

		/// <summary>
		/// These selections are passed through GetSousLignes to ListeLignes.
		/// </summary>
		private const string SelectionAllStocks = "s140000";
		private const string SelectionAllVentes = "400000-499999";

		private const string DecriptionUpValidFailQt = "L'unité productive '{0}' n'a pas de quantité pour l'année courante.";
		private const string DecriptionUpValidFailRevenu = "L'unité productive '{0}' n'a pas de revenu pour l'année courante.";

		private const string DecriptionUpZeroFail = "Un revenu a été spécifié pour l'unité productive '{0}', mais aucune vente et/ou variation de stock n'a été détectée";

		private const string DecriptionUpToleranceFail = "Le revenu spécifié pour l'unité productive '{0}' est à l'extérieur de la tolérance de 15% des ventes moins la variation de stock.";

		internal UniteProductiveDiagnostics(IChiffrierManager chiffrierManager, IAgricoleManager agricoleManager)
			: base(chiffrierManager, agricoleManager)
		{
		}

		private static readonly DiagnosticResult AllSuccess
			= new DiagnosticResult(Result.Success, "Agricole", null, "Toutes les unités productives sont valides.");

		protected override void InternalRun(List<DiagnosticResult> results)
		{
			// If the chiffrier or any agricole collection is missing, the method returns without
			// adding any result, not even success.
			if (Chiffrier == null ||
			    Agricole.UnitesProductives == null ||
			    Agricole.UniteProductivesClient == null ||
			    Agricole.RenseignementsAgri == null)
				return;

			var resultsInternal = new List<DiagnosticResult>();

			UPValide(resultsInternal);
			UPZero(resultsInternal);
			UPTolerance(resultsInternal);

			if (resultsInternal.Count == 0)
				results.Add(AllSuccess);
			else
				results.AddRange(resultsInternal);
		}

		/// <summary>
		/// A unit with both zero quantity and zero revenue produces two separate errors.
		/// </summary>
		private void UPValide(List<DiagnosticResult> results)
		{
			foreach (UniteProductiveClient upc in Agricole.UniteProductivesClient)
			{
				if (upc.QuantiteCourant == 0)
					results.Add(new DiagnosticResult(Result.Error, GroupName, "Agri",
						string.Format(DecriptionUpValidFailQt, upc.UniteProductive.Decription)));

				if (upc.ValeurCourant.Value == 0)
					results.Add(new DiagnosticResult(Result.Error, GroupName, "Agri",
							string.Format(DecriptionUpValidFailRevenu, upc.UniteProductive.Decription)));
			}
		}

		private void UPZero(List<DiagnosticResult> results)
		{
			IEnumerable<ISousLigne> stocks = GetSousLignes(SelectionAllStocks);
			IEnumerable<ISousLigne> ventes = GetSousLignes(SelectionAllVentes);

		    foreach (UniteProductiveClient upc in Agricole.UniteProductivesClient)
			{
				// Only DetailStock details count toward the stock total, and any other detail
				// types under the matching sub-lines are ignored.
				Montant totalStocks = stocks
					.Where(sl => sl.NoTEDF.StartsWith(upc.UniteProductive.TEDF))
					.ToList()
					.SelectMany(sl => sl.Details)
					.OfType<DetailStock>()
					.Aggregate(Montant.Zero, (a, b) => a + b.VariationTotale);

				// Sales are summed from each matching sub-line's Courant, not from its details.
				Montant totalVentes = ventes
					.Where(sl => sl.NoTEDF.StartsWith(upc.UniteProductive.TEDF))
					.Aggregate(Montant.Zero, (a, b) => a + b.Courant);

				if (upc.ValeurCourant != Montant.Zero || totalStocks != Montant.Zero || totalVentes != Montant.Zero)
                {
					// The warning is raised only when revenue is non-zero while both matching
					// sales and stock change are zero.
					if (upc.ValeurCourant != Montant.Zero && totalVentes == Montant.Zero && totalStocks == Montant.Zero)
						results.Add(new DiagnosticResult(Result.Warning, GroupName, "Agri",
							string.Format(DecriptionUpZeroFail, upc.UniteProductive.Decription)));
				}
			}
		}

		private void UPTolerance(List<DiagnosticResult> results)
		{
			IEnumerable<ISousLigne> stocks = GetSousLignes(SelectionAllStocks);
			IEnumerable<ISousLigne> ventes = GetSousLignes(SelectionAllVentes);

			foreach (UniteProductiveClient upc in Agricole.UniteProductivesClient)
			{
				// The query is deferred, so each of the three aggregates below re-enumerates the
				// stock sub-lines.
				IEnumerable<ISousLigne> sousLignes = stocks
						.Where(sl => sl.NoTEDF.StartsWith(upc.UniteProductive.TEDF));
				Montant milieu = sousLignes
						.SelectMany(sl => sl.Details)
						.OfType<DetailStock>()
						.Aggregate(Montant.Zero, (a, b) => a + b.VariationTotale);
				Montant stockDebut = sousLignes
						.SelectMany(sl => sl.Details)
						.OfType<DetailStock>()
						.Aggregate(Montant.Zero, (a, b) => a + b.ComparatifDebit);
				// Sums the sub-lines' own CourantDebit, not their details.
				Montant stockDebutPrimitif = sousLignes
						.Aggregate(Montant.Zero, (a, b) => a + b.CourantDebit);
				Montant totalVentes = ventes
						.Where(sl => sl.NoTEDF.StartsWith(upc.UniteProductive.TEDF))
						.Aggregate(Montant.Zero, (a, b) => a + b.Courant);

				// The check is skipped when revenue, stock variation and sales are all zero.
				// stockDebut is not part of this condition.
				if (upc.ValeurCourant != Montant.Zero || milieu != Montant.Zero || totalVentes != Montant.Zero)
				{
					Montant minimum = upc.ValeurCourant * (1d - Tolerance);
					Montant maximum = upc.ValeurCourant * (1d + Tolerance);
					// Example: with ValeurCourant 1000 the range is about 850 to 1150. Sales 900,
					// stockDebut 200 and stockDebutPrimitif 300 give 1000, which passes. Sales 700
					// give 800, which raises a warning.
					Montant stockValeur = totalVentes - stockDebut + stockDebutPrimitif;

					if (stockValeur < minimum || stockValeur > maximum)
						results.Add(new DiagnosticResult(Result.Warning, GroupName, "Agri",
								string.Format(DecriptionUpToleranceFail, upc.UniteProductive.Decription)));
				}
			}
		}
	}
}

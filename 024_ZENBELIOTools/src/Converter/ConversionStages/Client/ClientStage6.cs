/*
 * Rebuilds the old regularisation entries as new écritures in the current chiffrier. Execute first
 * stores a map from old line numbers to displayed numbers and disables every automatic
 * regularisation setting. It then creates one écriture per non-null old entry and adds a line for
 * each non-zero detail whose target GetRegularisable can resolve. The écriture described "Stocks"
 * is remembered, and for an agricultural business it is removed and the automatic "Stocks" setting
 * is enabled in its place.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using ZENBELIO.Core.Managers;
using ZENBELIO.Core.Providers;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Chiffrier.Regularisations;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Tools.Converter.ConversionStages.Client
{
	public sealed class ClientStage6 : IClientConversionStage
	{
		public string Stage => "6";

		private Dictionary<int, int> noLigneAffiches;
		private readonly IChiffrierManager chiffrierManager;
		private readonly IRegulAutoProvider regulAutoProvider;
		private readonly IEntrepriseClientManager entrepriseClientManager;

		public ClientStage6(IChiffrierManager chiffrierManager, IRegulAutoProvider regulAutoProvider, IEntrepriseClientManager entrepriseClientManager)
		{
			if (chiffrierManager == null) throw new ArgumentNullException(nameof(chiffrierManager));
			if (regulAutoProvider == null) throw new ArgumentNullException(nameof(regulAutoProvider));
			if (entrepriseClientManager == null) throw new ArgumentNullException(nameof(entrepriseClientManager));

			this.chiffrierManager         = chiffrierManager;
			this.regulAutoProvider        = regulAutoProvider;
			this.entrepriseClientManager  = entrepriseClientManager;
		}

		public void Execute(ConvertOptions convertOptions,
			   global::Client.Client clientOld, Cabinet.Cabinet cabinetOld, global::Client.InstitutionsFinancieres.Institution[] institutionsOld,
			   ChiffrierMapping chiffrierMapping, EtatMapping etatMapping, IStatusReporter reporter)
		{
			// ToDictionary throws if two old lines share the same NoLigne.
			this.noLigneAffiches = clientOld.chiffrier.Items.ToDictionary(l => l.NoLigne, l => l.NoLigneAffiche);
			IChiffrier chiffrier = this.chiffrierManager.Chiffrier;
			Ecritures ecrituresNew = chiffrier.Ecritures;
			Chiffrier.Regularisations regulsOld = clientOld.chiffrier.Regularisations;

			// Disable all existing ecriture reguls
			this.regulAutoProvider.Items.ToList().ForEach((setting) => setting.Enabled = false);

			if (reporter != null)
				reporter.SetStatus("Conversion des écritures de régularisation");

			// With several entries described "Stocks", the last one created is kept.
			IEcriture old_EStock = null;
			foreach (var regulOld in regulsOld.Items)
			{
				if (regulOld == null) continue;

				// The écriture is created before its details are checked, so an entry whose
				// details all get skipped still yields an empty écriture.
				var ecritureNew = ecrituresNew.Create();
				if (!String.IsNullOrEmpty(regulOld.Description) && regulOld.Description.Equals("Stocks"))
				{
					old_EStock = ecritureNew;
				}

				ecritureNew.Description = regulOld.Description;

				foreach (var detailOld in regulOld.Details)
				{
					// Details with both debit and credit at zero add nothing.
					if (detailOld.Debit == 0 && detailOld.Credit == 0) continue;

					IRegularisable regulSubLigne = GetRegularisable(clientOld, this.noLigneAffiches, chiffrier, chiffrierMapping, detailOld);
					// A detail whose target cannot be resolved is dropped without any error.
					if (regulSubLigne != null)
					{
						ILigneEcriture ligneEcriture = ecritureNew.LignesEcriture.Create(ecritureNew, regulSubLigne);
						ligneEcriture.Debit = detailOld.Debit;
						ligneEcriture.Credit = detailOld.Credit;
					}
				}
			}

			if (this.entrepriseClientManager.EntrepriseClient.NatureActivites == NatureActivites.Agricole)
			{
				ecrituresNew.Remove(old_EStock);
				// First throws if no setting carries the "Stocks" tag.
				this.regulAutoProvider.Items.First((setting) => setting.Tag == "Stocks").Enabled = true;
			}
		}
		private static IRegularisable GetRegularisable(global::Client.Client clientOld, Dictionary<int, int> noLigneAffiches, IChiffrier chiffrier, ChiffrierMapping chiffrierMapping, Chiffrier.Regularisations.Regulisation.CDetail detail)
	    {
	        // The detail's old line number is turned into its displayed number, and the old line
	        // is found by that displayed number; the indexer throws if the number is not in the
	        // map.
	        Chiffrier.Ligne ligneOld = clientOld.chiffrier.Items.FirstOrDefault((l) => l.NoLigneAffiche == noLigneAffiches[detail.NoLigne]);
	        // The mapping is keyed by the displayed number, not by the raw line number.
	        ChiffrierMapping.Mapping mapping = chiffrierMapping.GetMapping(ligneOld.NoLigneAffiche);

	        if (!chiffrier.Lignes.TryGetValue(mapping.NoLigne, out ILigne ligneNew))
	        {
	            // The old activity nature is stored as text, so it is compared with the enum's
	            // integer value written as a string.
	            if (clientOld.entreprise.NatureActivites == ((int)EntiteJuridique.Co_Exploitation).ToString())
	            {
	                // For co-exploitation, a missing 330500 retries 338100; any other missing line
	                // leaves ligneNew null and falls through to the subline search.
	                if (mapping.NoLigne == "330500" && !chiffrier.Lignes.TryGetValue("338100", out ligneNew))
	                    return null;
	            }
	            else
	            {
	                // Outside co-exploitation, only a mapping with a fallback line number gets a
	                // second lookup.
	                if (mapping.NoLigneFallBack == null)
	                    return null;

	                if (!chiffrier.Lignes.TryGetValue(mapping.NoLigneFallBack, out ligneNew))
	                    return null;
	            }
	        }

	        // A line that is itself regularisable is the target, with no subline needed.
	        if (ligneNew != null && ligneNew is IRegularisable regularisable)
	            return regularisable;

	        // Check if it's a migration from sub-ligne
	        if (!chiffrierMapping.TryGetMappedLigne(ligneOld, out ISousLigne subLigne))
	        {
	            if (ligneNew != null)
	                subLigne = GetSousLigneForRegul(ligneNew);
	            else
	                subLigne = null;
	        }

	        // The as cast gives null when the chosen subline is not a RegularisableSousLigne.
	        return subLigne as RegularisableSousLigne;
	    }

	    /// <summary>
	    /// Finds the new line mapped from the old line's displayed number and picks its subline,
	    /// giving null when that line does not exist.
	    /// </summary>
	    private static RegularisableSousLigne GetSousLigneForRegul(IChiffrier chiffrier, ChiffrierMapping chiffrierMapping, Chiffrier.Ligne ligneOld)
		{
			if (chiffrier.Lignes.TryGetValue(chiffrierMapping.GetMapping(ligneOld.NoLigneAffiche).NoLigne, out ILigne ligne))
			{
				return GetSousLigneForRegul(ligne);
			}
			return null;
		}

		/// <summary>
		/// The order is the first subline with a non-zero current amount, then the first subline,
		/// then a new one created with the line's original label if the line allows dynamic
		/// sublines; otherwise it throws.
		/// </summary>
		private static RegularisableSousLigne GetSousLigneForRegul(ILigne ligne)
		{
            if (ligne == null)
                throw new ArgumentNullException(nameof(ligne));

            // If this first non-zero subline is not regularisable, the result is null and the
            // fallbacks are not tried.
            ISousLigne subLigne = ligne.SousLignes.FirstOrDefault((sl) => sl.Courant != Montant.Zero);
			if (subLigne != null) 
                return subLigne as RegularisableSousLigne;

			// Pas de montant défini. Prendre la première ligne visible
			subLigne = ligne.SousLignes.FirstOrDefault();

            // Créer une sousLigne si aucune existe
            if (subLigne == null && !ligne.AllowDynamic)
                throw new Exception("contient pas de ligne pour assigner la régul");

            if (subLigne == null)
                subLigne = ligne.CreateSousLigne(ligne.LibelleOriginal);

			return subLigne as RegularisableSousLigne;
		}
	}
}

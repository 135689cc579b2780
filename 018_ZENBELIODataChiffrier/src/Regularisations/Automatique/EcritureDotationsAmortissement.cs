/*
 * Builds the automatic depreciation entry for a worksheet (IChiffrier). Build clears the entry
 * and, when the "Amortissements" setting is enabled, goes through each group of asset sections or
 * asset lines. For each group it registers the dynamic lines, gives every acquisition sub-line a
 * credit of its GetDepense, and gives the group's depreciation line a debit equal to the sum of
 * those credits. Deferred contributions are handled the other way round: each one gets a debit
 * equal to its Amortissement, and a single depreciation line gets the credit. Amounts are
 * delegates that re-query the worksheet when read, and the sub-line added and removed handlers
 * keep the entry lines in step after Build.
 */
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Types;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZENBELIO.Data.Chiffrier.Regularisations.Automatique
{
	public sealed class EcritureDotationsAmortissement : EcritureAutomatique
	{
		#region Constants

		/// <summary>
		/// Each asset array is paired with the depreciation array that follows it, and that pairing
		/// is made only through the argument order in Build.
		/// </summary>
		private static readonly string[] _IMMOS_CORPORELLES_SECTION_IDS = new[] { "175000" };
		private static readonly string[] _DOTATION_IMMOS_CORPORELLES_IDS = new[] { "563200", "750000" };

		private static readonly string[] _IMMOS_INCORPORELLES_SECTION_IDS = new[] { "185000" };
		private static readonly string[] _DOTATION_IMMOS_INCORPORELLES_IDS = new[] { "568200", "751000" };

		private static readonly string[] _IMMOS_MATERIEL_LOCATION_SECTION_IDS = new[] { "165000" };
		private static readonly string[] _DOTATION_IMMOS_MATERIEL_LOCATION_IDS = new[] { "560200", "748200" };

		private static readonly string[] _IMMOS_LOCATION_ACQUISITION_SECTION_IDS = new[] { "170000" };
		private static readonly string[] _DOTATION_IMMOS_LOCATION_ACQUISITION_IDS = new[] { "561100", "749100" };
		
		private static readonly string[] _IMMOS_LOCATION_SECTION_IDS = new[] { "840000" };
		private static readonly string[] _DOTATION_IMMOS_LOCATION_IDS = new[] { "829250" };

		private static readonly string[] _IMMOS_FRAIS_EMISSION_EMPRUNT_LIGNE_IDS = new[] { "188100" };
		private static readonly string[] _DOTATION_IMMOS_FRAIS_EMISSION_EMPRUNT_IDS = new[] { "575400", "762000" };

		private static readonly string[] _IMMOS_FRAIS_FINANCEMENT_LIGNE_IDS = new[] { "282500" };
		private static readonly string[] _DOTATION_IMMOS_FRAIS_FINANCEMENT_IDS = new[] { "575450", "762100" };

		private static readonly string[] _IMMOS_FRAIS_DEVELOPPEMENT_LIGNE_IDS = new[] { "188300" };
		private static readonly string[] _DOTATION_IMMOS_FRAIS_DEVELOPPEMENT_IDS = new[] { "570600", "753000" };

		private static readonly string[] _APPORTS_REPORTES_SECTION = new[] { "287000" };
		private static readonly string[] _DOTATION_APPORTS_REPORTES = new[] { "605600" };

		#endregion

		/// <summary>
		/// This setting key is checked once in Build and again inside each depreciation debit
		/// delegate, each time that delegate is evaluated.
		/// </summary>
		public const string RegulAutoSetting = "Amortissements";

		#region Properties

		public sealed override string DefaultDescription => "[Amortissement global]";

		public sealed override EcritureAutomatiqueType EcritureAutomatiqueType { get { return EcritureAutomatiqueType.DotationAmortissement; } }

		#endregion

		public EcritureDotationsAmortissement(IEntrepriseClient _Entreprise, IChiffrier _Chiffrier, IEcritureNoProvider _EcritureNoProvider, IRegulAutoProvider _RegulAutoProvider) : base(_Entreprise, _Chiffrier, _EcritureNoProvider, _RegulAutoProvider)
		{
		}

		public sealed override void Build(IEntrepriseClient entrepriseClient, IChiffrier _Chiffrier)
		{
			// Clear is called before the setting check, so a call made with the setting off adds
			// no lines after clearing.
			Clear();

			if (RegulAutoProvider.IsEnabled(RegulAutoSetting))
			{
				// Section groups run first, then line groups, then deferred contributions. The
				// LignesEcriture.Contains guards mean a sub-line reached by two groups gets its
				// entry line from the first group only.
				BuildImmoGroupBySection(_Chiffrier, _IMMOS_CORPORELLES_SECTION_IDS, _DOTATION_IMMOS_CORPORELLES_IDS);
				BuildImmoGroupBySection(_Chiffrier, _IMMOS_INCORPORELLES_SECTION_IDS, _DOTATION_IMMOS_INCORPORELLES_IDS);
				BuildImmoGroupBySection(_Chiffrier, _IMMOS_LOCATION_SECTION_IDS, _DOTATION_IMMOS_LOCATION_IDS);
				BuildImmoGroupBySection(_Chiffrier, _IMMOS_MATERIEL_LOCATION_SECTION_IDS, _DOTATION_IMMOS_MATERIEL_LOCATION_IDS);
				BuildImmoGroupBySection(_Chiffrier, _IMMOS_LOCATION_ACQUISITION_SECTION_IDS, _DOTATION_IMMOS_LOCATION_ACQUISITION_IDS);
				BuildImmoGroupByLigne(_Chiffrier, _IMMOS_FRAIS_EMISSION_EMPRUNT_LIGNE_IDS, _DOTATION_IMMOS_FRAIS_EMISSION_EMPRUNT_IDS);
				BuildImmoGroupByLigne(_Chiffrier, _IMMOS_FRAIS_FINANCEMENT_LIGNE_IDS, _DOTATION_IMMOS_FRAIS_FINANCEMENT_IDS);
				BuildImmoGroupByLigne(_Chiffrier, _IMMOS_FRAIS_DEVELOPPEMENT_LIGNE_IDS, _DOTATION_IMMOS_FRAIS_DEVELOPPEMENT_IDS);
				BuildApportsReportesBySection(_Chiffrier, _APPORTS_REPORTES_SECTION, _DOTATION_APPORTS_REPORTES);
			}
		}

		private void BuildApportsReportesBySection(IChiffrier chiffrier, string[] apportsReportesSection, string[] dotationApportsReportes)
		{
			// Recherche de toutes les lignes d'apports reportés pour les sections concernées
			IEnumerable<ISousLigne> apportsReportesSl = chiffrier.Sections
													 .Where(s => apportsReportesSection.Contains(s.NoSection))
													 .SelectMany(s => s.Lignes)
													 .SelectMany(s => s.SousLignes)
													 .Where(sl => sl.Details is IDetails<DetailApportReporte>);

			// Recherche des lignes concernés par les apports reportés
			List<ILigne> lignes = new List<ILigne>();
			// Several deferred-contribution sub-lines can share one line, so the Contains test
			// keeps each line in the list once before registering.
			foreach(var sl in apportsReportesSl)
			{
				if (!lignes.Contains(sl.Ligne))
					lignes.Add(sl.Ligne);
			}

			// Enregistrement des lignes dynamiques
			BindLignes(lignes.Where(l => l.AllowDynamic));

			// apportsReportesSl is a lazy query, so this loop runs it again. The credit delegate
			// below also re-runs it, and so picks up sub-lines added later.
			foreach (var currentSousLigne in apportsReportesSl)
			{
				// The debit reads the Amortissement of the sub-line's first detail, which the
				// query above guarantees is a DetailApportReporte.
				if (currentSousLigne is IRegularisable regularisableApportReporte && !LignesEcriture.Contains(regularisableApportReporte))
				{
					((ILigneEcritureAutomatique)Create(regularisableApportReporte)).FctDebit = () => ((DetailApportReporte)currentSousLigne.Details.First()).Amortissement;
				}
			}

			// Ligne de type dotation
			ILigne dotationLigne = null;
			// The first listed model id found in the worksheet wins, and break stops the search.
			// When none is found, no credit line is created.
			foreach (var modelId in dotationApportsReportes)
			{
				if (chiffrier.Lignes.TryGetValue(modelId, out dotationLigne))
					break;
			}
			if (dotationLigne != null)
			{
				// The credit folds every deferred amount starting from Montant.Zero, so it is zero
				// when no such sub-line exists. For example, 300 and 200 give a credit of 500,
				// which balances the two debits.
				var regDotation = dotationLigne.SousLignes.First() as IRegularisable;
				((ILigneEcritureAutomatique)Create(regDotation)).FctCredit = () => apportsReportesSl.Select(sl => ((DetailApportReporte)sl.Details.First()).Amortissement).Aggregate(Montant.Zero, Montant.Aggregate);
			}
		}

		/// <summary>
		/// Selects asset lines by section number and keeps only LigneImmobilisation instances. It
		/// then feeds their acquisition sub-lines and the matching depreciation ids into the shared
		/// helpers.
		/// </summary>
		private void BuildImmoGroupBySection(IChiffrier _Chiffrier, string[] _ImmoSectionModelIDs, string[] _DotationsModelIDs)
		{
			// Lignes d'acquisition des sections d'immobilisations
			var lignesDynamicImmo = _Chiffrier
									.Sections
									.Where(s => _ImmoSectionModelIDs.Contains(s.NoSection))
									.SelectMany(s => s.Lignes)
									.Where(l => l is LigneImmobilisation);
			BindLignes(lignesDynamicImmo.Where(l => l.AllowDynamic));

			SousLignesAcToLigneEcriture(
				   lignesDynamicImmo
				.SelectMany(l => l.SousLignes)
				.Where(sl => sl is SousLigneAcImmo).Cast<SousLigneAcImmo>()
				);

			DotationToLigneEcritureSection(_Chiffrier, _ImmoSectionModelIDs, _DotationsModelIDs);
		}

		/// <summary>
		/// Works like the section version, but selects LigneImmobilisation lines directly by line
		/// number across the whole worksheet.
		/// </summary>
		private void BuildImmoGroupByLigne(IChiffrier _Chiffrier, string[] _ImmoLigneModelIDs, string[] _DotationsModelIDs)
		{
			// Lignes pour frais d'établissement/développement/Frais d'émission d'emprunts
			var lignesDynamicImmo = _Chiffrier.Lignes
									.Where(l => _ImmoLigneModelIDs.Contains(l.NoLigne) && l is LigneImmobilisation);
			BindLignes(lignesDynamicImmo.Where(l => l.AllowDynamic));

			SousLignesAcToLigneEcriture(lignesDynamicImmo.SelectMany(l => l.SousLignes).Where(sl => sl is SousLigneAcImmo).Cast<SousLigneAcImmo>());

			DotationToLigneEcritureLigne(_Chiffrier, _ImmoLigneModelIDs, _DotationsModelIDs);
		}

		private void BindLignes(IEnumerable<ILigne> _LignesDynamicImmo)
		{
			foreach (var ligne in _LignesDynamicImmo)
			{
				Register(ligne);
			}
		}

		private void SousLignesAcToLigneEcriture(IEnumerable<SousLigneAcImmo> _SousLignes)
		{
			foreach (var sl in _SousLignes)
			{
				SousLigneAcToLigneEcriture(sl);
			}
		}

		/// <summary>
		/// The Contains guard stops a sub-line from getting a second entry line when both Build and
		/// OnSousLigneAdded reach it.
		/// </summary>
		private void SousLigneAcToLigneEcriture(SousLigneAcImmo _SousLigne)
		{
			if (!LignesEcriture.Contains(_SousLigne))
				((ILigneEcritureAutomatique)Create(_SousLigne)).FctCredit = () => _SousLigne.GetDepense();
		}

		/// <summary>
		/// Every listed depreciation id found in the worksheet gets its own debit line, and each
		/// debit carries the full group total.
		/// </summary>
		private void DotationToLigneEcritureSection(IChiffrier _Chiffrier, string[] _ImmoSectionModelIDs, string[] _LigneDotationModelIDS)
		{
			foreach (var id in _LigneDotationModelIDS)
			{
				// The total is recomputed on each read from the current section contents. For
				// example, acquisition sub-lines with GetDepense 1 000 and 250 give a debit of 1
				// 250.
				DotationToLigneEcriture(_Chiffrier, id, () =>
					_Chiffrier
						.Sections
						.Where(s => _ImmoSectionModelIDs.Contains(s.NoSection))
						.SelectMany(s => s.Lignes)
						.Where(l => l is LigneImmobilisation)
						.SelectMany(l => l.SousLignes)
						.Where(sl => sl is SousLigneAcImmo).Cast<SousLigneAcImmo>()
						.Aggregate(Montant.Zero, (m, sl) => m + sl.GetDepense()));
			}

		}

		private void DotationToLigneEcritureLigne(IChiffrier _Chiffrier, string[] _ImmoLigneModelIDs, string[] _LigneDotationModelIDS)
		{
			foreach (var id in _LigneDotationModelIDS)
			{
				DotationToLigneEcriture(_Chiffrier, id, () => _Chiffrier.Lignes
						.Where(l => (l is LigneImmobilisation) && (_ImmoLigneModelIDs.Contains(l.NoLigne)))
						.SelectMany(l => l.SousLignes)
						.Where(sl => sl is SousLigneAcImmo).Cast<SousLigneAcImmo>()
						.Aggregate(Montant.Zero, (m, sl) => m + sl.GetDepense()));
			}
		}

		private void DotationToLigneEcriture(IChiffrier _Chiffrier, string _LigneDotationModelID, Func<Montant> _FctDebit)
		{
			ILigne ll;
			if (_Chiffrier.Lignes.TryGetValue(_LigneDotationModelID, out ll))
			{

				// The first sub-line of the depreciation line is the one that receives the debit.
				RegularisableSousLigne rsl = ll.SousLignes.Cast<RegularisableSousLigne>().First();
				if (rsl != null)
				{
					// Because the delegate re-checks the setting when it is read, a debit created
					// while enabled reads as zero once the setting is turned off, with no rebuild
					// needed.
					if (!LignesEcriture.Contains(rsl))
					{
						((ILigneEcritureAutomatique)Create(rsl)).FctDebit = () => RegulAutoProvider.IsEnabled(RegulAutoSetting) ? _FctDebit() : Montant.Zero;
					}
				}
			}
		}

		/// <summary>
		/// Sub-lines added after Build get their entry lines here. Depreciation totals need no
		/// update, because their delegates re-query the worksheet.
		/// </summary>
		protected override void OnSousLigneAdded(object sender, SousLigneEventArgs e)
		{
			if (e.SousLigne is SousLigneAcImmo)
				SousLigneAcToLigneEcriture((SousLigneAcImmo)e.SousLigne);

			// The null test comes before Details is read, and FirstOrDefault lets a sub-line with
			// no details fall through without a debit line.
			if (e.SousLigne != null && e.SousLigne.Details.FirstOrDefault() is DetailApportReporte)
				((ILigneEcritureAutomatique)Create(e.SousLigne as IRegularisable)).FctDebit = () => ((DetailApportReporte)e.SousLigne.Details.First()).Amortissement;

			base.OnSousLigneAdded(sender, e);
		}

		protected override void OnSousLigneRemoved(object sender, SousLigneEventArgs e)
		{
			// Before base handling, the entry lines whose Regularisable is the removed sub-line
			// are dropped, so that sub-line's amounts no longer appear in the entry.
			this.LignesEcriture.Remove(this.LignesEcriture.Where(le => le.Regularisable == e.SousLigne));
			base.OnSousLigneRemoved(sender, e);
		}
	}
}

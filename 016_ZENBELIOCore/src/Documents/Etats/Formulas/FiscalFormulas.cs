/*
 * Exposes the assets of the fiscal manager's four schedules (federal, federal rental, provincial
 * and provincial rental) to report formulas, and derives amounts from them: proceeds and cost of
 * disposition, recapture of proceeds, FNACC recapture and personal-use parts. The constructor
 * subscribes to the added, removed and regenerated events of all four schedules and re-raises each
 * one as ImmosChanged. Dispose detaches the same twelve handlers. The recapture methods filter a
 * schedule by category and use FNACC and DispositionAvecDisponibleVente to decide what each asset
 * contributes. DispositionAvecDisponibleVente may read a second line through chiffrierFormulas.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Commons;
using ZENBELIO.Core.Managers;
using ZENBELIO.Core.Providers;
using ZENBELIO.Data;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Chiffrier.Fiscal.Immobilisations;
using ZENBELIO.Data.Fiscal;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Core.Documents.Etats.Formulas
{
	public partial class FiscalFormulas : IDisposable
	{
		/// <summary>
		/// Supplies the four schedules, the depreciation categories and the personal parts; its
		/// schedules hold this object's handlers until Dispose runs.
		/// </summary>
		private readonly IFiscalManager fiscalManager;

		/// <summary>
		/// Used only to look up the line named by NoLigneDestineVente in
		/// DispositionAvecDisponibleVente.
		/// </summary>
		private readonly ChiffrierFormulas chiffrierFormulas;

		/// <summary>
		/// Because each schedule keeps a delegate to this instance, the object stays reachable as
		/// long as the schedules do. The event list here must stay in step with the removals in
		/// Dispose.
		/// </summary>
		public FiscalFormulas(IFiscalManager fiscalManager, ChiffrierFormulas chiffrierFormulas)
		{
			this.fiscalManager = fiscalManager;
			this.chiffrierFormulas = chiffrierFormulas;
			fiscalManager.CeduleFederale.ImmobilisationAdded += CeduleImmobilisationChanged;
			fiscalManager.CeduleFederale.ImmobilisationRemoved += CeduleImmobilisationChanged;
			fiscalManager.CeduleFederale.ImmobilisationsRegenerated += CeduleImmobilisationsRegenerated;
			fiscalManager.CeduleFederaleLocation.ImmobilisationAdded += CeduleImmobilisationChanged;
			fiscalManager.CeduleFederaleLocation.ImmobilisationRemoved += CeduleImmobilisationChanged;
			fiscalManager.CeduleFederaleLocation.ImmobilisationsRegenerated += CeduleImmobilisationsRegenerated;
			fiscalManager.CeduleProvinciale.ImmobilisationAdded += CeduleImmobilisationChanged;
			fiscalManager.CeduleProvinciale.ImmobilisationRemoved += CeduleImmobilisationChanged;
			fiscalManager.CeduleProvinciale.ImmobilisationsRegenerated += CeduleImmobilisationsRegenerated;
			fiscalManager.CeduleProvincialeLocation.ImmobilisationAdded += CeduleImmobilisationChanged;
			fiscalManager.CeduleProvincialeLocation.ImmobilisationRemoved += CeduleImmobilisationChanged;
			fiscalManager.CeduleProvincialeLocation.ImmobilisationsRegenerated += CeduleImmobilisationsRegenerated;
		}

		/// <summary>
		/// Ignores sender and arguments, so listeners of ImmosChanged cannot tell which schedule
		/// changed, only that one did.
		/// </summary>
		private void CeduleImmobilisationsRegenerated(object sender, EventArgs e)
		{
			this.ImmosChanged.Raise(this);
		}

		/// <summary>
		/// Same re-raise as the regenerated handler; the added or removed asset in e is not passed
		/// on.
		/// </summary>
		private void CeduleImmobilisationChanged(object sender, ImmoFiscaleEventArgs e)
		{
			this.ImmosChanged.Raise(this);
		}

		~FiscalFormulas()
		{
			this.Dispose();
		}

		/// <summary>
		/// Removes exactly the twelve subscriptions made in the constructor; it also runs from the
		/// finalizer.
		/// </summary>
		public void Dispose()
		{
			this.fiscalManager.CeduleFederale.ImmobilisationAdded -= CeduleImmobilisationChanged;
			this.fiscalManager.CeduleFederale.ImmobilisationRemoved -= CeduleImmobilisationChanged;
			this.fiscalManager.CeduleFederale.ImmobilisationsRegenerated -= CeduleImmobilisationsRegenerated;
			this.fiscalManager.CeduleFederaleLocation.ImmobilisationAdded -= CeduleImmobilisationChanged;
			this.fiscalManager.CeduleFederaleLocation.ImmobilisationRemoved -= CeduleImmobilisationChanged;
			this.fiscalManager.CeduleFederaleLocation.ImmobilisationsRegenerated -= CeduleImmobilisationsRegenerated;
			this.fiscalManager.CeduleProvinciale.ImmobilisationAdded -= CeduleImmobilisationChanged;
			this.fiscalManager.CeduleProvinciale.ImmobilisationRemoved -= CeduleImmobilisationChanged;
			this.fiscalManager.CeduleProvinciale.ImmobilisationsRegenerated -= CeduleImmobilisationsRegenerated;
			this.fiscalManager.CeduleProvincialeLocation.ImmobilisationAdded -= CeduleImmobilisationChanged;
			this.fiscalManager.CeduleProvincialeLocation.ImmobilisationRemoved -= CeduleImmobilisationChanged;
			this.fiscalManager.CeduleProvincialeLocation.ImmobilisationsRegenerated -= CeduleImmobilisationsRegenerated;
		}

		/// <summary>
		/// Order is federal, provincial, federal rental, provincial rental, because each half lists
		/// federal before provincial.
		/// </summary>
		public IEnumerable<ImmoFiscale> GetImmos()
		{
			List<ImmoFiscale> list = new List<ImmoFiscale>();
			list.AddRange(GetImmos(location: false));
			list.AddRange(GetImmos(location: true));
			return list;
		}

		public IEnumerable<ImmoFiscale> GetImmosFederales()
		{
			List<ImmoFiscale> list = new List<ImmoFiscale>();
			list.AddRange(GetImmosFederales(location: false));
			list.AddRange(GetImmosFederales(location: true));
			return list;
		}

		public IEnumerable<ImmoFiscale> GetImmosFederales(bool location)
		{
			List<ImmoFiscale> list = new List<ImmoFiscale>();
			// Copies the schedule's item references into a new list, so callers can modify the
			// result without touching the schedule.
			list.AddRange((location ? this.fiscalManager.CeduleFederaleLocation : this.fiscalManager.CeduleFederale).Items);
			return list;
		}

		public IEnumerable<ImmoFiscale> GetImmosProvinciales()
		{
			List<ImmoFiscale> list = new List<ImmoFiscale>();
			list.AddRange(GetImmosProvinciales(location: false));
			list.AddRange(GetImmosProvinciales(location: true));
			return list;
		}

		public IEnumerable<ImmoFiscale> GetImmosProvinciales(bool location)
		{
			List<ImmoFiscale> list = new List<ImmoFiscale>();
			list.AddRange((location ? this.fiscalManager.CeduleProvincialeLocation : this.fiscalManager.CeduleProvinciale).Items);
			return list;
		}

		/// <summary>
		/// An asset listed in both the federal and provincial schedules appears twice in the
		/// result.
		/// </summary>
		public IEnumerable<ImmoFiscale> GetImmos(bool location)
		{
			List<ImmoFiscale> list = new List<ImmoFiscale>();
			if (location)
			{
				list.AddRange(this.fiscalManager.CeduleFederaleLocation.Items);
				list.AddRange(this.fiscalManager.CeduleProvincialeLocation.Items);
			}
			else
			{
				list.AddRange(this.fiscalManager.CeduleFederale.Items);
				list.AddRange(this.fiscalManager.CeduleProvinciale.Items);
			}
			return list;
		}

		/// <summary>
		/// Distinct applies within each half only, so a sub-line used by both rental and non-rental
		/// assets appears twice.
		/// </summary>
		public IEnumerable<ISousLigne> GetSousLignesImmos()
		{
			List<ISousLigne> list = new List<ISousLigne>();
			list.AddRange(GetSousLignesImmos(location: false));
			list.AddRange(GetSousLignesImmos(location: true));
			return list;
		}

		public IEnumerable<ISousLigne> GetSousLignesImmos(bool location)
		{
			List<ISousLigne> list = new List<ISousLigne>();
			// A sub-line shared by a federal and a provincial asset of the same kind is kept once,
			// at its first position.
			list.AddRange((from i in GetImmos(location)
				select i.Comptable).Distinct());
			return list;
		}

		/// <summary>
		/// The assets of both schedules (non-rental first) whose category is one of categories.
		/// </summary>
		public IEnumerable<ImmoFiscale> GetImmosByCategorie(params CategorieAmortissement[] categories)
		{
			return GetImmos().Where(i => categories.Contains(i.Categorie));
		}

		/// <summary>
		/// Personal-use part of the vehicle expenses (automobile and truck), added back to income;
		/// the same part applies to the federal and the provincial return.
		/// </summary>
		public Montant GetFraisDPAVehicules(bool federal)
		{
			return GetPartiePersonnelle(PartieType.Automobile, PartieType.Camion);
		}

		/// <summary>
		/// Unknown ids are dropped; if none match, the category array is empty and no asset is
		/// returned.
		/// </summary>
		public IEnumerable<ImmoFiscale> GetImmosByCategorieID(params string[] categorieIds)
		{
			return GetImmosByCategorie((from c in fiscalManager.CategoriesAmortissement
				where categorieIds.Contains(c.Id)
				select c).ToArray());
		}

		public Montant Disposition(ISousLigne sousLigne)
		{
			return Disposition(sousLigne, gainSeulement: true);
		}

		/// <summary>
		/// With gainSeulement true the sum of the details' proceeds is returned even when it is
		/// below their cost.
		/// </summary>
		public Montant Disposition(ISousLigne sousLigne, bool gainSeulement)
		{
			if (sousLigne == null)
			{
				return Montant.Zero;
			}
			return GainCapital(sousLigne, gainSeulement, forDisposition: true);
		}

		public Montant CoutDisposition(ISousLigne sousLigne)
		{
			return CoutDisposition(sousLigne, gainSeulement: false);
		}

		/// <summary>
		/// With gainSeulement false (the one-argument overload) the cost becomes zero when proceeds
		/// are below cost; for example, proceeds 3,000 and cost 5,000 give 0.
		/// </summary>
		public Montant CoutDisposition(ISousLigne sousLigne, bool gainSeulement)
		{
			if (sousLigne == null)
			{
				return Montant.Zero;
			}
			return GainCapital(sousLigne, gainSeulement, forDisposition: false);
		}

		public IEnumerable<CategorieAmortissement> GetCategories()
		{
			return fiscalManager.CategoriesAmortissement;
		}

		public CategorieAmortissement GetCategorie(string categoryId)
		{
			// Ordinal id match; returns null when no category has that id.
			return fiscalManager.CategoriesAmortissement.FirstOrDefault((CategorieAmortissement c) => string.Equals(c.Id, categoryId));
		}

		public Montant RecuperationProduitFederal(CategorieAmortissement categorie, bool location)
		{
			// Only assets of the given category in the chosen federal schedule are passed on;
			// automobile assets are skipped later by RecuperationProduit.
			return this.RecuperationProduit((from i in ((location ? this.fiscalManager.CeduleFederaleLocation : this.fiscalManager.CeduleFederale).Items).ToList()
				where i.Categorie == categorie
				select i).ToList());
		}

		public Montant RecuperationProduitAutoFederal()
		{
			// First throws if the federal non-rental schedule holds no ImmoFiscaleAuto; only the
			// first such asset is counted.
			return RecuperationProduitAuto((from i in GetImmosFederales(location: false)
				where i is ImmoFiscaleAuto
				select i).First());
		}

		public Montant RecuperationProduitAutoProvincial()
		{
			return RecuperationProduitAuto((from i in GetImmosProvinciales(location: false)
				where i is ImmoFiscaleAuto
				select i).First());
		}

		/// <summary>
		/// Sums the proceeds of the asset's accounting details and caps them at CoutAnP: proceeds
		/// 12,000 with CoutAnP 9,000 give 9,000.
		/// </summary>
		private static Montant RecuperationProduitAuto(ImmoFiscale immoFiscale)
		{
			Montant val = (from d in immoFiscale.Comptable.Details
				select d as DetailImmobilisation).Aggregate(Montant.Zero, (Montant acc, DetailImmobilisation d) => acc + d.Disposition);
			Montant coutAnP = immoFiscale.CoutAnP;
			return (Montant)Math.Min(val.Value, coutAnP.Value);
		}

		public Montant RecuperationFNACCFederal(CategorieAmortissement categorie, bool location)
		{
			return this.RecuperationFNACC((from i in ((location ? this.fiscalManager.CeduleFederaleLocation : this.fiscalManager.CeduleFederale).Items).ToList()
				where i.Categorie == categorie
				select i).ToList());
		}

		public Montant RecuperationProduitProvincial(CategorieAmortissement categorie, bool location)
		{
			return this.RecuperationProduit((from i in ((location ? this.fiscalManager.CeduleProvincialeLocation : this.fiscalManager.CeduleProvinciale).Items).ToList()
				where i.Categorie == categorie
				select i).ToList());
		}

		public Montant RecuperationFNACCProvincial(CategorieAmortissement categorie, bool location)
		{
			return this.RecuperationFNACC((from i in ((location ? this.fiscalManager.CeduleProvincialeLocation : this.fiscalManager.CeduleProvinciale).Items).ToList()
				where i.Categorie == categorie
				select i).ToList());
		}

		/// <summary>
		/// Adds the manager's personal part for each type given; no types gives zero and a repeated
		/// type is counted twice.
		/// </summary>
		public Montant GetPartiePersonnelle(params PartieType[] partieTypes)
		{
			Montant result = Montant.Zero;
			foreach (Montant montant in partieTypes.Select((PartieType p) => fiscalManager.GetPartiePersonnelle(p)))
			{
				result += montant;
			}
			return result;
		}

		public event EventHandler ImmosChanged;

		/// <summary>
		/// For each non-automobile asset, FNACC is included when CoutAnC is zero or when FNACC is
		/// below the proceeds. Example: FNACC 5,000 and proceeds 6,000 add 5,000; with proceeds
		/// 4,000 nothing is added unless CoutAnC is zero.
		/// </summary>
		private Montant RecuperationFNACC(IEnumerable<ImmoFiscale> immobilisations)
		{
			return (from a in (from immo in immobilisations.Where((ImmoFiscale immo) => !(immo is ImmoFiscaleAuto))
				select new
				{
					immo = immo,
					fnacc = FNACC(immo)
				}).Where(a => a.immo.CoutAnC == Montant.Zero || a.fnacc < this.DispositionAvecDisponibleVente(a.immo.Comptable))
				select a.fnacc).Aggregate((Montant)0d, (Montant current, Montant fnacc) => current + fnacc);
		}

		/// <summary>
		/// Automobile assets are skipped here; RecuperationProduitAuto handles them separately.
		/// </summary>
		private Montant RecuperationProduit(IEnumerable<ImmoFiscale> immobilisations)
		{
			Montant result = Montant.Zero;
			foreach (ImmoFiscale immobilisation in immobilisations)
			{
				if (!(immobilisation is ImmoFiscaleAuto))
				{
					Montant fnacc = FNACC(immobilisation);
					Montant disposition = this.DispositionAvecDisponibleVente(immobilisation.Comptable);
					Montant coutDisposition = immobilisation.CoutDisposition;
					// With no current-year cost, the smaller of proceeds and cost of disposition
					// is added: proceeds 4,000 and cost 6,000 add 4,000.
					if (immobilisation.CoutAnC == Montant.Zero)
					{
						result += ((!(disposition < coutDisposition)) ? coutDisposition : disposition);
						continue;
					}
					// Otherwise the asset counts only when FNACC is non-zero and below the
					// proceeds. Then the smaller of cost of disposition and CoutAnP plus
					// acquisition cost is added. Example: FNACC 5,000, proceeds 6,000, cost 15,000
					// and CoutAnP plus acquisition 12,000 add 12,000.
					if (fnacc != Montant.Zero && fnacc < disposition)
					{
						Montant coutAnPEtAcquisition = immobilisation.CoutAnP + immobilisation.CoutAcquisition;
						result += ((!(coutDisposition < coutAnPEtAcquisition)) ? coutAnPEtAcquisition : coutDisposition);
					}
				}
			}
			return result;
		}

		public Montant DispositionAvecDisponibleVente(ISousLigne sousLigne)
		{
			if (sousLigne == null)
			{
				return Montant.Zero;
			}
			// Adds the proceeds of the first sub-line of the line named by NoLigneDestineVente. If
			// no such line exists, FirstOrDefault yields null and Disposition returns zero for it.
			return this.Disposition(sousLigne) + (string.IsNullOrEmpty(sousLigne.Ligne.Model.NoLigneDestineVente) ? Montant.Zero : this.Disposition(this.chiffrierFormulas.GetLignes(new string[] { sousLigne.Ligne.Model.NoLigneDestineVente }).SelectMany((ILigne l) => l.SousLignes).FirstOrDefault()));
		}

		private static Montant FNACC(ImmoFiscale immo)
		{
			// Example: CoutAnP 10,000, acquisition 2,000, adjustment 0 and AmmSoldeAnP 7,000 give
			// 5,000; the result can be negative.
			return immo.CoutAnP + immo.CoutAcquisition + immo.CoutAjustement - immo.AmmSoldeAnP;
		}

		private static Montant GainCapital(ISousLigne sousLigne, bool gainSeulement, bool forDisposition)
		{
			// Sub-lines whose details are not asset details contribute zero to both proceeds and
			// cost.
			Details<DetailImmobilisation> details = sousLigne.Details as Details<DetailImmobilisation>;
			if (details == null)
			{
				return Montant.Zero;
			}
			Montant disposition = details.Aggregate(Montant.Zero, (Montant m, DetailImmobilisation d) => m + d.Disposition);
			Montant coutDisposition = details.Aggregate(Montant.Zero, (Montant m, DetailImmobilisation d) => m + d.CoutDisposition);
			// Zeroes the result only when the gain-only flag is off and there is a loss. Proceeds
			// 3,000 against cost 5,000 give 3,000 for Disposition, and 0 for the one-argument
			// CoutDisposition.
			if (!gainSeulement && disposition < coutDisposition)
			{
				return Montant.Zero;
			}
			return forDisposition ? disposition : coutDisposition;
		}
	}
}

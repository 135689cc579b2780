/*
 * Presents the fiscal view of fixed assets recorded on an accounting sub-line, and optionally on a
 * second sub-line for assets held for sale. Each accounting detail gets one DetailImmoFiscale, and
 * the list stays in step with both sources through their add, insert and remove events. Totals are
 * normally the sums of the items. Once any amount has a manual override, every total switches to
 * manual mode: a set override wins, and an unset one is rebuilt from the other totals or from
 * partial sums. Overrides, categories and conversion baselines are saved and restored by key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZENBELIO.Data.Types;
using ZENBELIO.Data.Fiscal;
using ZENBELIO.Data.Chiffrier.Details;
using Commons;
using Commons.Serialization.InstanceManipulation;
using Commons.Serialization.DAO;

namespace ZENBELIO.Data.Chiffrier.Fiscal.Immobilisations
{
	public class ImmoFiscale
	{

		#region Constructors

		/// <summary>
		/// Both sub-lines must carry Details&lt;DetailImmobilisation&gt;, or an ArgumentException
		/// names the bad parameter. The category is assigned through the property before that
		/// check, so HasPNAChanged is raised even when construction then throws. Items from the
		/// main sub-line come first, then those from the sale sub-line. Handlers are attached only
		/// after the existing details are copied, so each existing detail is added once.
		/// </summary>
		public ImmoFiscale(ISousLigne sousligne, ISousLigne sousligneVente)
		{
			this.sousligne = sousligne;
			this.sousligneVente = sousligneVente;
			this.Categorie = this.sousligne.DefaultCategorieAmortissement;

			// The "as" cast gives null for any other details type, which the next check turns into
			// the exception.
			this.details = this.sousligne.Details as Details<DetailImmobilisation>;
			if (this.details == null)
				throw new ArgumentException("Le détail de la sous-ligne n'est pas de type immobilisation", "sousligne");

			foreach (DetailImmobilisation item in this.details)
			{
				Add(item);
			}

			this.details.DetailAdded += DetailsDetailAdded;
			this.details.DetailRemoved += DetailsDetailRemoved;
			this.details.DetailInserted += DetailsDetailInserted;

			// The sale sub-line is optional. When it is null, only the main sub-line feeds the
			// items.
			if (this.sousligneVente != null)
			{
				this.detailsVente = this.sousligneVente.Details as Details<DetailImmobilisation>;

				if (this.detailsVente == null)
					throw new ArgumentException("Le détail de la sous-ligne destiné à la vente n'est pas de type immobilisation", "sousligneVente");

				foreach (DetailImmobilisation item in this.detailsVente)
				{
					Add(item);
				}

				this.detailsVente.DetailAdded += DetailsDetailAdded;
				this.detailsVente.DetailRemoved += DetailsDetailRemoved;
				this.detailsVente.DetailInserted += DetailsDetailInserted;
			}
		}

		#endregion

		#region Events

		public event EventHandler<DetailFiscalEventArgs> DetailAdded;
		public event EventHandler<DetailFiscalEventArgs> DetailRemoved;

		public event EventHandler HasPNAChanged;

		#endregion

		#region Public Properties

		public ISousLigne Comptable
		{
			get { return this.sousligne; }
		}

		public IEnumerable<DetailImmoFiscale> Items
		{
			get { return this.items; }
		}

		public CategorieAmortissement Categorie
		{
			get { return this.categorie; }
			set 
			{
				this.categorie = value;
				// Raised because HasPNA reads the category's PNA flag.
				this.HasPNAChanged.Raise(this);
			}
		}

		public CategorieAmortissement CategoriePNA
		{
			get { return this.categorie; }
		}

		public string Libelle
		{
			// HasPNA also scans every item, so this label can change when details are added or
			// removed, not only when the category changes.
			get { return this.sousligne.Libelle + (this.HasPNA ? " (P. A.)" : String.Empty); }
		}

		public string LibellePNA
		{
			get { return this.sousligne.Libelle + " (P. N. A.)"; }
		}

		public virtual bool HasPNA
		{
			get
			{
				// The item scan runs on each call. Both this property and the setter dereference
				// categorie, so it must not be null.
				return this.categorie.PNA || this.Items.Any(d => d.HasPNA);
			}
		}

		public bool AnyManual
		{
			get
			{
				// True as soon as one of the fourteen overrides holds a value. This flag decides
				// whether every Get* method below uses plain item sums or manual-mode rules.
				// Setting one override therefore also changes how the unset totals are computed.
				return IsAmmAjustementManual ||
						IsAmmDepenseManual ||
						IsAmmSoldeAnCManual ||
						IsAmmSoldeAnPManual ||
						IsCoutAcquisitionManual ||
						IsCoutAcquisitionPNAManual ||
						IsCoutAjustementManual ||
						IsCoutAjustementPNAManual ||
						IsCoutAnCManual ||
						IsCoutAnCPNAManual ||
						IsCoutAnPManual ||
						IsCoutAnPPNAManual ||
						IsCoutDispositionManual ||
						IsCoutDispositionPNAManual;
			}
		}

		public bool AnyDetailManual
		{
			get
			{
				// This reads the items' own overrides and does not affect this object's totals
				// mode.
				return this.Items.Any(d => d.AnyManual);
			}
		}

		/// <summary>
		/// Not read anywhere in this class.
		/// </summary>
		public bool ShowDetail { get; set; }

		#region Params

		public Montant CoutAnP
		{
			// Both the getter and the setter round, so a stored override and a computed total are
			// returned at the same precision.
			get { return this.GetCoutAnP().Round(); }
			set { this.coutAnP = value.Round(); }
		}

		public Montant CoutAcquisition
		{
			get { return this.GetCoutAcquisition().Round(); }
			set { this.coutAcquisition = value.Round(); }
		}

		public Montant CoutAjustement
		{
			get { return this.GetCoutAjustement().Round(); }
			set { this.coutAjustement = value.Round(); }
		}

		public Montant CoutDisposition
		{
			get { return this.GetCoutDisposition().Round(); }
			set { this.coutDisposition = value.Round(); }
		}

		public Montant CoutAnC
		{
			get { return this.GetCoutAnC().Round(); }
			set { this.coutAnC = value.Round(); }
		}

		public Montant CoutAnPPNA
		{
			get { return this.GetCoutAnPPNA().Round(); }
			set { this.coutAnPpna = value.Round(); }
		}

		public Montant CoutAcquisitionPNA
		{
			get { return this.GetCoutAcquisitionPNA().Round(); }
			set { this.coutAcquisitionPNA = value.Round(); }
		}

		public Montant CoutAjustementPNA
		{
			get { return this.GetCoutAjustementPNA().Round(); }
			set { this.coutAjustementPNA = value.Round(); }
		}

		public Montant CoutDispositionPNA
		{
			get { return this.GetCoutDispositionPNA().Round(); }
			set { this.coutDispositionPNA = value.Round(); }
		}

		public Montant CoutAnCPNA
		{
			get { return this.GetCoutAnCPNA().Round(); }
			set { this.coutAnCpna = value.Round(); }
		}

		public Montant AmmSoldeAnP
		{
			get { return this.GetAmmSoldeAnP().Round(); }
			set { this.ammSoldeAnP = value.Round(); }
		}

		public Montant AmmDepense
		{
			get { return this.GetAmmDepense().Round(); }
			set { this.ammDepense = value.Round(); }
		}

		public Montant AmmAjustement
		{
			get { return this.GetAmmAjustement().Round(); }
			set { this.ammAjustement = value.Round(); }
		}

		public Montant AmmSoldeAnC
		{
			get { return this.GetAmmSoldeAnC().Round(); }
			set { this.ammSoldeAnC = value.Round(); }
		}

		public Montant AmmSoldeAnPPNA
		{
			// The four PNA depreciation totals are fixed at zero. No override or item sum feeds
			// them.
			get { return Montant.Zero; }
		}

		public Montant AmmDepensePNA
		{
			get { return Montant.Zero; }
		}

		public Montant AmmAjustementPNA
		{
			get { return Montant.Zero; }
		}

		public Montant AmmSoldeAnCPNA
		{
			get { return Montant.Zero; }
		}

		#endregion

		#endregion

		#region Public Methods

		public bool IsCoutAnPManual
		{
			// A non-null backing field is what marks an amount as manual. Each Clear method below
			// sets it back to null, which makes that amount computed again.
			get { return this.coutAnP.HasValue; }
		}

		public bool IsCoutAcquisitionManual
		{
			get { return this.coutAcquisition.HasValue; }
		}

		public bool IsCoutAjustementManual
		{
			get { return this.coutAjustement.HasValue; }
		}

		public bool IsCoutDispositionManual
		{
			get { return this.coutDisposition.HasValue; }
		}

		public bool IsCoutAnCManual
		{
			get { return this.coutAnC.HasValue; }
		}

		public bool IsCoutAnPPNAManual
		{
			get { return this.coutAnPpna.HasValue; }
		}

		public bool IsCoutAcquisitionPNAManual
		{
			get { return this.coutAcquisitionPNA.HasValue; }
		}

		public bool IsCoutAjustementPNAManual
		{
			get { return this.coutAjustementPNA.HasValue; }
		}

		public bool IsCoutDispositionPNAManual
		{
			get { return this.coutDispositionPNA.HasValue; }
		}

		public bool IsCoutAnCPNAManual
		{
			get { return this.coutAnCpna.HasValue; }
		}

		public bool IsAmmSoldeAnPManual
		{
			get { return this.ammSoldeAnP.HasValue; }
		}

		public bool IsAmmDepenseManual
		{
			get { return this.ammDepense.HasValue; }
		}

		public bool IsAmmAjustementManual
		{
			get { return this.ammAjustement.HasValue; }
		}

		public bool IsAmmSoldeAnCManual
		{
			get { return this.ammSoldeAnC.HasValue; }
		}

		public void ClearCoutAnP()
		{
			// Clearing the last remaining override turns AnyManual false, and every total goes
			// back to plain item sums.
			this.coutAnP = null;
		}

		public void ClearCoutAcquisition()
		{
			this.coutAcquisition = null;
		}

		public void ClearCoutAjustement()
		{
			this.coutAjustement = null;
		}

		public void ClearCoutDisposition()
		{
			this.coutDisposition = null;
		}

		public void ClearCoutAnC()
		{
			this.coutAnC = null;
		}

		public void ClearCoutAnPPNA()
		{
			this.coutAnPpna = null;
		}

		public void ClearCoutAcquisitionPNA()
		{
			this.coutAcquisitionPNA = null;
		}

		public void ClearCoutAjustementPNA()
		{
			this.coutAjustementPNA = null;
		}

		public void ClearCoutDispositionPNA()
		{
			this.coutDispositionPNA = null;
		}

		public void ClearCoutAnCPNA()
		{
			this.coutAnCpna = null;
		}

		public void ClearAmmSoldeAnP()
		{
			this.ammSoldeAnP = null;
		}

		public void ClearAmmDepense()
		{
			this.ammDepense = null;
		}

		public void ClearAmmAjustement()
		{
			this.ammAjustement = null;
		}

		public void ClearAmmSoldeAnC()
		{
			this.ammSoldeAnC = null;
		}

		#endregion

		#region Internal Methods

		/// <summary>
		/// Each handler casts with "as". A detail of another type becomes null, and null then fails
		/// as a dictionary key in Add, InsertToIndex or Remove.
		/// </summary>
		private void DetailsDetailAdded(object sender, DetailEventArgs e)
		{
			this.Add(e.Detail as DetailImmobilisation);
		}

		private void DetailsDetailInserted(object sender, DetailEventArgs e)
		{
			this.InsertToIndex(e.Index, e.Detail as DetailImmobilisation);
		}

		private void DetailsDetailRemoved(object sender, DetailEventArgs e)
		{
			this.Remove(e.Detail as DetailImmobilisation);
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// The map links each accounting detail to its fiscal item so Remove can find it. Adding
		/// the same detail twice makes Dictionary.Add throw, after the item has already been
		/// appended to the list.
		/// </summary>
		private void Add(DetailImmobilisation immoComptable)
		{
			DetailImmoFiscale item = this.Create(immoComptable);
			this.items.Add(item);
			this.detailMap.Add(immoComptable, item);
			this.DetailAdded.Raise(this, new DetailFiscalEventArgs(item));
		}

		private void InsertToIndex(int? index, DetailImmobilisation immoComptable)
		{
			DetailImmoFiscale item = this.Create(immoComptable);
			// With a nullable index, a null value makes the lifted comparison false.
			if (index >= 0 && index <= this.items.Count)
				this.items.Insert(index.Value, item);

			this.detailMap.Add(immoComptable, item);
			this.DetailAdded.Raise(this, new DetailFiscalEventArgs(item));
		}

		private void Remove(DetailImmobilisation immoComptable)
		{
			// The indexer throws KeyNotFoundException for a detail that was never added. In that
			// case nothing is removed and no event is raised.
			DetailImmoFiscale detailFiscal = this.detailMap[immoComptable];
			this.detailMap.Remove(immoComptable);
			this.items.Remove(detailFiscal);
			this.DetailRemoved.Raise(this, new DetailFiscalEventArgs(detailFiscal));
		}

		/// <summary>
		/// Subclasses can override this to supply their own item type. Every insertion path goes
		/// through it.
		/// </summary>
		protected virtual DetailImmoFiscale Create(DetailImmobilisation detail)
		{
			return new DetailImmoFiscale(this, detail);
		}

		/// <summary>
		/// Sums one amount over the items, starting from zero. Passing includeConverted false skips
		/// items flagged Converted, so their share can come from a stored baseline instead. An
		/// empty list gives Montant.Zero.
		/// </summary>
		private Montant Aggregate(Func<Montant, DetailImmoFiscale, Montant> aggregator, bool includeConverted = true)
		{
			return includeConverted ?
					this.Items.Aggregate(Montant.Zero, aggregator) :
					this.Items.Where(d => !d.Converted).Aggregate(Montant.Zero, aggregator);
		}

		protected virtual Montant GetCoutAnP()
		{
			if (!this.AnyManual)
				return Aggregate(AggCoutAnP);

			// "??" binds looser than "+", so this reads override ?? (baseline + sum of
			// non-converted items). Example: no override, baseline 1000, non-converted items 200
			// and 300 give 1500. An override of 900 returns 900 whatever the items are.
			return this.coutAnP ?? (this.coutAnPConvert ?? Montant.Zero) + Aggregate(AggCoutAnP, false);
		}

		protected virtual Montant GetCoutAcquisition()
		{
			if (!this.AnyManual)
				return Aggregate(AggCoutAcquisition);

			// Acquisition and adjustment fall back to the full item sum, converted items included,
			// because they have no baseline.
			return this.coutAcquisition ?? Aggregate(AggCoutAcquisition);
		}

		protected virtual Montant GetCoutAjustement()
		{
			if (!this.AnyManual)
				return Aggregate(AggCoutAjustement);

			return this.coutAjustement ?? Aggregate(AggCoutAjustement);
		}

		protected virtual Montant GetCoutDisposition()
		{
			if (!this.AnyManual)
				return Aggregate(AggCoutDisposition).Value;

			return this.coutDisposition ?? Aggregate(AggCoutDisposition).Value;
		}

		protected virtual Montant GetCoutAnC()
		{
			if (!this.AnyManual)
				return Aggregate(AggCoutAnC);

			// Without an override, the year-end cost is recomputed from this object's own rounded
			// totals rather than summed from the items. That way a manual opening or acquisition
			// amount carries through. Each of the four inputs applies its own override-or-fallback
			// rule.
			return this.coutAnC ?? DetailImmobilisation.CalculateCoutFin(this.CoutAnP + this.CoutAjustement, this.CoutAcquisition, this.CoutDisposition);
		}

		protected virtual Montant GetCoutAnPPNA()
		{
			if (!this.AnyManual)
				return Aggregate(AggCoutAnPpna);

			// Same rule as CoutAnP, using the PNA baseline and the PNA item sums.
			return this.coutAnPpna ?? (this.coutAnPConvertPNA ?? Montant.Zero) + Aggregate(AggCoutAnPpna, false);
		}

		protected virtual Montant GetCoutAcquisitionPNA()
		{
			if (!this.AnyManual)
				return Aggregate(AggCoutAcquisitionPNA);

			return this.coutAcquisitionPNA ?? Aggregate(AggCoutAcquisitionPNA);
		}

		protected virtual Montant GetCoutAjustementPNA()
		{
			if (!this.AnyManual)
				return Aggregate(AggCoutAjustementPNA);

			return this.coutAjustementPNA ?? Aggregate(AggCoutAjustementPNA);
		}

		protected virtual Montant GetCoutDispositionPNA()
		{
			if (!this.AnyManual)
				return Aggregate(AggCoutDispositionPNA).Value;

			return this.coutDispositionPNA ?? Aggregate(AggCoutDispositionPNA).Value;
		}

		protected virtual Montant GetCoutAnCPNA()
		{
			if (!this.AnyManual)
				return Aggregate(AggCoutAnCpna);

			// Mirrors GetCoutAnC on the PNA amounts.
			return this.coutAnCpna ?? DetailImmobilisation.CalculateCoutFin(this.CoutAnPPNA + this.CoutAjustementPNA, this.CoutAcquisitionPNA, this.CoutDispositionPNA);
		}

		protected virtual Montant GetAmmSoldeAnP()
		{
			if (!this.AnyManual)
				return Aggregate(AggAmmSoldeAnP);

			// Same baseline rule as CoutAnP, applied to the opening depreciation balance.
			return this.ammSoldeAnP ?? (this.ammSoldeAnPConvert ?? Montant.Zero) + Aggregate(AggAmmSoldeAnP, false);
		}

		protected virtual Montant GetAmmDepense()
		{
			if (!this.AnyManual)
				return Aggregate(AggAmmDepense);

			// The rate and the half-year flag come from this object's category, and the day ratio
			// comes from the current period. The costs and the opening balance are this object's
			// totals, which may be overridden. The two trailing arguments are passed as fixed
			// values. Because this reads CoutAnC, an override of any cost amount changes the
			// computed expense.
			return this.ammDepense ?? DetailImmobilisation.CalculateDepense(this.categorie.Taux,
																			this.categorie.AllowDemieAnnuite,
																			DetailCout.PeriodeProvider.PeriodeCourante.RatioJours,
																			this.CoutAnP + this.CoutAjustement,
																			this.CoutAcquisition,
																			this.CoutDisposition,
																			this.CoutAnC,
																			this.AmmSoldeAnP,
																			Montant.Zero,
																			DateTime.MinValue);
		}

		protected virtual Montant GetAmmAjustement()
		{
			if (!this.AnyManual)
				return Aggregate(AggAmmAjustement);

			// Depends on CoutAnC and AmmDepense, so it is the third step of the chain: costs, then
			// expense, then adjustment.
			return this.ammAjustement ?? DetailImmoFiscale.CalculateAmmAjustement(this.CoutAnC,
																				this.AmmDepense,
																				this.AmmSoldeAnP);
		}

		protected virtual Montant GetAmmSoldeAnC()
		{
			if (!this.AnyManual)
				return Aggregate(AggAmmSoldeAnC);

			// The last step of the chain. Each input is either its override or the value computed
			// above. There is no cycle, because no cost total reads a depreciation total.
			return this.ammSoldeAnC ?? DetailImmobilisation.CalculateSoldeAmmFin(this.AmmSoldeAnP + this.AmmAjustement,
																				this.AmmDepense,
																				Montant.Zero);
		}

		#endregion

		#region Fields

		/// <summary>
		/// Shared addition steps for Aggregate, one per public total. Each reads the item's rounded
		/// public property, so overrides on the items are included in the sums.
		/// </summary>
		private static readonly Func<Montant, DetailImmoFiscale, Montant> AggCoutAnP = (a, b) => a + b.CoutAnP;
		private static readonly Func<Montant, DetailImmoFiscale, Montant> AggCoutAcquisition = (a, b) => a + b.CoutAcquisition;
		private static readonly Func<Montant, DetailImmoFiscale, Montant> AggCoutAjustement = (a, b) => a + b.CoutAjustement;
		private static readonly Func<Montant, DetailImmoFiscale, Montant> AggCoutDisposition = (a, b) => a + b.CoutDisposition;
		private static readonly Func<Montant, DetailImmoFiscale, Montant> AggCoutAnC = (a, b) => a + b.CoutAnC;
		private static readonly Func<Montant, DetailImmoFiscale, Montant> AggCoutAnPpna = (a, b) => a + b.CoutAnPPNA;
		private static readonly Func<Montant, DetailImmoFiscale, Montant> AggCoutAcquisitionPNA = (a, b) => a + b.CoutAcquisitionPNA;
		private static readonly Func<Montant, DetailImmoFiscale, Montant> AggCoutAjustementPNA = (a, b) => a + b.CoutAjustementPNA;
		private static readonly Func<Montant, DetailImmoFiscale, Montant> AggCoutDispositionPNA = (a, b) => a + b.CoutDispositionPNA;
		private static readonly Func<Montant, DetailImmoFiscale, Montant> AggCoutAnCpna = (a, b) => a + b.CoutAnCPNA;
		private static readonly Func<Montant, DetailImmoFiscale, Montant> AggAmmSoldeAnP = (a, b) => a + b.AmmSoldeAnP;
		private static readonly Func<Montant, DetailImmoFiscale, Montant> AggAmmDepense = (a, b) => a + b.AmmDepense;
		private static readonly Func<Montant, DetailImmoFiscale, Montant> AggAmmAjustement = (a, b) => a + b.AmmAjustement;
		private static readonly Func<Montant, DetailImmoFiscale, Montant> AggAmmSoldeAnC = (a, b) => a + b.AmmSoldeAnC;

		private readonly ISousLigne sousligne;
		private readonly ISousLigne sousligneVente;
		/// <summary>
		/// Kept so the handlers stay attached to these collections for the life of this object.
		/// They are never detached here.
		/// </summary>
		private readonly Details<DetailImmobilisation> details;
		private readonly Details<DetailImmobilisation> detailsVente;

		/// <summary>
		/// The fiscal items in source order: main sub-line first, then the sale sub-line, plus any
		/// later additions and insertions.
		/// </summary>
		private readonly List<DetailImmoFiscale> items = new List<DetailImmoFiscale>();

		private CategorieAmortissement categorie;
		/// <summary>
		/// Written only by load and read only by save, so it round-trips but is not used in any
		/// calculation here.
		/// </summary>
		private CategorieAmortissement categoriePNA;

		/// <summary>
		/// Null means computed and a value means manual. These fields feed AnyManual and are saved
		/// as they are.
		/// </summary>
		private Montant? coutAnP;
		private Montant? coutAcquisition;
		private Montant? coutAjustement;
		private Montant? coutDisposition;
		private Montant? coutAnC;

		private Montant? ammSoldeAnP;
		private Montant? ammDepense;
		private Montant? ammAjustement;
		private Montant? ammSoldeAnC;

		private Montant? coutAnPpna;
		private Montant? coutAcquisitionPNA;
		private Montant? coutAjustementPNA;
		private Montant? coutDispositionPNA;
		private Montant? coutAnCpna;

		/// <summary>
		/// Opening amounts that stand in for the converted items in manual mode. They are set only
		/// by load and default to null, which is treated as zero.
		/// </summary>
		private Montant? coutAnPConvert;
		private Montant? coutAnPConvertPNA;
		private Montant? ammSoldeAnPConvert;

		private readonly Dictionary<DetailImmobilisation, DetailImmoFiscale> detailMap = new Dictionary<DetailImmobilisation, DetailImmoFiscale>();

		#endregion

		#region Serialization

		/// <summary>
		/// Categories are stored by Id, with null kept as null. Amounts are stored as nullable
		/// values so that "no override" survives a round trip. Every key here must match the one
		/// load reads.
		/// </summary>
		[ObjectSaver]
		protected void save(InstanceInformations infos)
		{
			infos["Categorie"] = this.categorie == null ? null : this.categorie.Id;
			infos["CategoriePNA"] = this.categoriePNA == null ? null : this.categoriePNA.Id;
			infos["CoutAnP"] = this.coutAnP;
			infos["CoutAcquisition"] = this.coutAcquisition;
			infos["CoutAjustement"] = this.coutAjustement;
			infos["CoutDisposition"] = this.coutDisposition;
			infos["CoutAnC"] = this.coutAnC;
			infos["CoutAnPPNA"] = this.coutAnPpna;
			infos["CoutAcquisitionPNA"] = this.coutAcquisitionPNA;
			infos["CoutAjustementPNA"] = this.coutAjustementPNA;
			infos["CoutDispositionPNA"] = this.coutDispositionPNA;
			infos["CoutAnCPNA"] = this.coutAnCpna;
			infos["AmmSoldeAnP"] = this.ammSoldeAnP;
			infos["AmmDepense"] = this.ammDepense;
			infos["AmmAjustement"] = this.ammAjustement;
			infos["AmmSoldeAnC"] = this.ammSoldeAnC;
			infos["CoutAnPConvert"] = this.coutAnPConvert;
			infos["AmmSoldeAnPConvert"] = this.ammSoldeAnPConvert;
			infos["CoutAnPConvertPNA"] = this.coutAnPConvertPNA;
		}

		[ObjectLoader]
		protected void load(InstanceInformations infos)
		{
			// Amounts are read as double? and assigned to Montant? fields. They bypass the
			// rounding setters, and HasPNAChanged is not raised. The items are not touched; they
			// come from the sub-lines given to the constructor.
			this.categorie = infos.Get<CategorieAmortissement>("Categorie");
			this.categoriePNA = infos.Get<CategorieAmortissement>("CategoriePNA");
			this.coutAnP = infos.Get<double?>("CoutAnP");
			this.coutAcquisition = infos.Get<double?>("CoutAcquisition");
			this.coutAjustement = infos.Get<double?>("CoutAjustement");
			this.coutDisposition = infos.Get<double?>("CoutDisposition");
			this.coutAnC = infos.Get<double?>("CoutAnC");
			this.coutAnPpna = infos.Get<double?>("CoutAnPPNA");
			this.coutAcquisitionPNA = infos.Get<double?>("CoutAcquisitionPNA");
			this.coutAjustementPNA = infos.Get<double?>("CoutAjustementPNA");
			this.coutDispositionPNA = infos.Get<double?>("CoutDispositionPNA");
			this.coutAnCpna = infos.Get<double?>("CoutAnCPNA");
			this.ammSoldeAnP = infos.Get<double?>("AmmSoldeAnP");
			this.ammDepense = infos.Get<double?>("AmmDepense");
			this.ammAjustement = infos.Get<double?>("AmmAjustement");
			this.ammSoldeAnC = infos.Get<double?>("AmmSoldeAnC");
			this.coutAnPConvert = infos.Get<double?>("CoutAnPConvert");
			this.ammSoldeAnPConvert = infos.Get<double?>("AmmSoldeAnPConvert");
			this.coutAnPConvertPNA = infos.Get<double?>("CoutAnPConvertPNA");
		}

		#endregion

	}
}

/*
 * Holds the tax-side figures for one accounting asset detail. Each figure is a manual override
 * kept in a nullable field or, when that is null, a fallback: a converted figure, a value from the
 * wrapped DetailImmobilisation, or a value computed from other figures. Public properties round on
 * read, and computed figures read each other through those properties. Closing cost feeds the
 * depreciation expense, expense and opening balance feed the adjustment, and all of them feed the
 * closing balance. IsManual properties and Clear methods report and drop overrides, while save and
 * load persist overrides, categories and converted opening figures.
 */
using System;
using Commons;
using Commons.Serialization.DAO;
using Commons.Serialization.InstanceManipulation;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Fiscal;
using ZENBELIO.Data.Types;
using System.Linq;

namespace ZENBELIO.Data.Chiffrier.Fiscal.Immobilisations
{
	/// <summary>
	/// Relies on the owning ImmoFiscale line for default categories, and on the accounting detail
	/// for default costs and for its Parent list of sibling details.
	/// </summary>
	public class DetailImmoFiscale
	{
		#region Abstract

		/// <summary>
		/// Caps depreciation so the closing balance does not pass the closing cost. For example,
		/// cost 1000, opening balance 700, expense 400: 1100 &gt; 1000, so it returns -100. If the
		/// opening balance alone is over cost (1200 against 1000), the result is -200 less the expense.
		/// </summary>
		public static Montant CalculateAmmAjustement(Montant _CoutFin, Montant _AmmDepense, Montant _AmmSoldeIni)
		{
			if (_AmmSoldeIni + _AmmDepense > _CoutFin)
				return _CoutFin - _AmmSoldeIni - _AmmDepense;
			else
				return Montant.Zero;
		}

		#endregion

		#region Members

		protected DetailImmobilisation _Detail;
		protected ImmoFiscale _LigneImmoFiscale;
		/// <summary>
		/// Category overrides; when null the getters fall back to the owning line's categories, so
		/// assigning null restores that fallback.
		/// </summary>
		protected CategorieAmortissement _Categorie;
		protected CategorieAmortissement _CategoriePNA;

		/// <summary>
		/// Manual overrides: null lets the matching getter borrow or compute the value, a non-null
		/// value is returned rounded, and it makes the matching IsManual property true.
		/// </summary>
		protected Montant? _CoutAnP;
		protected Montant? _CoutAcquisition;
		protected Montant? _CoutAjustement;
		protected Montant? _CoutDisposition;
		protected Montant? _CoutAnC;
		protected Montant? _AmmSoldeAnP;
		protected Montant? _AmmDepense;
		protected Montant? _AmmAjustement;
		protected Montant? _AmmSoldeAnC;

		/// <summary>
		/// PNA cost overrides; when null every PNA cost defaults to zero except the closing cost,
		/// which is computed from the others.
		/// </summary>
		protected Montant? _CoutAnPPNA;
		protected Montant? _CoutAcquisitionPNA;
		protected Montant? _CoutAjustementPNA;
		protected Montant? _CoutDispositionPNA;
		protected Montant? _CoutAnCPNA;

		/// <summary>
		/// Converted opening figures, filled here only by load; they rank between the override and
		/// the default in GetCoutAnP, GetAmmSoldeAnP and GetCoutAnPPNA.
		/// </summary>
		protected Montant? _CoutAnPConvert;
		protected Montant? _AmmSoldeAnPConvert;
		protected Montant? _CoutAnPConvertPNA;

		protected bool _Converted = false;

		#endregion

		#region Constructors

		/// <summary>
		/// No override is set, so every figure starts at its fallback; both arguments are only
		/// dereferenced later, when a fallback or Comptable is read.
		/// </summary>
		public DetailImmoFiscale(ImmoFiscale _LigneImmoFiscale, DetailImmobilisation _Detail)
		{
			this._LigneImmoFiscale = _LigneImmoFiscale;
			this._Detail = _Detail;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Categories are written by Id and each nullable figure as is, so a null entry marks a
		/// figure that was not overridden and load restores it as null.
		/// </summary>
		[ObjectSaver]
		protected void save(InstanceInformations infos)
		{
			infos["Categorie"] = _Categorie != null ? _Categorie.Id : null;
			infos["CategoriePNA"] = _CategoriePNA != null ? _CategoriePNA.Id : null;
			infos["CoutAnP"] = _CoutAnP;
			infos["CoutAcquisition"] = _CoutAcquisition;
			infos["CoutAjustement"] = _CoutAjustement;
			infos["CoutDisposition"] = _CoutDisposition;
			infos["CoutAnC"] = _CoutAnC;
			infos["CoutAnPPNA"] = _CoutAnPPNA;
			infos["CoutAcquisitionPNA"] = _CoutAcquisitionPNA;
			infos["CoutAjustementPNA"] = _CoutAjustementPNA;
			infos["CoutDispositionPNA"] = _CoutDispositionPNA;
			infos["CoutAnCPNA"] = _CoutAnCPNA;
			infos["AmmSoldeAnP"] = _AmmSoldeAnP;
			infos["AmmDepense"] = _AmmDepense;
			infos["AmmAjustement"] = _AmmAjustement;
			infos["AmmSoldeAnC"] = _AmmSoldeAnC;
			infos["CoutAnPConvert"] = _CoutAnPConvert;
			infos["AmmSoldeAnPConvert"] = _AmmSoldeAnPConvert;
			infos["CoutAnPConvertPNA"] = _CoutAnPConvertPNA;
		}

		[ObjectLoader]
		protected void load(InstanceInformations infos)
		{
			_Categorie = infos.Get<CategorieAmortissement>("Categorie");
			_CategoriePNA = infos.Get<CategorieAmortissement>("CategoriePNA");

			// A missing or null entry leaves the override null; otherwise the stored number is
			// read as a double and cast to Montant.
			_CoutAnP = infos.Get("CoutAnP") != null ? (Montant?)((Montant)infos.Get<double>("CoutAnP")) : null;
			_CoutAcquisition = infos.Get("CoutAcquisition") != null ? (Montant?)((Montant)infos.Get<double>("CoutAcquisition")) : null;
			_CoutAjustement = infos.Get("CoutAjustement") != null ? (Montant?)((Montant)infos.Get<double>("CoutAjustement")) : null;
			_CoutDisposition = infos.Get("CoutDisposition") != null ? (Montant?)((Montant)infos.Get<double>("CoutDisposition")) : null;
			_CoutAnC = infos.Get("CoutAnC") != null ? (Montant?)((Montant)infos.Get<double>("CoutAnC")) : null;
			_CoutAnPPNA = infos.Get("CoutAnPPNA") != null ? (Montant?)((Montant)infos.Get<double>("CoutAnPPNA")) : null;
			_CoutAcquisitionPNA = infos.Get("CoutAcquisitionPNA") != null ? (Montant?)((Montant)infos.Get<double>("CoutAcquisitionPNA")) : null;
			_CoutAjustementPNA = infos.Get("CoutAjustementPNA") != null ? (Montant?)((Montant)infos.Get<double>("CoutAjustementPNA")) : null;
			_CoutDispositionPNA = infos.Get("CoutDispositionPNA") != null ? (Montant?)((Montant)infos.Get<double>("CoutDispositionPNA")) : null;
			_CoutAnCPNA = infos.Get("CoutAnCPNA") != null ? (Montant?)((Montant)infos.Get<double>("CoutAnCPNA")) : null;
			_AmmSoldeAnP = infos.Get("AmmSoldeAnP") != null ? (Montant?)((Montant)infos.Get<double>("AmmSoldeAnP")) : null;
			_AmmDepense = infos.Get("AmmDepense") != null ? (Montant?)((Montant)infos.Get<double>("AmmDepense")) : null;
			_AmmAjustement = infos.Get("AmmAjustement") != null ? (Montant?)((Montant)infos.Get<double>("AmmAjustement")) : null;
			_AmmSoldeAnC = infos.Get("AmmSoldeAnC") != null ? (Montant?)((Montant)infos.Get<double>("AmmSoldeAnC")) : null;

			_CoutAnPConvert = infos.Get("CoutAnPConvert") != null ? (Montant?)((Montant)infos.Get<double>("CoutAnPConvert")) : null;
			_AmmSoldeAnPConvert = infos.Get("AmmSoldeAnPConvert") != null ? (Montant?)((Montant)infos.Get<double>("AmmSoldeAnPConvert")) : null;
			_CoutAnPConvertPNA = infos.Get("CoutAnPConvertPNA") != null ? (Montant?)((Montant)infos.Get<double>("CoutAnPConvertPNA")) : null;
		}

		#endregion

		#region Properties

		public DetailImmobilisation Comptable { get { return _Detail; } }

		public CategorieAmortissement Categorie
		{
			get
			{
				return _Categorie ?? _LigneImmoFiscale.Categorie;
			}
			// HasPNA reads Categorie.PNA, so changing the category can change HasPNA and
			// Description, which is why the event is raised.
			set
			{
				_Categorie = value;
				HasPNAChanged.Raise(this);
			}
		}

		public CategorieAmortissement CategoriePNA
		{
			get
			{
				return _CategoriePNA ?? _LigneImmoFiscale.CategoriePNA;
			}
			set
			{
				_CategoriePNA = value;
				// Raised here as well, although HasPNA reads only Categorie.
				HasPNAChanged.Raise(this);
			}
		}

		/// <summary>
		/// The suffix is added only when the category is PNA, while DescriptionPNA always carries
		/// its own suffix.
		/// </summary>
		public string Description { get { return _Detail.Description + (HasPNA ? " (P. A.)" : string.Empty); } }
		public string DescriptionPNA { get { return _Detail.Description + " (P. N. A.)"; } }

		public Montant CoutAnP
		{
			get
			{
				return GetCoutAnP().Round();
			}
			set
			{
				// Unlike most setters here, the value is stored unrounded; the getter rounds it on
				// read.
				_CoutAnP = value;
			}
		}

		public Montant CoutAcquisition
		{
			get
			{
				return GetCoutAcquisition().Round();
			}
			set
			{
				_CoutAcquisition = value.Round();
			}
		}

		public Montant CoutAjustement
		{
			get
			{
				return GetCoutAjustement().Round();
			}
			set
			{
				_CoutAjustement = value.Round();
			}
		}

		public Montant CoutDisposition
		{
			get
			{
				return GetCoutDisposition().Round();
			}
			set
			{
				_CoutDisposition = value.Round();
			}
		}

		public Montant CoutAnC
		{
			get
			{
				return GetCoutAnC().Round();
			}
			set
			{
				_CoutAnC = value.Round();
			}
		}

		public Montant CoutAnPPNA
		{
			get
			{
				return GetCoutAnPPNA().Round();
			}
			set
			{
				// Stored unrounded as in CoutAnP; the getter rounds.
				_CoutAnPPNA = value;
			}
		}

		public Montant CoutAcquisitionPNA
		{
			get
			{
				return GetCoutAcquisitionPNA().Round();
			}
			set
			{
				_CoutAcquisitionPNA = value.Round();
			}
		}

		public Montant CoutAjustementPNA
		{
			get
			{
				return GetCoutAjustementPNA().Round();
			}
			set
			{
				_CoutAjustementPNA = value.Round();
			}
		}
		public Montant CoutDispositionPNA
		{
			get
			{
				return GetCoutDispositionPNA().Round();
			}
			set
			{
				_CoutDispositionPNA = value.Round();
			}
		}

		public Montant CoutAnCPNA
		{
			get
			{
				return GetCoutAnCPNA().Round();
			}
			set
			{
				_CoutAnCPNA = value.Round();
			}
		}

		public Montant AmmSoldeAnP
		{
			get
			{
				return GetAmmSoldeAnP().Round();
			}
			set
			{
				_AmmSoldeAnP = value.Round();
			}
		}

		public Montant AmmDepense
		{
			get
			{
				return GetAmmDepense().Round();
			}
			set
			{
				_AmmDepense = value.Round();
			}
		}

		public Montant AmmAjustement
		{
			get
			{
				return GetAmmAjustement().Round();
			}
			set
			{
				_AmmAjustement = value.Round();
			}
		}

		public Montant AmmSoldeAnC
		{
			get
			{
				return GetAmmSoldeAnC().Round();
			}
			set
			{
				_AmmSoldeAnC = value.Round();
			}
		}

		/// <summary>
		/// PNA depreciation is fixed at zero for all four figures, with no override, setter or
		/// Clear method.
		/// </summary>
		public Montant AmmSoldeAnPPNA
		{
			get
			{
				return Montant.Zero;
			}
		}

		public Montant AmmDepensePNA
		{
			get
			{
				return Montant.Zero;
			}
		}

		public Montant AmmAjustementPNA
		{
			get
			{
				return Montant.Zero;
			}
		}

		public Montant AmmSoldeAnCPNA
		{
			get
			{
				return Montant.Zero;
			}
		}

		public bool Converted { get { return this._Converted; } }

		/// <summary>
		/// Virtual, and it follows Categorie, so with no local category it reflects the owning
		/// line's category.
		/// </summary>
		public virtual bool HasPNA
		{
			get
			{
				return this.Categorie.PNA;
			}
		}

		/// <summary>
		/// True when any of the fourteen cost and depreciation overrides is set; categories and
		/// converted figures are not counted.
		/// </summary>
		public bool AnyManual
		{
			get
			{
				return
					IsAmmAjustementManual ||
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

		/// <summary>
		/// Sums closing cost and closing balance over every detail in the accounting detail's
		/// Parent, so the test covers the whole asset, not just this detail. It is true only when
		/// both totals are zero; one sibling with closing cost 300 makes it false. Nothing is
		/// cached, so each call to GetCoutDisposition, GetCoutAnC or GetAmmAjustement repeats the
		/// sums.
		/// </summary>
		private bool IsImmoComptableEteinte()
		{
			var sumCoutAnC = Comptable.Parent.Select(d => d as DetailImmobilisation).Aggregate(Montant.Zero, (acc, d) => acc + d.CoutAnC);
			var sumAmmSoldeAnC = Comptable.Parent.Select(d => d as DetailImmobilisation).Aggregate(Montant.Zero, (acc, d) => acc + d.AmmSoldeAnC);

			return sumCoutAnC == Montant.Zero && sumAmmSoldeAnC == Montant.Zero;
		}

		#region Protected Methods

		/// <summary>
		/// Override first, then the converted opening cost, then the accounting opening cost.
		/// </summary>
		protected virtual Montant GetCoutAnP()
		{
			return _CoutAnP ?? _CoutAnPConvert ?? _Detail.CoutAnP;
		}

		protected virtual Montant GetCoutAcquisition()
		{
			return _CoutAcquisition ?? _Detail.CoutAcquisition;
		}

		protected virtual Montant GetCoutAjustement()
		{
			// The tax cost adjustment has no accounting counterpart and defaults to zero.
			return _CoutAjustement ?? Montant.Zero;
		}

		protected virtual Montant GetCoutDisposition()
		{
			// Without an override, a closed-out asset takes the accounting disposition cost whole;
			// otherwise the smaller of that cost and Disposition is used, so 800 and 500 give 500,
			// cast back to Montant.
			return _CoutDisposition ?? (Montant)(IsImmoComptableEteinte() ? _Detail.CoutDisposition.Value : Math.Min(_Detail.CoutDisposition.Value, _Detail.Disposition.Value));
		}

		protected virtual Montant GetCoutAnC()
		{
			// A closed-out asset ends at zero cost. Otherwise opening cost plus tax adjustment is
			// passed to CalculateCoutFin as the opening figure, along with acquisitions and
			// dispositions. These inputs are read through the rounded public properties, so their
			// overrides apply.
			return _CoutAnC ?? (IsImmoComptableEteinte() ? Montant.Zero : DetailImmobilisation.CalculateCoutFin(CoutAnP + CoutAjustement, CoutAcquisition, CoutDisposition));
		}

		protected virtual Montant GetCoutAnPPNA()
		{
			// Same override-then-converted order as GetCoutAnP, but with zero as the last resort
			// instead of an accounting value.
			return _CoutAnPPNA ?? _CoutAnPConvertPNA ?? Montant.Zero;
		}

		protected virtual Montant GetCoutAcquisitionPNA()
		{
			return _CoutAcquisitionPNA ?? Montant.Zero;
		}

		protected virtual Montant GetCoutAjustementPNA()
		{
			return _CoutAjustementPNA ?? Montant.Zero;
		}

		protected virtual Montant GetCoutDispositionPNA()
		{
			return _CoutDispositionPNA ?? Montant.Zero;
		}

		protected virtual Montant GetCoutAnCPNA()
		{
			// Computed like GetCoutAnC from the PNA costs, but without the closed-out test.
			return _CoutAnCPNA ?? DetailImmobilisation.CalculateCoutFin(CoutAnPPNA + CoutAjustementPNA, CoutAcquisitionPNA, CoutDispositionPNA);
		}

		protected virtual Montant GetAmmSoldeAnP()
		{
			return _AmmSoldeAnP ?? _AmmSoldeAnPConvert ?? _Detail.AmmSoldeAnP;
		}

		protected virtual Montant GetAmmDepense()
		{
			// Uses the category rate and half-year flag, the current period's day ratio, and the
			// rounded cost and opening balance figures. The closing cost passed in is computed
			// when not overridden, so overriding CoutAnC or any cost input changes this expense.
			return _AmmDepense ?? DetailImmobilisation.CalculateDepense(Categorie.Taux, Categorie.AllowDemieAnnuite, DetailCout.PeriodeProvider.PeriodeCourante.RatioJours, CoutAnP + CoutAjustement, CoutAcquisition, CoutDisposition, CoutAnC, AmmSoldeAnP, Montant.Zero, DateTime.MinValue);
		}

		protected virtual Montant GetAmmAjustement()
		{
			// For a closed-out asset the adjustment cancels the opening balance: an opening
			// balance of 700 gives -700. Otherwise it caps the balance at closing cost, using the
			// expense, which must already be resolved.
			if (_AmmAjustement == null) return IsImmoComptableEteinte() ? -1 * AmmSoldeAnP : CalculateAmmAjustement(CoutAnC, AmmDepense, AmmSoldeAnP);
			return _AmmAjustement.Value;
		}

		protected virtual Montant GetAmmSoldeAnC()
		{
			// The opening balance, already combined with the adjustment, goes in as the opening
			// figure; the third argument is zero.
			return _AmmSoldeAnC ?? DetailImmobilisation.CalculateSoldeAmmFin(AmmSoldeAnP + AmmAjustement, AmmDepense, Montant.Zero);
		}
		#endregion

		#region IsManual Properties

		/// <summary>
		/// Each reports whether its override is set, so a figure restored by load counts as manual
		/// too.
		/// </summary>
		public bool IsCoutAnPManual { get { return _CoutAnP != null; } }
		public bool IsCoutAcquisitionManual { get { return _CoutAcquisition != null; } }
		public bool IsCoutAjustementManual { get { return _CoutAjustement != null; } }
		public bool IsCoutDispositionManual { get { return _CoutDisposition != null; } }
		public bool IsCoutAnCManual { get { return _CoutAnC != null; } }
		public bool IsCoutAnPPNAManual { get { return _CoutAnPPNA != null; } }
		public bool IsCoutAcquisitionPNAManual { get { return _CoutAcquisitionPNA != null; } }
		public bool IsCoutAjustementPNAManual { get { return _CoutAjustementPNA != null; } }
		public bool IsCoutDispositionPNAManual { get { return _CoutDispositionPNA != null; } }
		public bool IsCoutAnCPNAManual { get { return _CoutAnCPNA != null; } }
		public bool IsAmmSoldeAnPManual { get { return _AmmSoldeAnP != null; } }
		public bool IsAmmDepenseManual { get { return _AmmDepense != null; } }
		public bool IsAmmAjustementManual { get { return _AmmAjustement != null; } }
		public bool IsAmmSoldeAnCManual { get { return _AmmSoldeAnC != null; } }

		#endregion

		#region Clear Methods

		/// <summary>
		/// Clearing returns the figure to its fallback; computed figures that depend on it change
		/// on their next read, since nothing is cached.
		/// </summary>
		public void ClearCoutAnP()
		{
			_CoutAnP = null;
		}

		public void ClearCoutAcquisition()
		{
			_CoutAcquisition = null;
		}

		public void ClearCoutAjustement()
		{
			_CoutAjustement = null;
		}

		public void ClearCoutDisposition()
		{
			_CoutDisposition = null;
		}

		public void ClearCoutAnC()
		{
			_CoutAnC = null;
		}

		public void ClearCoutAnPPNA()
		{
			_CoutAnPPNA = null;
		}

		public void ClearCoutAcquisitionPNA()
		{
			_CoutAcquisitionPNA = null;
		}

		public void ClearCoutAjustementPNA()
		{
			_CoutAjustementPNA = null;
		}

		public void ClearCoutDispositionPNA()
		{
			_CoutDispositionPNA = null;
		}

		public void ClearCoutAnCPNA()
		{
			_CoutAnCPNA = null;
		}

		public void ClearAmmSoldeAnP()
		{
			_AmmSoldeAnP = null;
		}

		public void ClearAmmDepense()
		{
			_AmmDepense = null;
		}

		public void ClearAmmAjustement()
		{
			_AmmAjustement = null;
		}

		public void ClearAmmSoldeAnC()
		{
			_AmmSoldeAnC = null;
		}

		#endregion

		#region Events

		/// <summary>
		/// Raised only by the Categorie and CategoriePNA setters.
		/// </summary>
		public event EventHandler HasPNAChanged;

		#endregion

		#endregion
	}
}

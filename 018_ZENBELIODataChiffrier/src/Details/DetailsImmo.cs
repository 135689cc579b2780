/*
 * Holds a collection of DetailImmobilisation items with a rate and a half-year setting. The rate
 * falls back to a default taken from the line's model at construction until one is set, and
 * DeleteTaux returns it to that default. Both of these changes raise OnDetailsChanged.
 */
using System.Collections.Generic;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Data.Chiffrier.Details
{
	public class DetailsImmo : Details<DetailImmobilisation>, IDemieAnnuiteProvider
	{
		public static IDemieAnnuiteProvider _DemieAnnuiteProvider { get; set; }
		private bool _DemieAnnuiteEnabled;
        public bool DemieAnnuiteEnabled
		{
			// Half-year depreciation applies only when this instance enables it and the static
			// provider, when one is set, does too.
			get { return _DemieAnnuiteEnabled && (_DemieAnnuiteProvider == null || _DemieAnnuiteProvider.DemieAnnuiteEnabled); }
			// The setter stores only this instance's flag and raises no change notification.
			set { _DemieAnnuiteEnabled = value; }
		}
		private TauxAmortissement _Default;
		private TauxAmortissement? _Taux;
		public TauxAmortissement Taux 
		{
			get
			{
				// Returns the override when set, otherwise the default captured in the
				// constructor, so later changes to the model's default are not seen.
				return _Taux ?? _Default;
			}
			set
			{
				_Taux = value;
				OnDetailsChanged();
			}
		}
		public DetailsImmo(ISousLigne _SousLigne)
			: this(_SousLigne, false)
		{

		}
		public DetailsImmo(ISousLigne _SousLigne, bool _WithOneDetail)
			: base(_SousLigne, _WithOneDetail)
		{
			_Default = _SousLigne.Ligne.Model.TauxDefaut;
		}
		public DetailsImmo(ISousLigne _SousLigne, IEnumerable<DetailImmobilisation> _Items)
			:base(_SousLigne, _Items)
		{
			_Default = _SousLigne.Ligne.Model.TauxDefaut;
		}
		public void DeleteTaux()
		{
			_Taux = null;
			OnDetailsChanged();
		}

	}
}

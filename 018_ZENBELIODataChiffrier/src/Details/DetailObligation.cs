/*
 * Extends the long-term debt line with a sixth capital slot and six interest slots, and each
 * setter notifies through OnDetailChanged. On a year shift the interest slots move down one place.
 * The fifth slot is refilled from the linked Emprunt's interest, and the sixth keeps its value.
 */
using System;
using System.Linq;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Data.Chiffrier.Details
{
	public class DetailObligation : DetailDetteLongTerme
	{
		private Montant[] _Interets;
		public Montant CapitalPortionCTAutre
		{
			get { return _CapitalPortionsCT[5]; }
			set
			{
				_CapitalPortionsCT[5] = value;
				OnDetailChanged();
			}
		}
		public Montant InteretPortionCT1
		{
			get { return _Interets[0]; }
			set
			{
				_Interets[0] = value;
				OnDetailChanged();
			}
		}
		public Montant InteretPortionCT2
		{
			get { return _Interets[1]; }
			set
			{
				_Interets[1] = value;
				OnDetailChanged();
			}
		}
		public Montant InteretPortionCT3
		{
			get { return _Interets[2]; }
			set
			{
				_Interets[2] = value;
				OnDetailChanged();
			}
		}
		public Montant InteretPortionCT4
		{
			get { return _Interets[3]; }
			set
			{
				_Interets[3] = value;
				OnDetailChanged();
			}
		}
		public Montant InteretPortionCT5
		{
			get { return _Interets[4]; }
			set
			{
				_Interets[4] = value;
				OnDetailChanged();
			}
		}
		public Montant InteretPortionCTAutre
		{
			get { return _Interets[5]; }
			set
			{
				_Interets[5] = value;
				OnDetailChanged();
			}
		}
		public DetailObligation(IDetails _Parent, ISousLigne _SousLigne)
			: base(_Parent, _SousLigne)
		{
			// The capital array comes from the base constructor; this constructor adds only the
			// separate interest array.
			_Interets = new Montant[6];
		}
		/// <summary>
		/// Runs from the base DecalerAnnee before the balances roll. Ascending copies read each
		/// slot before it is overwritten. The fifth slot sums the interest of payments for
		/// dateDebut itself, or becomes 0 when no Emprunt is linked.
		/// </summary>
		protected override void DecalerAnneeInternal(DateTime dateDebut)
		{
			_Interets[0] = InteretPortionCT2;
			_Interets[1] = InteretPortionCT3;
			_Interets[2] = InteretPortionCT4;
			_Interets[3] = InteretPortionCT5;
			_Interets[4] = (Montant)(Emprunt != null ? Emprunt.GetVersementsForOneYear(dateDebut).Sum(v => v.Interet) : 0d);
		}
	}
}

/*
 * Adds five amounts, CT1 to CT5, to a DetailActions; each setter raises OnDetailChanged, and the
 * year shift moves every amount one slot toward CT1 and empties CT5.
 */
using System;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Data.Chiffrier.Details
{
	public class DetailActionsRachetables : DetailActions
	{
		private Montant ct1;
		private Montant ct2;
		private Montant ct3;
		private Montant ct4;
		private Montant ct5;

		public Montant CT1 { get { return ct1; } set { ct1 = value; OnDetailChanged(); } }
		public Montant CT2 { get { return ct2; } set { ct2 = value; OnDetailChanged(); } }
		public Montant CT3 { get { return ct3; } set { ct3 = value; OnDetailChanged(); } }
		public Montant CT4 { get { return ct4; } set { ct4 = value; OnDetailChanged(); } }
		public Montant CT5 { get { return ct5; } set { ct5 = value; OnDetailChanged(); } }

		public DetailActionsRachetables(
			IDetails parent,
			ISousLigne sousLigne
			)
			: base(parent, sousLigne)
		{
			ct1 = Montant.Zero;
			ct2 = Montant.Zero;
			ct3 = Montant.Zero;
			ct4 = Montant.Zero;
			ct5 = Montant.Zero;
		}

		/// <summary>
		/// After the base shift, each amount takes the next one's value and CT5 restarts at zero;
		/// for example 10, 20, 30, 40, 50 become 20, 30, 40, 50, 0. The fields are written
		/// directly, so no OnDetailChanged fires here.
		/// </summary>
		protected override void DecalerAnneeInternal(DateTime dateDebut)
		{
			base.DecalerAnneeInternal(dateDebut);
			ct1 = ct2;
			ct2 = ct3;
			ct3 = ct4;
			ct4 = ct5;
			ct5 = Montant.Zero;
		}
	}
}

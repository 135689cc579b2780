/*
 * Stores an authorised amount, an interest rate held as free text, a renewal date and a guarantee
 * text for one detail line. It adds no debit or credit logic, and each setter raises
 * OnDetailChanged.
 */
using System;
using ZENBELIO.Data.Entreprises;
using ZENBELIO.Data.Entreprises.Clients.Mandats;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Data.Chiffrier.Details
{
	public class DetailDetteCourtTerme : DetailDefault
	{
	    private string _Garantie;
		private Montant _MontantAutorise;
		private string _TauxInteret;
		private DateTime _DateRenouvellement;
		public Montant MontantAutorise
		{
			get { return _MontantAutorise; }
			set
			{
				_MontantAutorise = value;
				OnDetailChanged();
			}
		}
		public string TauxInteret
		{
			get { return _TauxInteret; }
			set
			{
				_TauxInteret = value;
				OnDetailChanged();
			}
		}
		public DateTime DateRenouvellement
		{
			get { return _DateRenouvellement; }
			set
			{
				_DateRenouvellement = value;
				OnDetailChanged();
			}
		}
	    public string Garantie
	    {
	        get { return _Garantie; }
	        set
	        {
	            _Garantie = value;
	            OnDetailChanged();
	        }
	    }
		public DetailDetteCourtTerme(IDetails _Parent, ISousLigne _SousLigne)
			: base(_Parent, _SousLigne)
		{
			_MontantAutorise = Montant.Zero;
			_TauxInteret = String.Empty;
			// The renewal date starts at the current local date and time when the object is built,
			// not at a fixed value.
			_DateRenouvellement = DateTime.Now;
		    _Garantie = String.Empty;
		}
		/// <summary>
		/// A year shift leaves every field of this line unchanged. Nothing is reset or rolled
		/// forward.
		/// </summary>
		protected override void DecalerAnneeInternal(DateTime dateDebut)
		{
		}
	}
}

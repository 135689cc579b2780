/*
 * Tracks a redeemed amount, an issued amount, a unit value and a count for one detail line, and
 * derives its operation debit and credit from them. Each setter calls OnDetailChanged so that
 * listeners recompute.
 */
using ZENBELIO.Data.Types;

namespace ZENBELIO.Data.Chiffrier.Details
{
	public class DetailActions : DetailDefault
	{
	    private Montant _Rachetees;
	    private Montant _Emises;
	    private Montant _ValeurUnitaire;
	    private int _Nbr;

		public override Montant OperationDebit
		{
			get { return _Rachetees; }
		}
		public override Montant OperationCredit
		{
			// Example: a count of 10 at a unit value of 5, plus 20 issued, gives a credit of 70.
			// The redeemed amount alone is the debit.
			get { return _Nbr * ValeurUnitaire + _Emises; }
		}
	    public Montant Rachetees
	    {
            get { return _Rachetees; }
            set { _Rachetees = value; OnDetailChanged(); }
	    }
        public Montant Emises
	    {
            get { return _Emises; }
            set { _Emises = value; OnDetailChanged(); }
	    }
	    public Montant ValeurUnitaire
	    {
            get { return _ValeurUnitaire; }
            set { _ValeurUnitaire = value; OnDetailChanged(); }
	    }
	    public int Nbr
	    {
            get { return _Nbr; }
            set { _Nbr = value; OnDetailChanged(); }
	    }
		public DetailActions(IDetails parent, ISousLigne sousLigne)
			: base(parent, sousLigne)
		{
			_Rachetees = Montant.Zero;
			_Emises = Montant.Zero;
			_ValeurUnitaire = Montant.Zero;
			_Nbr = 0;
		}
		/// <summary>
		/// A year shift resets the three amounts to zero but keeps the count, so the credit reads
		/// zero until a unit value or issued amount is set again.
		/// </summary>
		protected override void DecalerAnneeInternal(System.DateTime dateDebut)
		{
			_Rachetees = Montant.Zero;
			_Emises = Montant.Zero;
			_ValeurUnitaire = Montant.Zero;
		}
	}
}

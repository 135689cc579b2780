/*
 * Models a loan balance line. An opening balance, new borrowing and repaid capital give the
 * closing balance, and five slots hold the capital due in each of the coming years. The static
 * TypeComptabiliteProvider must be set before any balance or operation amount is read, because it
 * decides whether movements show in the balance credit or as operation debit and credit.
 * DecalerAnnee rolls the line into the next year: the closing balance becomes the opening balance,
 * the movements reset, and the capital slots are rebuilt from the linked Emprunt's payments.
 * Subclasses hook in through DecalerAnneeInternal.
 */
using System;
using System.Linq;
using ZENBELIO.Data.Chiffrier.Regularisations;
using ZENBELIO.Data.Entreprises;
using ZENBELIO.Data.Entreprises.Clients.Mandats;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Data.Chiffrier.Details
{
	public class DetailDetteLongTerme : Detail
	{
		public static ITypeComptabiliteProvider TypeComptabiliteProvider { get; set; }

        /// <summary>
        /// Starts true and is set back to true on every year shift.
        /// </summary>
        private bool reporterNewEmpruntAuFt = true;
        public bool ReporterNewEmpruntAuFt
        {
            get
            {
                return reporterNewEmpruntAuFt;
            }
            set
            {
                reporterNewEmpruntAuFt = value;
                this.OnDetailChanged();
            }
            
        }        
		private Montant _SoldeAnP;
		private Montant _NewEmprunt;
		private Montant _CapitalRembourse;
		private Montant _InteretCapitaliseNew;
		private Montant _Renegociable;
		public override Montant BilanDebit
		{
            get { return Montant.Zero; }
		}

		public override Montant BilanCredit
		{
            // Under Operation the balance stays at the opening amount and the movements
            // appear as operations instead. Example: 1000 opening, 200 new, 150 repaid gives 1050
            // otherwise.
            get { return TypeComptabiliteProvider.TypeComptabilite == TypeComptabilite.Operation ? SoldeAnP : SoldeAnP + _NewEmprunt - _CapitalRembourse; }
		}

		public override Montant ComparatifDebit
		{
			get { return Montant.Zero; }
		}

		/// <summary>
		/// The comparative column shows the opening balance, whatever the accounting type.
		/// </summary>
		public override Montant ComparatifCredit
		{
			get { return SoldeAnP; }
		}

		/// <summary>
		/// Under Operation, repaid capital is the debit and new borrowing is the credit. Under any
		/// other type both are zero, because BilanCredit already folds them into the balance.
		/// </summary>
		public override Montant OperationDebit
		{
            get { return TypeComptabiliteProvider.TypeComptabilite == TypeComptabilite.Operation ? _CapitalRembourse : Montant.Zero; }
		}

		public override Montant OperationCredit
		{
            get { return TypeComptabiliteProvider.TypeComptabilite == TypeComptabilite.Operation ? _NewEmprunt : Montant.Zero; }
		}
		public Montant SoldeAnP
		{
			get { return _SoldeAnP; }
			set
			{
				_SoldeAnP = value;
				OnDetailChanged();
			}
		}
		public Montant NewEmprunt
		{
			get { return _NewEmprunt; }
			set
			{
				_NewEmprunt = value;
				OnDetailChanged();
			}
		}
		public Montant CapitalRembourse
		{
			get { return _CapitalRembourse; }
			set
			{
				_CapitalRembourse = value;
				OnDetailChanged();
			}
		}
		/// <summary>
		/// Computed on each read from the three stored amounts, so it follows any setter change at
		/// once.
		/// </summary>
		public Montant SoldeAnC
		{
			get { return _SoldeAnP + _NewEmprunt - _CapitalRembourse; }
		}
		public Montant InteretCapitaliseNew
		{
			get { return _InteretCapitaliseNew; }
			set
			{
				_InteretCapitaliseNew = value;
				OnDetailChanged();
			}
		}
		public Montant Renegociable
		{
			get { return _Renegociable; }
			set
			{
				_Renegociable = value;
				OnDetailChanged();
			}
		}
		/// <summary>
		/// Six slots are allocated but only the first five have properties in this class.
		/// DetailObligation exposes the sixth.
		/// </summary>
		protected Montant[] _CapitalPortionsCT;

		public Montant CapitalPortionCT1
		{
			get { return _CapitalPortionsCT[0]; }
			set
			{
				_CapitalPortionsCT[0] = value;
				OnDetailChanged();
			}
		}
		public Montant CapitalPortionCT2
		{
			get { return _CapitalPortionsCT[1]; }
			set
			{
				_CapitalPortionsCT[1] = value;
				OnDetailChanged();
			}
		}
		public Montant CapitalPortionCT3
		{
			get { return _CapitalPortionsCT[2]; }
			set
			{
				_CapitalPortionsCT[2] = value;
				OnDetailChanged();
			}
		}
		public Montant CapitalPortionCT4
		{
			get { return _CapitalPortionsCT[3]; }
			set
			{
				_CapitalPortionsCT[3] = value;
				OnDetailChanged();
			}
		}
		public Montant CapitalPortionCT5
		{
			get { return _CapitalPortionsCT[4]; }
			set
			{
				_CapitalPortionsCT[4] = value;
				OnDetailChanged();
			}
		}

		protected Emprunt _Emprunt;
		public Emprunt Emprunt
		{
			get { return _Emprunt; }
			set { _Emprunt = value; }
		}
		
		public DetailDetteLongTerme(IDetails _Parent, ISousLigne _SousLigne)
			: base(_Parent, _SousLigne)
		{
			// The capital slots are left at their array default, while every other amount starts
			// at Montant.Zero.
			_CapitalPortionsCT = new Montant[6];
			_SoldeAnP = Montant.Zero;
			_NewEmprunt = Montant.Zero;
			_CapitalRembourse = Montant.Zero;
			_InteretCapitaliseNew = Montant.Zero;
			_Renegociable = Montant.Zero;
		}

		/// <summary>
		/// Order matters here. DecalerAnneeInternal runs first so a subclass still sees the old
		/// values. Then SoldeAnC is copied into SoldeAnP before the movements are zeroed; doing
		/// these the other way round would lose the closing balance.
		/// </summary>
		public override void DecalerAnnee(DateTime dateDebut)
		{						
			DecalerAnneeInternal(dateDebut);
			_SoldeAnP = SoldeAnC;
            _NewEmprunt = Montant.Zero;
			_CapitalRembourse = Montant.Zero;			
			_Renegociable = Montant.Zero;
            reporterNewEmpruntAuFt = true; 
			if (_Emprunt != null)
			{
                int i = 1;
				// After the reset, SoldeAnC equals SoldeAnP, so this test passes only when the new
				// opening balance is non-zero. A balance of zero clears all five slots and the
				// description.
				if (SoldeAnC != Montant.Zero && SoldeAnP != Montant.Zero)
				{
					// Slot 0 is queried with a date one year after dateDebut, and slots 1 to 4
					// with dates 2, 3, 4 and 5 years after it. The post-increment of i steps
					// through those offsets.
					DateTime dateFin = dateDebut.AddYears(1);
					var p = _Emprunt.GetVersementsForOneYear(dateFin);                    
					// Each year's capital is summed as a double starting at 0.0, then cast to
					// Montant.
					_CapitalPortionsCT[0] = (Montant)p.Aggregate(0.0, (a, b) => a + b.Capital);
					p = _Emprunt.GetVersementsForOneYear(dateFin.AddYears(i++));
					_CapitalPortionsCT[1] = (Montant)p.Aggregate(0.0, (a, b) => a + b.Capital);
					p = _Emprunt.GetVersementsForOneYear(dateFin.AddYears(i++));
					_CapitalPortionsCT[2] = (Montant)p.Aggregate(0.0, (a, b) => a + b.Capital);
					p = _Emprunt.GetVersementsForOneYear(dateFin.AddYears(i++));
					_CapitalPortionsCT[3] = (Montant)p.Aggregate(0.0, (a, b) => a + b.Capital);
					p = _Emprunt.GetVersementsForOneYear(dateFin.AddYears(i));
					_CapitalPortionsCT[4] = (Montant)p.Aggregate(0.0, (a, b) => a + b.Capital);
				}
				else
				{
					_CapitalPortionsCT[0] = Montant.Zero;
					_CapitalPortionsCT[1] = Montant.Zero;
					_CapitalPortionsCT[2] = Montant.Zero;
					_CapitalPortionsCT[3] = Montant.Zero;
                    _CapitalPortionsCT[4] = Montant.Zero;
                    this.Description = "";
				}
			}
			else
			{
				// Without an Emprunt the slots shift down one place, so the amount due in two
				// years becomes the amount due in one. Ascending order reads each slot before it
				// is overwritten, and the fifth slot becomes zero because _Emprunt is null in this
				// branch.
				_CapitalPortionsCT[0] = CapitalPortionCT2;
				_CapitalPortionsCT[1] = CapitalPortionCT3;
				_CapitalPortionsCT[2] = CapitalPortionCT4;
				_CapitalPortionsCT[3] = CapitalPortionCT5;
				_CapitalPortionsCT[4] = (Montant)(_Emprunt != null ? _Emprunt.GetVersementsForOneYear(dateDebut).Sum(v => v.Capital) : 0);
			}
			// The base year shift runs last, after this class has rolled its own fields.
			base.DecalerAnnee(dateDebut);
		}
		/// <summary>
		/// Empty hook called at the start of DecalerAnnee, before any field changes.
		/// DetailObligation overrides it to roll its interest slots.
		/// </summary>
		protected virtual void DecalerAnneeInternal(DateTime dateDebut)
		{
			
		}


	}
}

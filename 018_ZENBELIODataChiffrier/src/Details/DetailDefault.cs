/*
 * Standard detail holding the current debit and credit and a prior-year comparative pair.
 * Balance-sheet amounts are always zero, comparative amounts come from the Comparatif2 pair, and
 * operation amounts come from Debit and Credit. Every setter raises a change. DecalerAnnee closes
 * the year by netting the current amounts and the entry lines into the comparative pair, after
 * subclasses reset their own state through DecalerAnneeInternal.
 */
using System;

using ZENBELIO.Data.Types;

using ZENBELIO.Data.Chiffrier.Regularisations;
namespace ZENBELIO.Data.Chiffrier.Details
{
	public class DetailDefault : Detail
	{
		#region Implémentation de 'IDetail'

		private Montant	debit;
		private Montant	credit;

		private Montant comparatifDebit;
		private Montant	comparatifCredit;

		private Montant comparatif2Debit;
		private Montant	comparatif2Credit;

		public Montant Debit {
			get { return this.debit; }
			set {
			    this.debit = value;
				this.OnDetailChanged();
			}
		}
		public Montant Credit {
			get { return this.credit; }
			set {
			    this.credit			= value;
				this.OnDetailChanged();
			}
		}
        public override Montant BilanDebit {
            get { return Montant.Zero; }
        }
        public override Montant BilanCredit {
            get { return Montant.Zero; }
        }
        public override Montant ComparatifDebit {
            get { return this.Comparatif2Debit; }
        }
        public override Montant ComparatifCredit {
            get { return this.Comparatif2Credit; }
        }
        public override Montant OperationDebit {
            get { return this.Debit; }
        }
        public override Montant OperationCredit {
            get { return this.Credit; }
        }
		
		public Montant Comparatif2Credit {
			get { return this.comparatif2Credit; }
			set {
			    this.comparatif2Credit = value;
				this.OnDetailChanged();
			}
		}

		public Montant Comparatif2Debit {
			get { return this.comparatif2Debit; }
			set {
			    this.comparatif2Debit = value;
			    OnDetailChanged();
			}
		}

		#endregion

		/// <summary>
		/// Checks only the stored debit, credit and comparative amounts; entry lines and subclass
		/// amounts such as deposits are not considered.
		/// </summary>
		public override Boolean isEmpty() {
			return 
				(
						this.debit == Montant.Zero 
					&& 	this.credit == Montant.Zero
					&&	this.Comparatif2Debit == Montant.Zero
					&&	this.Comparatif2Credit == Montant.Zero
				);
		}
        /// <summary>
        /// The subclass hook runs first, so it still sees the year's values before they are
        /// cleared.
        /// </summary>
        public override void DecalerAnnee(DateTime dateDebut) {
            DecalerAnneeInternal(dateDebut);

            // Example: credit 500 with entry credit 100 gives 600, and debit 200 with entry debit
            // 50 gives 250, so the comparative becomes credit 350 and debit zero.
            Montant totalCredit = credit + LignesEcriture.TotalCredit;
            Montant totalDebit = debit + LignesEcriture.TotalDebit;

            comparatif2Credit = (totalCredit > totalDebit) ? (totalCredit - totalDebit) : Montant.Zero;
            comparatif2Debit = (totalDebit > totalCredit) ? (totalDebit - totalCredit) : Montant.Zero;
            comparatifCredit = comparatif2Credit;
            comparatifDebit = comparatif2Debit;
            // Fields are written directly, so no notification fires until base.DecalerAnnee raises
            // a single one.
            credit = Montant.Zero;
            debit = Montant.Zero;

            base.DecalerAnnee(dateDebut);
        }

        /// <summary>
        /// Empty by default; overridden to reset subclass state before the rollover.
        /// </summary>
        protected virtual void DecalerAnneeInternal(DateTime dateDebut) { }

        #region Constructeurs / Destructeurs

        public DetailDefault(IDetails parent, ISousLigne sousLigne) : base(parent, sousLigne) {
			debit					= Montant.Zero;
			credit					= Montant.Zero;

			comparatifDebit			= Montant.Zero;
			comparatifCredit		= Montant.Zero;

			comparatif2Debit		= Montant.Zero;
			comparatif2Credit		= Montant.Zero;
		}
		#endregion
	}
}

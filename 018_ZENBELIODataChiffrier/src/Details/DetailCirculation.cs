/*
 * Circulation detail that adds deposits and cheques to the plain debit and credit: Debit 200 with
 * Depots 50 gives an operation debit of 250, and Credit plus Cheques gives the operation credit.
 */
using System;

using ZENBELIO.Data.Types;

namespace ZENBELIO.Data.Chiffrier.Details {
	public class DetailCirculation : DetailDefault {
		private Montant _Depots;
		private Montant _Cheques;

		#region Propriétés

		public Montant Depots {
			get { return _Depots; }
			set {
				_Depots = value;
				OnDetailChanged();
			}
		}
		public Montant Cheques {
			get { return _Cheques; }
			set {
				_Cheques = value;
				OnDetailChanged();
			}
		}

        public override Montant OperationDebit {
            get { return (Debit + Depots); }
        }

        public override Montant OperationCredit {
            get { return (Credit + Cheques); }
        }

		#endregion

		public DetailCirculation(IDetails _Parent, ISousLigne _SousLigne) : base(_Parent, _SousLigne) {
			_Depots				= Montant.Zero;
			_Cheques			= Montant.Zero;
		}
        /// <summary>
        /// Runs before DetailDefault's rollover; deposits and cheques are cleared and not carried,
        /// since the comparative balance uses only debit, credit and entry lines.
        /// </summary>
        protected override void DecalerAnneeInternal(DateTime dateDebut) {
            _Depots = Montant.Zero;
            _Cheques = Montant.Zero;
        }
    }
}

/*
 * An entry line of an automatic écriture whose debit and credit come from replaceable functions
 * unless a manual input value overrides them. The line links an écriture and a regularisable item
 * and keeps itself in that item's LignesEcriture list. Delete removes the line from both the
 * écriture's list and the item's list.
 */
using System;
using Commons;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Data.Chiffrier.Regularisations.Automatique {
    public class LigneEcritureAutomatique : ILigneEcritureAutomatique {
        private Func<Montant> fctDebit;

        public Func<Montant> FctDebit {
            get { return fctDebit; }
            set { fctDebit = value; }
        }

        private Func<Montant> fctCredit;

        public Func<Montant> FctCredit {
            get { return fctCredit; }
            set { fctCredit = value; }
        }

        private readonly IEcriture ecriture;

        public IEcriture Ecriture {
            get { return ecriture; }
        }

        private IRegularisable regularisable;

        public IRegularisable Regularisable {
            get {
                // When the stored item is a detail, callers see its parent's sous-ligne instead;
                // the cast yields null if that sous-ligne is not an IRegularisable.
                var detail = regularisable as Details.IDetail;
                return detail != null ? detail.Parent.SousLigne as IRegularisable : regularisable;
            }
            set { SetRegularisable(value); }
        }

        private Montant? inputDebit;

        public Montant? InputDebit {
            get { return inputDebit; }
            // Setting an input raises LigneEcritureChanged, whereas replacing FctDebit or
            // FctCredit raises nothing.
            set {
                inputDebit = value;
                OnLigneEcritureChanged();
            }
        }

        private Montant? inputCredit;

        public Montant? InputCredit {
            get { return inputCredit; }
            set {
                inputCredit = value;
                OnLigneEcritureChanged();
            }
        }

        public Montant Debit {
            // Once set, an input value takes precedence over the function until it is set back to
            // null; assigning Debit stores an input and leaves the function unchanged.
            get { return InputDebit ?? fctDebit(); }
            set { InputDebit = value; }
        }

        public Montant Credit {
            get { return InputCredit ?? fctCredit(); }
            set { InputCredit = value; }
        }

        /// <summary>
        /// When no input is set, reading this calls both functions.
        /// </summary>
        public bool IsEmpty {
            get { return Debit == Montant.Zero && Credit == Montant.Zero; }
        }

        public bool IsLigneEcritureAuto {
            get { return true; }
        }

        protected virtual void OnLigneEcritureChanged() {
            Console.WriteLine(string.Format("LigneEcritureAuto[{0}] has changed!",
                regularisable != null ? regularisable.NoSousLigneComplet : "!!No IRegularisable set!!"));
            LigneEcritureChanged.Raise(this);
        }

        public void Delete() {
            ecriture.LignesEcriture.Remove(this);
            regularisable.LignesEcriture.Remove(this);
        }

        public event EventHandler LigneEcritureChanged;

        /// <summary>
        /// The default functions return zero, so Debit and Credit are defined before a caller
        /// replaces them. The constructor adds the line only to the regularisable's list, not to
        /// the écriture's.
        /// </summary>
        public LigneEcritureAutomatique(IEcriture _Ecriture, IRegularisable _Regularisable) {
            regularisable = _Regularisable;
            ecriture = _Ecriture;
            fctDebit = () => Montant.Zero;
            fctCredit = () => Montant.Zero;
            regularisable.LignesEcriture.Add(this);
        }

        private void SetRegularisable(IRegularisable _Regularisable) {
            // Null is rejected before the old item is touched, so a failed call leaves the line
            // attached where it was.
            if (_Regularisable == null)
                throw new ArgumentNullException("_Regularisable");

            regularisable.LignesEcriture.Remove(this);
            regularisable = _Regularisable;
            regularisable.LignesEcriture.Add(this);
        }
    }
}

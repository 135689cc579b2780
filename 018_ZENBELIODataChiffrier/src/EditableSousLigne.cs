/*
 * A sub-line whose balance, operation and comparative debit and credit amounts are computed by
 * summing its detail collection, and which raises its own change notification whenever that
 * collection reports an add, remove, insert or change. The collection is built by default,
 * produced by a caller-supplied factory, or passed in directly, and each constructor subscribes
 * the same handlers. Dispose, also called from the finalizer, unsubscribes them.
 */
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Chiffrier.Model;
using ZENBELIO.Data.Entreprises;
using ZENBELIO.Data.Entreprises.Clients.Mandats;
using ZENBELIO.Data.Types;

using System;
using System.Linq;

namespace ZENBELIO.Data.Chiffrier {
	public abstract class EditableSousLigne : RegularisableSousLigne {
		private readonly IDetails _details;

		protected EditableSousLigne(ITypeComptabiliteProvider typeComptabilite, ILigne ligneChiffrier, SousLigneModel model, IEntiteJuridiqueProvider entiteJuridiqueProvider)
			: base(typeComptabilite, ligneChiffrier, model, entiteJuridiqueProvider) {
			// The default collection is created with this sub-line as its owner.
			_details = new Details<DetailDefault>(this);
			Details.DetailAdded += DetailSousLigneChanged;
			Details.DetailRemoved += DetailSousLigneChanged;
			Details.DetailInserted += DetailSousLigneChanged;
			Details.DetailsChanged += DetailSousLigneChanged;
		}

		protected EditableSousLigne(ITypeComptabiliteProvider typeComptabilite, ILigne ligneChiffrier, SousLigneModel model, DetailsCreator detailsCreator, IEntiteJuridiqueProvider entiteJuridiqueProvider)
			: base(typeComptabilite, ligneChiffrier, model, entiteJuridiqueProvider) {
			if (detailsCreator == null) {
				throw new ArgumentNullException(nameof(detailsCreator));
			}
			// The factory receives this sub-line, so the details it creates can refer back to it.
			_details = detailsCreator(this);
			Details.DetailAdded += DetailSousLigneChanged;
			Details.DetailRemoved += DetailSousLigneChanged;
			Details.DetailInserted += DetailSousLigneChanged;
			Details.DetailsChanged += DetailSousLigneChanged;
		}

		protected EditableSousLigne(ITypeComptabiliteProvider typeComptabilite, ILigne ligneChiffrier, SousLigneModel model, IDetails details, IEntiteJuridiqueProvider entiteJuridiqueProvider)
			: base(typeComptabilite, ligneChiffrier, model, entiteJuridiqueProvider) {
			if (details == null) {
				throw new ArgumentNullException(nameof(details));
			}
			_details = details;
			Details.DetailAdded += DetailSousLigneChanged;
			Details.DetailRemoved += DetailSousLigneChanged;
			Details.DetailInserted += DetailSousLigneChanged;
			Details.DetailsChanged += DetailSousLigneChanged;
		}

		~EditableSousLigne() {
			Dispose();
		}

		/// <summary>
		/// Sealed so derived classes cannot swap out the collection that the formulas and event
		/// subscriptions use.
		/// </summary>
		public sealed override IDetails Details { get { return _details; } }

		protected override Montant FormulaBilanDebit() {
			if (!Ligne.Model.BilanZero) {
				// In Operation accounting the balance mirrors the comparative instead of
				// summing detail balance amounts; BilanZero takes precedence and forces zero
				// either way.
				if (TypeComptabiliteProvider.TypeComptabilite != TypeComptabilite.Operation) {
					// For example, details with balance debits 100 and 50 give 150, and an empty
					// collection gives Montant.Zero.
					return _details.Aggregate(Montant.Zero, (m, d) => m + d.BilanDebit);
				} else {
					return ComparatifDebit;
				}
			}
			return Montant.Zero;
		}
		/// <summary>
		/// Same rules as the debit side: zero when BilanZero is set, otherwise a detail sum or the
		/// comparative credit in Operation accounting.
		/// </summary>
		protected override Montant FormulaBilanCredit() {
			if (!Ligne.Model.BilanZero) {
				if (TypeComptabiliteProvider.TypeComptabilite != TypeComptabilite.Operation) {
					return _details.Aggregate(Montant.Zero, (m, d) => m + d.BilanCredit);
				} else {
					return ComparatifCredit;
				}
			}
			return Montant.Zero;
		}
		/// <summary>
		/// Unlike the balance formulas, this ignores BilanZero and the accounting type.
		/// </summary>
		protected override Montant FormulaOperationDebit() {
			return _details.Aggregate(Montant.Zero, (m, d) => m + d.OperationDebit);
		}
		protected override Montant FormulaOperationCredit() {
			return _details.Aggregate(Montant.Zero, (m, d) => m + d.OperationCredit);
		}
		protected override Montant FormulaComparatifDebit() {
			return _details.Aggregate(Montant.Zero, (m, d) => m + d.ComparatifDebit);
		}
		protected override Montant FormulaComparatifCredit() {
			return _details.Aggregate(Montant.Zero, (m, d) => m + d.ComparatifCredit);
		}

		/// <summary>
		/// Two overloads are needed because the detail events use DetailEventArgs and plain
		/// EventArgs, and both forward to OnSousLigneChanged.
		/// </summary>
		private void DetailSousLigneChanged(object sender, DetailEventArgs e) {
			OnSousLigneChanged();
		}

		private void DetailSousLigneChanged(object sender, EventArgs e) {
			OnSousLigneChanged();
		}

		public override void Dispose() {
			base.Dispose();
			// _details stays null when a constructor throws on a null argument, and the finalizer
			// still calls Dispose on that object.
			if (_details == null) {
				return;
			}
			Details.DetailAdded -= DetailSousLigneChanged;
			Details.DetailRemoved -= DetailSousLigneChanged;
			Details.DetailInserted -= DetailSousLigneChanged;
			Details.DetailsChanged -= DetailSousLigneChanged;
		}
	}
}

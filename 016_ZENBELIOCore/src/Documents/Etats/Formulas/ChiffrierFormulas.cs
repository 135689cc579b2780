using ZENBELIO.Core.Documents.Etats.Formulas.Utilities;
using ZENBELIO.Core.Managers;
using ZENBELIO.Core.Providers;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Types;
using ZENBELIO.Documents.Etats.Formules;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZENBELIO.Core.Documents.Etats.Formulas
{
	/// <summary>
	/// Builds report formulas and direct amounts from the Chiffrier exposed by the manager. Every
	/// amount is passed through AccountantRound before it is returned. Formulas built from a
	/// selection string resolve their lines lazily, on first evaluation. The class also keeps one
	/// change handler per selection string and drops them all when the Chiffrier changes or the
	/// instance is disposed.
	/// </summary>
	public class ChiffrierFormulas : IDisposable
	{
		#region Constructor and destructor
		/// <summary>
		/// Both managers are required. The Chiffrier and EntrepriseClient themselves are read from
		/// them at each use, not stored here.
		/// </summary>
		public ChiffrierFormulas(IChiffrierManager chiffrierManager, IEntrepriseClientManager entrepriseClientManager)
		{
			if (chiffrierManager == null)
				throw new ArgumentNullException("chiffrierManager");
			if (entrepriseClientManager == null)
				throw new ArgumentNullException("entrepriseClientManager");
			_chiffrierManager = chiffrierManager;
			_entrepriseClientManager = entrepriseClientManager;
			_handlers = new Dictionary<string, LignesChangedEventHandler>();

			// Through this event the manager holds a reference to this instance until Dispose
			// removes it.
			_chiffrierManager.ChiffrierChanged += ChiffrierManagerChiffrierChanged;
		}

		void ChiffrierManagerChiffrierChanged(object sender, EventArgs e)
		{
			// Existing handlers were built against the previous Chiffrier and EntrepriseClient, so
			// all of them are dropped, and Handler creates new ones on the next request. Each one
			// is unsubscribed first, so an old handler cannot call back into
			// HandlerLignesHandlersChanged and remove an entry with the same key from the rebuilt
			// dictionary. The lock keeps out a handler's finalizer that removes its entry meanwhile.
			lock (_handlers)
			{
				foreach (var lignesChangedEventHandler in _handlers.Values)
					lignesChangedEventHandler.LignesHandlersChanged -= HandlerLignesHandlersChanged;
				_handlers.Clear();
			}
		}

		~ChiffrierFormulas()
		{
			Dispose();
		}
		#endregion
		#region Fields

		/// <summary>
		/// Keyed by the string form of a ListeLignes. Each value stays subscribed to
		/// HandlerLignesHandlersChanged for as long as it sits in the dictionary.
		/// </summary>
		private readonly Dictionary<string, LignesChangedEventHandler> _handlers;

		private readonly IChiffrierManager _chiffrierManager;
		private readonly IEntrepriseClientManager _entrepriseClientManager;


		#endregion
		#region Formulas

		#region Debit
		/// <summary>
		/// Retour une formule pour le débit
		/// </summary>
		/// <param name="noLignes">la ou les lignes pour faire le calcul. Cette chaîne doit être préalablement validée pour un usage direct en base de données.</param>
		/// <returns>le montant au débit ou 0 si la ou les lignes ne donne pas de résultat.</returns>
		public AppliedValueFormula<Montant> CourantDebitFormula(string noLignes)
		{
			var liste = new ListeLignes(noLignes);
			// Captured by the lambda below and filled on the first evaluation, not when the
			// formula is built. The array is then reused for every later evaluation of this
			// formula, so a later change of _chiffrierManager.Chiffrier is not seen by it, and
			// nothing in this class resets the variable. An empty match gives a non-null empty
			// array, which is cached as well, so the formula keeps returning zero without
			// searching again. ToArray makes the search run once instead of once per enumeration.
			ILigne[] lignes = null;
			return new AppliedValueFormula<Montant>(() => CourantDebit(lignes ?? (lignes = liste.GetMatchingLignes(_chiffrierManager.Chiffrier).ToArray())));
		}

		/// <summary>
		/// Retour une formule pour le débit
		/// </summary>
		/// <param name="noLignes">la ou les lignes pour faire le calcul. Cette chaîne doit être préalablement validée pour un usage direct en base de données.</param>
		/// <returns>le montant au débit ou 0 si la ou les lignes ne donne pas de résultat.</returns>
		public AppliedValueFormula<Montant> CourantDebitFormula(params string[] noLignes)
		{
			// A single string argument binds to the string overload. This one receives arrays or
			// several strings and keeps the same first-evaluation caching.
			var liste = new ListeLignes(noLignes);
			ILigne[] lignes = null;
			return new AppliedValueFormula<Montant>(() => CourantDebit(lignes ?? (lignes = liste.GetMatchingLignes(_chiffrierManager.Chiffrier).ToArray())));
		}


		/// <summary>
		/// Retourne une formule pour le débit de la ligne
		/// </summary>
		/// <param name="ligne">une ligne</param>
		public AppliedValueFormula<Montant> CourantDebitFormula(ILigneChiffrier ligne)
		{
			// The line object itself is captured, and its values are read at each evaluation, so
			// later changes to that line show up. ligne must not be null when the formula is
			// evaluated.
			return new AppliedValueFormula<Montant>(() => CourantDebit(ligne));
		}

		/// <summary>
		/// Retourne une formule pour le débit des lignes
		/// </summary>
		/// <param name="lignes">une ligne</param>
		public AppliedValueFormula<Montant> CourantDebitFormula(params ILigneChiffrier[] lignes)
		{
			// The captured array is read at each evaluation, and an empty array gives zero.
			return new AppliedValueFormula<Montant>(() => CourantDebit(lignes));
		}



		/// <summary>
		/// Retour une formule pour le crédit
		/// </summary>
		/// <param name="noLignes">la ou les lignes pour faire le calcul. Cette chaîne doit être préalablement validée pour un usage direct en base de données.</param>
		/// <returns>le montant au crédit ou 0 si la ou les lignes ne donne pas de résultat.</returns>
		public AppliedValueFormula<Montant> CourantCreditFormula(string noLignes)
		{
			var liste = new ListeLignes(noLignes);
			ILigne[] lignes = null;
			return new AppliedValueFormula<Montant>(() => CourantCredit(lignes ?? (lignes = liste.GetMatchingLignes(_chiffrierManager.Chiffrier).ToArray())));
		}

		/// <summary>
		/// Retour une formule pour le crédit
		/// </summary>
		/// <param name="noLignes">la ou les lignes pour faire le calcul. Cette chaîne doit être préalablement validée pour un usage direct en base de données.</param>
		/// <returns>le montant au crédit ou 0 si la ou les lignes ne donne pas de résultat.</returns>
		public AppliedValueFormula<Montant> CourantCreditFormula(params string[] noLignes)
		{
			var liste = new ListeLignes(noLignes);
			ILigne[] lignes = null;
			return new AppliedValueFormula<Montant>(() => CourantCredit(lignes ?? (lignes = liste.GetMatchingLignes(_chiffrierManager.Chiffrier).ToArray())));
		}


		/// <summary>
		/// Retourne une formule pour le crédit du chiffrier
		/// </summary>
		/// <param name="ligne">une ligne</param>
		public AppliedValueFormula<Montant> CourantCreditFormula(ILigneChiffrier ligne)
		{
			return new AppliedValueFormula<Montant>(() => CourantCredit(ligne));
		}

		/// <summary>
		/// Retourne une formule pour le crédit du chiffrier
		/// </summary>
		/// <param name="lignes">une ligne</param>
		public AppliedValueFormula<Montant> CourantCreditFormula(params ILigneChiffrier[] lignes)
		{
			return new AppliedValueFormula<Montant>(() => CourantCredit(lignes));
		}


		/// <summary>
		/// Retour une formule pour le courant du chiffrier
		/// </summary>
		/// <param name="noLignes">la ou les lignes pour faire le calcul. Cette chaîne doit être préalablement validée pour un usage direct en base de données.</param>
		/// <returns>le montant actuel ou 0 si la ou les lignes ne donne pas de résultat.</returns>
		public AppliedValueFormula<Montant> CourantFormula(string noLignes)
		{
			var liste = new ListeLignes(noLignes);
			ILigne[] lignes = null;
			return new AppliedValueFormula<Montant>(() => Courant(lignes ?? (lignes = liste.GetMatchingLignes(_chiffrierManager.Chiffrier).ToArray())));
		}

		/// <summary>
		/// Retour une formule pour le courant du chiffrier
		/// </summary>
		/// <param name="noLignes">la ou les lignes pour faire le calcul. Cette chaîne doit être préalablement validée pour un usage direct en base de données.</param>
		/// <returns>le montant actuel ou 0 si la ou les lignes ne donne pas de résultat.</returns>
		public AppliedValueFormula<Montant> CourantFormula(params string[] noLignes)
		{
			var liste = new ListeLignes(noLignes);
			ILigne[] lignes = null;
			return new AppliedValueFormula<Montant>(() => Courant(lignes ?? (lignes = liste.GetMatchingLignes(_chiffrierManager.Chiffrier).ToArray())));
		}


		/// <summary>
		/// Retourne une formule pour le courant du chiffrier
		/// </summary>
		/// <param name="ligne">une ligne</param>
		public AppliedValueFormula<Montant> CourantFormula(ILigneChiffrier ligne)
		{
			return new AppliedValueFormula<Montant>(() => Courant(ligne));
		}

		/// <summary>
		/// Retourne une formule pour le courant du chiffrier
		/// </summary>
		/// <param name="lignes">une ligne</param>
		public AppliedValueFormula<Montant> CourantFormula(params ILigneChiffrier[] lignes)
		{
			return new AppliedValueFormula<Montant>(() => Courant(lignes));
		}



		/// <summary>
		/// Retour une formule pour le courant inversé du chiffrier
		/// </summary>
		/// <param name="noLignes">la ou les lignes pour faire le calcul. Cette chaîne doit être préalablement validée pour un usage direct en base de données.</param>
		/// <returns>le montant actuel inversé ou 0 si la ou les lignes ne donne pas de résultat.</returns>
		public AppliedValueFormula<Montant> CourantInverseFormula(string noLignes)
		{
			var liste = new ListeLignes(noLignes);
			ILigne[] lignes = null;
			return new AppliedValueFormula<Montant>(() => CourantInverse(lignes ?? (lignes = liste.GetMatchingLignes(_chiffrierManager.Chiffrier).ToArray())));
		}

		/// <summary>
		/// Retour une formule pour le courant inversé du chiffrier
		/// </summary>
		/// <param name="noLignes">la ou les lignes pour faire le calcul. Cette chaîne doit être préalablement validée pour un usage direct en base de données.</param>
		/// <returns>le montant actuel inversé ou 0 si la ou les lignes ne donne pas de résultat.</returns>
		public AppliedValueFormula<Montant> CourantInverseFormula(params string[] noLignes)
		{
			var liste = new ListeLignes(noLignes);
			ILigne[] lignes = null;
			return new AppliedValueFormula<Montant>(() => CourantInverse(lignes ?? (lignes = liste.GetMatchingLignes(_chiffrierManager.Chiffrier).ToArray())));
		}


		/// <summary>
		/// Retourne une formule pour le courant inversé du chiffrier
		/// </summary>
		/// <param name="ligne">une ligne</param>
		public AppliedValueFormula<Montant> CourantInverseFormula(ILigneChiffrier ligne)
		{
			return new AppliedValueFormula<Montant>(() => CourantInverse(ligne));
		}

		/// <summary>
		/// Retourne une formule pour le courant inversé du chiffrier
		/// </summary>
		/// <param name="lignes">une ligne</param>
		public AppliedValueFormula<Montant> CourantInverseFormula(params ILigneChiffrier[] lignes)
		{
			return new AppliedValueFormula<Montant>(() => CourantInverse(lignes));
		}


		/// <summary>
		/// Retour une formule pour le débit
		/// </summary>
		/// <param name="noLignes">la ou les lignes pour faire le calcul. Cette chaîne doit être préalablement validée pour un usage direct en base de données.</param>
		/// <returns>le montant au débit ou 0 si la ou les lignes ne donne pas de résultat.</returns>
		public AppliedValueFormula<Montant> ComparatifDebitFormula(string noLignes)
		{
			var liste = new ListeLignes(noLignes);
			ILigne[] lignes = null;
			return new AppliedValueFormula<Montant>(() => ComparatifDebit(lignes ?? (lignes = liste.GetMatchingLignes(_chiffrierManager.Chiffrier).ToArray())));
		}

		/// <summary>
		/// Retour une formule pour le débit
		/// </summary>
		/// <param name="noLignes">la ou les lignes pour faire le calcul. Cette chaîne doit être préalablement validée pour un usage direct en base de données.</param>
		/// <returns>le montant au débit ou 0 si la ou les lignes ne donne pas de résultat.</returns>
		public AppliedValueFormula<Montant> ComparatifDebitFormula(params string[] noLignes)
		{
			var liste = new ListeLignes(noLignes);
			ILigne[] lignes = null;
			return new AppliedValueFormula<Montant>(() => ComparatifDebit(lignes ?? (lignes = liste.GetMatchingLignes(_chiffrierManager.Chiffrier).ToArray())));
		}


		/// <summary>
		/// Retourne une formule pour le débit de la ligne
		/// </summary>
		/// <param name="ligne">une ligne</param>
		public AppliedValueFormula<Montant> ComparatifDebitFormula(ILigneChiffrier ligne)
		{
			return new AppliedValueFormula<Montant>(() => ComparatifDebit(ligne));
		}

		/// <summary>
		/// Retourne une formule pour le débit des lignes
		/// </summary>
		/// <param name="lignes">une ligne</param>
		public AppliedValueFormula<Montant> ComparatifDebitFormula(params ILigneChiffrier[] lignes)
		{
			return new AppliedValueFormula<Montant>(() => ComparatifDebit(lignes));
		}

		/// <summary>
		/// Retour une formule pour le crédit
		/// </summary>
		/// <param name="noLignes">la ou les lignes pour faire le calcul. Cette chaîne doit être préalablement validée pour un usage direct en base de données.</param>
		/// <returns>le montant au crédit ou 0 si la ou les lignes ne donne pas de résultat.</returns>
		public AppliedValueFormula<Montant> ComparatifCreditFormula(string noLignes)
		{
			var liste = new ListeLignes(noLignes);
			ILigne[] lignes = null;
			return new AppliedValueFormula<Montant>(() => ComparatifCredit(lignes ?? (lignes = liste.GetMatchingLignes(_chiffrierManager.Chiffrier).ToArray())));
		}

		/// <summary>
		/// Retour une formule pour le crédit
		/// </summary>
		/// <param name="noLignes">la ou les lignes pour faire le calcul. Cette chaîne doit être préalablement validée pour un usage direct en base de données.</param>
		/// <returns>le montant au crédit ou 0 si la ou les lignes ne donne pas de résultat.</returns>
		public AppliedValueFormula<Montant> ComparatifCreditFormula(params string[] noLignes)
		{
			var liste = new ListeLignes(noLignes);
			ILigne[] lignes = null;
			return new AppliedValueFormula<Montant>(() => ComparatifCredit(lignes ?? (lignes = liste.GetMatchingLignes(_chiffrierManager.Chiffrier).ToArray())));
		}


		/// <summary>
		/// Retourne une formule pour le crédit du chiffrier
		/// </summary>
		/// <param name="ligne">une ligne</param>
		public AppliedValueFormula<Montant> ComparatifCreditFormula(ILigneChiffrier ligne)
		{
			return new AppliedValueFormula<Montant>(() => ComparatifCredit(ligne));
		}

		/// <summary>
		/// Retourne une formule pour le crédit du chiffrier
		/// </summary>
		/// <param name="lignes">une ligne</param>
		public AppliedValueFormula<Montant> ComparatifCreditFormula(params ILigneChiffrier[] lignes)
		{
			return new AppliedValueFormula<Montant>(() => ComparatifCredit(lignes));
		}

		/// <summary>
		/// Retour une formule pour le comparatif du chiffrier
		/// </summary>
		/// <param name="noLignes">la ou les lignes pour faire le calcul. Cette chaîne doit être préalablement validée pour un usage direct en base de données.</param>
		/// <returns>le montant comparatif ou 0 si la ou les lignes ne donne pas de résultat.</returns>
		public AppliedValueFormula<Montant> ComparatifFormula(string noLignes)
		{
			var liste = new ListeLignes(noLignes);
			ILigne[] lignes = null;
			return new AppliedValueFormula<Montant>(() => Comparatif(lignes ?? (lignes = liste.GetMatchingLignes(_chiffrierManager.Chiffrier).ToArray())));
		}

		/// <summary>
		/// Retour une formule pour le comparatif du chiffrier
		/// </summary>
		/// <param name="noLignes">la ou les lignes pour faire le calcul. Cette chaîne doit être préalablement validée pour un usage direct en base de données.</param>
		/// <returns>le montant comparatif ou 0 si la ou les lignes ne donne pas de résultat.</returns>
		public AppliedValueFormula<Montant> ComparatifFormula(params string[] noLignes)
		{
			var liste = new ListeLignes(noLignes);
			ILigne[] lignes = null;
			return new AppliedValueFormula<Montant>(() => Comparatif(lignes ?? (lignes = liste.GetMatchingLignes(_chiffrierManager.Chiffrier).ToArray())));
		}


		/// <summary>
		/// Retourne une formule pour le comparatif du chiffrier
		/// </summary>
		/// <param name="ligne">une ligne</param>
		public AppliedValueFormula<Montant> ComparatifFormula(ILigneChiffrier ligne)
		{
			return new AppliedValueFormula<Montant>(() => Comparatif(ligne));
		}

		/// <summary>
		/// Retourne une formule pour le comparatif du chiffrier
		/// </summary>
		/// <param name="lignes">une ligne</param>
		public AppliedValueFormula<Montant> ComparatifFormula(params ILigneChiffrier[] lignes)
		{
			return new AppliedValueFormula<Montant>(() => Comparatif(lignes));
		}



		/// <summary>
		/// Retour une formule pour le comparatif inversé du chiffrier
		/// </summary>
		/// <param name="noLignes">la ou les lignes pour faire le calcul. Cette chaîne doit être préalablement validée pour un usage direct en base de données.</param>
		/// <returns>le montant comparatif inversé ou 0 si la ou les lignes ne donne pas de résultat.</returns>
		public AppliedValueFormula<Montant> ComparatifInverseFormula(string noLignes)
		{
			var liste = new ListeLignes(noLignes);
			ILigne[] lignes = null;
			return new AppliedValueFormula<Montant>(() => ComparatifInverse(lignes ?? (lignes = liste.GetMatchingLignes(_chiffrierManager.Chiffrier).ToArray())));
		}

		/// <summary>
		/// Retour une formule pour le comparatif inversé du chiffrier
		/// </summary>
		/// <param name="noLignes">la ou les lignes pour faire le calcul. Cette chaîne doit être préalablement validée pour un usage direct en base de données.</param>
		/// <returns>le montant comparatif inversé ou 0 si la ou les lignes ne donne pas de résultat.</returns>
		public AppliedValueFormula<Montant> ComparatifInverseFormula(params string[] noLignes)
		{
			var liste = new ListeLignes(noLignes);
			ILigne[] lignes = null;
			return new AppliedValueFormula<Montant>(() => ComparatifInverse(lignes ?? (lignes = liste.GetMatchingLignes(_chiffrierManager.Chiffrier).ToArray())));
		}


		/// <summary>
		/// Retourne une formule pour le comparatif inversé du chiffrier
		/// </summary>
		/// <param name="ligne">une ligne</param>
		public AppliedValueFormula<Montant> ComparatifInverseFormula(ILigneChiffrier ligne)
		{
			return new AppliedValueFormula<Montant>(() => ComparatifInverse(ligne));
		}

		/// <summary>
		/// Retourne une formule pour le comparatif inversé du chiffrier
		/// </summary>
		/// <param name="lignes">une ligne</param>
		public AppliedValueFormula<Montant> ComparatifInverseFormula(params ILigneChiffrier[] lignes)
		{
			return new AppliedValueFormula<Montant>(() => ComparatifInverse(lignes));
		}


		/// <summary>
		/// Retour une formule pour le débit
		/// </summary>
		/// <param name="noLignes">la ou les lignes pour faire le calcul. Cette chaîne doit être préalablement validée pour un usage direct en base de données.</param>
		/// <returns>le montant au débit ou 0 si la ou les lignes ne donne pas de résultat.</returns>
		public AppliedValueFormula<Montant> Comparatif2DebitFormula(params string[] noLignes)
		{
			var liste = new ListeLignes(noLignes);
			ILigne[] lignes = null;
			return new AppliedValueFormula<Montant>(() => Comparatif2Debit(lignes ?? (lignes = liste.GetMatchingLignes(_chiffrierManager.Chiffrier).ToArray())));
		}


		/// <summary>
		/// Retourne une formule pour le débit de la ligne
		/// </summary>
		/// <param name="ligne">une ligne</param>
		public AppliedValueFormula<Montant> Comparatif2DebitFormula(ILigneChiffrier ligne)
		{
			return new AppliedValueFormula<Montant>(() => Comparatif2Debit(ligne));
		}

		/// <summary>
		/// Retourne une formule pour le débit des lignes
		/// </summary>
		/// <param name="lignes">une ligne</param>
		public AppliedValueFormula<Montant> Comparatif2DebitFormula(params ILigneChiffrier[] lignes)
		{
			return new AppliedValueFormula<Montant>(() => Comparatif2Debit(lignes));
		}

		/// <summary>
		/// Retour une formule pour le crédit
		/// </summary>
		/// <param name="noLignes">la ou les lignes pour faire le calcul. Cette chaîne doit être préalablement validée pour un usage direct en base de données.</param>
		/// <returns>le montant au crédit ou 0 si la ou les lignes ne donne pas de résultat.</returns>
		public AppliedValueFormula<Montant> Comparatif2CreditFormula(string noLignes)
		{
			var liste = new ListeLignes(noLignes);
			ILigne[] lignes = null;
			return new AppliedValueFormula<Montant>(() => Comparatif2Credit(lignes ?? (lignes = liste.GetMatchingLignes(_chiffrierManager.Chiffrier).ToArray())));
		}

		/// <summary>
		/// Retour une formule pour le crédit
		/// </summary>
		/// <param name="noLignes">la ou les lignes pour faire le calcul. Cette chaîne doit être préalablement validée pour un usage direct en base de données.</param>
		/// <returns>le montant au crédit ou 0 si la ou les lignes ne donne pas de résultat.</returns>
		public AppliedValueFormula<Montant> Comparatif2CreditFormula(params string[] noLignes)
		{
			var liste = new ListeLignes(noLignes);
			ILigne[] lignes = null;
			return new AppliedValueFormula<Montant>(() => Comparatif2Credit(lignes ?? (lignes = liste.GetMatchingLignes(_chiffrierManager.Chiffrier).ToArray())));
		}


		/// <summary>
		/// Retourne une formule pour le crédit du chiffrier
		/// </summary>
		/// <param name="ligne">une ligne</param>
		public AppliedValueFormula<Montant> Comparatif2CreditFormula(ILigneChiffrier ligne)
		{
			return new AppliedValueFormula<Montant>(() => Comparatif2Credit(ligne));
		}

		/// <summary>
		/// Retourne une formule pour le crédit du chiffrier
		/// </summary>
		/// <param name="lignes">une ligne</param>
		public AppliedValueFormula<Montant> Comparatif2CreditFormula(params ILigneChiffrier[] lignes)
		{
			return new AppliedValueFormula<Montant>(() => Comparatif2Credit(lignes));
		}

		/// <summary>
		/// Retour une formule pour le comparatif 2 du chiffrier
		/// </summary>
		/// <param name="noLignes">la ou les lignes pour faire le calcul. Cette chaîne doit être préalablement validée pour un usage direct en base de données.</param>
		/// <returns>le montant comparatif 2 ou 0 si la ou les lignes ne donne pas de résultat.</returns>
		public AppliedValueFormula<Montant> Comparatif2Formula(string noLignes)
		{
			var liste = new ListeLignes(noLignes);
			ILigne[] lignes = null;
			return new AppliedValueFormula<Montant>(() => Comparatif2(lignes ?? (lignes = liste.GetMatchingLignes(_chiffrierManager.Chiffrier).ToArray())));
		}

		/// <summary>
		/// Retour une formule pour le comparatif 2 du chiffrier
		/// </summary>
		/// <param name="noLignes">la ou les lignes pour faire le calcul. Cette chaîne doit être préalablement validée pour un usage direct en base de données.</param>
		/// <returns>le montant comparatif 2 ou 0 si la ou les lignes ne donne pas de résultat.</returns>
		public AppliedValueFormula<Montant> Comparatif2Formula(params string[] noLignes)
		{
			var liste = new ListeLignes(noLignes);
			ILigne[] lignes = null;
			return new AppliedValueFormula<Montant>(() => Comparatif2(lignes ?? (lignes = liste.GetMatchingLignes(_chiffrierManager.Chiffrier).ToArray())));
		}


		/// <summary>
		/// Retourne une formule pour le comparatif 2 du chiffrier
		/// </summary>
		/// <param name="ligne">une ligne</param>
		public AppliedValueFormula<Montant> Comparatif2Formula(ILigneChiffrier ligne)
		{
			return new AppliedValueFormula<Montant>(() => Comparatif2(ligne));
		}

		/// <summary>
		/// Retourne une formule pour le comparatif 2 du chiffrier
		/// </summary>
		/// <param name="lignes">une ligne</param>
		public AppliedValueFormula<Montant> Comparatif2Formula(params ILigneChiffrier[] lignes)
		{
			return new AppliedValueFormula<Montant>(() => Comparatif2(lignes));
		}



		/// <summary>
		/// Retour une formule pour le comparatif 2 inversé du chiffrier
		/// </summary>
		/// <param name="noLignes">la ou les lignes pour faire le calcul. Cette chaîne doit être préalablement validée pour un usage direct en base de données.</param>
		/// <returns>le montant comparatif 2 inversé ou 0 si la ou les lignes ne donne pas de résultat.</returns>
		public AppliedValueFormula<Montant> Comparatif2InverseFormula(string noLignes)
		{
			var liste = new ListeLignes(noLignes);
			ILigne[] lignes = null;
			return new AppliedValueFormula<Montant>(() => Comparatif2Inverse(lignes ?? (lignes = liste.GetMatchingLignes(_chiffrierManager.Chiffrier).ToArray())));
		}

		/// <summary>
		/// Retour une formule pour le comparatif 2 inversé du chiffrier
		/// </summary>
		/// <param name="noLignes">la ou les lignes pour faire le calcul. Cette chaîne doit être préalablement validée pour un usage direct en base de données.</param>
		/// <returns>le montant comparatif 2 inversé ou 0 si la ou les lignes ne donne pas de résultat.</returns>
		public AppliedValueFormula<Montant> Comparatif2InverseFormula(params string[] noLignes)
		{
			var liste = new ListeLignes(noLignes);
			ILigne[] lignes = null;
			return new AppliedValueFormula<Montant>(() => Comparatif2Inverse(lignes ?? (lignes = liste.GetMatchingLignes(_chiffrierManager.Chiffrier).ToArray())));
		}


		/// <summary>
		/// Retourne une formule pour le comparatif 2 inversé du chiffrier
		/// </summary>
		/// <param name="ligne">une ligne</param>
		public AppliedValueFormula<Montant> Comparatif2InverseFormula(ILigneChiffrier ligne)
		{
			return new AppliedValueFormula<Montant>(() => Comparatif2Inverse(ligne));
		}

		/// <summary>
		/// Retourne une formule pour le comparatif 2 inversé du chiffrier
		/// </summary>
		/// <param name="lignes">une ligne</param>
		public AppliedValueFormula<Montant> Comparatif2InverseFormula(params ILigneChiffrier[] lignes)
		{
			return new AppliedValueFormula<Montant>(() => Comparatif2Inverse(lignes));
		}


		/// <summary>
		/// Retour une formule pour la variation du chiffrier
		/// </summary>
		/// <param name="noLignes">la ou les lignes pour faire le calcul. Cette chaîne doit être préalablement validée pour un usage direct en base de données.</param>
		/// <returns>la variation ou 0 si la ou les lignes ne donne pas de résultat.</returns>
		public AppliedValueFormula<Montant> VariationFormula(string noLignes)
		{
			var liste = new ListeLignes(noLignes);
			ILigne[] lignes = null;
			return new AppliedValueFormula<Montant>(() => Variation(lignes ?? (lignes = liste.GetMatchingLignes(_chiffrierManager.Chiffrier).ToArray())));
		}

		/// <summary>
		/// Retour une formule pour la variation du chiffrier
		/// </summary>
		/// <param name="noLignes">la ou les lignes pour faire le calcul. Cette chaîne doit être préalablement validée pour un usage direct en base de données.</param>
		/// <returns>la variation ou 0 si la ou les lignes ne donne pas de résultat.</returns>
		public AppliedValueFormula<Montant> VariationFormula(params string[] noLignes)
		{
			var liste = new ListeLignes(noLignes);
			ILigne[] lignes = null;
			return new AppliedValueFormula<Montant>(() => Variation(lignes ?? (lignes = liste.GetMatchingLignes(_chiffrierManager.Chiffrier).ToArray())));
		}


		/// <summary>
		/// Retourne une formule pour la variation du chiffrier
		/// </summary>
		/// <param name="ligne">une ligne</param>
		public AppliedValueFormula<Montant> VariationFormula(ILigneChiffrier ligne)
		{
			return new AppliedValueFormula<Montant>(() => Variation(ligne));
		}

		/// <summary>
		/// Retourne une formule pour la variation du chiffrier
		/// </summary>
		/// <param name="lignes">une ligne</param>
		public AppliedValueFormula<Montant> VariationFormula(params ILigneChiffrier[] lignes)
		{
			return new AppliedValueFormula<Montant>(() => Variation(lignes));
		}



		/// <summary>
		/// Retour une formule pour la variation inversée du chiffrier
		/// </summary>
		/// <param name="noLignes">la ou les lignes pour faire le calcul. Cette chaîne doit être préalablement validée pour un usage direct en base de données.</param>
		/// <returns>la variation inversée ou 0 si la ou les lignes ne donne pas de résultat.</returns>
		public AppliedValueFormula<Montant> VariationInverseFormula(string noLignes)
		{
			var liste = new ListeLignes(noLignes);
			ILigne[] lignes = null;
			return new AppliedValueFormula<Montant>(() => VariationInverse(lignes ?? (lignes = liste.GetMatchingLignes(_chiffrierManager.Chiffrier).ToArray())));
		}

		/// <summary>
		/// Retour une formule pour la variation inversée du chiffrier
		/// </summary>
		/// <param name="noLignes">la ou les lignes pour faire le calcul. Cette chaîne doit être préalablement validée pour un usage direct en base de données.</param>
		/// <returns>la variation inversée ou 0 si la ou les lignes ne donne pas de résultat.</returns>
		public AppliedValueFormula<Montant> VariationInverseFormula(params string[] noLignes)
		{
			var liste = new ListeLignes(noLignes);
			ILigne[] lignes = null;
			return new AppliedValueFormula<Montant>(() => VariationInverse(lignes ?? (lignes = liste.GetMatchingLignes(_chiffrierManager.Chiffrier).ToArray())));
		}


		/// <summary>
		/// Retourne une formule pour la variation inversée du chiffrier
		/// </summary>
		/// <param name="ligne">une ligne</param>
		public AppliedValueFormula<Montant> VariationInverseFormula(ILigneChiffrier ligne)
		{
			return new AppliedValueFormula<Montant>(() => VariationInverse(ligne));
		}

		/// <summary>
		/// Retourne une formule pour la variation inversée du chiffrier
		/// </summary>
		/// <param name="lignes">une ligne</param>
		public AppliedValueFormula<Montant> VariationInverseFormula(params ILigneChiffrier[] lignes)
		{
			return new AppliedValueFormula<Montant>(() => VariationInverse(lignes));
		}

		#region Libellé


		/// <summary>
		/// Retourne la formule pour obtenir le libellé basé sur une ligne ou sous ligne du chiffrier
		/// </summary>
		/// <param name="noLignes">La ligne ou la sous-ligne du chiffrier dont on veut extraire le libellé</param>
		/// <returns>Le libellé de la ligne</returns>
		public AppliedValueFormula<string> LibelleFormula(string noLignes)
		{
			ILigne ligne = null;
			// Unlike the amount formulas, the cached value here is a single line, and it stays
			// null when nothing matches. So each evaluation repeats the search until a line is
			// found, and only then is the line kept. Only the first matching line supplies the
			// label. An unmatched selection gives an empty string through Libelle's null check.
			return new AppliedValueFormula<string>(() => Libelle(ligne ?? (ligne = new ListeLignes(noLignes).GetMatchingLignes(_chiffrierManager.Chiffrier).FirstOrDefault())));
		}

		/// <summary>
		/// Retourne la formule pour obtenir le libellé basé sur une ou plusieurs ligne ou sous ligne du chiffrier
		/// </summary>
		/// <param name="noLignes">La ou les lignes ou sous-lignes du chiffrier dont on veut extraire le libellé</param>
		/// <returns>Le libellé des lignes</returns>
		public AppliedValueFormula<string> LibelleFormula(params string[] noLignes)
		{
			ILigne ligne = null;
			return new AppliedValueFormula<string>(() => Libelle(ligne ?? (ligne = new ListeLignes(noLignes).GetMatchingLignes(_chiffrierManager.Chiffrier).FirstOrDefault())));
		}


		/// <summary>
		/// Retourne la formule pour obtenir le libellé basé sur une ligne du chiffrier
		/// </summary>
		/// <param name="ligne">La ligne du chiffrier dont on veut extraire le libellé</param>
		/// <returns>Le libellé de la ligne</returns>
		public AppliedValueFormula<string> LibelleFormula(ILigneChiffrier ligne)
		{
			return new AppliedValueFormula<string>(() => Libelle(ligne));
		}

		/// <summary>
		/// Retourne la formule pour obtenir le libellé basé sur une ou plusieurs ligne du chiffrier
		/// </summary>
		/// <param name="lignes">La ou les lignes du chiffrier dont on veut extraire le libellé</param>
		/// <returns>Le libellé des lignes</returns>
		public AppliedValueFormula<string> LibelleFormula(params ILigneChiffrier[] lignes)
		{
			// Only the first line gives the label. An empty array gives an empty string through
			// Libelle's null check.
			return new AppliedValueFormula<string>(() => Libelle(lignes.FirstOrDefault()));
		}




		/// <summary>
		/// Retourne la formule pour obtenir le libellé basé sur une section du chiffrier
		/// </summary>
		/// <param name="noSections">Le numéro de section du chiffrier dont on veut extraire le libellé</param>
		/// <returns>Le libellé de la section</returns>
		public AppliedValueFormula<string> LibelleSectionFormula(string noSections)
		{
			ISection section = null;
			// Same caching as LibelleFormula: a null section is not cached, so an unmatched
			// selection is searched again at each evaluation. The first matching section is kept
			// once found.
			return new AppliedValueFormula<string>(() => LibelleSection(section ?? (section = new ListeLignes(noSections).GetMatchingSections(_chiffrierManager.Chiffrier).FirstOrDefault())));
		}

		/// <summary>
		/// Retourne la formule pour obtenir le libellé basé sur une ou plusieurs section du chiffrier
		/// </summary>
		/// <param name="noSections">Les numéros de sections du chiffrier dont on veut extraire le libellé</param>
		/// <returns>Le libellé des sections</returns>
		public AppliedValueFormula<string> LibelleSectionFormula(params string[] noSections)
		{
			ISection section = null;
			return new AppliedValueFormula<string>(() => LibelleSection(section ?? (section = new ListeLignes(noSections).GetMatchingSections(_chiffrierManager.Chiffrier).FirstOrDefault())));
		}


		/// <summary>
		/// Retourne la formule pour obtenir le libellé basé sur une section du chiffrier
		/// </summary>
		/// <param name="section">La section du chiffrier dont on veut extraire le libellé</param>
		/// <returns>Le libellé de la section</returns>
		public AppliedValueFormula<string> LibelleSectionFormula(ISection section)
		{
			return new AppliedValueFormula<string>(() => LibelleSection(section));
		}

		/// <summary>
		/// Retourne la formule pour obtenir le libellé basé sur une ou plusieurs section du chiffrier
		/// </summary>
		/// <param name="sections">La ou les sections du chiffrier dont on veut extraire le libellé</param>
		/// <returns>Le libellé des sections</returns>
		public AppliedValueFormula<string> LibelleSectionFormula(params ISection[] sections)
		{
			// Only the first section gives the label. An empty array gives an empty string through
			// LibelleSection's null check.
			return new AppliedValueFormula<string>(() => LibelleSection(sections.FirstOrDefault()));
		}




		#endregion

		/// <summary>
		/// Retourne une méthode pour obtenir les lignes du chiffrier à l'aide d'une chaîne
		/// </summary>
		/// <param name="noLignes">La chaîne pour trouver les lignes du chiffriers</param>
		public GetItemsFunction<ILigne> GetLignesFormula(params string[] noLignes)
		{
			// Nothing is cached. Every evaluation builds a new selection and reads the Chiffrier
			// current at that moment. An empty array or an empty string in noLignes is rejected by
			// GetLignes only when the function is evaluated, not when it is created here.
			return new GetItemsFunction<ILigne>(() => GetLignes(noLignes));
		}

		#region LibelleDetail
		/// <summary>
		/// Retourne la formule pour obtenir le libellé détaillé basé sur une ligne du chiffrier
		/// </summary>
		/// <param name="noLignes">Le numéro de ligne du chiffrier dont on veut extraire le libellé détaillé</param>
		/// <returns>Le libellé de la ligne</returns>
		public AppliedValueFormula<string> LibelleDetailFormula(string noLignes)
		{
			ILigne ligne = null;
			// Same caching as LibelleFormula: the first matching line is kept once found, and a
			// miss is searched again at the next evaluation. The descent to sub-lines and details
			// happens at every evaluation, so changes below the cached line are seen.
			return new AppliedValueFormula<string>(() => LibelleDetail(ligne ?? (ligne = new ListeLignes(noLignes).GetMatchingLignes(_chiffrierManager.Chiffrier).FirstOrDefault())));
		}

		/// <summary>
		/// Retourne la formule pour obtenir le libellé détaillé basé sur une ou plusieurs ligne du chiffrier
		/// </summary>
		/// <param name="noLignes">Les numéros de ligne du chiffrier dont on veut extraire le libellé détaillé</param>
		/// <returns>Le libellé des lignes</returns>
		public AppliedValueFormula<string> LibelleDetailFormula(params string[] noLignes)
		{
			ILigne ligne = null;
			return new AppliedValueFormula<string>(() => LibelleDetail(ligne ?? (ligne = new ListeLignes(noLignes).GetMatchingLignes(_chiffrierManager.Chiffrier).FirstOrDefault())));
		}
		#endregion

		/// <summary>
		/// Retourne la formule pour vérifier si la ligne est inclue dans les lignes passées en paramètres
		/// </summary>
		/// <param name="noLignes">Les ou la ligne du chiffrier afin de les faire la comparaison</param>
		/// <returns>True si la ligne correspond</returns>
		public MatchFunction<ILigne> IsMatchFormula(params string[] noLignes)
		{
			// The lambda is converted to the MatchFunction delegate and captures noLignes. Each
			// call rebuilds the selection and tests against the current Chiffrier, so nothing is
			// kept between calls.
			return l => IsMatch(l, noLignes);
		}
		#endregion

		#region Methods
		#region Debit
		/// <summary>
		/// Retourne le solde au débit d'une/des ligne(s)
		/// </summary>
		/// <param name="noLignes">une ou des lignes</param>
		public Montant CourantDebit(string noLignes)
		{
			var lignes = new ListeLignes(noLignes).GetMatchingLignes(_chiffrierManager.Chiffrier).ToArray();
			return CourantDebit(lignes);
		}

		/// <summary>
		/// Retourne le solde au débit d'une/des ligne(s)
		/// </summary>
		/// <param name="noLignes">une ou des lignes</param>
		/// <returns>le solde au débit de la ligne</returns>
		public Montant CourantDebit(params string[] noLignes)
		{
			var lignes = new ListeLignes(noLignes).GetMatchingLignes(_chiffrierManager.Chiffrier).ToArray();
			return CourantDebit(lignes);
		}


		/// <summary>
		/// Retourne le solde au débit d'une ligne
		/// </summary>
		/// <param name="ligne">une ligne</param>
		/// <returns>le solde au débit de la ligne</returns>
		public Montant CourantDebit(ILigneChiffrier ligne)
		{
			// This is the net debit balance, and it is signed. Debit 150.00 and credit 40.00 give
			// 110.00, while debit 40.00 and credit 150.00 give -110.00. ligne must not be null.
			return (ligne.CourantDebit - ligne.CourantCredit).AccountantRound();
		}

		/// <summary>
		/// Retourne le solde au débit d'une/des ligne(s)
		/// </summary>
		/// <param name="lignes">une ou des lignes</param>
		/// <returns>le solde au débit des lignes</returns>
		public Montant CourantDebit(params ILigneChiffrier[] lignes)
		{
			// The net amounts are summed unrounded, and AccountantRound is applied once to the
			// total. The result can therefore differ from adding the single-line results, each
			// rounded on its own. Montant.Zero seeds the sum, so an empty array returns zero
			// instead of throwing, as Aggregate without a seed would.
			return lignes.Select(l => l.CourantDebit - l.CourantCredit).Aggregate(Montant.Zero, (m1, m2) => m1 + m2).AccountantRound();
		}
		#endregion
		#region Crédit
		/// <summary>
		/// Retourne le solde au crédit d'une/des ligne(s)
		/// </summary>
		/// <param name="noLignes">une ou des lignes</param>
		/// <returns>le solde au crédit de la ligne</returns>
		public Montant CourantCredit(string noLignes)
		{
			var lignes = new ListeLignes(noLignes).GetMatchingLignes(_chiffrierManager.Chiffrier).ToArray();
			return CourantCredit(lignes);
		}

		/// <summary>
		/// Retourne le solde au crédit d'une/des ligne(s)
		/// </summary>
		/// <param name="noLignes">une ou des lignes</param>
		/// <returns>le solde au crédit de la ligne</returns>
		public Montant CourantCredit(params string[] noLignes)
		{
			var lignes = new ListeLignes(noLignes).GetMatchingLignes(_chiffrierManager.Chiffrier).ToArray();
			return CourantCredit(lignes);
		}


		/// <summary>
		/// Retourne le solde au crédit d'une ligne
		/// </summary>
		/// <param name="ligne">une ligne</param>
		/// <returns>le solde au crédit de la ligne</returns>
		public Montant CourantCredit(ILigneChiffrier ligne)
		{
			// Mirror of CourantDebit: for the same line the two results are opposites, for example
			// -110.00 against 110.00.
			return (ligne.CourantCredit - ligne.CourantDebit).AccountantRound();
		}

		/// <summary>
		/// Retourne le solde au crédit d'une/des ligne(s)
		/// </summary>
		/// <param name="lignes">une ou des lignes</param>
		/// <returns>le solde au crédit d'une ou des lignes</returns>
		public Montant CourantCredit(params ILigneChiffrier[] lignes)
		{
			// Same single rounding of the summed total as CourantDebit; an empty array gives zero.
			return lignes.Select(l => l.CourantCredit - l.CourantDebit).Aggregate(Montant.Zero, (m1, m2) => m1 + m2).AccountantRound();
		}
		#endregion
		#region Courant
		/// <summary>
		/// Retourne le courant du chiffrier
		/// </summary>
		/// <param name="noLignes">une ou des lignes</param>
		/// <returns>le courant d'une ou des lignes</returns>
		public Montant Courant(string noLignes)
		{
			var lignes = new ListeLignes(noLignes).GetMatchingLignes(_chiffrierManager.Chiffrier).ToArray();
			return Courant(lignes);
		}

		/// <summary>
		/// Retourne le courant du chiffrier
		/// </summary>
		/// <param name="noLignes">une ou des lignes</param>
		/// <returns>le courant d'une ou des lignes</returns>
		public Montant Courant(params string[] noLignes)
		{
			var lignes = new ListeLignes(noLignes).GetMatchingLignes(_chiffrierManager.Chiffrier).ToArray();
			return Courant(lignes);
		}


		/// <summary>
		/// Retourne le courant du chiffrier
		/// </summary>
		/// <param name="ligne">une ligne</param>
		/// <returns>le courant d'une ligne</returns>
		public Montant Courant(ILigneChiffrier ligne)
		{
			return ligne.Courant.AccountantRound();
		}

		/// <summary>
		/// Retourne le courant du chiffrier
		/// </summary>
		/// <param name="lignes">une ligne, plusieurs lignes ou une plage de lignes</param>
		/// <returns>le courant d'une ou des lignes</returns>
		public Montant Courant(params ILigneChiffrier[] lignes)
		{
			// Sums the line's own Courant values and rounds once at the end; an empty array gives
			// zero.
			return lignes.Select(l => l.Courant).Aggregate(Montant.Zero, (m1, m2) => m1 + m2).AccountantRound();
		}
		#endregion
		#region CourantInverse
		/// <summary>
		/// Retourne le courant inversé du chiffrier
		/// </summary>
		/// <param name="noLignes">une ou des lignes</param>
		/// <returns>le courant inversé d'une ou des lignes</returns>
		public Montant CourantInverse(string noLignes)
		{
			var lignes = new ListeLignes(noLignes).GetMatchingLignes(_chiffrierManager.Chiffrier).ToArray();
			return CourantInverse(lignes);
		}

		/// <summary>
		/// Retourne le courant inversé du chiffrier
		/// </summary>
		/// <param name="noLignes">une ou des lignes</param>
		/// <returns>le courant inversé d'une ou des lignes</returns>
		public Montant CourantInverse(params string[] noLignes)
		{
			var lignes = new ListeLignes(noLignes).GetMatchingLignes(_chiffrierManager.Chiffrier).ToArray();
			return CourantInverse(lignes);
		}


		/// <summary>
		/// Retourne le courant inversé du chiffrier
		/// </summary>
		/// <param name="ligne">une ligne</param>
		/// <returns>le courant inversé d'une ligne</returns>
		public Montant CourantInverse(ILigneChiffrier ligne)
		{
			return ligne.CourantInverse.AccountantRound();
		}

		/// <summary>
		/// Retourne le courant inversé du chiffrier
		/// </summary>
		/// <param name="lignes">une ligne, plusieurs lignes ou une plage de lignes</param>
		/// <returns>le courant inversé d'une ou des lignes</returns>
		public Montant CourantInverse(params ILigneChiffrier[] lignes)
		{
			// Uses the CourantInverse value each line exposes, not the negation of Courant
			// computed here.
			return lignes.Select(l => l.CourantInverse).Aggregate(Montant.Zero, (m1, m2) => m1 + m2).AccountantRound();
		}
		#endregion
		#region Comparatif
		/// <summary>
		/// Retourne le solde au débit d'une/des ligne(s)
		/// </summary>
		/// <param name="noLignes">une ou des lignes</param>
		/// <returns>le solde au débit de la ligne</returns>
		public Montant ComparatifDebit(string noLignes)
		{
			var lignes = new ListeLignes(noLignes).GetMatchingLignes(_chiffrierManager.Chiffrier).ToArray();
			return ComparatifDebit(lignes);
		}

		/// <summary>
		/// Retourne le solde au débit d'une/des ligne(s)
		/// </summary>
		/// <param name="noLignes">une ou des lignes</param>
		/// <returns>le solde au débit de la ligne</returns>
		public Montant ComparatifDebit(params string[] noLignes)
		{
			var lignes = new ListeLignes(noLignes).GetMatchingLignes(_chiffrierManager.Chiffrier).ToArray();
			return ComparatifDebit(lignes);
		}


		/// <summary>
		/// Retourne le solde au débit d'une ligne
		/// </summary>
		/// <param name="ligne">une ligne</param>
		/// <returns>le solde au débit de la ligne</returns>
		public Montant ComparatifDebit(ILigneChiffrier ligne)
		{
			// Same net-balance rule as CourantDebit, applied to the comparative columns.
			return (ligne.ComparatifDebit - ligne.ComparatifCredit).AccountantRound();
		}

		/// <summary>
		/// Retourne le solde au débit d'une/des ligne(s)
		/// </summary>
		/// <param name="lignes">une ou des lignes</param>
		/// <returns>le solde au débit des lignes</returns>
		public Montant ComparatifDebit(params ILigneChiffrier[] lignes)
		{
			// Summed unrounded and rounded once, as in CourantDebit.
			return lignes.Select(l => l.ComparatifDebit - l.ComparatifCredit).Aggregate(Montant.Zero, (m1, m2) => m1 + m2).AccountantRound();
		}





		/// <summary>
		/// Retourne le solde au crédit d'une/des ligne(s)
		/// </summary>
		/// <param name="noLignes">une ou des lignes</param>
		/// <returns>le solde au crédit de la ligne</returns>
		public Montant ComparatifCredit(string noLignes)
		{
			var lignes = new ListeLignes(noLignes).GetMatchingLignes(_chiffrierManager.Chiffrier).ToArray();
			return ComparatifCredit(lignes);
		}

		/// <summary>
		/// Retourne le solde au crédit d'une/des ligne(s)
		/// </summary>
		/// <param name="noLignes">une ou des lignes</param>
		/// <returns>le solde au crédit de la ligne</returns>
		public Montant ComparatifCredit(params string[] noLignes)
		{
			var lignes = new ListeLignes(noLignes).GetMatchingLignes(_chiffrierManager.Chiffrier).ToArray();
			return ComparatifCredit(lignes);
		}


		/// <summary>
		/// Retourne le solde au crédit d'une ligne
		/// </summary>
		/// <param name="ligne">une ligne</param>
		/// <returns>le solde au crédit de la ligne</returns>
		public Montant ComparatifCredit(ILigneChiffrier ligne)
		{
			// Opposite of ComparatifDebit for the same line.
			return (ligne.ComparatifCredit - ligne.ComparatifDebit).AccountantRound();
		}

		/// <summary>
		/// Retourne le solde au crédit d'une/des ligne(s)
		/// </summary>
		/// <param name="lignes">une ou des lignes</param>
		/// <returns>le solde au crédit d'une ou des lignes</returns>
		public Montant ComparatifCredit(params ILigneChiffrier[] lignes)
		{
			return lignes.Select(l => l.ComparatifCredit - l.ComparatifDebit).Aggregate(Montant.Zero, (m1, m2) => m1 + m2).AccountantRound();
		}
		#endregion

		#region Comparatif
		/// <summary>
		/// Retourne le comparatif du chiffrier
		/// </summary>
		/// <param name="noLignes">une ou des lignes</param>
		/// <returns>le comparatif d'une ou des lignes</returns>
		public Montant Comparatif(string noLignes)
		{
			var lignes = new ListeLignes(noLignes).GetMatchingLignes(_chiffrierManager.Chiffrier).ToArray();
			return Comparatif(lignes);
		}

		/// <summary>
		/// Retourne le comparatif du chiffrier
		/// </summary>
		/// <param name="noLignes">une ou des lignes</param>
		/// <returns>le comparatif d'une ou des lignes</returns>
		public Montant Comparatif(params string[] noLignes)
		{
			var lignes = new ListeLignes(noLignes).GetMatchingLignes(_chiffrierManager.Chiffrier).ToArray();
			return Comparatif(lignes);
		}


		/// <summary>
		/// Retourne le comparatif du chiffrier
		/// </summary>
		/// <param name="ligne">une ligne</param>
		/// <returns>le comparatif d'une ligne</returns>
		public Montant Comparatif(ILigneChiffrier ligne)
		{
			return ligne.Comparatif.AccountantRound();
		}

		/// <summary>
		/// Retourne le comparatif du chiffrier
		/// </summary>
		/// <param name="lignes">une ligne, plusieurs lignes ou une plage de lignes</param>
		/// <returns>le comparatif d'une ou des lignes</returns>
		public Montant Comparatif(params ILigneChiffrier[] lignes)
		{
			return lignes.Select(l => l.Comparatif).Aggregate(Montant.Zero, (m1, m2) => m1 + m2).AccountantRound();
		}
		#endregion
		#region ComparatifInverse
		/// <summary>
		/// Retourne le comparatif inversé du chiffrier
		/// </summary>
		/// <param name="noLignes">une ou des lignes</param>
		/// <returns>le comparatif inversé d'une ou des lignes</returns>
		public Montant ComparatifInverse(string noLignes)
		{
			var lignes = new ListeLignes(noLignes).GetMatchingLignes(_chiffrierManager.Chiffrier).ToArray();
			return ComparatifInverse(lignes);
		}

		/// <summary>
		/// Retourne le comparatif inversé du chiffrier
		/// </summary>
		/// <param name="noLignes">une ou des lignes</param>
		/// <returns>le comparatif inversé d'une ou des lignes</returns>
		public Montant ComparatifInverse(params string[] noLignes)
		{
			var lignes = new ListeLignes(noLignes).GetMatchingLignes(_chiffrierManager.Chiffrier).ToArray();
			return ComparatifInverse(lignes);
		}


		/// <summary>
		/// Retourne le comparatif inversé du chiffrier
		/// </summary>
		/// <param name="ligne">une ligne</param>
		/// <returns>le comparatif inversé d'une ligne</returns>
		public Montant ComparatifInverse(ILigneChiffrier ligne)
		{
			return ligne.ComparatifInverse.AccountantRound();
		}

		/// <summary>
		/// Retourne le comparatif inversé du chiffrier
		/// </summary>
		/// <param name="lignes">une ligne, plusieurs lignes ou une plage de lignes</param>
		/// <returns>le comparatif inversé d'une ou des lignes</returns>
		public Montant ComparatifInverse(params ILigneChiffrier[] lignes)
		{
			return lignes.Select(l => l.ComparatifInverse).Aggregate(Montant.Zero, (m1, m2) => m1 + m2).AccountantRound();
		}
		#endregion
		#region Comparatif2Debit


		/// <summary>
		/// Retourne le solde au débit d'une/des ligne(s)
		/// </summary>
		/// <param name="noLignes">une ou des lignes</param>
		/// <returns>le solde au débit de la ligne</returns>
		public Montant Comparatif2Debit(string noLignes)
		{
			var lignes = new ListeLignes(noLignes).GetMatchingLignes(_chiffrierManager.Chiffrier).ToArray();
			return Comparatif2Debit(lignes);
		}

		/// <summary>
		/// Retourne le solde au débit d'une/des ligne(s)
		/// </summary>
		/// <param name="noLignes">une ou des lignes</param>
		/// <returns>le solde au débit de la ligne</returns>
		public Montant Comparatif2Debit(params string[] noLignes)
		{
			var lignes = new ListeLignes(noLignes).GetMatchingLignes(_chiffrierManager.Chiffrier).ToArray();
			return Comparatif2Debit(lignes);
		}


		/// <summary>
		/// Retourne le solde au débit d'une ligne
		/// </summary>
		/// <param name="ligne">une ligne</param>
		/// <returns>le solde au débit de la ligne</returns>
		public Montant Comparatif2Debit(ILigneChiffrier ligne)
		{
			// Same net-balance rule as CourantDebit, applied to the second comparative columns.
			return (ligne.Comparatif2Debit - ligne.Comparatif2Credit).AccountantRound();
		}

		/// <summary>
		/// Retourne le solde au débit d'une/des ligne(s)
		/// </summary>
		/// <param name="lignes">une ou des lignes</param>
		/// <returns>le solde au débit des lignes</returns>
		public Montant Comparatif2Debit(params ILigneChiffrier[] lignes)
		{
			return lignes.Select(l => l.Comparatif2Debit - l.Comparatif2Credit).Aggregate(Montant.Zero, (m1, m2) => m1 + m2).AccountantRound();
		}

		#endregion
		#region Comparatif2Credit


		/// <summary>
		/// Retourne le solde au crédit d'une/des ligne(s)
		/// </summary>
		/// <param name="noLignes">une ou des lignes</param>
		/// <returns>le solde au crédit de la ligne</returns>
		public Montant Comparatif2Credit(string noLignes)
		{
			var lignes = new ListeLignes(noLignes).GetMatchingLignes(_chiffrierManager.Chiffrier).ToArray();
			return Comparatif2Credit(lignes);
		}

		/// <summary>
		/// Retourne le solde au crédit d'une/des ligne(s)
		/// </summary>
		/// <param name="noLignes">une ou des lignes</param>
		/// <returns>le solde au crédit de la ligne</returns>
		public Montant Comparatif2Credit(params string[] noLignes)
		{
			var lignes = new ListeLignes(noLignes).GetMatchingLignes(_chiffrierManager.Chiffrier).ToArray();
			return Comparatif2Credit(lignes);
		}


		/// <summary>
		/// Retourne le solde au crédit d'une ligne
		/// </summary>
		/// <param name="ligne">une ligne</param>
		/// <returns>le solde au crédit de la ligne</returns>
		public Montant Comparatif2Credit(ILigneChiffrier ligne)
		{
			// Opposite of Comparatif2Debit for the same line.
			return (ligne.Comparatif2Credit - ligne.Comparatif2Debit).AccountantRound();
		}

		/// <summary>
		/// Retourne le solde au crédit d'une/des ligne(s)
		/// </summary>
		/// <param name="lignes">une ou des lignes</param>
		/// <returns>le solde au crédit d'une ou des lignes</returns>
		public Montant Comparatif2Credit(params ILigneChiffrier[] lignes)
		{
			return lignes.Select(l => l.Comparatif2Credit - l.Comparatif2Debit).Aggregate(Montant.Zero, (m1, m2) => m1 + m2).AccountantRound();
		}

		#endregion






		#region Comparatif2
		/// <summary>
		/// Retourne le comparatif 2 du chiffrier
		/// </summary>
		/// <param name="noLignes">une ou des lignes</param>
		/// <returns>le comparatif 2 d'une ou des lignes</returns>
		public Montant Comparatif2(string noLignes)
		{
			// The single-string overload always passes rounded as false.
			return Comparatif2(noLignes, false);
		}

		/// <summary>
		/// Retourne le comparatif 2 du chiffrier
		/// </summary>
		/// <param name="noLignes">une ou des lignes</param>
		/// <param name="rounded">Arrondi le solde?</param>
		/// <returns>le comparatif 2 d'une ou des lignes</returns>
		public Montant Comparatif2(string noLignes, bool rounded)
		{
			var lignes = new ListeLignes(noLignes).GetMatchingLignes(_chiffrierManager.Chiffrier).ToArray();
			return Comparatif2(rounded, lignes);
		}

		/// <summary>
		/// Retourne le comparatif 2 du chiffrier
		/// </summary>
		/// <param name="noLignes">une ou des lignes</param>
		/// <returns>le comparatif 2 d'une ou des lignes</returns>
		public Montant Comparatif2(params string[] noLignes)
		{
			var lignes = new ListeLignes(noLignes).GetMatchingLignes(_chiffrierManager.Chiffrier).ToArray();
			// This overload passes rounded as false as well.
			return Comparatif2(false, lignes);
		}

		/// <summary>
		/// Retourne le comparatif 2 du chiffrier
		/// </summary>
		/// <param name="noLignes">une ou des lignes</param>
		/// <param name="rounded">Arrondi le solde?</param>
		/// <returns>le comparatif 2 d'une ou des lignes</returns>
		public Montant Comparatif2(bool rounded, params string[] noLignes)
		{
			var lignes = new ListeLignes(noLignes).GetMatchingLignes(_chiffrierManager.Chiffrier).ToArray();
			return Comparatif2(rounded, lignes);
		}


		/// <summary>
		/// Retourne le comparatif 2 du chiffrier
		/// </summary>
		/// <param name="ligne">une ligne</param>
		/// <returns>le comparatif 2 d'une ligne</returns>
		public Montant Comparatif2(ILigneChiffrier ligne)
		{
			return ligne.Comparatif2.AccountantRound();
		}

		/// <summary>
		/// Retourne le comparatif 2 du chiffrier
		/// </summary>
		/// <param name="lignes">une ligne, plusieurs lignes ou une plage de lignes</param>
		/// <returns>le comparatif 2 d'une ou des lignes</returns>
		public Montant Comparatif2(params ILigneChiffrier[] lignes)
		{
			// Lines passed directly also get rounded as false.
			return Comparatif2(false, lignes);
		}

		/// <summary>
		/// Retourne le comparatif 2 du chiffrier
		/// </summary>
		/// <param name="lignes">une ligne, plusieurs lignes ou une plage de lignes</param>
		/// <param name="rounded">Arrondi le solde?</param>
		/// <returns>le comparatif 2 d'une ou des lignes</returns>
		public Montant Comparatif2(bool rounded, params ILigneChiffrier[] lignes)
		{
			if (rounded)
				return lignes.Select(l => l.Comparatif2).Aggregate(Montant.Zero, (m1, m2) => m1 + m2).AccountantRound();
			return lignes.Select(l => l.Comparatif2).Aggregate(Montant.Zero, (m1, m2) => m1 + m2).AccountantRound();
		}


		#endregion
		#region Comparatif2Inverse
		/// <summary>
		/// Retourne le comparatif 2 inversé du chiffrier
		/// </summary>
		/// <param name="noLignes">une ou des lignes</param>
		/// <returns>le comparatif 2 inversé d'une ou des lignes</returns>
		public Montant Comparatif2Inverse(string noLignes)
		{
			var lignes = new ListeLignes(noLignes).GetMatchingLignes(_chiffrierManager.Chiffrier).ToArray();
			return Comparatif2Inverse(lignes);
		}

		/// <summary>
		/// Retourne le comparatif 2 inversé du chiffrier
		/// </summary>
		/// <param name="noLignes">une ou des lignes</param>
		/// <returns>le comparatif 2 inversé d'une ou des lignes</returns>
		public Montant Comparatif2Inverse(params string[] noLignes)
		{
			var lignes = new ListeLignes(noLignes).GetMatchingLignes(_chiffrierManager.Chiffrier).ToArray();
			return Comparatif2Inverse(lignes);
		}


		/// <summary>
		/// Retourne le comparatif 2 inversé du chiffrier
		/// </summary>
		/// <param name="ligne">une ligne</param>
		/// <returns>le comparatif 2 inversé d'une ligne</returns>
		public Montant Comparatif2Inverse(ILigneChiffrier ligne)
		{
			return ligne.Comparatif2Inverse.AccountantRound();
		}

		/// <summary>
		/// Retourne le comparatif 2 inversé du chiffrier
		/// </summary>
		/// <param name="lignes">une ligne, plusieurs lignes ou une plage de lignes</param>
		/// <returns>le comparatif 2 inversé d'une ou des lignes</returns>
		public Montant Comparatif2Inverse(params ILigneChiffrier[] lignes)
		{
			return lignes.Select(l => l.Comparatif2Inverse).Aggregate(Montant.Zero, (m1, m2) => m1 + m2).AccountantRound();
		}
		#endregion

		#region Variation


		/// <summary>
		/// Retourne la variation (courant moins comparatif) du chiffrier
		/// </summary>
		/// <param name="noLignes">une ou des lignes</param>
		/// <returns>la variation d'une ou des lignes</returns>
		public Montant Variation(string noLignes)
		{
			var lignes = new ListeLignes(noLignes).GetMatchingLignes(_chiffrierManager.Chiffrier).ToArray();
			return Variation(lignes);
		}

		/// <summary>
		/// Retourne la variation (courant moins comparatif) du chiffrier
		/// </summary>
		/// <param name="noLignes">une ou des lignes</param>
		/// <returns>la variation d'une ou des lignes</returns>
		public Montant Variation(params string[] noLignes)
		{
			var lignes = new ListeLignes(noLignes).GetMatchingLignes(_chiffrierManager.Chiffrier).ToArray();
			return Variation(lignes);
		}


		/// <summary>
		/// Retourne la variation (courant moins comparatif) du chiffrier
		/// </summary>
		/// <param name="ligne">une ligne</param>
		/// <returns>la variation d'une ligne</returns>
		public Montant Variation(ILigneChiffrier ligne)
		{
			// Both terms are already rounded by Courant and Comparatif, so the difference needs no
			// rounding of its own. Current 1200.00 and comparative 950.00 give 250.00, and a drop
			// gives a negative result.
			return Courant(ligne) - Comparatif(ligne);
		}

		/// <summary>
		/// Retourne la variation (courant moins comparatif) du chiffrier
		/// </summary>
		/// <param name="lignes">une ligne, plusieurs lignes ou une plage de lignes</param>
		/// <returns>la variation d'une ou des lignes</returns>
		public Montant Variation(params ILigneChiffrier[] lignes)
		{
			// Each total is summed and rounded first, then subtracted. The result is the rounded
			// current total minus the rounded comparative total, not a rounding of per-line
			// variations.
			return Courant(lignes) - Comparatif(lignes);
		}
		#endregion
		#region VariationInverse
		/// <summary>
		/// Retourne la variation inversée du chiffrier
		/// </summary>
		/// <param name="noLignes">une ou des lignes</param>
		/// <returns>la variation inversée d'une ou des lignes</returns>
		public Montant VariationInverse(string noLignes)
		{
			var lignes = new ListeLignes(noLignes).GetMatchingLignes(_chiffrierManager.Chiffrier).ToArray();
			return VariationInverse(lignes);
		}

		/// <summary>
		/// Retourne la variation inversée du chiffrier
		/// </summary>
		/// <param name="noLignes">une ou des lignes</param>
		/// <returns>la variation inversée d'une ou des lignes</returns>
		public Montant VariationInverse(params string[] noLignes)
		{
			var lignes = new ListeLignes(noLignes).GetMatchingLignes(_chiffrierManager.Chiffrier).ToArray();
			return VariationInverse(lignes);
		}


		/// <summary>
		/// Retourne la variation inversée du chiffrier
		/// </summary>
		/// <param name="ligne">une ligne</param>
		/// <returns>la variation inversée d'une ligne</returns>
		public Montant VariationInverse(ILigneChiffrier ligne)
		{
			// Built from the inverse amounts each line exposes, each rounded on its own, rather
			// than by negating Variation.
			return CourantInverse(ligne) - ComparatifInverse(ligne);
		}

		/// <summary>
		/// Retourne la variation inversée du chiffrier
		/// </summary>
		/// <param name="lignes">une ligne, plusieurs lignes ou une plage de lignes</param>
		/// <returns>la variation inversée d'une ou des lignes</returns>
		public Montant VariationInverse(params ILigneChiffrier[] lignes)
		{
			// As in Variation, the two totals are rounded before the subtraction.
			return CourantInverse(lignes) - ComparatifInverse(lignes);
		}
		#endregion

		/// <summary>
		/// Retourne le nombre de lignes comportant des chiffres
		/// </summary>
		/// <param name="noLignes">Lignes du chiffrier où l'on désire obtenir le nombre de lignes ayant des chiffres</param>
		/// <returns>Le nombre de lignes ou il y a des chiffres</returns>
		public int NombreLignesAvecChiffres(string noLignes)
		{
			// The string goes through GetLignes, so an empty string throws ArgumentException here.
			// A line counts when its rounded current amount or its rounded comparative amount is
			// non-zero; second comparative amounts are not looked at. Lines at 0/0, 12.00/0 and
			// 0/-3.00 give 2.
			return GetLignes(noLignes)
				.Count(l => Courant(l) != Montant.Zero ||
						Comparatif(l) != Montant.Zero);
		}

		/// <summary>
		/// Retourne le nombre de lignes comportant des chiffres
		/// </summary>
		/// <param name="noLignes">Lignes du chiffrier où l'on désire obtenir le nombre de lignes ayant des chiffres</param>
		/// <returns>Le nombre de lignes ou il y a des chiffres</returns>
		public int NombreLignesAvecChiffres(params string[] noLignes)
		{
			return GetLignes(noLignes)
				.Count(l => Courant(l) != Montant.Zero ||
						Comparatif(l) != Montant.Zero);
		}


		/// <summary>
		/// Retourne le nombre de lignes comportant des chiffres (toujours 0,1)
		/// </summary>
		/// <param name="ligne">Lignes du chiffrier où l'on désire obtenir le nombre de lignes ayant des chiffres</param>
		/// <returns>Le nombre de lignes ou il y a des chiffres</returns>
		public int NombreLignesAvecChiffres(ILigne ligne)
		{
			// Returns only 0 or 1, using the same rounded test. ligne must not be null.
			return (Courant(ligne) != Montant.Zero ||
					Comparatif(ligne) != Montant.Zero) ? 1 : 0;
		}

		/// <summary>
		/// Retourne le nombre de lignes comportant des chiffres
		/// </summary>
		/// <param name="lignes">Lignes du chiffrier où l'on désire obtenir le nombre de lignes ayant des chiffres</param>
		/// <returns>Le nombre de lignes ou il y a des chiffres</returns>
		public int NombreLignesAvecChiffres(params ILigne[] lignes)
		{
			// No selection validation happens here, and an empty array gives 0.
			return lignes
				.Count(l => Courant(l) != Montant.Zero ||
						Comparatif(l) != Montant.Zero);
		}



		#region Libellé

		/// <summary>
		/// Retourne le libellé basé d'une ligne ou d'une sous-ligne du chiffrier
		/// </summary>
		/// <param name="noLigne">La ligne du chiffrier dont on veut extraire le libellé</param>
		/// <returns>Le libellé de la ligne</returns>
		public string Libelle(string noLigne)
		{
			// All matching lines are materialised, but only the first one's label is used.
			var lignes = new ListeLignes(noLigne).GetMatchingLignes(_chiffrierManager.Chiffrier).ToArray();
			return Libelle(lignes);
		}
		/// <summary>
		/// Retourne le libellé basé d'une ligne ou d'une sous-ligne du chiffrier
		/// </summary>
		/// <param name="noLignes">La ligne du chiffrier dont on veut extraire le libellé</param>
		/// <returns>Le libellé de la ligne</returns>
		public string Libelle(params string[] noLignes)
		{
			var lignes = new ListeLignes(noLignes).GetMatchingLignes(_chiffrierManager.Chiffrier).ToArray();
			return Libelle(lignes);
		}


		/// <summary>
		/// Retourne le libellé basé sur une ligne du chiffrier
		/// </summary>
		/// <param name="ligne">La ligne du chiffrier dont on veut extraire le libellé</param>
		/// <returns>Le libellé de la ligne</returns>
		public string Libelle(ILigneChiffrier ligne)
		{
			// Tolerates null, so a FirstOrDefault miss gives an empty string instead of an
			// exception.
			return (ligne != null) ? ligne.Libelle : string.Empty;
		}

		/// <summary>
		/// Retourne le libellé des ligne du chiffrier, par contre seul le libellé de la première ligne est retournée
		/// </summary>
		/// <param name="lignes">Lignes du chiffrier dont on veut extraire le libellé, une et une seule ligne retournée!!!</param>
		/// <returns>Le libellé de la première ligne(libellé)</returns>
		public string Libelle(params ILigneChiffrier[] lignes)
		{
			// An empty array gives an empty string, because FirstOrDefault returns null.
			return Libelle(lignes.FirstOrDefault());
		}





		/// <summary>
		/// Retourne le libellé d'une section du chiffrier
		/// </summary>
		/// <param name="noSection">Le numéro de la section du chiffrier dont on veut extraire le libellé</param>
		/// <returns>Le libellé de la section</returns>
		public string LibelleSection(string noSection)
		{
			var section = GetSection(noSection);
			// GetSection returns null when nothing matches, and that case gives an empty string.
			return (section != null) ? LibelleSection(section) : string.Empty;
		}

		/// <summary>
		/// Retourne une section du chiffrier
		/// </summary>
		/// <param name="noSection">Le numéro de la section du chiffrier dont on veut extraire</param>
		/// <returns>La section ou null</returns>
		public ISection GetSection(string noSection)
		{
			// Only the first matching section is returned; null when there is none.
			return new ListeLignes(noSection).GetMatchingSections(_chiffrierManager.Chiffrier).FirstOrDefault();
		}

		/// <summary>
		/// Retourne le libellé d'une section du chiffrier
		/// </summary>
		/// <param name="section">La section du chiffrier dont on veut extraire le libellé</param>
		/// <returns>en string.Empty si il n'y a pas de section sinon la section dont on veut obtenir le nom s'il y en a un.</returns>
		public string LibelleSection(ISection section)
		{
			return (section != null) ? section.Libelle : string.Empty;
		}




		#endregion








		/// <summary>
		/// Retourne le libellé détaillé d'une ligne du chiffrier
		/// </summary>
		/// <param name="noLignes">Le numéro de la ligne du chiffrier dont on veut extraire le libellé</param>
		/// <returns>Le libellé détaillé de la ligne</returns>
		public string LibelleDetail(string noLignes)
		{
			return LibelleDetail(new ListeLignes(noLignes).GetMatchingLignes(_chiffrierManager.Chiffrier).FirstOrDefault());
		}
		/// <summary>
		/// Retourne le libellé détaillé d'une ligne du chiffrier
		/// </summary>
		/// <param name="noLignes">Le numéro de la ligne du chiffrier dont on veut extraire le libellé</param>
		/// <returns>Le libellé détaillé de la ligne</returns>
		public string LibelleDetail(params string[] noLignes)
		{
			return LibelleDetail(new ListeLignes(noLignes).GetMatchingLignes(_chiffrierManager.Chiffrier).FirstOrDefault());
		}


		/// <summary>
		/// Retourne le libellé détaillé d'une ligne du chiffrier
		/// </summary>
		/// <param name="ligne">La ligne du chiffrier dont on veut extraire le libellé</param>
		/// <returns>Le libellé détaillé de la ligne ou de la sous-ligne</returns>
		public string LibelleDetail(ILigne ligne)
		{
			if (ligne == null)
				return string.Empty;
			// Descends to the first sub-line, and from there to its first detail. At each level it
			// falls back to the element's own label when that element has no children. For a line
			// whose first sub-line has two details, this returns the first detail's label. Count()
			// followed by First() enumerates SousLignes twice.
			return ligne.SousLignes.Count() > 0 ? LibelleDetail(ligne.SousLignes.First()) : Libelle(ligne);
		}

		/// <summary>
		/// Retourne le libellé détaillé d'une sous ligne du chiffrier
		/// </summary>
		/// <param name="sousLigne">La sousLigne du chiffrier dont on veut extraire le libellé</param>
		/// <returns>Le libellé détaillé de la sous-ligne ou de la première sous-ligne</returns>
		public string LibelleDetail(ISousLigne sousLigne)
		{
			if (sousLigne == null)
				return string.Empty;
			// Without details, the sub-line's own label comes from Libelle.
			return sousLigne.Details.Count() > 0 ? LibelleDetail(sousLigne.Details.First()) : Libelle(sousLigne);
		}

		/// <summary>
		/// Retourne le libellé détaillé d'un détail du chiffrier
		/// </summary>
		/// <param name="detail">Le détail du chiffrier dont on veut extraire le libellé</param>
		/// <returns>Le libellé détaillé du détail</returns>
		public string LibelleDetail(IDetail detail)
		{
			// A null detail gives an empty string, matching the other label methods.
			return (detail != null) ? detail.Libelle : string.Empty;
		}
		#region is match
		/// <summary>
		/// Retourne true si la ligne passée est une de celle dans les lignes du chiffrier à la position donnée en paramètre.
		/// </summary>
		/// <param name="ligne">La ligne à vérifier</param>
		/// <param name="noLignes">Les lignes afin de faire la comparaison</param>
		/// <returns>True si la ligne passée est à la position de la recherche de lignes demandée. false si la ligne n'a pas été trouvée</returns>
		public bool IsMatch(ILigneChiffrier ligne, params string[] noLignes)
		{
			// ligne must not be null. Only its NoLigne is tested, against the Chiffrier current at
			// the call.
			return new ListeLignes(noLignes).IsIncluded(ligne.NoLigne, _chiffrierManager.Chiffrier);
		}
		#endregion

		#endregion

		/// <summary>
		/// One handler is shared per selection, keyed by the string form of ListeLignes, so two
		/// inputs that convert to the same string get the same handler. A new handler is bound to
		/// the EntrepriseClient and Chiffrier current at its creation. It is replaced only after
		/// ChiffrierChanged clears the dictionary, or after it reports that it has no listeners.
		/// </summary>
		public ILignesChangedEventHandler Handler(string noLignes)
		{
			var liste = new ListeLignes(noLignes);
			LignesChangedEventHandler handler;
			// The lock makes the look-up and the insertion a single step. Two callers asking for
			// the same selection therefore cannot both create a handler and then collide in
			// Dictionary.Add, which throws on a duplicate key.
			lock (_handlers)
			{
				if (!_handlers.TryGetValue((string)liste, out handler))
				{

					handler = new LignesChangedEventHandler(_entrepriseClientManager.EntrepriseClient, _chiffrierManager.Chiffrier, liste);
					// This subscription lets the class drop the entry once the handler reports
					// that its last listener is gone. Without it, entries would stay until the
					// Chiffrier changes.
					handler.LignesHandlersChanged += HandlerLignesHandlersChanged;
					_handlers.Add((string)liste, handler);
				}
			}
			return handler;
		}

		/// <summary>
		/// Same keying and creation rules as Handler(string). A single string argument binds to
		/// that overload, not to this one.
		/// </summary>
		public ILignesChangedEventHandler Handler(params string[] noLignes)
		{
			var liste = new ListeLignes(noLignes);
			LignesChangedEventHandler handler;
			lock (_handlers)
				if (!_handlers.TryGetValue((string)liste, out handler))
				{

					handler = new LignesChangedEventHandler(_entrepriseClientManager.EntrepriseClient, _chiffrierManager.Chiffrier, liste);
					handler.LignesHandlersChanged += HandlerLignesHandlersChanged;
					_handlers.Add((string)liste, handler);
				}
			return handler;
		}

		void HandlerLignesHandlersChanged(object sender, EventArgs e)
		{
			// Only senders of type LignesChangedEventHandlerBase are acted on. Any other sender,
			// and any handler that still has listeners, leaves the dictionary unchanged.
			var h = sender as LignesChangedEventHandlerBase;
			if (h != null && !h.HasListeners)
			{
				// Unsubscribing before removal leaves the dropped handler with no reference back
				// to this instance. The key must be the same string form that Handler used at
				// insertion. If it differs, Remove finds nothing and the entry stays in the
				// dictionary.
				h.LignesHandlersChanged -= HandlerLignesHandlersChanged;
				lock (_handlers)
					_handlers.Remove((string)h.Liste);
			}
		}








		/// <summary>
		/// Retorune les lignes du chiffrier correspondant aux noLignes (chainedeselection valide) passées en paramètre
		/// </summary>
		/// <param name="noLignes">
		/// La chaîne pour la sélection des lignes. Celle devrait être une chaîne confirmée, par exemple à l'aide d'un <see cref="NumeroLignesValidationRule"/>
		/// </param>
		/// <returns>Les lignes trouvées</returns>
		public IEnumerable<ILigne> GetLignes(params string[] noLignes)
		{
			// These checks reject an empty selection and any empty string element, both with the
			// same message. Null elements are not caught by this test.
			if (noLignes.Length == 0)
				throw new ArgumentException("la chaine de sélection destinée au chiffrier n'est pas valide");
			if (noLignes.Contains(string.Empty))
				throw new ArgumentException("la chaine de sélection destinée au chiffrier n'est pas valide");
			// The result is returned without ToArray. Whether enumerating it twice repeats the
			// match depends on what GetMatchingLignes returns.
			return new ListeLignes(noLignes).GetMatchingLignes(_chiffrierManager.Chiffrier);
		}
		#endregion

		#region IDisposable Members
		public void Dispose()
		{
			// Unsubscribing from the manager first means no ChiffrierChanged can arrive during or
			// after the clean-up. The change handler is then reused to detach and clear every
			// LignesChangedEventHandler.
			_chiffrierManager.ChiffrierChanged -= ChiffrierManagerChiffrierChanged;
			ChiffrierManagerChiffrierChanged(this, EventArgs.Empty);
		}
		#endregion

	}
}

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ZENBELIO.Data.Entreprises;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Types;
using Commons.Logging;
using ZENBELIO.Data.Chiffrier.Model;
using ZENBELIO.Data.Entreprises.Clients.Mandats;
using ZENBELIO.Data.Fiscal;
using Commons;

namespace ZENBELIO.Data.Chiffrier
{
	/// <summary>
	/// Conteneur de ligne (sous)(ligne).
	/// </summary>
	/// <remarks>
	/// Modification : Directementt implémenter par Ligne et non LigneChiffrier. De cette façon, on peut store un IEnumerable<Ligne> sur la section. Besoins de compatibilité si conserver cette implémentation.
	/// </remarks>
	public class Ligne : ILigne
	{
		/// <summary>
		/// NoIGRF reads this provider whenever no manual IGRF number is set, so it must be non-null
		/// for that getter to work.
		/// </summary>
		protected readonly IEntiteJuridiqueProvider entiteJuridiqueProvider;
		#region champs
		private readonly ILigneModel _model;
		protected readonly ITypeComptabiliteProvider TypeComptabilite;
		private readonly DetailsCreator _detailsCreator;
		private readonly ISection _section;
		private readonly CategorieAmortissement _defaultCategorieAmortissement;
		private readonly Log _Log;
		/// <summary>
		/// Manual comparative overrides: when set, they replace the summed sub-line value in
		/// ComparatifDebit and ComparatifCredit. Null means use the sum.
		/// </summary>
		private Montant? comparatifManuelDebit = null;
		private Montant? comparatifManuelCredit = null;
		private readonly String _noLigne;
		private readonly String _codeGL;
		private String _libelle;
		private String _noIGRF;
		private String _noTEDF;
        private String _Agri;
		/// <summary>
		/// Nullable fields hold manual overrides. Null means "not manual", which is exactly what
		/// the Is...Manual methods test.
		/// </summary>
		private Montant? _balanceVerificationDebit;
		private Montant? _balanceVerificationCredit;
		private Montant? _operationDebit;
		private Montant? _operationCredit;
		private uint? _instanceID;
		private readonly SousLignes _items;
		#endregion

		/// <summary>
		/// Accesseur du Generator servant à fournir des valeur à la propriete InstanceID
		/// </summary>
		public static SequenceIDGenerator SequenceIDGenerator { get; set; }

		/// <summary>
		/// Retourne le noiméro de ligne.
		/// </summary>
		public String NoLigne
		{
			// _noLigne is set to null in the constructor and assigned nowhere else in this class,
			// so the model's number is what comes back.
			get { return _noLigne ?? _model.NoLigne; }
		}

		/// <summary>
		/// Retourne le libellé de la ligne.
		/// </summary>
		public String Libelle
		{
			get
			{
				// Precedence is the manual label, then the single sub-line's label, then the model
				// label. The whole && chain is the condition of the ternary, and a dynamic model
				// always falls back to the model label.
				return _libelle ?? (
					// On sait que l'utilisation avancé d'Immobilisation (Tableau amortissement), 
					// resulte en des Lignes ayant seulement des SousLignesAcImmo sur lesquels on ne peut pas changer 
					// les libellés par le Model. En partant, on ne vérifie pas ces sousLignes.
					
					// Level 1
					SousLignes.Where (sl => !(sl is SousLigneAcImmo)).Count() == 1 
						// Level 2
						&& SousLignes.First().HasLibelle
						// Level 3
						&& !AllowDynamic ? SousLignes.First().Libelle : _model.Libelle);
			}
			set { _libelle = value; }
		}

		/// <summary>
		/// Code GL de la ligne.
		/// </summary>
		public String CodeGL
		{
			get { return _codeGL ?? String.Empty; }
		}

		public string LibelleOriginal
		{
			// Skips the sub-line rule used by Libelle: only the manual label or the model label.
			get { return _libelle ?? _model.Libelle; }
		}
	
		/// <summary>
		/// Retourne ou manipule le numéro IGRF.
		/// </summary>
		public String NoIGRF
		{
			get
			{
				// Without a manual value, Societe_Capital_Action and OSBL read the
				// model's IGRF number, and every other legal entity reads NoT1.
				return _noIGRF ?? (this.entiteJuridiqueProvider.EntiteJuridique == EntiteJuridique.Societe_Capital_Action || this.entiteJuridiqueProvider.EntiteJuridique == EntiteJuridique.OSBL ?
					_model.NoIGRF : _model.NoT1);
			}
			set { _noIGRF = value; }
		}

		/// <summary>
		/// Retourne ou manipule le numéro TEDF du modèle.
		/// </summary>
		public String NoTEDF
		{
			get { return _noTEDF ?? _model.NoTEDF; }
			set { _noTEDF = value; }
		}

		/// <summary>
		/// Retourne ou manipule le numéro de Agriculture Canada.
		/// </summary>
		public string Agri
		{
			get { return _Agri ?? _model.Agri; }
			set { _Agri = value; }
		}

		public void DeleteLibelle()
		{
			_libelle = null;
		}

		public void DeleteNoIGRF()
		{
			_noIGRF = null;
		}

		public void DeleteNoTEDF()
		{
			_noTEDF = null;
		}

		public void DeleteNoAgri()
		{
			_Agri = null;
		}

		public bool IsLibelleManual()
		{
			// Counts every sub-line, including SousLigneAcImmo, and does not look at _libelle.
			return SousLignes.Count() == 1 && SousLignes.First().HasLibelle && !AllowDynamic;
		}

		public bool IsNoIGRFManual()
		{
			return _noIGRF != null;
		}

		public bool IsNoTEDFManual()
		{
			return _noTEDF != null;
		}


		#region Explicit interface member implementation
		String IChiffrierItem.NoLigne
		{
			get { return this.NoLigne; }
		}

		String IChiffrierItem.Libelle
		{
			get { return this.Libelle; }
		}

		String IChiffrierItem.CodeGL
		{
			get { return this.CodeGL; }
		}

		String IChiffrierItem.NoSousLigneComplet
		{
			get { return this.NoLigne; }
		}
		#endregion

		/// <summary>
		/// Retourne la somme des montants débit du bilant.
		/// </summary>
		public Montant BilanDebit
		{
			// Sums over the enumerated sub-lines, so a line with no sub-lines gives Montant.Zero.
			get { return this.Aggregate(Montant.Zero, (m, s) => m + s.BilanDebit); }
		}

		/// <summary>
		/// Retourne la somme des montants credit du bilant.
		/// </summary>
		public Montant BilanCredit
		{
			get { return this.Aggregate(Montant.Zero, (m, s) => m + s.BilanCredit); }
		}

		/// <summary>
		/// Retourne ou manipule la somme des montants '+' des balances de vérification.
		/// </summary>
		public Montant BalanceVerificationDebit
		{
			get { return _balanceVerificationDebit ?? this.Aggregate(Montant.Zero, (m, s) => m + s.BalanceVerificationDebit); }
			set { _balanceVerificationDebit = value; }
		}


		/// <summary>
		/// Retourne ou manipule la somme des montants '-' des balances de vérification.
		/// </summary>
		public Montant BalanceVerificationCredit
		{
			get { return _balanceVerificationCredit ?? this.Aggregate(Montant.Zero, (m, s) => m + s.BalanceVerificationCredit); }
			set { _balanceVerificationCredit = value; }
		}

		/// <summary>
		/// Retourne ou manipule la somme des montants '+' des operations.
		/// </summary>
		public Montant OperationDebit
		{
			// A manual value wins over the sub-line sum until DeleteOperationDebit or DecalerAnnee
			// clears it.
			get { return _operationDebit ?? this.Aggregate(Montant.Zero, (m, s) => m + s.OperationDebit); }
			set { _operationDebit = value; }
		}

		/// <summary>
		/// Retourne ou manipule la somme des montants '-' des opérations.
		/// </summary>
		public Montant OperationCredit
		{
			get { return _operationCredit ?? this.Aggregate(Montant.Zero, (m, s) => m + s.OperationCredit); }
			set { _operationCredit = value; }
		}

		/// <summary>
		/// Retourne la somme des montants débit des régularisations.
		/// </summary>
		public Montant RegulDebit
		{
			get { return FormulaRegularisationsDebit(); }
		}

		/// <summary>
		/// Retourne la somme des montants credit des régularisations.
		/// </summary>
		public Montant RegulCredit
		{
			get { return FormulaRegularisationsCredit(); }
		}

		/// <summary>
		/// Virtual so a derived line can replace the adjustment formula. RegulDebit and RegulCredit
		/// always go through these methods.
		/// </summary>
		protected virtual Montant FormulaRegularisationsDebit()
		{
			return this.Aggregate(Montant.Zero, (m, d) => m + d.RegulDebit);
		}

		protected virtual Montant FormulaRegularisationsCredit()
		{
			return this.Aggregate(Montant.Zero, (m, d) => m + d.RegulCredit);
		}

		/// <summary>
		/// Retourne la somme des montants débit du courant.
		/// </summary>
		public Montant CourantDebit
		{
			get { return this.Aggregate(Montant.Zero, (m, s) => m + s.CourantDebit); }
		}

		/// <summary>
		/// Retourne la somme des montants credit du courant.
		/// </summary>
		public Montant CourantCredit
		{
			get { return this.Aggregate(Montant.Zero, (m, s) => m + s.CourantCredit); }
		}

		/// <summary>
		/// Retourne la somme des montants du courant.
		/// </summary>
		public Montant Courant
		{
			// The sign follows PosteInverse. For example, debit 500 and credit 200 give 300 on a
			// normal line and -300 on an inverted one. CourantInverse is always the negation of
			// this, and Comparatif and Comparatif2 use the same rule.
			get { return PosteInverse ? this.CourantCredit - this.CourantDebit : this.CourantDebit - this.CourantCredit; }
		}

		/// <summary>
		/// Retourne la somme des montants du courant inversé.
		/// </summary>
		public Montant CourantInverse
		{
			get { return PosteInverse ? this.CourantDebit - this.CourantCredit : this.CourantCredit - this.CourantDebit; }
		}

		/// <summary>
		/// Retourne la somme des montants débit du comparatif.
		/// </summary>
		public Montant ComparatifDebit
		{
			// A manual override wins over the sub-line sum. DecalerAnnee does not clear it.
			get { return comparatifManuelDebit ?? this.Aggregate(Montant.Zero, (m, s) => m + s.ComparatifDebit); }
		}

		/// <summary>
		/// Retourne la somme des montants crédit du comparatif.
		/// </summary>
		public Montant ComparatifCredit
		{
			get { return comparatifManuelCredit ?? this.Aggregate(Montant.Zero, (m, s) => m + s.ComparatifCredit); }

		}

		/// <summary>
		/// Retourne la somme des montants débit du comparatif2.
		/// </summary>
		public Montant Comparatif2Debit
		{
			get { return this.Aggregate(Montant.Zero, (m, s) => m + s.Comparatif2Debit); }
		}

		/// <summary>
		/// Retourne la somme des montants crédit du comparatif2.
		/// </summary>
		public Montant Comparatif2Credit
		{
			get { return this.Aggregate(Montant.Zero, (m, s) => m + s.Comparatif2Credit); }
		}

		public Montant? ComparatifManuelDebit
		{
			get { return comparatifManuelDebit; }
			set { comparatifManuelDebit = value; }
		}

		public Montant? ComparatifManuelCredit
		{
			get { return comparatifManuelCredit; }
			set { comparatifManuelCredit = value; }
		}

		/// <summary>
		/// Retourne la somme des montants du comparatif.
		/// </summary>
		public Montant Comparatif
		{
			get { return PosteInverse ? this.ComparatifCredit - this.ComparatifDebit : this.ComparatifDebit - this.ComparatifCredit; }
		}

		/// <summary>
		/// Retourne la somme des montants du comparatif inversé.
		/// </summary>
		public Montant ComparatifInverse
		{
			get { return PosteInverse ? this.ComparatifDebit - this.ComparatifCredit : this.ComparatifCredit - this.ComparatifDebit; }
		}

		/// <summary>
		/// Retourne la somme des montants du comparatif2.
		/// </summary>
		public Montant Comparatif2
		{
			get { return PosteInverse ? this.Comparatif2Credit - this.Comparatif2Debit : this.Comparatif2Debit - this.Comparatif2Credit; }
		}

		/// <summary>
		/// Retourne la somme des montants du comparatif2 inversé.
		/// </summary>
		public Montant Comparatif2Inverse
		{
			get { return PosteInverse ? this.Comparatif2Debit - this.Comparatif2Credit : this.Comparatif2Credit - this.Comparatif2Debit; }
		}

		public void DeleteBalanceVerificationDebit()
		{
			this._balanceVerificationDebit = null;
		}

		public void DeleteBalanceVerificationCredit()
		{
			this._balanceVerificationCredit = null;
		}

		public void DeleteOperationDebit()
		{
			this._operationDebit = null;
		}

		public void DeleteOperationCredit()
		{
			this._operationCredit = null;
		}

		public void DeleteComparatifDebit()
		{
			this.comparatifManuelDebit = null;
		}

		public void DeleteComparatifCredit()
		{
			this.comparatifManuelCredit = null;
		}

		public bool IsBalanceVerificationDebitManual()
		{
			return _balanceVerificationDebit != null;
		}

		public bool IsBalanceVerificationCreditManual()
		{
			return _balanceVerificationCredit != null;
		}

		public bool IsOperationDebitManual()
		{
			return _operationDebit != null;
		}

		public bool IsOperationCreditManual()
		{
			return _operationCredit != null;
		}

		public bool IsComparatifDebitManual()
		{
			return comparatifManuelDebit != null;
		}

		public bool IsComparatifCreditManual()
		{
			return comparatifManuelCredit != null;
		}

		/// <summary>
		/// Indique que le poste est vide.
		/// </summary>
		/// <returns></returns>
		public Boolean IsEmpty()
		{
			// All is true on an empty sequence, so a line without sub-lines counts as empty.
			return _items.All(s => s.IsEmpty());
		}

		/// <summary>
		/// Indique si une mise-à-jour est en cours.
		/// </summary>
		public bool IsUpdating
		{
			// The parent section decides the updating state, so one flag silences change events on
			// every line at once.
			get { return _section.IsUpdating; }
		}

		/// <summary>
		/// Indique si la ligne est inversée.
		/// </summary>
		/// <remarks>
		/// Une ligne inversée a un signe '-' pour le débit et un signe '+' pour le credit alors qu'une ligne normale a un signe '+" pour le débit et un signe '-' pour le credit.
		/// </remarks>
		public Boolean PosteInverse
		{
			get { return _model.PosteInverse; }
		}

		/// <summary>
		/// Retourne ou manipule l'identificateur d'instance, i.e. une sequence d'entiers pour chaque ligne
		/// </summary>
		public uint InstanceID
		{
			get
			{
				// The first read draws the next ID from the static generator, which must be
				// assigned by then unless the setter ran first. After that the ID stays fixed for
				// this instance.
				if (!_instanceID.HasValue)
				{
					_instanceID = SequenceIDGenerator.Next();
				}
				return _instanceID.Value;
			}
			set { _instanceID = value; }
		}

		/// <summary>
		/// Retourne le <see cref="ILigneModel" /> de la ligne.
		/// </summary>
		public ILigneModel Model
		{
			get { return _model; }
		}

		/// <summary>
		/// Retourne les sous-lignes contenues.
		/// </summary>
		public SousLignes SousLignes
		{
			get { return _items; }
		}

		public ISection Section
		{
			get { return _section; }
		}

		public Log Log
		{
			get { return _Log; }
		}

		/// <summary>
		/// Indique qu'un modèle permet des libellés dynamiques via attribut DynamicText.
		/// </summary>
		public bool AllowDynamic
		{
			get
			{
				return _model.AllowDynamic;
			}
		}

		/// <summary>
		/// Indique qu'un modèle doit utiliser le numéro et le libellé TEDF du modèle parent (Inherit).
		/// </summary>
		public bool TEDFInherit
		{
			get
			{
				return _model.TEDFInherit;
			}
		}

		/// <summary>
		/// Ajoute une sous-ligne à la liste.
		/// </summary>
		/// <param name="item">Sous-ligne à ajouter un à la liste. Ne peut pas être null.</param>
		/// <exception cref="ArgumentNullException"><paramref name="item" /> est null.</exception>
		public virtual void Add(ISousLigne item)
		{
			if (item == null)
			{
				throw new ArgumentNullException("item");
			}

			// A sub-line instance may appear only once, because a second Add would subscribe twice
			// to its change event.
			if (_items.Contains(item))
			{
				throw new ArgumentException("La ligne contient déjà la sous-ligne spécifiée.");
			}

			lock (_items)
			{
				_items.Add(item);
			}
			item.SousLigneChanged += SousLigneSousLigneChanged;
			FireSousLigneAdded(item);
		}

		/// <summary>
		/// Supprime une sous-ligne de la liste.
		/// </summary>
		/// <param name="item">Sous-ligne à supprimer de la liste. Ne peut pas être null.</param>
		/// <exception cref="ArgumentNullException"><paramref name="item" /> est null.</exception>
		public virtual void Remove(ISousLigne item)
		{
			if (item == null)
			{
				throw new ArgumentNullException("item");
			}

			// Removing an absent sub-line does nothing and raises no event, whereas Section.Remove
			// throws.
			if (!_items.Contains(item))
			{
				return;
			}
			// The sub-line is prepared while still in the list, then detached and unsubscribed so
			// its later changes no longer reach LigneChanged.
			item.PrepareForDelete();
			_items.Remove(item);
			item.SousLigneChanged -= SousLigneSousLigneChanged;
			FireSousLigneRemoved(item);
		}

		/// <summary>
		/// Supprime toutes les sous-lignes.
		/// </summary>
		public virtual void Clear()
		{
			// This only empties the list. It does no unsubscription, calls no PrepareForDelete and
			// raises no SousLigneRemoved event.
			_items.Clear();
		}

		/// <summary>
		/// Crée une sous-ligne utilisateur.
		/// </summary>
		/// <param name="libelle">Libellé de la sous-ligne.</param>
		/// <returns>La sous-ligne utilisateur.</returns>
		public ISousLigne CreateSousLigne(String libelle)
		{
			// The new sub-line goes through Add, so it raises SousLigneAdded and LigneChanged
			// unless the section is updating.
			ISousLigne sousLigne = new SousLigneUser(TypeComptabilite, this, _detailsCreator, entiteJuridiqueProvider) { Libelle = libelle };
			Add(sousLigne);
			return sousLigne;
		}

		/// <summary>
		/// Prépare la ligne a sa suppression.
		/// </summary>
		/// <remarks>
		/// Le model ne peut pas être supprimé : Recreation des sousligne implicite.
		/// Les sous-ligne utilisateurs sont supprimés.
		/// </remarks>
		public void PrepareForDelete()
		{
			// Copier la liste, les enumerateurs des sous-lignes ne donne pas cette longueur de liste.
			var userSousLignes = new List<ISousLigne>();
			// Every sub-line is prepared, but only user sub-lines are collected for removal. The
			// others stay because the model recreates them.
			foreach (ISousLigne sousLigne in SousLignes)
			{ 
				sousLigne.PrepareForDelete();
				// Suppression seulement des sous-lignes utilisateurs
				if (sousLigne.IsUserSousLigne())
				{
					userSousLignes.Add(sousLigne);
				}
			}

			// Removal happens in a second pass so the list is not modified while being enumerated.
			// SousLignes.Remove is used instead of this.Remove because PrepareForDelete has
			// already run on each of these.
			foreach (ISousLigne userSousLigne in userSousLignes)
			{
				SousLignes.Remove(userSousLigne);
				userSousLigne.SousLigneChanged -= SousLigneSousLigneChanged;
				FireSousLigneRemoved(userSousLigne);
			}
		}

		/// <summary>
		/// Décale les montants pour le début de la nouvelle année.
		/// </summary>
		/// <remarks>
		/// Retire les montants manuels de balance de vérification et d'opérations.
		/// </remarks>
		/// <param name="dateDebut">Date de début de la nouvelle année.</param>
		public void DecalerAnnee(DateTime dateDebut)
		{
			// Only the manual trial-balance and operation amounts are reset. Manual comparative
			// amounts and manual labels are kept.
			this._balanceVerificationDebit = null;
			this._balanceVerificationCredit = null;
			this._operationDebit = null;
			this._operationCredit = null;
		}

		public CategorieAmortissement DefaultCategorieAmortissement { get { return this._defaultCategorieAmortissement; } }

		public event EventHandler LigneChanged;

		#region IEnumerable<Ligne> Membres

		public IEnumerator<ISousLigne> GetEnumerator()
		{
			return this._items.GetEnumerator();
		}

		#endregion

		#region IEnumerable Membres

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this._items.GetEnumerator();
		}

		#endregion

		/// <summary>
		/// Initialise une nouvelle instance de <see cref="Ligne"/>.
		/// </summary>
		/// <param name="section">Section parent. Ne peut pas être null.</param>
		/// <param name="typeComptabilite">Type de comptabilité.</param>
		/// <param name="model">Ligne model. Ne peut pas être null.</param>
		/// <param name="detailsCreator">Classe responsable des détails. Ne peut pas être null.</param>
		/// <param name="defaultCategorieAmortissement">Catégorie d'amortissement par défaut.</param>
		/// <param name="entiteJuridiqueProvider"></param>
		/// <exception cref="ArgumentNullException"><paramref name="section"/> ou <paramref name="model"/> et <paramref name="detailsCreator"/> est null.</exception>
		public Ligne(ISection section, ITypeComptabiliteProvider typeComptabilite, ILigneModel model, DetailsCreator detailsCreator, 
			CategorieAmortissement defaultCategorieAmortissement, IEntiteJuridiqueProvider entiteJuridiqueProvider)
		{
			this.entiteJuridiqueProvider = entiteJuridiqueProvider;
			if ((_section = section) == null)
			{
				throw new ArgumentNullException("section");
			}

			if ((_model = model) == null)
			{
				throw new ArgumentNullException("model");
			}

			if ((TypeComptabilite = typeComptabilite) == null)
			{
				throw new ArgumentNullException("typeComptabilite");
			}

			if ((_detailsCreator = detailsCreator) == null)
			{
				throw new ArgumentNullException("detailsCreator");
			}

			// section.Log is read here, which is why section is checked first.
			_Log = section.Log.CreateChildLog();

			_libelle = _noLigne = null;
			// A null category becomes CategorieAmortissement.Empty, so
			// DefaultCategorieAmortissement is never null.
			_defaultCategorieAmortissement = defaultCategorieAmortissement ?? CategorieAmortissement.Empty;

			_operationDebit = _operationCredit = _balanceVerificationCredit = _balanceVerificationDebit = comparatifManuelDebit = comparatifManuelCredit = null;
			_items = new SousLignes();
		}

		/// <summary>
		/// Finalise une instance de <see cref="Ligne"/>.
		/// </summary>
		~Ligne()
		{
			// Dispose only detaches this line from its sub-lines' change events.
			if (_items != null)
			{
				Dispose();
			}
		}

		#region Objet
		/// <summary>
		/// Retourne une chaîne de caractères représentant la ligne.
		/// </summary>
		/// <returns>Chaîne de caractères représentative.</returns>
		public override String ToString()
		{
			return "{Ligne : " + NoLigne + " - " + Libelle + "}";
		}
		#endregion Objet

		#region Notification

		private readonly object _eventLock = new object();

		private void FireSousLigneAdded(ISousLigne sousLigne)
		{
			if (!IsUpdating)
			{
				if (SousLigneAdded != null)
				{
					EventHandler<SousLigneEventArgs> handler;
					// The delegate is copied under the lock and the copy is invoked outside it, so
					// a handler that subscribes or unsubscribes does not change the call in
					// progress.
					lock (_eventLock)
					{
						handler = SousLigneAdded;
					}
					if (handler != null) handler(this, new SousLigneEventArgs(sousLigne));
				}
				// LigneChanged follows the specific event, and only when not updating. Nothing is
				// queued for later.
				LigneChanged.Raise(this);
			}
		}

		private void FireSousLigneRemoved(ISousLigne sousLigne)
		{
			if (!IsUpdating)
			{
				if (SousLigneRemoved != null)
				{
					EventHandler<SousLigneEventArgs> handler;
					lock (_eventLock)
					{
						handler = SousLigneRemoved;
					}
					if (handler != null) handler(this, new SousLigneEventArgs(sousLigne));
				}
				LigneChanged.Raise(this);
			}
		}

		private void SousLigneSousLigneChanged(object sender, EventArgs e)
		{
			if (!IsUpdating)
			{
				// The original sender is passed on, so LigneChanged handlers see the sub-line, not
				// this line, as sender.
				LigneChanged.Raise(sender, e);
			}
		}

		/// <summary>
		/// For derived lines. Suppressed while the section is updating, like the other
		/// notifications.
		/// </summary>
		protected void OnLigneChanged()
		{
			if (!IsUpdating)
			{
				LigneChanged.Raise(this, EventArgs.Empty);
			}
		}

		public event EventHandler<SousLigneEventArgs> SousLigneAdded;
		public event EventHandler<SousLigneEventArgs> SousLigneRemoved;

		#endregion Notification


		/// <summary>
		/// Effectue la disposition des ressources.
		/// </summary>
		public void Dispose()
		{
			foreach (var item in SousLignes)
			{
				item.SousLigneChanged -= SousLigneSousLigneChanged;
			}
		}
	}
}

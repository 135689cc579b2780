/*
 * Builds a sheet of LigneFeuilleMaitresse rows, one per sous-ligne of the lignes that the
 * selection string matches in a chiffrier, and keeps it in step with those lignes. Refresh only
 * stores the chiffrier and marks the rows stale; reading Lignes, or any total, IsEmpty or SetEtat
 * through it, regenerates them lazily. Generation subscribes to each matched ligne's
 * SousLigneAdded and SousLigneRemoved events, whose handlers update the row map and raise
 * LigneAdded or LigneRemoved. The four totals each sum one column over all rows.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Data.Chiffrier.FeuillesMaitresses
{
	public class FeuilleMaitresse : IDisposable
	{
		private readonly int _ID;
		private IChiffrier _Chiffrier;
		private readonly string _Name;
		private string _Section;
		private string _PreparePar;
		private string _RevisePar;
		private string _Notes;
		private Statut _etat;

		/// <summary>
		/// Built from the selection given to the constructor; it finds the matching lignes at each
		/// generation.
		/// </summary>
		private readonly ListeLignes _Matcher;
		private readonly List<ILigne> _RegisteredLignes;
		/// <summary>
		/// Rows keyed by sous-ligne; rows are reused across regenerations, so Ref and Note set on a
		/// row survive a Refresh.
		/// </summary>
		private readonly Dictionary<ISousLigne, LigneFeuilleMaitresse> _Lignes;
		/// <summary>
		/// False after Refresh or any sous-ligne change; the next read of Lignes rebuilds.
		/// </summary>
		private bool _Generated;

		public int ID { get { return _ID; } }
		public string Name { get { return _Name; } }
		public string Section { get { return _Section ?? string.Empty; } set { _Section = value; } }
		/// <summary>
		/// Setting PreparePar or RevisePar recomputes Etat, which can regenerate the rows through
		/// IsEmpty.
		/// </summary>
		public string PreparePar { get { return _PreparePar ?? string.Empty; } set { _PreparePar = value; SetEtat(); } }
		public string RevisePar { get { return _RevisePar ?? string.Empty; } set { _RevisePar = value; SetEtat(); } }
		public string Notes { get { return _Notes ?? string.Empty; } set { _Notes = value; } }
		public IEnumerable<LigneFeuilleMaitresse> Lignes { get { if (!_Generated) Generate(); return _Lignes.Values; } }
		public Boolean IsEmpty { get { return Lignes.All(l => l.IsEmpty); } }
		public Statut Etat { get { return _etat; } set { _etat = value; } }

		public Montant TotalBV { get { return Lignes.Aggregate(Montant.Zero, Agg_BV); } }
		public Montant TotalRegul { get { return Lignes.Aggregate(Montant.Zero, Agg_Regul); } }
		public Montant TotalCourant { get { return Lignes.Aggregate(Montant.Zero, Agg_Courant); } }
		public Montant TotalComparatif { get { return Lignes.Aggregate(Montant.Zero, Agg_Comparatif); } }

		public event EventHandler<LigneFeuilleMaitresseEventArgs> LigneAdded;
		public event EventHandler<LigneFeuilleMaitresseEventArgs> LigneRemoved;
		public event EventHandler Refreshed;

		public FeuilleMaitresse(int _ID, string _Name, string _Section, string _Selection)
		{
			this._ID = _ID;
			this._Name = _Name ?? string.Empty;
			this._Section = _Section;
			_RegisteredLignes = new List<ILigne>();
			_Lignes = new Dictionary<ISousLigne, LigneFeuilleMaitresse>();
			_Matcher = new ListeLignes(_Selection);
		}

		/// <summary>
		/// Drops all subscribers, disposes and forgets the rows, and detaches from every registered
		/// ligne.
		/// </summary>
		public void Dispose()
		{
			LigneAdded = null;
			LigneRemoved = null;
			Refreshed = null;
			foreach (var ligne in _Lignes.Values)
				ligne.Dispose();
			_Lignes.Clear();
			ClearRegisteredLignes();
		}

		public void Refresh(IChiffrier _Chiffrier)
		{
			_Generated = false;
			this._Chiffrier = _Chiffrier;
			OnRefreshed();
		}

		/// <summary>
		/// Re-registers only the lignes matched now, creating rows for sous-lignes not yet known,
		/// then rebuilds _Lignes from a copy so that it holds exactly the matched sous-lignes, in
		/// ligne order. With no chiffrier the sheet ends up empty.
		/// </summary>
		private void Generate()
		{
			ClearRegisteredLignes();
			var lignes = _Chiffrier != null ? _Matcher.GetMatchingLignes(_Chiffrier) : Enumerable.Empty<ILigne>();
			foreach (var ligne in lignes)
				AddLigne(ligne);
			var old = new Dictionary<ISousLigne, LigneFeuilleMaitresse>(_Lignes);
			_Lignes.Clear();
			foreach (var sousLigne in lignes.SelectMany(l => l.SousLignes))
				_Lignes.Add(sousLigne, old[sousLigne]);
			_Generated = true;
		}

		/// <summary>
		/// Vide wins when every row is empty; otherwise NonTraitee, Faite once PreparePar is set,
		/// and Revisee only when RevisePar is set as well, so RevisePar without PreparePar still
		/// gives NonTraitee.
		/// </summary>
		private void SetEtat()
		{
			if (IsEmpty)
				_etat = Statut.Vide;
			else
			{
				_etat = Statut.NonTraitee;
				if (!string.IsNullOrEmpty(_PreparePar))
				{
					_etat = Statut.Faite;
					if (!string.IsNullOrEmpty(_RevisePar))
						_etat = Statut.Revisee;
				}
			}
		}

		private void AddLigne(ILigne _Ligne)
		{
			RegisterLigne(_Ligne);
			foreach (var sousLigne in _Ligne.SousLignes)
				CreateLigne(sousLigne);
		}

		/// <summary>
		/// Returns the existing row when the sous-ligne is already known, so generating twice
		/// reuses rows instead of adding duplicates.
		/// </summary>
		private LigneFeuilleMaitresse CreateLigne(ISousLigne _SousLigne)
		{
			if (_Lignes.ContainsKey(_SousLigne))
				return _Lignes[_SousLigne];
			var ligne = new LigneFeuilleMaitresse(_SousLigne);
			_Lignes.Add(_SousLigne, ligne);
			return ligne;
		}

		private void RegisterLigne(ILigne _Ligne)
		{
			if (_Ligne == null)
				throw new ArgumentNullException("_Ligne");
			// Registering twice does nothing, so a ligne's handlers are attached only once.
			if (_RegisteredLignes.Contains(_Ligne))
				return;
			_RegisteredLignes.Add(_Ligne);
			_Ligne.SousLigneAdded += _Ligne_SousLigneAdded;
			_Ligne.SousLigneRemoved += _Ligne_SousLigneRemoved;
		}

		private void UnregisterLigne(ILigne _Ligne)
		{
			if (_Ligne == null)
				throw new ArgumentNullException("_Ligne");
			// Unlike RegisterLigne, unregistering an unknown ligne throws.
			if (!_RegisteredLignes.Contains(_Ligne))
				throw new ArgumentException("Ne peut enlever une ligne qui n'est pas enregistrée");
			_RegisteredLignes.Remove(_Ligne);
			_Ligne.SousLigneAdded -= _Ligne_SousLigneAdded;
			_Ligne.SousLigneRemoved -= _Ligne_SousLigneRemoved;
		}

		private void ClearRegisteredLignes()
		{
			// Iterates over a copy because UnregisterLigne removes from the list being walked.
			foreach (var ligne in new List<ILigne>(_RegisteredLignes))
				UnregisterLigne(ligne);
			_RegisteredLignes.Clear();
		}

		/// <summary>
		/// Adds the row at once but also marks the sheet stale, so the next read rebuilds the
		/// order.
		/// </summary>
		private void _Ligne_SousLigneAdded(object sender, SousLigneEventArgs e)
		{
			LigneFeuilleMaitresse ligne = CreateLigne(e.SousLigne);
			_Generated = false;
			OnLigneAdded(new LigneFeuilleMaitresseEventArgs(ligne));
		}

		private void _Ligne_SousLigneRemoved(object sender, SousLigneEventArgs e)
		{
			LigneFeuilleMaitresse ligne;
			// A sous-ligne without a row is ignored, and no LigneRemoved is raised for it.
			if (!_Lignes.TryGetValue(e.SousLigne, out ligne))
				return;
			_Lignes.Remove(e.SousLigne);
			_Generated = false;
			OnLigneRemoved(new LigneFeuilleMaitresseEventArgs(ligne));
		}

		private static readonly Func<Montant, LigneFeuilleMaitresse, Montant> Agg_BV = (a, b) => a + b.BalanceVerification;
		private static readonly Func<Montant, LigneFeuilleMaitresse, Montant> Agg_Regul = (a, b) => a + b.Regularisations;
		private static readonly Func<Montant, LigneFeuilleMaitresse, Montant> Agg_Courant = (a, b) => a + b.Courant;
		private static readonly Func<Montant, LigneFeuilleMaitresse, Montant> Agg_Comparatif = (a, b) => a + b.Comparatif;

		private readonly object _eventLock = new object();

		#region Raising Events

		protected virtual void OnLigneAdded(LigneFeuilleMaitresseEventArgs e)
		{
			// The delegate is copied into a local under _eventLock before the call, so the null
			// test and the call use the same value even if handlers change meanwhile.
			if (LigneAdded != null)
			{
				EventHandler<LigneFeuilleMaitresseEventArgs> temp;
				lock (_eventLock)
					temp = LigneAdded;
				if (temp != null)
					temp(this, e);
			}
		}

		protected virtual void OnLigneRemoved(LigneFeuilleMaitresseEventArgs e)
		{
			if (LigneRemoved != null)
			{
				EventHandler<LigneFeuilleMaitresseEventArgs> temp;
				lock (_eventLock)
					temp = LigneRemoved;
				if (temp != null)
					temp(this, e);
			}
		}

		protected virtual void OnRefreshed()
		{
			if (Refreshed != null)
			{
				EventHandler temp;
				lock (_eventLock)
					temp = Refreshed;
				if (temp != null)
					temp(this, EventArgs.Empty);
			}
		}

		#endregion
	}
}

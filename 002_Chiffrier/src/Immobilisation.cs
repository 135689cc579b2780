/*
 * Holds one asset row of a depreciation schedule: opening cost and accumulated depreciation,
 * additions, adjustments, disposals, proceeds and a rate. The optional DestineVente list adds
 * child rows into most monetary getters, and each child sums its own children in turn. AjusterRow
 * and AjusterSousRow read those totals to compute the current-year expense AmmCDepense, prorated
 * to the period length. AjusterSousRow also moves any excess over the closing cost into
 * AmmCDisposition. CompareTo sorts rows by NoLigne and then Special, and Clone copies the summed
 * values into a standalone row.
 */
using System;
using System.Collections.Generic;

namespace Chiffrier
{
	/// <summary>
	/// Binary serialization also carries the DestineVente children, because they are an ordinary
	/// field.
	/// </summary>
	[Serializable]
	public class Immobilisation : IComparable, ICloneable
	{
		/// <summary>
		/// When this is null, each summing getter returns only its own field. When it is set, the
		/// values of its items are added. Setters always write only the own field, so with children
		/// present a value read back differs from the value just set.
		/// </summary>
		private List<Immobilisation> _DestineVente = null;

		private bool _ImmoAnneeEnCours = false;

		/// <summary>
		/// Bits combine. The adjust methods test only AmmDepense and AmmAjustement, to keep
		/// hand-entered expense and disposal amounts from being overwritten.
		/// </summary>
		[Flags()]
		public enum eNombreManuel : byte
		{
			Aucun = 0,
			Item = 1,
			Taux = 2,
			CoutSoldeAnP = 4,
			AmmSoldeAnP = 8,
			AmmDepense = 16,
			AmmAjustement = 32,
			CoutDispo = 64
		}

		private double _AmmCDepense;
		private double _AmmCDisposition;
		private double _AmmCSoldeAnP;
		private double _AmmoPDA;
		private int _CalculManuel;
		private byte _Categorie;
		private double _CoutAjustement;
		private double _CoutDepense;
		private double _CoutDisposition;
		private double _CoutSoldeAnP;
		private double _Disposition;
		private bool _Exception;
		private int _NoLigne;
		private int _NoLigneTravail2;
		private int _Special;
		private double _Taux;
		private double _TauxOriginal;
		private byte _Type;
		private string _Libelle;
		private eNombreManuel _NombreManuel;

		/// <summary>
		/// Ties on NoLigne are broken by Special, so (210,0) sorts before (210,2), which sorts
		/// before (212,0). Any other argument, null included, throws ArgumentException.
		/// </summary>
		public int CompareTo(object obj)
		{
			if (obj is Immobilisation) {
				Immobilisation i = (Immobilisation)obj;
				if (_NoLigne == i.NoLigne) {
					return _Special.CompareTo(i.Special);
				}
				else {
					return _NoLigne.CompareTo(i.NoLigne);
				}
			}
			else {
				throw new ArgumentException("L'objet n'est pas un Amortissement");
			}
		}

		/// <summary>
		/// Reads the private fields directly, so amounts held by DestineVente children are ignored
		/// here. Rate and flags do not count toward emptiness.
		/// </summary>
		public bool EstVide()
		{
			return _AmmCDepense == 0 && _AmmCDisposition == 0 && _AmmCSoldeAnP == 0 && _AmmoPDA == 0 && _CoutAjustement == 0 && _CoutDepense == 0 && _CoutDisposition == 0 && _CoutSoldeAnP == 0 && _Disposition == 0;
		}

		/// <summary>
		/// Rows with NoLigne 200 or 235 are left untouched. The expense is computed only when the
		/// closing cost is nonzero and AmmDepense is not flagged manual. The cap and zero checks
		/// below run whenever the line number qualifies.
		/// </summary>
		public void AjusterRow(DateTime datedebutcourant, DateTime datefincourant)
		{
			if (NoLigne != 200 & NoLigne != 235) {
				if (CoutSoldeAnC != 0 & ((NombreManuel & eNombreManuel.AmmDepense) != eNombreManuel.AmmDepense)) {
					// Net additions (CoutDepense minus adjustments and disposals) count at half,
					// unless additions are smaller than adjustments plus disposals, or the line is
					// 212, 222, 224, 226 or 228.
					double n = 0.5d;
					if (CoutDepense < CoutAjustement + CoutDisposition | NoLigne == 212 | NoLigne == 222 | NoLigne == 224 | NoLigne == 226 | NoLigne == 228) {
						n = 1d;
					}
					// A Taux of 1 or less is a fraction applied to the undepreciated balance,
					// matching what ChangerTaux stores for "%". Example: cost 10000, accumulated
					// 4000, rate 0.2, additions 1000, n 0.5 gives 6000*0.2 + 1000*0.2*0.5 = 1300.
					if (Taux <= 1) {
						if (!((NombreManuel & eNombreManuel.AmmDepense) == eNombreManuel.AmmDepense)) {
							// Special 2 forces a zero expense.
							if (Special == 2) {
								AmmCDepense = 0d;
							}
							else {
								AmmCDepense = Math.Round((CoutSoldeAnP - AmmCSoldeAnP) * Taux + (CoutDepense - CoutAjustement - CoutDisposition) * Taux * n, 0, MidpointRounding.AwayFromZero);
							}
							// The period's inclusive day count is compared with the gap from Jan 1
							// to Dec 31 of the end year (364, or 365 in a leap year). Jan 1 to Jun
							// 30 2023 gives 181 < 364, so 1300*181/364 rounds to 646. A full year
							// gives 365, so no proration happens. The 1d forces floating division,
							// since integer division would yield 0.
							TimeSpan JourSerieEnCours = datefincourant - datedebutcourant;
							TimeSpan JourAnNORMALE = new DateTime(datefincourant.Year, 12, 31) - new DateTime(datefincourant.Year, 1, 1);
							if (JourSerieEnCours.Days + 1 < JourAnNORMALE.Days) {
								AmmCDepense = Math.Round(AmmCDepense * ((JourSerieEnCours.Days + 1) / (JourAnNORMALE.Days * 1d)), 0, MidpointRounding.AwayFromZero);
							}
						}
					}
					else {
						if (!((NombreManuel & eNombreManuel.AmmDepense) == eNombreManuel.AmmDepense)) {
							if (Special == 2) {
								AmmCDepense = 0d;
							}
							else {
								// A Taux above 1 is a number of years. The opening cost, not net
								// of accumulated depreciation, is divided by it. Example: 10000/5
								// + 1000/5*0.5 = 2100.
								AmmCDepense = Math.Round(CoutSoldeAnP / Taux + (CoutDepense - CoutAjustement - CoutDisposition) / Taux * n, 0, MidpointRounding.AwayFromZero);
							}
							TimeSpan JourSerieEnCours = datefincourant - datedebutcourant;
							TimeSpan JourAnNORMALE = new DateTime(datefincourant.Year, 12, 31) - new DateTime(datefincourant.Year, 1, 1);
							if (JourSerieEnCours.Days + 1 < JourAnNORMALE.Days) {
								AmmCDepense = Math.Round(AmmCDepense * ((JourSerieEnCours.Days + 1) / (JourAnNORMALE.Days * 1.0d)), 0, MidpointRounding.AwayFromZero);
							}
						}
					}
				}
				// Keeps closing accumulated depreciation from exceeding closing cost, even for a
				// manual expense. Example: cost 5000, accumulated 4500, expense 1000, no disposal
				// gives 5500 > 5000, so the expense becomes 500.
				if (AmmCSoldeAnP + AmmCDepense - AmmCDisposition > CoutSoldeAnC) {
					AmmCDepense = CoutSoldeAnC - AmmCSoldeAnP + AmmCDisposition;
				}
				// A zero closing cost or a negative result leaves no expense.
				if (CoutSoldeAnC == 0 | AmmCDepense < 0)
					AmmCDepense = 0d;
			}
		}

		/// <summary>
		/// Computes the expense the same way as AjusterRow but excludes no line numbers. Instead of
		/// shrinking the expense, it books any overshoot as a disposal of accumulated depreciation.
		/// </summary>
		public void AjusterSousRow(DateTime datedebutcourant, DateTime datefincourant)
		{
			if (CoutSoldeAnC != 0 & ((NombreManuel & eNombreManuel.AmmDepense) != eNombreManuel.AmmDepense)) {
				double n = 0.5d;
				if (CoutDepense < CoutAjustement + CoutDisposition | NoLigne == 212 | NoLigne == 222 | NoLigne == 224 | NoLigne == 226 | NoLigne == 228) {
					n = 1;
				}
				if (Taux <= 1) {
					if (!((NombreManuel & eNombreManuel.AmmDepense) == eNombreManuel.AmmDepense)) {
						if (Special == 2) {
							AmmCDepense = 0d;
						}
						else {
							AmmCDepense = Math.Round((CoutSoldeAnP - AmmCSoldeAnP) * Taux + (CoutDepense - CoutAjustement - CoutDisposition) * Taux * n, 0, MidpointRounding.AwayFromZero);
						}
						TimeSpan JourSerieEnCours = datefincourant - datedebutcourant;
						TimeSpan JourAnNORMALE = new DateTime(datefincourant.Year, 12, 31) - new DateTime(datefincourant.Year, 1, 1);
						if (JourSerieEnCours.Days + 1 < JourAnNORMALE.Days) {
							AmmCDepense = Math.Round(AmmCDepense * ((JourSerieEnCours.Days + 1) / (JourAnNORMALE.Days * 1d)), 0, MidpointRounding.AwayFromZero);
						}
					}
				}
				else {
					if (!((NombreManuel & eNombreManuel.AmmDepense) == eNombreManuel.AmmDepense)) {
						if (Special == 2) {
							AmmCDepense = 0d;
						}
						else {
							AmmCDepense = Math.Round(CoutSoldeAnP / Taux + (CoutDepense - CoutAjustement - CoutDisposition) / Taux * n, 0, MidpointRounding.AwayFromZero);
						}
						TimeSpan JourSerieEnCours = datefincourant - datedebutcourant;
						TimeSpan JourAnNORMALE = new DateTime(datefincourant.Year, 12, 31) - new DateTime(datefincourant.Year, 1, 1);
						if (JourSerieEnCours.Days + 1 < JourAnNORMALE.Days) {
							AmmCDepense = Math.Round(AmmCDepense * ((JourSerieEnCours.Days + 1) / (JourAnNORMALE.Days * 1d)), 0, MidpointRounding.AwayFromZero);
						}
					}
				}
			}
			// AmmCDisposition is reset first, unless the AmmAjustement flag keeps a value entered
			// by hand.
			if (!((NombreManuel & eNombreManuel.AmmAjustement) == eNombreManuel.AmmAjustement)) {
				AmmCDisposition = 0;
			}
			// Example: closing cost 3000, accumulated 2800, expense 400 gives 3200 > 3000. Then
			// AmmCDisposition becomes 200 and the expense drops to 0, unless the expense is
			// flagged manual.
			if (AmmCSoldeAnP + AmmCDepense > CoutSoldeAnC) {
				if (!((NombreManuel & eNombreManuel.AmmAjustement) == eNombreManuel.AmmAjustement)) {
					AmmCDisposition = CoutSoldeAnC - AmmCSoldeAnP;
					if (!((NombreManuel & eNombreManuel.AmmDepense) == eNombreManuel.AmmDepense)) {
						AmmCDepense = 0;
					}
				}
			}
			else {
				if (!((NombreManuel & eNombreManuel.AmmAjustement) == eNombreManuel.AmmAjustement)) {
					AmmCDisposition = 0;
				}
			}
		}

		public List<Immobilisation> DestineVente
		{
			get { return _DestineVente; }
			set { _DestineVente = value; }
		}

		public eNombreManuel NombreManuel
		{
			get { return _NombreManuel; }
			set { _NombreManuel = value; }
		}

		public string Libelle
		{
			get { return _Libelle; }
			set { _Libelle = value; }
		}

		public double AmmCDepense
		{
			get
			{
				if (DestineVente == null) {
					return _AmmCDepense;
				}
				else {
					double d = _AmmCDepense;

					for (int i = 0; i < DestineVente.Count; i++)
					{
						d += DestineVente[i].AmmCDepense;
					}
					return d;
				}
			}
			set { _AmmCDepense = value; }
		}

		public double AmmCDisposition
		{
			get
			{
				if (DestineVente == null) {
					return _AmmCDisposition;
				}
				else {
					double d = _AmmCDisposition;

					for (int i = 0; i < DestineVente.Count; i++)
					{
						d += DestineVente[i].AmmCDisposition;
					}
					return d;
				}
			}
			set { _AmmCDisposition = value; }
		}

		public double AmmCSoldeAnP
		{
			get
			{
				if (DestineVente == null) {
					return _AmmCSoldeAnP;
				}
				else {
					double d = _AmmCSoldeAnP;

					for (int i = 0; i < DestineVente.Count; i++)
					{
						d += DestineVente[i].AmmCSoldeAnP;
					}
					return d;
				}
			}
			set { _AmmCSoldeAnP = value; }
		}

		/// <summary>
		/// Only the children's share. It is 0 without a list and otherwise equals AmmCSoldeAnP
		/// minus the own field, the same pattern as the other Extra properties.
		/// </summary>
		public double AmmCSoldeAnPExtra
		{
			get
			{
				if (DestineVente == null)
					return 0d;
				double d = 0d;

				for (int i = 0; i < DestineVente.Count; i++)
				{
					d += DestineVente[i].AmmCSoldeAnP;
				}
				return d;
			}
		}

		/// <summary>
		/// The absolute value makes the sign of the entered disposal irrelevant: 4000 + 1300 -
		/// |-500| = 4800.
		/// </summary>
		public double AmmCSoldeAnC
		{
			get
			{
				return AmmCSoldeAnP + AmmCDepense - System.Math.Abs(AmmCDisposition);
			}
		}


		public double AmmoPDA
		{
			get
			{
				if (DestineVente == null) {
					return _AmmoPDA;
				}
				else {
					double d = _AmmoPDA;

					for (int i = 0; i < DestineVente.Count; i++)
					{
						d += DestineVente[i].AmmoPDA;
					}
					return d;
				}
			}
			set { _AmmoPDA = value; }
		}

		public int CalculManuel
		{
			get { return _CalculManuel; }
			set { _CalculManuel = value; }
		}

		public byte Categorie
		{
			get { return _Categorie; }
			set { _Categorie = value; }
		}

		public double CoutAjustement
		{
			get
			{
				if (DestineVente == null) {
					return _CoutAjustement;
				}
				else {
					double d = _CoutAjustement;

					for (int i = 0; i < DestineVente.Count; i++)
					{
						d += DestineVente[i].CoutAjustement;
					}
					return d;
				}
			}
			set { _CoutAjustement = value; }
		}

		public double CoutAjustementExtra
		{
			get
			{
				if (DestineVente == null)
					return 0d;
				double d = 0d;

				for (int i = 0; i < DestineVente.Count; i++)
				{
					d += DestineVente[i].CoutAjustement;
				}
				return d;
			}
		}

		public double CoutDepense
		{
			get
			{
				if (DestineVente == null) {
					return _CoutDepense;
				}
				else {
					double d = _CoutDepense;

					for (int i = 0; i < DestineVente.Count; i++)
					{
						d += DestineVente[i].CoutDepense;
					}
					return d;
				}
			}
			set { _CoutDepense = value; }
		}

		public double CoutDepenseExtra
		{
			get
			{
				if (DestineVente == null)
					return 0d;
				double d = 0d;

				for (int i = 0; i < DestineVente.Count; i++)
				{
					d += DestineVente[i].CoutDepense;
				}
				return d;
			}
		}

		public double CoutDisposition
		{
			get
			{
				if (DestineVente == null) {
					return _CoutDisposition;
				}
				else {
					double d = _CoutDisposition;

					for (int i = 0; i < DestineVente.Count; i++)
					{
						d += DestineVente[i].CoutDisposition;
					}
					return d;
				}
			}
			set { _CoutDisposition = value; }
		}

		public double CoutDispositionExtra
		{
			get
			{
				if (DestineVente == null)
					return 0d;
				double d = 0d;

				for (int i = 0; i < DestineVente.Count; i++)
				{
					d += DestineVente[i].CoutDisposition;
				}
				return d;
			}
		}

		public double CoutSoldeAnP
		{
			get
			{
				if (DestineVente == null) {
					return _CoutSoldeAnP;
				}
				else {
					double d = _CoutSoldeAnP;

					for (int i = 0; i < DestineVente.Count; i++)
					{
						d += DestineVente[i].CoutSoldeAnP;
					}
					return d;
				}
			}
			set { _CoutSoldeAnP = value; }
		}

		public double CoutSoldeAnPExtra
		{
			get
			{
				if (DestineVente == null)
					return 0d;
				double d = 0d;

				for (int i = 0; i < DestineVente.Count; i++)
				{
					d += DestineVente[i].CoutSoldeAnP;
				}
				return d;
			}
		}

		/// <summary>
		/// Closing cost used by both adjust methods, for example 10000 + 1000 - 0 - 500 = 10500.
		/// Because it is computed, it has no setter.
		/// </summary>
		public double CoutSoldeAnC
		{
			get
			{
				return CoutSoldeAnP + CoutDepense - CoutAjustement - CoutDisposition;
			}
		}

		public double Disposition
		{
			get
			{
				if (DestineVente == null) {
					return _Disposition;
				}
				else {
					double d = _Disposition;

					for (int i = 0; i < DestineVente.Count; i++)
					{
						d += DestineVente[i].Disposition;
					}
					return d;
				}
			}
			set { _Disposition = value; }
		}

		public double DispositionExtra
		{
			get
			{
				if (DestineVente == null)
					return 0d;
				double d = 0d;

				for (int i = 0; i < DestineVente.Count; i++)
				{
					d += DestineVente[i].Disposition;
				}
				return d;
			}
		}

		/// <summary>
		/// Disposal cost minus depreciation removed on disposal minus Disposition. Example: 5000 -
		/// 3000 - 2500 = -500.
		/// </summary>
		public double GainPerte
		{
			get { return CoutDisposition - AmmCDisposition - Disposition; }
		}

		public bool Exception
		{
			get { return _Exception; }
			set { _Exception = value; }
		}

		public int NoLigne
		{
			get { return _NoLigne; }
			set { _NoLigne = value; }
		}

		public int NoLigneTravail2
		{
			get { return _NoLigneTravail2; }
			set { _NoLigneTravail2 = value; }
		}

		public int Special
		{
			get { return _Special; }
			set { _Special = value; }
		}

		public double Taux
		{
			get { return _Taux; }
			set { _Taux = value; }
		}

		public double TauxOriginal
		{
			get { return _TauxOriginal; }
			set { _TauxOriginal = value; }
		}

		public byte Type
		{
			get { return _Type; }
			set { _Type = value; }
		}
		public bool ImmoAnneeEnCours
		{
			get { return _ImmoAnneeEnCours; }
			set { _ImmoAnneeEnCours = value; }
		}

		/// <summary>
		/// The pourcent argument is a multiplier, so 0.5 halves each amount. It reads the summed
		/// getters but writes the own fields, so with children present the own field becomes (own +
		/// children) * pourcent. Accumulated depreciation is not scaled.
		/// </summary>
		public void AjusterMontantsCouts(double pourcent)
		{
			CoutSoldeAnP = CoutSoldeAnP * pourcent;
			CoutAjustement = CoutAjustement * pourcent;
			CoutDepense = CoutDepense * pourcent;
			CoutDisposition = CoutDisposition * pourcent;
		}

		public void ChangerTaux(string _formattedstring)
		{
			_formattedstring = _formattedstring.ToLower();
			string _a;
			if (_formattedstring.Contains("%")) {
				_a = _formattedstring.Substring(0, _formattedstring.IndexOf("%")).Trim();
				_Taux = Convert.ToDouble(_a) / 100;
			}
			else {
				_a = _formattedstring.Substring(0, _formattedstring.IndexOf("ans")).Trim();
				_Taux = Convert.ToDouble(_a);
			}
		}

		/// <summary>
		/// Copies through the getters, so children's amounts are folded into the copy's own fields
		/// and its DestineVente stays null. NombreManuel, CalculManuel and ImmoAnneeEnCours are not
		/// copied and keep their defaults.
		/// </summary>
		public object Clone()
		{
			return new Immobilisation(){
				AmmCDepense = this.AmmCDepense,
				AmmCDisposition = this.AmmCDisposition,
				AmmCSoldeAnP = this.AmmCSoldeAnP,
				AmmoPDA = this.AmmoPDA,
				Categorie = this.Categorie,
				CoutAjustement = this.CoutAjustement,
				CoutDepense = this.CoutDepense,
				CoutDisposition = this.CoutDisposition,
				CoutSoldeAnP = this.CoutSoldeAnP,
				Disposition = this.Disposition,
				Exception = this.Exception,
				Libelle = this.Libelle,
				NoLigne = this.NoLigne,
				NoLigneTravail2 = this.NoLigneTravail2,
				Special = this.Special,
				Taux = this.Taux,
				TauxOriginal = this.TauxOriginal,
				Type = this.Type,
			};
		}
	}
}

/*
 * Holds the figures for one numbered debt line, mostly plain stored amounts, and can rebuild a
 * monthly amortization schedule from Montant, Taux, NbrMois and DateDebut. Each GetCourtTerme
 * method builds that schedule from scratch as a list of private Versement rows. It then sums the
 * principal of the rows dated inside one of five back-to-back one-year windows that start the day
 * after DateFinCourant. DateFinCourant is not serialized, so it has to be set on every instance,
 * including a deserialized one, before those methods are called. Instances sort by NoLigne, and
 * getSommeInterets adds up the six stored interest amounts.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Chiffrier
{
	[Serializable]
	public class Dette : IComparable
	{
		/// <summary>
		/// One row of the generated schedule: the payment date, the interest and principal parts of
		/// that payment, the balance left after it, and the rate used. Rows exist only inside a
		/// single GetCourtTerme call.
		/// </summary>
		private class Versement : IComparable
		{
			public DateTime date;
			public double interet;
			public double capital;
			public double solde;
			public double Taux;


			/// <summary>
			/// Orders rows by payment date. The argument is cast directly, so any object that is
			/// not a Versement raises InvalidCastException, and null raises NullReferenceException
			/// when its date is read.
			/// </summary>
			public int CompareTo(object obj)
			{
				return this.date.CompareTo(((Versement)obj).date);
			}


			public Versement(DateTime date, double interet, double capital, double solde, double Taux)
			{
				this.date = date;
				this.interet = interet;
				this.capital = capital;
				this.solde = solde;
				this.Taux = Taux;
			}
		}
		#region Propriétés non-automatiques

		#region propriétés pour calcul du court terme
		[NonSerialized()]
		public System.DateTime DateDebutCourant;

		/// <summary>
		/// Anchor for the five windows in GetCourtTerme1 to GetCourtTerme5. Because it is
		/// NonSerialized, a deserialized Dette holds DateTime.MinValue here until the caller
		/// assigns it.
		/// </summary>
		[NonSerialized()]
		public System.DateTime DateFinCourant;

		private DateTime _DateDebut;

		public DateTime DateDebut {
			get { return _DateDebut; }
			set { _DateDebut = value; }
		}

		private double _Montant;

		public double Montant {
			get { return _Montant; }
			set { _Montant = value; }
		}

		/// <summary>
		/// Number of monthly payments used in the annuity formula. The generated schedule can run
		/// one row past this count when cent rounding leaves a remainder, as the zero-rate example
		/// in GetCourtTerme1 shows.
		/// </summary>
		private int _NbrMois;

		public int NbrMois {
			get { return _NbrMois; }
			set { _NbrMois = value; }
		}
		/// <summary>
		/// Read as a yearly percentage: every schedule calculation divides it by 1200 (12 months
		/// times 100) to get the monthly rate, so 12 means 1% per month.
		/// </summary>
		private double _Taux;

		public double Taux {
			get { return _Taux; }
			set { _Taux = value; }
		}

		/// <summary>
		/// Returns the principal repaid in the first year after DateFinCourant, rounded to a whole
		/// unit. The schedule is rebuilt on every call, so changing Montant, Taux, NbrMois,
		/// DateDebut or DateFinCourant between calls takes effect immediately.
		/// </summary>
		public double GetCourtTerme1()
		{
			// Standard annuity factor: d = 1 - (1 + r)^-n with r the monthly rate. For example,
			// Taux 12 and NbrMois 12 give tx 1.01 and d about 0.112551.
			double tx = (1 + Taux / (1200));
			double d = 1 / (Math.Pow(tx, (double)NbrMois));
			d = (1 - d);
			// Level payment rounded to cents. Continuing the example, Montant 1200 gives 1200 *
			// 0.01 / 0.112551 = 106.6185, which rounds to 106.62. A zero rate would make d zero,
			// so that case splits the amount evenly instead, for example 1000 over 3 months gives
			// 333.33.
			double PmtCalc = Math.Round(Taux == 0 ? Montant / NbrMois : Montant * (Taux / 1200) / d, 2, MidpointRounding.AwayFromZero);
			// The first payment falls one month after DateDebut and keeps its time of day. Because
			// each date is built from the previous one, a month-end clamp sticks: a start on day
			// 31 lands on day 30 or 28 in a shorter month and stays on that day afterwards.
			DateTime CurrentDate = new DateTime(DateDebut.Ticks);
			List<Versement> VersementPmt = new List<Versement>();
			double soldecalc = Montant;
			CurrentDate = CurrentDate.AddMonths(1);
			// Runs until the remaining balance reaches zero. A Montant of zero or less adds no
			// rows, so every window sum and the result are 0.
			while (soldecalc > 0) {
				// Interest is the balance times the monthly rate, and principal is the payment
				// minus that interest, each rounded to cents. In the example, the first row has
				// interest 12.00, principal 94.62 and balance 1105.38.
				VersementPmt.Add(new Versement(CurrentDate, Math.Round(soldecalc * (Taux / 1200), 2, MidpointRounding.AwayFromZero), Math.Round(PmtCalc - soldecalc * (Taux / 1200), 2, MidpointRounding.AwayFromZero), Math.Round(soldecalc - Math.Round(PmtCalc - soldecalc * (Taux / 1200), 2, MidpointRounding.AwayFromZero), 2, MidpointRounding.AwayFromZero), Taux));
				// The last payment could repay more than is owed, so principal is cut to the exact
				// remaining balance. In the zero-rate example, three rows of 333.33 leave 0.01,
				// and a fourth row takes just 0.01.
				if (soldecalc - VersementPmt[VersementPmt.Count - 1].capital<0) {
					VersementPmt[VersementPmt.Count - 1].capital=soldecalc;
					VersementPmt[VersementPmt.Count - 1].solde=0;
				}
				CurrentDate = CurrentDate.AddMonths(1);
				// The balance goes down by the possibly clamped principal, which ends the loop
				// exactly at zero after the clamp.
				soldecalc -= VersementPmt[VersementPmt.Count - 1].capital;
			}
			// Window k covers dates from one day after DateFinCourant plus k-1 years through
			// DateFinCourant plus k years, both ends inclusive. Comparisons include the time of
			// day, so a DateFinCourant with a later clock time than the payments can shift a
			// payment on the boundary day.
			List<Versement> calcP1 = VersementPmt.FindAll(obj => (obj.date >= this.DateFinCourant.AddDays(1)) && (obj.date <= this.DateFinCourant.AddYears(1)));
			List<Versement> calcP23 = VersementPmt.FindAll(obj => (obj.date >= this.DateFinCourant.AddYears(1).AddDays(1)) && (obj.date <= this.DateFinCourant.AddYears(2)));
			List<Versement> calcP34 = VersementPmt.FindAll(obj => (obj.date >= this.DateFinCourant.AddYears(2).AddDays(1)) && (obj.date <= this.DateFinCourant.AddYears(3)));
			List<Versement> calcP45 = VersementPmt.FindAll(obj => (obj.date >= this.DateFinCourant.AddYears(3).AddDays(1)) && (obj.date <= this.DateFinCourant.AddYears(4)));
			List<Versement> calcP56 = VersementPmt.FindAll(obj => (obj.date >= this.DateFinCourant.AddYears(4).AddDays(1)) && (obj.date <= this.DateFinCourant.AddYears(5)));
			double paiementcalcP1 = 0;
			int i = 0;
			for (i = 0; i <= calcP1.Count - 1; i++) {
				paiementcalcP1 += calcP1[i].capital;
			}
			// Rounds to cents first to absorb floating-point drift from summing, then to whole
			// units away from zero, so 1234.50 becomes 1235.
			paiementcalcP1 = Math.Round(paiementcalcP1, 2, MidpointRounding.AwayFromZero);
			return Math.Round(paiementcalcP1, 0, MidpointRounding.AwayFromZero);
		}

		/// <summary>
		/// Same schedule as GetCourtTerme1, but returns the principal dated in the second year
		/// after DateFinCourant.
		/// </summary>
		public double GetCourtTerme2()
		{
			double tx = (1 + Taux / (1200));
			double d = 1 / (Math.Pow(tx, (double)NbrMois));
			d = (1 - d);
			double PmtCalc = Math.Round(Taux == 0 ? Montant / NbrMois : Montant * (Taux / 1200) / d, 2, MidpointRounding.AwayFromZero);
			DateTime CurrentDate = new DateTime(DateDebut.Ticks);
			List<Versement> VersementPmt = new List<Versement>();
			double soldecalc = Montant;
			CurrentDate = CurrentDate.AddMonths(1);
			while (soldecalc > 0) {
				VersementPmt.Add(new Versement(CurrentDate, Math.Round(soldecalc * (Taux / 1200), 2, MidpointRounding.AwayFromZero), Math.Round(PmtCalc - soldecalc * (Taux / 1200), 2, MidpointRounding.AwayFromZero), Math.Round(soldecalc - Math.Round(PmtCalc - soldecalc * (Taux / 1200), 2, MidpointRounding.AwayFromZero), 2, MidpointRounding.AwayFromZero), Taux));
				if (soldecalc - VersementPmt[VersementPmt.Count - 1].capital<0) {
					VersementPmt[VersementPmt.Count - 1].capital=soldecalc;
					VersementPmt[VersementPmt.Count - 1].solde=0;
				}
				CurrentDate = CurrentDate.AddMonths(1);
				soldecalc -= VersementPmt[VersementPmt.Count - 1].capital;
			}
			List<Versement> calcP1 = VersementPmt.FindAll(obj => (obj.date >= this.DateFinCourant.AddDays(1)) && (obj.date <= this.DateFinCourant.AddYears(1)));
			List<Versement> calcP23 = VersementPmt.FindAll(obj => (obj.date >= this.DateFinCourant.AddYears(1).AddDays(1)) && (obj.date <= this.DateFinCourant.AddYears(2)));
			List<Versement> calcP34 = VersementPmt.FindAll(obj => (obj.date >= this.DateFinCourant.AddYears(2).AddDays(1)) && (obj.date <= this.DateFinCourant.AddYears(3)));
			List<Versement> calcP45 = VersementPmt.FindAll(obj => (obj.date >= this.DateFinCourant.AddYears(3).AddDays(1)) && (obj.date <= this.DateFinCourant.AddYears(4)));
			List<Versement> calcP56 = VersementPmt.FindAll(obj => (obj.date >= this.DateFinCourant.AddYears(4).AddDays(1)) && (obj.date <= this.DateFinCourant.AddYears(5)));
			double paiementcalcP2 = 0;
			int i = 0;
			// Sums only the second window, from DateFinCourant plus one year and a day through
			// plus two years.
			for (i = 0; i <= calcP23.Count - 1; i++) {
				paiementcalcP2 += calcP23[i].capital;
			}
			paiementcalcP2 = Math.Round(paiementcalcP2, 2, MidpointRounding.AwayFromZero);
			return Math.Round(paiementcalcP2, 0, MidpointRounding.AwayFromZero);
		}

		/// <summary>
		/// Same schedule as GetCourtTerme1, but returns the principal dated in the third year after
		/// DateFinCourant.
		/// </summary>
		public double GetCourtTerme3()
		{
			double tx = (1 + Taux / (1200));
			double d = 1 / (Math.Pow(tx, (double)NbrMois));
			d = (1 - d);
			double PmtCalc = Math.Round(Taux == 0 ? Montant / NbrMois : Montant * (Taux / 1200) / d, 2, MidpointRounding.AwayFromZero);
			DateTime CurrentDate = new DateTime(DateDebut.Ticks);
			List<Versement> VersementPmt = new List<Versement>();
			double soldecalc = Montant;
			CurrentDate = CurrentDate.AddMonths(1);
			while (soldecalc > 0) {
				VersementPmt.Add(new Versement(CurrentDate, Math.Round(soldecalc * (Taux / 1200), 2, MidpointRounding.AwayFromZero), Math.Round(PmtCalc - soldecalc * (Taux / 1200), 2, MidpointRounding.AwayFromZero), Math.Round(soldecalc - Math.Round(PmtCalc - soldecalc * (Taux / 1200), 2, MidpointRounding.AwayFromZero), 2, MidpointRounding.AwayFromZero), Taux));
				if (soldecalc - VersementPmt[VersementPmt.Count - 1].capital<0) {
					VersementPmt[VersementPmt.Count - 1].capital=soldecalc;
					VersementPmt[VersementPmt.Count - 1].solde=0;
				}
				CurrentDate = CurrentDate.AddMonths(1);
				soldecalc -= VersementPmt[VersementPmt.Count - 1].capital;
			}
			List<Versement> calcP1 = VersementPmt.FindAll(obj => (obj.date >= this.DateFinCourant.AddDays(1)) && (obj.date <= this.DateFinCourant.AddYears(1)));
			List<Versement> calcP23 = VersementPmt.FindAll(obj => (obj.date >= this.DateFinCourant.AddYears(1).AddDays(1)) && (obj.date <= this.DateFinCourant.AddYears(2)));
			List<Versement> calcP34 = VersementPmt.FindAll(obj => (obj.date >= this.DateFinCourant.AddYears(2).AddDays(1)) && (obj.date <= this.DateFinCourant.AddYears(3)));
			List<Versement> calcP45 = VersementPmt.FindAll(obj => (obj.date >= this.DateFinCourant.AddYears(3).AddDays(1)) && (obj.date <= this.DateFinCourant.AddYears(4)));
			List<Versement> calcP56 = VersementPmt.FindAll(obj => (obj.date >= this.DateFinCourant.AddYears(4).AddDays(1)) && (obj.date <= this.DateFinCourant.AddYears(5)));
			double paiementcalcP3 = 0;
			int i = 0;
			// Sums only the third window, from DateFinCourant plus two years and a day through
			// plus three years.
			for (i = 0; i <= calcP34.Count - 1; i++) {
				paiementcalcP3 += calcP34[i].capital;
			}
			paiementcalcP3 = Math.Round(paiementcalcP3, 2, MidpointRounding.AwayFromZero);
			return Math.Round(paiementcalcP3, 0, MidpointRounding.AwayFromZero);
		}

		/// <summary>
		/// Same schedule as GetCourtTerme1, but returns the principal dated in the fourth year
		/// after DateFinCourant.
		/// </summary>
		public double GetCourtTerme4()
		{
			double tx = (1 + Taux / (1200));
			double d = 1 / (Math.Pow(tx, (double)NbrMois));
			d = (1 - d);
			double PmtCalc = Math.Round(Taux == 0 ? Montant / NbrMois : Montant * (Taux / 1200) / d, 2, MidpointRounding.AwayFromZero);
			DateTime CurrentDate = new DateTime(DateDebut.Ticks);
			List<Versement> VersementPmt = new List<Versement>();
			double soldecalc = Montant;
			CurrentDate = CurrentDate.AddMonths(1);
			while (soldecalc > 0) {
				VersementPmt.Add(new Versement(CurrentDate, Math.Round(soldecalc * (Taux / 1200), 2, MidpointRounding.AwayFromZero), Math.Round(PmtCalc - soldecalc * (Taux / 1200), 2, MidpointRounding.AwayFromZero), Math.Round(soldecalc - Math.Round(PmtCalc - soldecalc * (Taux / 1200), 2, MidpointRounding.AwayFromZero), 2, MidpointRounding.AwayFromZero), Taux));
				if (soldecalc - VersementPmt[VersementPmt.Count - 1].capital<0) {
					VersementPmt[VersementPmt.Count - 1].capital=soldecalc;
					VersementPmt[VersementPmt.Count - 1].solde=0;
				}
				CurrentDate = CurrentDate.AddMonths(1);
				soldecalc -= VersementPmt[VersementPmt.Count - 1].capital;
			}
			List<Versement> calcP1 = VersementPmt.FindAll(obj => (obj.date >= this.DateFinCourant.AddDays(1)) && (obj.date <= this.DateFinCourant.AddYears(1)));
			List<Versement> calcP23 = VersementPmt.FindAll(obj => (obj.date >= this.DateFinCourant.AddYears(1).AddDays(1)) && (obj.date <= this.DateFinCourant.AddYears(2)));
			List<Versement> calcP34 = VersementPmt.FindAll(obj => (obj.date >= this.DateFinCourant.AddYears(2).AddDays(1)) && (obj.date <= this.DateFinCourant.AddYears(3)));
			List<Versement> calcP45 = VersementPmt.FindAll(obj => (obj.date >= this.DateFinCourant.AddYears(3).AddDays(1)) && (obj.date <= this.DateFinCourant.AddYears(4)));
			List<Versement> calcP56 = VersementPmt.FindAll(obj => (obj.date >= this.DateFinCourant.AddYears(4).AddDays(1)) && (obj.date <= this.DateFinCourant.AddYears(5)));
			double paiementcalcP4 = 0;
			int i = 0;
			// Sums only the fourth window, from DateFinCourant plus three years and a day through
			// plus four years.
			for (i = 0; i <= calcP45.Count - 1; i++) {
				paiementcalcP4 += calcP45[i].capital;
			}
			paiementcalcP4 = Math.Round(paiementcalcP4, 2, MidpointRounding.AwayFromZero);
			return Math.Round(paiementcalcP4, 0, MidpointRounding.AwayFromZero);
		}

		/// <summary>
		/// Same schedule as GetCourtTerme1, but returns the principal dated in the fifth year after
		/// DateFinCourant. Payments beyond that fifth year are not counted by any of the five
		/// methods.
		/// </summary>
		public double GetCourtTerme5()
		{
			double tx = (1 + Taux / (1200));
			double d = 1 / (Math.Pow(tx, (double)NbrMois));
			d = (1 - d);
			double PmtCalc = Math.Round(Taux == 0 ? Montant / NbrMois : Montant * (Taux / 1200) / d, 2, MidpointRounding.AwayFromZero);
			DateTime CurrentDate = new DateTime(DateDebut.Ticks);
			List<Versement> VersementPmt = new List<Versement>();
			double soldecalc = Montant;
			CurrentDate = CurrentDate.AddMonths(1);
			while (soldecalc > 0) {
				VersementPmt.Add(new Versement(CurrentDate, Math.Round(soldecalc * (Taux / 1200), 2, MidpointRounding.AwayFromZero), Math.Round(PmtCalc - soldecalc * (Taux / 1200), 2, MidpointRounding.AwayFromZero), Math.Round(soldecalc - Math.Round(PmtCalc - soldecalc * (Taux / 1200), 2, MidpointRounding.AwayFromZero), 2, MidpointRounding.AwayFromZero), Taux));
				if (soldecalc - VersementPmt[VersementPmt.Count - 1].capital<0) {
					VersementPmt[VersementPmt.Count - 1].capital=soldecalc;
					VersementPmt[VersementPmt.Count - 1].solde=0;
				}
				CurrentDate = CurrentDate.AddMonths(1);
				soldecalc -= VersementPmt[VersementPmt.Count - 1].capital;
			}
			List<Versement> calcP1 = VersementPmt.FindAll(obj => (obj.date >= this.DateFinCourant.AddDays(1)) && (obj.date <= this.DateFinCourant.AddYears(1)));
			List<Versement> calcP23 = VersementPmt.FindAll(obj => (obj.date >= this.DateFinCourant.AddYears(1).AddDays(1)) && (obj.date <= this.DateFinCourant.AddYears(2)));
			List<Versement> calcP34 = VersementPmt.FindAll(obj => (obj.date >= this.DateFinCourant.AddYears(2).AddDays(1)) && (obj.date <= this.DateFinCourant.AddYears(3)));
			List<Versement> calcP45 = VersementPmt.FindAll(obj => (obj.date >= this.DateFinCourant.AddYears(3).AddDays(1)) && (obj.date <= this.DateFinCourant.AddYears(4)));
			List<Versement> calcP56 = VersementPmt.FindAll(obj => (obj.date >= this.DateFinCourant.AddYears(4).AddDays(1)) && (obj.date <= this.DateFinCourant.AddYears(5)));
			double paiementcalcP5 = 0;
			int i = 0;
			// Sums only the fifth window, from DateFinCourant plus four years and a day through
			// plus five years.
			for (i = 0; i <= calcP56.Count - 1; i++) {
				paiementcalcP5 += calcP56[i].capital;
			}
			paiementcalcP5 = Math.Round(paiementcalcP5, 2, MidpointRounding.AwayFromZero);
			return Math.Round(paiementcalcP5, 0, MidpointRounding.AwayFromZero);
		}
		#endregion

		#region "Accesseurs"

		/// <summary>
		/// Sort key used by CompareTo, so duplicate line numbers compare as equal and their
		/// relative order is not defined by this class.
		/// </summary>
		private int _NoLigne;

		public int NoLigne {
			get { return _NoLigne; }
			set { _NoLigne = value; }
		}

		private string _Description;

		public string Description {
			get { return _Description; }
			set { _Description = value; }
		}

		private string _Nom;

		public string Nom {
			get { return _Nom; }
			set { _Nom = value; }
		}

		private double _NouvelEmprunt;

		public double NouvelEmprunt {
			get { return _NouvelEmprunt; }
			set { _NouvelEmprunt = value; }
		}

		private double _InteretsCapitalises;

		public double InteretsCapitalises {
			get { return _InteretsCapitalises; }
			set { _InteretsCapitalises = value; }
		}

		private double _PortionPlus1;

		public double PortionPlus1 {
			get { return _PortionPlus1; }
			set { _PortionPlus1 = value; }
		}

		private double _PortionPlus2;

		public double PortionPlus2 {
			get { return _PortionPlus2; }
			set { _PortionPlus2 = value; }
		}

		private double _PortionPlus3;

		public double PortionPlus3 {
			get { return _PortionPlus3; }
			set { _PortionPlus3 = value; }
		}

		private double _PortionPlus4;

		public double PortionPlus4 {
			get { return _PortionPlus4; }
			set { _PortionPlus4 = value; }
		}

		private double _PortionPlus5;

		public double PortionPlus5 {
			get { return _PortionPlus5; }
			set { _PortionPlus5 = value; }
		}

		private double _InteretsPlus1;

		public double InteretsPlus1 {
			get { return _InteretsPlus1; }
			set { _InteretsPlus1 = value; }
		}

		private double _InteretsPlus2;

		public double InteretsPlus2 {
			get { return _InteretsPlus2; }
			set { _InteretsPlus2 = value; }
		}

		private double _InteretsPlus3;

		public double InteretsPlus3 {
			get { return _InteretsPlus3; }
			set { _InteretsPlus3 = value; }
		}

		private double _InteretsPlus4;

		public double InteretsPlus4 {
			get { return _InteretsPlus4; }
			set { _InteretsPlus4 = value; }
		}

		private double _InteretsPlus5;

		public double InteretsPlus5 {
			get { return _InteretsPlus5; }
			set { _InteretsPlus5 = value; }
		}

		private double _PortionAutres;

		public double PortionAutres {
			get { return _PortionAutres; }
			set { _PortionAutres = value; }
		}

		private double _InteretsAutres;

		public double InteretsAutres {
			get { return _InteretsAutres; }
			set { _InteretsAutres = value; }
		}

		private double _RemboursementCapital;

		public double RemboursementCapital {
			get { return _RemboursementCapital; }
			set { _RemboursementCapital = value; }
		}

		private double _RenogProchainExer;

		public double RenogProchainExer {
			get { return _RenogProchainExer; }
			set { _RenogProchainExer = value; }
		}

		private double _Solde31DecAnP;

		public double Solde31DecAnP {
			get { return _Solde31DecAnP; }
			set { _Solde31DecAnP = value; }
		}

		private double _SoldeFinAnC;

		public double SoldeFinAnC {
			get { return _SoldeFinAnC; }
			set { _SoldeFinAnC = value; }
		}
		#endregion
		#endregion

		#region "function"
		/// <summary>
		/// Adds the stored interest amounts for the five yearly slots and for InteretsAutres. All
		/// six default to 0 in both constructors, so unset values do not change the total.
		/// </summary>
		public double getSommeInterets()
		{
			return this._InteretsAutres + this.InteretsPlus1 + this.InteretsPlus2 + this.InteretsPlus3 + this.InteretsPlus4 + this.InteretsPlus5;
		}
		#endregion

		#region Interfaces
		/// <summary>
		/// Orders debts by NoLigne ascending. Null or any non-Dette argument fails the type test
		/// and throws ArgumentException rather than sorting first.
		/// </summary>
		public int CompareTo(object obj)
		{
			if (obj is Dette) {
				Dette dette = (Dette)obj;
				return this._NoLigne.CompareTo(dette.NoLigne);
			} else
				throw new ArgumentException("L'objet n'est pas une Dette");
		}
		#endregion

		#region "Constructeurs"
		/// <summary>
		/// Starts every amount at 0 and both strings at empty rather than null. Fields not assigned
		/// here, such as the interest amounts, Montant, Taux, NbrMois and the dates, keep their
		/// default zero or DateTime.MinValue.
		/// </summary>
		public Dette()
		{
			_NoLigne = 0;
			_Description = "";
			_Nom = "";
			_NouvelEmprunt = 0;
			_InteretsCapitalises = 0;
			_PortionPlus1 = 0;
			_PortionPlus2 = 0;
			_PortionPlus3 = 0;
			_PortionPlus4 = 0;
			_PortionPlus5 = 0;
			_RemboursementCapital = 0;
			_RenogProchainExer = 0;
			_Solde31DecAnP = 0;
			_SoldeFinAnC = 0;
			_InteretsCapitalises = 0;
		}

		/// <summary>
		/// Same defaults as the parameterless constructor, except that the line number and name are
		/// taken from the arguments. Nom is stored as passed, so a null argument stays null.
		/// </summary>
		public Dette(int NoLigne, string Nom)
		{
			_NoLigne = NoLigne;
			_Description = "";
			_Nom = Nom;
			_NouvelEmprunt = 0;
			_InteretsCapitalises = 0;
			_PortionPlus1 = 0;
			_PortionPlus2 = 0;
			_PortionPlus3 = 0;
			_PortionPlus4 = 0;
			_PortionPlus5 = 0;
			_RemboursementCapital = 0;
			_RenogProchainExer = 0;
			_Solde31DecAnP = 0;
			_SoldeFinAnC = 0;
			_InteretsCapitalises = 0;
		}
		#endregion
	}
}

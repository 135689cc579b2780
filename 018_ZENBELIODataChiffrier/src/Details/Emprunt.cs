/*
 * Models a loan and builds its payment schedule. Setters on the loan terms mark the object dirty,
 * and Versements, the totals and Versement recompute lazily through CalculVersement and
 * UpdateTable. UpdateTable walks payment dates with NextPmt from the loan date, charging interest
 * only until the first payment date, with the period that reaches that date prorated by days. It
 * then amortizes a fixed payment and ends with a row that brings the balance down to CapitalFutur.
 * Frequence drives the periods per year, the date step and the duration caption.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZENBELIO.Data.Chiffrier.Details
{
  public class Emprunt
  {
    private List<Versement> versements = new List<Versement>();
    private DateTime datePremierVersement;
    private double capitalEmprunte;
    private double versement;
    private double taux;
    private double capitalFutur;
    private int dureeMois;
    private Frequence frequence;
    /// <summary>
    /// Set by DatePremierVersement. It makes monthly steps land on month ends (Jan 31, Feb 28 or
    /// 29, Mar 31) instead of staying on the 28th after February.
    /// </summary>
    private bool isLastDayOfMonth;
    /// <summary>
    /// Starts true so the first read builds the schedule; only the end of UpdateTable sets it
    /// false.
    /// </summary>
    private bool isDirty = true;

    public IEnumerable<Versement> Versements
    {
      get
      {
        if (versements == null || isDirty)
          UpdateTable();
        return versements;
      }
    }

    /// <summary>
    /// Unlike the term setters, changing this or Description does not mark the schedule dirty.
    /// </summary>
    public DateTime DateEmprunt { get; set; }

    public string Description { get; set; }

    public double CapitalEmprunte
    {
      get { return capitalEmprunte; }
      set
      {
        capitalEmprunte = value;
        isDirty = true;
      }
    }

    public double CapitalFutur
    {
      get { return capitalFutur; }
      set
      {
        capitalFutur = value;
        isDirty = true;
      }
    }

    public double Versement
    {
      // Recomputes without clearing isDirty, so every read recalculates until the schedule is
      // rebuilt.
      get { return isDirty ? versement = CalculVersement(this) : versement; }
    }

    public double Taux
    {
      get { return taux; }
      set
      {
        taux = value;
        isDirty = true;
      }
    }

    public int DureeMois
    {
      get { return dureeMois; }
      set
      {
        dureeMois = value;
        isDirty = true;
      }
    }

    public Frequence Frequence
    {
      get { return frequence; }
      set
      {
        frequence = value;
        isDirty = true;
      }
    }

    public DateTime DatePremierVersement
    {
      get { return datePremierVersement; }
      set
      {
        datePremierVersement = value;
        // Example: Apr 30, or Feb 29 in a leap year, sets the flag; Apr 29 does not.
        isLastDayOfMonth = datePremierVersement.Day == DateTime.DaysInMonth(datePremierVersement.Year, datePremierVersement.Month);
        isDirty = true;
      }
    }

    public double TotalInterets
    {
      get
      {
        if (this.isDirty)
          this.UpdateTable();
        return versements.Sum(v => v.Interet);
      }
    }

    public double TotalCapital
    {
      get
      {
        if (this.isDirty)
          this.UpdateTable();
        return this.versements.Sum(v => v.Capital);
      }
    }

    public double TotalVersements
    {
      get
      {
        if (this.isDirty)
          this.UpdateTable();
        return versements.Sum(v => v.Capital + v.Interet);
      }
    }

    public int NbVersementsAnnuel
    {
      get { return GetNombreVersementParAnnee(); }
    }

    public string DureeCaption
    {
      get { return GetDureeCaption(); }
    }

    public Emprunt()
    {
      DateEmprunt = DateTime.MinValue;
      capitalEmprunte = 0;
      dureeMois = 0;
      taux = 0;
      frequence = Frequence.Mensuel;
      versement = 0;
      capitalFutur = 0;
    }

    public Emprunt(DateTime dateEmprunt, DateTime datePremierVersement, double capitalEmprunte,
                   double capitalFin, double taux, int dureeMois, Frequence frequence)
    {
      DateEmprunt = dateEmprunt;
      // Goes through the property so isLastDayOfMonth is set. isDirty stays true, so the schedule
      // is built on first read.
      DatePremierVersement = datePremierVersement;
      this.capitalEmprunte = capitalEmprunte;
      this.capitalFutur = capitalFin;
      this.taux = taux;
      this.dureeMois = dureeMois;
      this.frequence = frequence;
      // CalculVersement reads the fields assigned above, so this assignment must come last.
      this.versement = CalculVersement(this);
    }

    public override bool Equals(object obj)
    {
      if (ReferenceEquals(null, obj))
      {
        return false;
      }
      if (ReferenceEquals(this, obj))
      {
        return true;
      }
      if (obj.GetType() != typeof(Emprunt))
      {
        return false;
      }
      return Equals((Emprunt)obj);
    }

    public Emprunt Clone()
    {
      var clone = (Emprunt)MemberwiseClone();
      // MemberwiseClone would share the list, and UpdateTable clears it in place, so the clone
      // gets its own copy.
      clone.versements = new List<Versement>(versements);
      return clone;
    }

    public IEnumerable<Versement> GetVersementsForOneYear(DateTime dateDebut)
    {
      // The end bound is exclusive: starting on Jan 1, the window stops just before the next Jan
      // 1.
      return GetVersementsForOneYear(dateDebut, dateDebut.AddYears(1));
    }

    public IEnumerable<Versement> GetVersementsForOneYear(DateTime dateDebut, DateTime dateFin)
    {
      var listeVersements = new List<Versement>();
      foreach (var versement in from v in Versements
                                where v.Date >= dateDebut && v.Date < dateFin
                                select v)
      {
        listeVersements.Add(versement);
      }
      return listeVersements;
    }

    public bool Equals(Emprunt other)
    {
      if (ReferenceEquals(null, other))
      {
        return false;
      }
      if (ReferenceEquals(this, other))
      {
        return true;
      }
      // Compares the terms and the cached payment but neither CapitalFutur nor the schedule;
      // GetHashCode mixes the same fields, so equal loans hash alike.
      return other.datePremierVersement.Equals(this.datePremierVersement) && other.capitalEmprunte.Equals(this.capitalEmprunte) && other.versement.Equals(this.versement) && other.taux.Equals(this.taux) && other.dureeMois == this.dureeMois && Equals(other.frequence, this.frequence) && other.DateEmprunt.Equals(this.DateEmprunt) && Equals(other.Description, this.Description);
    }

    public override int GetHashCode()
    {
      unchecked
      {
        int result = datePremierVersement.GetHashCode();
        result = (result * 397) ^ capitalEmprunte.GetHashCode();
        result = (result * 397) ^ versement.GetHashCode();
        result = (result * 397) ^ taux.GetHashCode();
        result = (result * 397) ^ dureeMois;
        result = (result * 397) ^ frequence.GetHashCode();
        result = (result * 397) ^ DateEmprunt.GetHashCode();
        result = (result * 397) ^ (Description != null ? Description.GetHashCode() : 0);
        return result;
      }
    }

    private string GetDureeCaption()
    {
      switch (Frequence)
      {
        case Frequence.Annuel:
          // Example: 18 months at Annuel shows 1.5 an(s).
          return string.Format("{0} an(s)", Math.Round(dureeMois / 12d, 1));
        case Frequence.Semestriel:
          return string.Format("{0} semestre(s)", Math.Round(dureeMois / 6d, 1));
        case Frequence.Trimestriel:
          return string.Format("{0} trimestre(s)", Math.Round(dureeMois / 3d, 1));
        case Frequence.QuatreMois:
        case Frequence.DeuxMois:
        case Frequence.Mensuel:
        case Frequence.Bimensuel:
          return string.Format("{0} mois", dureeMois);
        case Frequence.DeuxSemaines:
        case Frequence.Hebdomadaire:
          // Weeks are approximated as months / 12 × 52 and truncated, so 6 months gives 26.
          return string.Format("{0} semaine(s)", (int)(((dureeMois / 12d) * 52)));
        default:
          throw new NotSupportedException();
      }
    }

    private void UpdateTable()
    {
      // Rebuilt in place, so a list already handed out by Versements changes too.
      versements.Clear();
      var solde = capitalEmprunte;
      var montantVersement = CalculVersement(this);
      // Periodic rate, e.g. 6% paid monthly gives 0.005.
      var tauxVersement = Taux / GetNombreVersementParAnnee();
      var nombreVersements = NbPaiements();

      var datePmt = NextPmt(DateEmprunt);
      var dateEmprunt = DateEmprunt;

      var premierVersementManuelle = 1;
      // With no principal, or with a first payment on or before the loan date, the schedule is a
      // single row for the whole principal on the loan date.
      if (DateEmprunt < this.datePremierVersement && solde > 0)
      {
        // Steps one period at a time until the first payment date is reached. Ordinary periods
        // charge interest only; the period that would overshoot is cut short, dated on the first
        // payment date, and already repays principal.
        for (; !((dateEmprunt >= this.datePremierVersement) || (datePmt == this.datePremierVersement)); dateEmprunt = datePmt, datePmt = this.NextPmt(datePmt))
        {
          double interet;
          double capital;

          if (this.NextPmt(dateEmprunt) > this.datePremierVersement)
          {
            // Daily interest on the days minus one, e.g. a balance of 10,000, 31 days and 5% give
            // 10,000 × 30 × 0.05 / 365 = 41.10.
            interet = Math.Round(solde * (((datePremierVersement - dateEmprunt).Days - 1) * (Taux / 365)), 2, MidpointRounding.ToEven);
            datePmt = this.datePremierVersement;
            capital = Math.Round(montantVersement - interet, 2, MidpointRounding.ToEven);
            solde -= Math.Round(capital, 2, MidpointRounding.ToEven);
            // Counts the prorated payment so the regular loop starts one payment later.
            premierVersementManuelle++;
          }
          else
          {
            interet = Math.Round(solde * tauxVersement, 2, MidpointRounding.ToEven);
            capital = 0;
          }
          versements.Add(new Versement(datePmt, interet, capital, solde));
        }

        // On réajuste le nombre de versement pour un premier versement personnalisé
        for (int i = premierVersementManuelle; i < nombreVersements; i++)
        {
          var interet = Math.Round(solde * tauxVersement, 2, MidpointRounding.ToEven);
          double capital;
          if (datePmt < datePremierVersement)
          {
            capital = 0;
            versements.Add(new Versement(datePmt, interet, 0, solde));
            // A date still before the first payment adds an interest-only row without using up a
            // payment number.
            i--;
          }
          else
          {
            capital = montantVersement - interet;
            // Caps principal at the remaining balance so the balance never goes below zero.
            if (solde < capital)
              capital = solde;
            solde -= capital;
            versements.Add(new Versement(datePmt, interet, capital, solde));
          }
          datePmt = this.NextPmt(datePmt);
        }
        // The closing row repays whatever leaves exactly CapitalFutur and so absorbs rounding;
        // with CapitalFutur 0 the balance ends at 0.
        var interest = Math.Round(solde * tauxVersement, 2, System.MidpointRounding.ToEven);
        var capita = solde - capitalFutur;
        solde -= capita;
        versements.Add(new Versement(datePmt, interest, capita, solde));
      }
      else
      {
        versements.Add(new Versement(DateEmprunt, 0, capitalEmprunte, 0));
      }
      isDirty = false;
    }

    private int GetNombreVersementParAnnee()
    {
      switch (frequence)
      {
        case Frequence.Annuel:
          return 1;
        case Frequence.Semestriel:
          return 2;
        case Frequence.QuatreMois:
          return 3;
        case Frequence.Trimestriel:
          return 4;
        case Frequence.DeuxMois:
          return 6;
        case Frequence.Mensuel:
          return 12;
        case Frequence.Bimensuel:
          return 24;
        case Frequence.DeuxSemaines:
          return 26;
        case Frequence.Hebdomadaire:
          return 52;
      }
      // Reached for a Frequence value without a case above.
      throw new NotSupportedException();
    }

    private DateTime NextPmt(DateTime date)
    {

      switch (frequence)
      {
        case Frequence.Annuel:
          return date.AddYears(1);
        case Frequence.Semestriel:
          return date.AddMonths(6);
        case Frequence.QuatreMois:
          return date.AddMonths(4);
        case Frequence.Trimestriel:
          return date.AddMonths(3);
        case Frequence.DeuxMois:
          return date.AddMonths(2);
        case Frequence.Mensuel:
          if (isLastDayOfMonth)
          {
            var nextMonth = date.AddMonths(1);
            return new DateTime(nextMonth.Year, nextMonth.Month, DateTime.DaysInMonth(nextMonth.Year, nextMonth.Month));
          }
          return date.AddMonths(1);
        case Frequence.Bimensuel:
          // Alternates between the 15th and the 1st: a date before the 15th moves to the 15th, any
          // other date to the 1st of next month, e.g. Mar 3, Mar 15, Apr 1.
          if (date.Day < 15)
            return date.AddDays(15 - date.Day);
          var nextM = date.AddMonths(1);
          return new DateTime(nextM.Year, nextM.Month, 1);
        case Frequence.DeuxSemaines:
          return date.AddDays(14);
        case Frequence.Hebdomadaire:
          return date.AddDays(7);
        default:
          throw new Exception("La date ne sera pas avancée pour le prochain versement, veuillez vérifier les paramètres utilisés");
      }
    }

    private static double CalculVersement(Emprunt emprunt)
    {
      // Zero principal or zero duration gives a zero payment, which also keeps the zero-rate
      // branch from dividing by zero payments.
      if (emprunt.capitalEmprunte == 0 || emprunt.dureeMois == 0) return 0;

      var nombreVersements = emprunt.GetNombreVersementParAnnee();
      // Same count as the schedule: 18 months at Annuel gives 2 payments.
      var totalPaiements = emprunt.NbPaiements();
      var tauxVersement = emprunt.Taux / nombreVersements;

      // Annuity payment after subtracting the present value of CapitalFutur. Example: 12,000 over
      // 12 months at 12% with nothing left gives rate 0.01 and 12,000 × 0.01 / (1 − 1.01^−12) ≈
      // 1,066.19. At a rate of zero or below, the principal minus CapitalFutur is split evenly.
      if (tauxVersement > 0)
        return Math.Round((emprunt.capitalEmprunte - emprunt.capitalFutur / Math.Pow(1 + tauxVersement, totalPaiements)) * tauxVersement / (1 - 1 / Math.Pow(1 + tauxVersement, totalPaiements)), 2, MidpointRounding.ToEven);
      else
        return Math.Round((emprunt.capitalEmprunte - emprunt.capitalFutur) / totalPaiements, 2, MidpointRounding.ToEven);
    }

    public int NbPaiements()
    {
      var nombreVersements = GetNombreVersementParAnnee();
      // Partial periods round up, e.g. 10 months at Trimestriel gives ceil(3.33) = 4.
      return (int)Math.Ceiling((float)dureeMois / 12 * nombreVersements);
    }
  }
}

/*
 * An immutable row of a loan schedule holding date, interest, principal and remaining balance;
 * amounts are rounded to cents on read, and the payment total is the sum of the rounded parts.
 */
using System;

namespace ZENBELIO.Data.Chiffrier.Details
{
  public class Versement
  {
    private const string StringFormat = "Date: {0} Interet: {1} Capital: {2} Solde: {3} Versement :{4}";

    private readonly DateTime date;
    private readonly double interet;
    private readonly double capital;
    private readonly double solde;

    public DateTime Date
    {
      get { return date; }
    }

    public double Interet
    {
      get { return Math.Round(interet, 2, MidpointRounding.ToEven); }
    }

    public double Capital
    {
      get { return Math.Round(capital, 2, MidpointRounding.ToEven); }
    }

    public double Solde
    {
      // Rounds halves away from zero, unlike Interet and Capital, which round to even: 0.125 gives
      // 0.13 here but 0.12 there.
      get { return Math.Round(solde, 2, MidpointRounding.AwayFromZero); }
    }

    public double Montant
    {
      get { return this.Capital + this.Interet; }
    }

    public Versement(DateTime date, double interet, double capital, double solde)
    {
      this.date = date;
      this.interet = interet;
      this.capital = capital;
      this.solde = solde;
    }

    public override string ToString()
    {
      // Prints the unrounded fields, so the text can differ from the properties in the last
      // digits.
      return string.Format(StringFormat, date.ToShortDateString(), interet, capital, solde, Montant);
    }
  }
}

/*
 * Serves as the base for cost details that track an opening cost plus the year's acquisitions and
 * disposals, with a gain or loss that is either computed or entered by hand. Every setter raises
 * OnDetailChanged. DecalerAnnee rolls the detail into the next year: a subclass hook runs first,
 * then the closing cost becomes the new opening cost and the movements and any manual gain or loss
 * are cleared, and finally the base class shifts its own state.
 */
using System;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Data.Chiffrier.Details
{
  public abstract class DetailCout : Detail
  {
    public static IPeriodeProvider PeriodeProvider { get; set; }

    private Montant coutAnP;
    private Montant coutAcquisition;
    private Montant coutDisposition;
    private Montant disposition;
    /// <summary>
    /// Null means no manual value, in which case PerteGain derives the figure. It is protected so
    /// that subclasses overriding PerteGain can read it.
    /// </summary>
    protected Montant? perteGain;

    #region Propriétés

    public override Montant BilanDebit
    {
      get { return this.CoutAnP; }

    }

    public override Montant BilanCredit
    {
      get { return Montant.Zero; }
    }

    public override Montant ComparatifDebit
    {
      get { return this.CoutAnP; }
    }

    public override Montant ComparatifCredit
    {
      get { return Montant.Zero; }
    }

    public override Montant OperationDebit
    {
      get { return coutAcquisition; }
    }

    public override Montant OperationCredit
    {
      get { return coutDisposition; }
    }

    public Montant CoutAnP
    {
      get { return coutAnP; }
      set
      {
        this.coutAnP = value;
        this.OnDetailChanged();
      }
    }

    public Montant CoutAcquisition
    {
      get { return coutAcquisition; }
      set
      {
        this.coutAcquisition = value;
        this.OnDetailChanged();
      }
    }

    public Montant CoutDisposition
    {
      get { return coutDisposition; }
      set
      {
        this.coutDisposition = value;
        this.OnDetailChanged();
      }
    }

    public Montant CoutAnC
    {
      // Example: CoutAnP 500, acquisitions 200 and disposals 100 give 600.
      get { return coutAnP + coutAcquisition - coutDisposition; }
    }

    public Montant Disposition
    {
      get { return disposition; }
      set
      {
        this.disposition = value;
        this.OnDetailChanged();
      }
    }

    public virtual Montant PerteGain
    {
      // With no manual value this is CoutDisposition minus Disposition, e.g. 100 and 80 give 20.
      // Setting any value, even zero, makes it manual until DeletePerteGain.
      get { return perteGain ?? coutDisposition - disposition; }
      set
      {
        perteGain = value;
        this.OnDetailChanged();
      }
    }


    #endregion

    protected DetailCout(IDetails parent, ISousLigne sousLigne)
      : base(parent, sousLigne)
    {
      coutAnP = Montant.Zero;
      coutAcquisition = Montant.Zero;
      coutDisposition = Montant.Zero;
      disposition = Montant.Zero;
      perteGain = null;
    }

    public bool IsPerteGainManual
    {
      get { return perteGain.HasValue; }
    }

    public void DeletePerteGain()
    {
      this.perteGain = null;
      OnDetailChanged();
    }

    public override void DecalerAnnee(DateTime dateDebut)
    {
      // Runs before the reset so that subclasses still see the ending year's values.
      DecalerAnneeInternal(dateDebut);

      // Must be read before the movements are zeroed; otherwise the opening cost would carry
      // forward unchanged. The fields are written directly, so no change event fires during the
      // shift.
      coutAnP = this.CoutAnC;
      coutAcquisition = Montant.Zero;
      coutDisposition = Montant.Zero;
      disposition = Montant.Zero;
      perteGain = null;

      base.DecalerAnnee(dateDebut);
    }

    protected virtual void DecalerAnneeInternal(DateTime dateDebut) { }
  }
}

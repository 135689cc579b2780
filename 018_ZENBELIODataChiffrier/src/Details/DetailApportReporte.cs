/*
 * Holds a carried-forward contribution detail made of a prior-year balance, a new contribution, an
 * amortization and a short-term portion. Each setter raises OnDetailChanged so that listeners can
 * recompute. The current balance is derived rather than stored. The balance and operation columns
 * split the new contribution according to the static TypeComptabiliteProvider, so that provider
 * must be set before BilanCredit or OperationCredit is read.
 */
using ZENBELIO.Data.Entreprises.Clients.Mandats;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Data.Chiffrier.Details
{
  public class DetailApportReporte : Detail
  {
    /// <summary>
    /// Shared by every instance and read on each BilanCredit and OperationCredit access, so those
    /// getters throw while it is null.
    /// </summary>
    public static ITypeComptabiliteProvider TypeComptabiliteProvider { get; set; }

    private Montant soldeAnP;
    private Montant newApport;
    private Montant amortissement;
    private Montant portionCourtTerme;

    public Montant SoldeAnP
    {
      get { return soldeAnP; }
      set
      {
        soldeAnP = value;
        OnDetailChanged();
      }
    }

    public Montant NewApport
    {
      get { return newApport; }
      set
      {
        newApport = value;
        OnDetailChanged();
      }
    }

    public Montant Amortissement
    {
      get { return amortissement; }
      set
      {
        amortissement = value;
        OnDetailChanged();
      }
    }

    public Montant SoldeAnC
    {
      // Example: SoldeAnP 1000, NewApport 300 and Amortissement 200 give 1100. Amortissement is
      // subtracted here but feeds none of the debit or credit columns below.
      get { return soldeAnP + newApport - amortissement; }
    }

    public Montant PortionCourtTerme
    {
      get { return portionCourtTerme; }
      set
      {
        portionCourtTerme = value; 
        OnDetailChanged();
      }
    }

    public DetailApportReporte(IDetails parent, ISousLigne sousLigne)
      : base(parent, sousLigne)
    {
    }

    public override Montant BilanDebit
    {
      get { return Montant.Zero; }
    }

    /// <summary>
    /// Outside Operation accounting the new contribution goes straight into the balance; under
    /// Operation it shows as an operation credit instead.
    /// </summary>
    public override Montant BilanCredit
    {
      get { return TypeComptabiliteProvider.TypeComptabilite != TypeComptabilite.Operation ? SoldeAnP + NewApport : SoldeAnP; }
    }

    public override Montant ComparatifDebit
    {
      get { return Montant.Zero; }
    }

    public override Montant ComparatifCredit
    {
      get { return SoldeAnP; }
    }

    public override Montant OperationDebit
    {
      get { return Montant.Zero; }
    }

    public override Montant OperationCredit
    {
      // Mirrors BilanCredit: in either accounting type exactly one of the two places carries
      // NewApport, so it is never counted twice.
      get { return TypeComptabiliteProvider.TypeComptabilite == TypeComptabilite.Operation ? this.NewApport : Montant.Zero; }
    }
  }
}

/*
 * Detail section chosen for IDetailPrintFactory.BuildDocument, covering Immobilisations, Dettes,
 * Placements and Encaisse.
 */
namespace ZENBELIO.Core.Print
{
  public enum DetailPrintType
  { 
    Immobilisations,
    Immobilisations_Details,
    Immobilisations_Corporelle,
    Immobilisations_Incorporel,
    Immobilisations_AutreElement, 
    Dettes_LongTerme, 
    Dettes_CourtTerme,
    Placements,
    Encaisse
  }
}

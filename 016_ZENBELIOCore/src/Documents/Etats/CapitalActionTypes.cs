/*
 * Four int-backed capital action categories, explicitly numbered 0 to 3.
 */
namespace ZENBELIO.Core.Documents.Etats
{
  public enum CapitalActionTypes : int
  { 
    Capital_Action   = 0,
    Decrite_Bilan    = 1,
    Autres_Actions   = 2,
    Rachetables_Actions= 3
  }
}

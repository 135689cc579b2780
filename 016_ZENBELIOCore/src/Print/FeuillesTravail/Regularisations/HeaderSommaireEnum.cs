/*
 * Four header kinds, with NotSommaire as the default value 0.
 */
namespace ZENBELIO.Core.Print.FeuillesTravail.Regularisations
{
  public enum HeaderSommaireEnum
  { 
    NotSommaire,
    Sommaire,
    SommaireRegul,
    Comptable
  }
}

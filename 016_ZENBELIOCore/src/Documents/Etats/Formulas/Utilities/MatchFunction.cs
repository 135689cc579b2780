/*
 * Predicate delegate that returns whether a single item matches.
 */
namespace ZENBELIO.Core.Documents.Etats.Formulas.Utilities
{
  public delegate bool MatchFunction<TItem>(TItem item);
}

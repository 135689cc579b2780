/*
 * Delegates that receive a value to apply, one typed and one untyped.
 */
namespace ZENBELIO.Documents.Etats.Formules
{
    public delegate void SetFormula<T>(T value);
    public delegate void SetFormula(object value);
}

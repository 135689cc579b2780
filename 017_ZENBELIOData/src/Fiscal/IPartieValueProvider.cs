/*
 * Exposes one read-only Montant, so consumers can read a value without knowing its source.
 */
using ZENBELIO.Data.Types;

namespace ZENBELIO.Data.Fiscal
{
    public interface IPartieValueProvider
    {
        Montant Value { get; }
    }
}

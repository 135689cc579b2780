/*
 * Supplies the amortization categories as a sequence that callers can only enumerate through this
 * interface.
 */
using System.Collections.Generic;

namespace ZENBELIO.Data.Fiscal
{
    public interface ICategoriesAmortissementProvider
    {
        IEnumerable<CategorieAmortissement> CategoriesAmortissement { get; }
    }
}

/*
 * Maps each PartieType to at most one PartiePersonnelle. The dictionary returned is itself
 * mutable.
 */
using System.Collections.Generic;

namespace ZENBELIO.Data.Fiscal
{
    public interface IPartiePersonnellesProvider
    {
        Dictionary<PartieType, PartiePersonnelle> PartiePersonnelles { get; }
    }
}

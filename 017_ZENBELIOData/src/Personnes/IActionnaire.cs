/*
 * Extends IAdministrateur with a settable share percentage and its own change event.
 */
using System;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Data.Personnes
{
    public interface IActionnaire : ICloneable,
                                     IAdministrateur
    {
        Pourcentage PourcentageParts { get; set; }
        event EventHandler PourcentagePartsChanged;
    }
}

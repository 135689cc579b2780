/*
 * A view control holding a Pourcentage value, with a PourcentageChanged event.
 */
using System;
using ZENBELIO.Data.Types;
namespace ZENBELIO.Data.Controllers.Common
{
    public interface IPourcentageControl : IControl
    {
        Pourcentage Pourcentage { get; set; }

        event EventHandler PourcentageChanged;
    }
}

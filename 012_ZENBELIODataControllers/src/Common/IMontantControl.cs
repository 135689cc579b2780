/*
 * A view control holding a Montant value, with a MontantChanged event.
 */
using System;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Data.Controllers.Common
{
    public interface IMontantControl : IControl
    {
        Montant Montant { get; set; }
        event EventHandler MontantChanged;
    }
}

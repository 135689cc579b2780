/*
 * A view control holding an Appellation value and an IAppellationProvider, with an
 * AppellationChanged event.
 */
using System;
using ZENBELIO.Data.Personnes;

namespace ZENBELIO.Data.Controllers.Personnes
{
    public interface IAppellationControl : IControl
    {
        Appellation Appellation { get; set; }
        IAppellationProvider AppellationProvider { get; set; }

        event EventHandler AppellationChanged;
    }
}

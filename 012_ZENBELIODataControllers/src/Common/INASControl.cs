/*
 * A view control holding a NAS value, with a NASChanged event.
 */
using System;
using ZENBELIO.Data.Types;


namespace ZENBELIO.Data.Controllers.Common
{
    public interface INASControl : IControl
    {
        NAS NAS { get; set; }
        event EventHandler NASChanged;
    }
}

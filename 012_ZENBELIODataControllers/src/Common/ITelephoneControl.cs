/*
 * A view control holding a Telephone value, with a TelephoneChanged event.
 */
using System;
using ZENBELIO.Data.Types;
namespace ZENBELIO.Data.Controllers.Common
{
    public interface ITelephoneControl : IControl
    {
        Telephone Telephone { get; set; }
        event EventHandler TelephoneChanged;
    }
}

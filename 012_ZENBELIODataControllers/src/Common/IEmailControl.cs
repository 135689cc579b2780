/*
 * A view control holding an Email value, with an EmailChanged event.
 */
using System;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Data.Controllers.Common
{
    public interface IEmailControl : IControl
    {
        Email Email { get; set; }
        event EventHandler EmailChanged;
    }
}

/*
 * A view control holding a CodePostalCanadien value, with a change event.
 */
using System;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Data.Controllers.Common
{
    public interface ICodePostalControl : IControl
    {
        CodePostalCanadien CodePostal { get; set; }
        event EventHandler CodePostalChanged;
    }
}

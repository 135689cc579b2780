/*
 * A view control holding a DateTime and a read-only flag, with a date-change event.
 */
using System;
namespace ZENBELIO.Data.Controllers.Common
{
    public interface IDateControl : IControl
    {
        DateTime Date { get; set; }
        bool ReadOnly { get; set; }

        event EventHandler DateChanged;
    }
}

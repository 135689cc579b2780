/*
 * A view control with a checked flag and a change event.
 */
using System;

namespace ZENBELIO.Data.Controllers.Common
{
    public interface ICheckBoxControl : IControl
    {
        bool Checked { get; set; }
        event EventHandler CheckedChanged;
    }
}

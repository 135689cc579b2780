/*
 * A view control with text, multiline and read-only flags, and a TextAccepted event.
 */
using System;

namespace ZENBELIO.Data.Controllers.Common
{
    public interface ITextControl : IControl
    {
        string Text { get; set; }
        bool Multiline { get; set; }
        bool ReadOnly { get; set; }
        event EventHandler TextAccepted;
    }
}

/*
 * A sequence entry exposing its text, whether it is activated, and a TextChanged event.
 */
using System;

namespace ZENBELIO.Documents.Sequences
{
    public interface ISequenceItem
    {
        event EventHandler TextChanged;

        bool IsActivated { get; }
        string Text { get; }
    }
}

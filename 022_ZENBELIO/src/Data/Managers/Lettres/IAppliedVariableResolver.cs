/*
 * Contract exposing a resolved Text together with a TextChanged event for change notification.
 */
using System;

namespace ZENBELIO.Data.Managers.Lettres
{
    public interface IAppliedVariableResolver
    {
        string Text { get; }
        event EventHandler TextChanged;
    }
}

/*
 * Contract answering cell visibility per CellModel, with a ConditionsChanged event.
 */
using System;
using ZENBELIO.Documents.Etats.Modeles;

namespace ZENBELIO.Documents.Etats
{
    public interface ICellVisibilityProvider
    {
        bool IsCellVisible(CellModel cell);
        event EventHandler ConditionsChanged;
    }
}

/*
 * Event data that carries the chiffrier item a selection refers to.
 */
using System;

namespace ZENBELIO.Data.Chiffrier
{
    public class ChiffrierItemSelectionEventArgs : EventArgs
    {
        public IChiffrierItem Item { get; set; }
    }
}

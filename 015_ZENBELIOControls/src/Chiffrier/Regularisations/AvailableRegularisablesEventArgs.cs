/*
 * Event data holding a settable sequence of IChiffrierItem, so a handler can assign Items for
 * whoever raised the event to read back afterwards.
 */
using System;
using ZENBELIO.Data.Chiffrier;
using System.Collections.Generic;

namespace ZENBELIO.Controls.Chiffrier.Regularisations {
    public class AvailableRegularisablesEventArgs : EventArgs {
        public IEnumerable<IChiffrierItem> Items { get; set; }
    }
}

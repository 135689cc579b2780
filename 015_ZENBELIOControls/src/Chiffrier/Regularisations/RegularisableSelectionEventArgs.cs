/*
 * Event data with a publicly settable IRegularisable, so a handler can hand the selection back to
 * the raiser.
 */
using System;
using ZENBELIO.Data.Chiffrier.Regularisations;

namespace ZENBELIO.Controls.Chiffrier.Regularisations {
    public class RegularisableSelectionEventArgs : EventArgs {
        public IRegularisable Regularisable { get; set; }
    }
}

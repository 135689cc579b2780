/*
 * Event data naming one IRegularisable, set only through the constructor; EcrituresList forwards
 * it with LigneDisplayRequested from a child control.
 */
using System;
using ZENBELIO.Data.Chiffrier.Regularisations;

namespace ZENBELIO.Controls.Chiffrier.Regularisations {
    public class RegularisableEventArgs : EventArgs {
        public IRegularisable Regularisable { get; private set; }

        public RegularisableEventArgs(IRegularisable regularisable) {
            Regularisable = regularisable;
        }
    }
}

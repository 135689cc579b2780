/*
 * Wraps one DetailImmoFiscale in EventArgs so an event can hand it to its handlers, with Detail
 * fixed at construction.
 */
using System;

namespace ZENBELIO.Data.Chiffrier.Fiscal.Immobilisations
{
    public class DetailFiscalEventArgs : EventArgs
    {
        private readonly DetailImmoFiscale detail;

        public DetailImmoFiscale Detail
        {
            get { return detail; }
        }

        public DetailFiscalEventArgs(DetailImmoFiscale detail)
        {
            this.detail = detail;
        }
    }

}

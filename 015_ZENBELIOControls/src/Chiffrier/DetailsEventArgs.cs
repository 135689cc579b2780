/*
 * Carries one IDetails value as the payload of an event, set at construction and read-only to
 * handlers afterwards.
 */
using ZENBELIO.Data.Chiffrier.Details;
using System;

namespace ZENBELIO.Controls.Chiffrier
{
    public class DetailsEventArgs : EventArgs
    {

        #region Properties

        public IDetails Details { get; private set; }

        #endregion Properties

        #region Constructors

        public DetailsEventArgs(IDetails details)
        {
            this.Details = details;
        }

        #endregion Constructors
    }
}

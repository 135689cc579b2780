using System;

namespace ZENBELIO.Data.Fiscal
{
    /// <summary>
    /// Argument of a DefaultRateChanged event
    /// </summary>
    public class DefaultRateChangedEventArgs : EventArgs
    {
        /// <summary>
        /// The value is kept as a double, so handlers get the raw number rather than a Pourcentage.
        /// </summary>
        private readonly double oldRate;
        /// <summary>
        /// Gives the old rate, before the event.
        /// </summary>
        public double OldRate
        {
            get { return oldRate; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="oldRate">the old default rate</param>
        public DefaultRateChangedEventArgs(double oldRate)
        {
            this.oldRate = oldRate;
        }
    }
}

/*
 * Contract for a view that shows activation state. Its properties hold the state and the record's
 * product, user, key and date, and its methods show or clear messages and errors.
 */
using System;

namespace Commons.Activation
{
    public interface IActivationView
    {
        #region Properties

        bool IsActivated { get; set; }
        bool ActivationRequired { get; set; }
        string Product { get; set; }
        string UserName { get; set; }
        string ActivationKey { get; set; }
        DateTime ActivationDate { get; set; }
        #endregion

        #region Methods

        void ReportError(string message);
        void ReportMessage(string message);
        void ClearError();
        void Clear();

        #endregion
    }
}

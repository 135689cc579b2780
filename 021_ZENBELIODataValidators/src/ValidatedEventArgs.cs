/*
 * Event data for Validated that exposes, read-only, the error list ValidatorBase.Validate() has
 * just produced and is about to return.
 */
using System;

namespace ZENBELIO.Data.Validators
{
    public class ValidatedEventArgs : EventArgs
    {
        #region Properties
        private ErrorList _ErrorList;

        public ErrorList ErrorList
        {
            get
            {
                return _ErrorList;
            }
        }
        #endregion

        #region Constructors
        public ValidatedEventArgs(ErrorList _ErrorList)
        {
            this._ErrorList = _ErrorList;
        }
        #endregion
    }
}

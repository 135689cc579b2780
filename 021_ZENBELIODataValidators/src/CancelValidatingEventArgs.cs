/*
 * Cancelable event data for the Validating event that carries the error list being filled. A
 * handler may set Cancel and put its own list here, and ValidatorBase.Validate() then returns that
 * list instead of running the validator's own checks.
 */
namespace ZENBELIO.Data.Validators
{
    public class CancelValidatingEventArgs : System.ComponentModel.CancelEventArgs
    {
        #region Properties
        private ErrorList _ErrorList;

        public ErrorList ErrorList
        {
            get
            {
                return _ErrorList;
            }
            set
            {
                _ErrorList = value;
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor for CancelValidatingEventArgs.
        /// </summary>
        public CancelValidatingEventArgs(ErrorList _ErrorList)
        {
            this._ErrorList = _ErrorList;
        }
        #endregion
    }
}

/*
 * Immutable pair of a field name and an error message. The constructor is internal, so code
 * outside this assembly cannot build one; ErrorList.AddError(field, message) builds it instead.
 */
namespace ZENBELIO.Data.Validators
{
    public class ErrorItem
    {
        #region Properties
        private string _Field;
        public string Field
        {
            get
            {
                return _Field;
            }
        }

        private string _Message;
        public string Message
        {
            get
            {
                return _Message;
            }
        }
        #endregion

        #region Constructors
        internal ErrorItem(string _Field, string _Message)
        {
            this._Field = _Field;
            this._Message = _Message;
        }
        #endregion
    }
}

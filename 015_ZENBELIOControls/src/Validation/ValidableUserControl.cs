/*
 * Base user control that shows validation errors beside its child controls. ShowErrorList clears
 * earlier marks and records whether the list was empty. Then, for each mapped field with errors,
 * it finds the mapped control anywhere under this control and sets the field's message on it.
 * ValidateData, CommitChanges and Rollback throw unless overridden.
 */
using System;
using System.Windows.Forms;
using Commons;
using ZENBELIO.Data.Validators;

namespace ZENBELIO.Controls.Validation
{
    public partial class ValidableUserControl : UserControl, IValidableControl
    {
        FieldControlMapping _FieldControlMapping;
        public FieldControlMapping FieldControlMapping
        {
            get { return _FieldControlMapping; }
            set { _FieldControlMapping = value; }
        }
        /// <summary>
        /// False until ShowErrorList first runs.
        /// </summary>
        bool _IsValid;
        public virtual bool IsValid
        {
            get { return _IsValid; }
        }
        public virtual void ValidateData()
        {
            throw new PureVirtualMethodException();
        }
        public virtual void CommitChanges()
        {
            throw new PureVirtualMethodException();
        }
        public virtual void Rollback()
        {
            throw new PureVirtualMethodException();
        }
        public ValidableUserControl()
        {
            InitializeComponent();
        }
        protected void ShowErrorList(ErrorList _errorlist)
        {
            ClearErrors();
            // Validity counts every error, including errors on fields with no mapping, which get
            // no mark.
            _IsValid = _errorlist.ErrorCount == 0;
            // FieldControlMapping must be assigned before this call, because the loop enumerates
            // it.
            foreach(string field in _FieldControlMapping)
            {
                string controlname;
                if (_errorlist.HasErrors(field) && _FieldControlMapping.TryGetControlName(field, out controlname))
                {
                    Control[] controlFound = this.Controls.Find(controlname, true);
                    if (controlFound.Length >= 1)
                    {
                        ErrorProvider.SetError(controlFound[0], _errorlist.GetMessage(field));
                    }
                    else
                    {
                        // Throwing mid-loop leaves the marks already set for earlier fields.
                        throw new Exception("Could not find control '" + controlname + "'");
                    }
                }
            }
        }
        protected void ClearErrors()
        {
            ErrorProvider.Clear();
        }
    }
}

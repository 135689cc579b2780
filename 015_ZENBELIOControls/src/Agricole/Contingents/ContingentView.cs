/*
 * Binds one Contingent to a label, a text box and a numeric input in both directions. Setting
 * Contingent fills the inputs through ShowData, and edits to the description or quantity are
 * written straight back into the current Contingent. The _AllowChanges flag is cleared while
 * ShowData fills the inputs, so the change handlers ignore those programmatic updates.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using ZENBELIO.Data.Agricole.Contingents;
using DevComponents.DotNetBar;
using DevComponents.Editors;
using DevComponents.DotNetBar.Controls;

namespace ZENBELIO.Controls.Agricole.Contingents
{
    public partial class ContingentView : UserControl
    {
        #region groupes qualifiants


        public Contingent Contingent
        {
            get { return _Contingent; }
            // Any assignment, null included, refreshes the inputs at once.
            set 
            { 
                _Contingent = value;
                this.ShowData();
            }
        }

        private Contingent _Contingent;
        /// <summary>
        /// False by default and during ShowData; the change handlers only write to the Contingent
        /// while it is true.
        /// </summary>
        private bool _AllowChanges;
        #endregion

        public ContingentView()
        {
            this.InitializeComponent();
            _Description.TextChanged+=new EventHandler(_Description_TextChanged);
            _Quantite.ValueChanged+=new EventHandler(_Quantite_ValueChanged);
            // The handler is already attached, but no Contingent is set yet, so this reset writes
            // nothing back.
            _Quantite.Value = 0.0f;
        }

        private void ShowData()
        {
            // Marshals the call onto the control's UI thread when the setter runs on another
            // thread; the outer call returns once the invoked run finishes.
            if (this.InvokeRequired)
            {
                this.Invoke(new Action(ShowData));
                return;
            }
            // The Contingent has already been replaced, so without this guard the blanks below
            // would be written into the new object.
            _AllowChanges = false;
            _Type.Text = string.Empty;
            _Description.Text = string.Empty;
            _Quantite.Value = 0.0f;
           
            if (this._Contingent != null)
            {
                _Type.Text = this._Contingent.ContingentType.ToString();
                _Description.Text = this._Contingent.Description;
                _Quantite.Value = this._Contingent.Quantite;
            }
            _AllowChanges = true;
        }

        private void _Description_TextChanged(object sender, EventArgs e)
        {
            if (this._Contingent != null && _AllowChanges == true)
            {
                this._Contingent.Description = _Description.Text;
            }
        }

        private void _Quantite_ValueChanged(object sender, EventArgs e)
        {
            if (this._Contingent != null && _AllowChanges == true)
            {
                // The input holds a double, so the value is narrowed to float here.
                this._Contingent.Quantite = (float)_Quantite.Value;
            }
        }
    }
}

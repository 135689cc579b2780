/*
 * Lets the user pick one adjustable chiffrier line. Initialize clears the previous choice, gives
 * the list the chiffrier manager's current chiffrier and disables OK. The list's SelectionChanged
 * keeps OK enabled only while a line is selected. The list's SelectionCompleted and the OK button
 * both go through Select, which stores the line in Selected, sets the parent form's result to OK
 * and signals completion. Cancel clears Selected and signals completion, closing with the button's
 * Cancel result.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Commons.FormManagement.ObjectManipulation;
using DevComponents.DotNetBar;
using ZENBELIO.Controls.Chiffrier.Regularisations;
using ZENBELIO.Core.Managers;

namespace ZENBELIO.UI.Chiffrier
{
    /// <summary>
    /// Picks the chiffrier line an adjusting entry posts to ("Ligne du chiffrier"), in the list of
    /// the open chiffrier's adjustable lines. Enter or a double click in the list, or OK, selects;
    /// Cancel selects nothing.
    /// </summary>
    public class IRegularisableSelector : ObjectSelector
    {
        private readonly IChiffrierManager chiffrierManager;
        private IRegularisableSelectionList selectionList;
        private FlowLayoutPanel flowLayoutPanel1;
        private ButtonX btnCancel;
        private ButtonX btnOK;

        public IRegularisableSelector(IChiffrierManager chiffrierManager)
        {
            if (chiffrierManager == null) throw new ArgumentNullException("chiffrierManager");
            this.chiffrierManager = chiffrierManager;
            InitializeComponent();
            selectionList.SelectionChanged += (sender, e) => btnOK.Enabled = selectionList.SelectedRegularisable != null;
            selectionList.SelectionCompleted += (sender, e) => Select();
            btnOK.Click += (sender, e) => Select();
            btnCancel.Click += (sender, e) =>
            {
                Selected = null;
                OnManipulationCompleted();
            };
        }

        public override void Initialize()
        {
            base.Initialize();
            Selected = null;
            // The chiffrier is read at each Initialize rather than at construction, so the list
            // shows the chiffrier that is open when the selector is opened.
            selectionList.Chiffrier = chiffrierManager.Chiffrier;
            btnOK.Enabled = false;
        }

        /// <summary>
        /// Hides Control.Select with a private method. When no line is selected it returns without
        /// completing, so the dialog stays open.
        /// </summary>
        private new void Select()
        {
            if (selectionList.SelectedRegularisable == null)
                return;
            Selected = selectionList.SelectedRegularisable;
            ParentForm.DialogResult = DialogResult.OK;
            OnManipulationCompleted();
        }

        private void InitializeComponent()
        {
            selectionList = new IRegularisableSelectionList();
            flowLayoutPanel1 = new FlowLayoutPanel();
            btnCancel = new ButtonX();
            btnOK = new ButtonX();
            flowLayoutPanel1.SuspendLayout();
            SuspendLayout();
            selectionList.Dock = DockStyle.Fill;
            selectionList.Name = "selectionList";
            flowLayoutPanel1.AutoSize = true;
            flowLayoutPanel1.Controls.Add(btnCancel);
            flowLayoutPanel1.Controls.Add(btnOK);
            flowLayoutPanel1.Dock = DockStyle.Bottom;
            flowLayoutPanel1.FlowDirection = FlowDirection.RightToLeft;
            flowLayoutPanel1.Name = "flowLayoutPanel1";
            btnCancel.ColorTable = eButtonColor.OrangeWithBackground;
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(75, 23);
            btnCancel.Text = "Annuler";
            btnOK.ColorTable = eButtonColor.OrangeWithBackground;
            btnOK.Name = "btnOK";
            btnOK.Size = new Size(75, 23);
            btnOK.Text = "OK";
            Controls.Add(selectionList);
            Controls.Add(flowLayoutPanel1);
            Name = "IRegularisableSelector";
            Size = new Size(520, 480);
            flowLayoutPanel1.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}

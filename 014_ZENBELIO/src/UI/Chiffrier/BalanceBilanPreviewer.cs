/*
 * Previewer that receives a balance plan through Initialize, lists its moves, and on Appliquer
 * hands that same plan back to the manager given to the constructor; both buttons end by raising
 * OnManipulationCompleted.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Commons.FormManagement.ObjectManipulation;
using DevComponents.DotNetBar;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Managers;

namespace ZENBELIO.UI.Chiffrier
{
    /// <summary>
    /// "Faire balancer le bilan": shows the rounding moves the balance manager plans between
    /// sub-lines (source, destination, cents moved) so that the rounded balance sheet balances, and
    /// applies them on "Appliquer". When the balance sheet already balances, or cannot be balanced
    /// by moving cents, it says so and there is nothing to apply.
    /// </summary>
    public class BalanceBilanPreviewer : ObjectModifier
    {
        private readonly BilanBalanceManager bilanBalanceManager;
        /// <summary>
        /// Replaced on each Initialize and null when the object is not a BalanceActions; OK is
        /// enabled only when it holds a possible plan with moves.
        /// </summary>
        private BilanBalanceManager.BalanceActions balanceActions;

        private Label labelMessage;
        private ListView listViewMoves;
        private FlowLayoutPanel flowLayoutPanel1;
        private ButtonX btnCancel;
        private ButtonX btnOK;

        public BalanceBilanPreviewer(BilanBalanceManager bilanBalanceManager)
        {
            if (bilanBalanceManager == null) throw new ArgumentNullException("bilanBalanceManager");
            this.bilanBalanceManager = bilanBalanceManager;
            InitializeComponent();
            btnOK.Click += BtnOkClick;
            btnCancel.Click += (sender, e) => OnManipulationCompleted();
        }

        public override void Initialize(object obj)
        {
            base.Initialize(obj);
            balanceActions = obj as BilanBalanceManager.BalanceActions;

            // Cleared first so a later Initialize does not add to the rows of an earlier plan.
            listViewMoves.Items.Clear();
            // hasMoves needs Possible too, so a plan that is not possible shows no rows and keeps
            // OK disabled, even if it lists moves.
            bool hasMoves = balanceActions != null && balanceActions.Possible && balanceActions.Moves.Any();
            if (balanceActions == null || !balanceActions.Possible)
                labelMessage.Text = "Le bilan ne peut pas être balancé automatiquement en déplaçant les arrondis des lignes.";
            else if (!hasMoves)
                labelMessage.Text = "Le bilan est déjà balancé.";
            else
            {
                labelMessage.Text = "Les montants suivants seront déplacés pour faire balancer le bilan :";
                foreach (BilanBalanceManager.Move move in balanceActions.Moves)
                {
                    // One row per move, in the plan's order, with its Decimals value in the
                    // Montant column.
                    listViewMoves.Items.Add(new ListViewItem(new[] { Describe(move.Source), Describe(move.Destination), move.Decimals.ToString() }));
                }
            }
            listViewMoves.Visible = hasMoves;
            btnOK.Enabled = hasMoves;
        }

        private static string Describe(ISousLigne sousLigne)
        {
            // A null side shows as an empty cell.
            return sousLigne == null ? string.Empty : sousLigne.NoSousLigneComplet + " - " + sousLigne.Libelle;
        }

        private void BtnOkClick(object sender, EventArgs e)
        {
            bilanBalanceManager.ApplyBalanceActions(balanceActions);
            OnManipulationCompleted();
        }

        /// <summary>
        /// The Fill list view is added first, so the later docked label and button bar take their
        /// space before it does.
        /// </summary>
        private void InitializeComponent()
        {
            labelMessage = new Label();
            listViewMoves = new ListView();
            flowLayoutPanel1 = new FlowLayoutPanel();
            btnCancel = new ButtonX();
            btnOK = new ButtonX();
            flowLayoutPanel1.SuspendLayout();
            SuspendLayout();
            labelMessage.Dock = DockStyle.Top;
            labelMessage.Height = 36;
            labelMessage.Name = "labelMessage";
            labelMessage.Padding = new Padding(6);
            listViewMoves.Columns.Add("Ligne source", 220);
            listViewMoves.Columns.Add("Ligne destination", 220);
            listViewMoves.Columns.Add("Montant", 80, HorizontalAlignment.Right);
            listViewMoves.Dock = DockStyle.Fill;
            listViewMoves.FullRowSelect = true;
            listViewMoves.Name = "listViewMoves";
            listViewMoves.View = View.Details;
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
            btnCancel.Text = "Fermer";
            btnOK.ColorTable = eButtonColor.OrangeWithBackground;
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Name = "btnOK";
            btnOK.Size = new Size(75, 23);
            btnOK.Text = "Appliquer";
            Controls.Add(listViewMoves);
            Controls.Add(labelMessage);
            Controls.Add(flowLayoutPanel1);
            Name = "BalanceBilanPreviewer";
            Size = new Size(560, 300);
            flowLayoutPanel1.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}

/*
 * Edits one Partie through a drop-down of shares and two numeric controls. Both property setters
 * end in ShowData, which copies the Partie into the three controls with allowChanges cleared.
 * Change events raised by that copy are thus not written back into the Partie. An amount or
 * percentage typed by the user is written to the Partie, then ShowData rereads all three fields.
 * The other field then shows whatever the Partie now holds. The share list and the Partie can be
 * set in either order, because each setter reselects the Partie's share.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using ZENBELIO.Controls.Common;
using ZENBELIO.Data.Fiscal;

namespace ZENBELIO.Controls.Fiscal
{
    /// <summary>
    /// Edits one Partie: which personal share it belongs to, and its amount or percentage (setting
    /// one clears the other, as Partie does). The control is enabled only while a Partie is set.
    /// </summary>
    public class PartiePersonnelleView : UserControl
    {
        private IEnumerable<PartiePersonnelle> partiePersonnelles;
        private Partie partie;
        private bool allowChanges;
        private TableLayoutPanel tableLayoutPanel1;
        private ComboBox _PartiePersonnelle;
        private MontantControl _Montant;
        private PourcentageControl _Pourcentage;

        public PartiePersonnelleView()
        {
            InitializeComponent();
            _PartiePersonnelle.SelectedIndexChanged += (sender, e) =>
            {
                // A share change writes only the share and does not redisplay; SelectedItem is
                // null when nothing is selected.
                if (partie != null && allowChanges) partie.PartiePersonnelle = _PartiePersonnelle.SelectedItem as PartiePersonnelle;
            };
            _Montant.MontantChanged += (sender, e) =>
            {
                if (partie == null || !allowChanges) return;
                partie.Montant = _Montant.Montant;
                // Redisplay so the percentage control shows the value the Partie holds after the
                // amount was set.
                ShowData();
            };
            _Pourcentage.PourcentageChanged += (sender, e) =>
            {
                if (partie == null || !allowChanges) return;
                partie.Pourcentage = _Pourcentage.Pourcentage;
                ShowData();
            };
        }

        /// <summary>
        /// The shares offered in the list, one per PartieType.
        /// </summary>
        public IEnumerable<PartiePersonnelle> PartiePersonnelles
        {
            get { return partiePersonnelles; }
            set
            {
                partiePersonnelles = value;
                // The old items are removed first. Cast<object> is needed because Items.AddRange
                // takes an object array.
                _PartiePersonnelle.Items.Clear();
                if (partiePersonnelles != null) _PartiePersonnelle.Items.AddRange(partiePersonnelles.Cast<object>().ToArray());
                // Reselects the current Partie's share in the new list.
                ShowData();
            }
        }

        public Partie Partie
        {
            get { return partie; }
            set
            {
                partie = value;
                // With no Partie the whole control is disabled. The event handlers also check for
                // null, so a change raised anyway writes nothing.
                Enabled = partie != null;
                ShowData();
            }
        }

        private void ShowData()
        {
            allowChanges = false;
            _PartiePersonnelle.SelectedItem = partie == null ? null : partie.PartiePersonnelle;
            // Without a Partie both numeric controls show zero.
            _Montant.Montant = partie == null ? ZENBELIO.Data.Types.Montant.Zero : partie.Montant;
            _Pourcentage.Pourcentage = partie == null ? ZENBELIO.Data.Types.Pourcentage.Zero : partie.Pourcentage;
            allowChanges = true;
        }

        /// <summary>
        /// Puts a label in column 0, which is 90 pixels wide, and the control docked in column 1,
        /// which takes the remaining width.
        /// </summary>
        private void AddRow(string label, Control control, int row)
        {
            this.tableLayoutPanel1.Controls.Add(new LabelX { AutoSize = true, Dock = DockStyle.Fill, Text = label }, 0, row);
            control.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Controls.Add(control, 1, row);
        }

        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this._PartiePersonnelle = new System.Windows.Forms.ComboBox();
            this._Montant = new ZENBELIO.Controls.Common.MontantControl();
            this._Pourcentage = new ZENBELIO.Controls.Common.PourcentageControl();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 90F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            AddRow("Partie", this._PartiePersonnelle, 0);
            AddRow("Montant", this._Montant, 1);
            AddRow("Pourcentage", this._Pourcentage, 2);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            // 
            // _PartiePersonnelle
            // 
            this._PartiePersonnelle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._PartiePersonnelle.Name = "_PartiePersonnelle";
            // 
            // PartiePersonnelleView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "PartiePersonnelleView";
            this.Size = new System.Drawing.Size(240, 108);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}

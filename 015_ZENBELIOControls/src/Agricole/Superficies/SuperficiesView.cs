/*
 * Lists a client's land areas as fixed-layout rows in a scrolling top-down panel and binds each
 * row's inputs back to its Superficie, so no separate save step exists here. The Superficies
 * setter clears and refills the panel, and CreateRow builds each row and wires its two edit
 * events. InitializeComponent sets up the panel that the setter writes into.
 */
using System;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using DevComponents.Editors;
using ZENBELIO.Data.Agricole.Superficies;

namespace ZENBELIO.Controls.Agricole.Superficies
{
    /// <summary>
    /// One row per land area of the client (type, quantity, description), laid out like the quota
    /// rows; edits are written straight into the Superficie.
    /// </summary>
    public class SuperficiesView : UserControl
    {
        private SuperficieCollection superficies;
        private FlowLayoutPanel _Rows;

        public SuperficiesView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each assignment rebuilds the rows; null leaves the list empty.
        /// </summary>
        public SuperficieCollection Superficies
        {
            get { return superficies; }
            set
            {
                superficies = value;
                _Rows.SuspendLayout();
                _Rows.Controls.Clear();
                if (superficies != null)
                {
                    foreach (var superficie in superficies)
                    {
                        _Rows.Controls.Add(CreateRow(superficie));
                    }
                }
                _Rows.ResumeLayout();
            }
        }

        /// <summary>
        /// Builds a 510 by 22 panel with three controls at fixed x offsets 1, 68 and 154, where the
        /// type is only displayed and quantity and description are edited in place; a zero margin
        /// lets consecutive rows touch.
        /// </summary>
        private static Control CreateRow(Superficie superficie)
        {
            var row = new Panel { Size = new System.Drawing.Size(510, 22), Margin = new Padding(0) };
            var type = new LabelX { Text = superficie.SuperficieType.ToString(), Location = new System.Drawing.Point(1, -1), Size = new System.Drawing.Size(62, 23) };
            var quantite = new DoubleInput { Location = new System.Drawing.Point(68, 0), Size = new System.Drawing.Size(80, 20), Value = superficie.Quantite };
            var description = new TextBoxX { Location = new System.Drawing.Point(154, 0), Size = new System.Drawing.Size(352, 20), Text = superficie.Description };
            // Each handler captures its own superficie, so every row keeps writing to its own
            // item; the double is narrowed to float on each change, e.g. 12.5 is stored as 12.5f.
            quantite.ValueChanged += (sender, e) => superficie.Quantite = (float)quantite.Value;
            description.TextChanged += (sender, e) => superficie.Description = description.Text;
            row.Controls.Add(type);
            row.Controls.Add(quantite);
            row.Controls.Add(description);
            return row;
        }

        private void InitializeComponent()
        {
            this._Rows = new System.Windows.Forms.FlowLayoutPanel();
            this.SuspendLayout();
            // 
            // _Rows
            // 
            this._Rows.AutoScroll = true;
            this._Rows.Dock = System.Windows.Forms.DockStyle.Fill;
            this._Rows.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this._Rows.Name = "_Rows";
            this._Rows.WrapContents = false;
            // 
            // SuperficiesView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._Rows);
            this.Name = "SuperficiesView";
            this.Size = new System.Drawing.Size(691, 129);
            this.ResumeLayout(false);
        }
    }
}

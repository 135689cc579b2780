/*
 * Shows a client's quota collection as a scrolling top-down stack of ContingentView controls, one
 * per item. Assigning Contingents rebuilds the whole stack inside the panel that
 * InitializeComponent creates, and the constructor creates that panel before the setter can run.
 */
using System.Windows.Forms;
using ZENBELIO.Data.Agricole.Contingents;

namespace ZENBELIO.Controls.Agricole.Contingents
{
    /// <summary>
    /// One ContingentView row per quota of the client, stacked top-down.
    /// </summary>
    public class ContingentsView : UserControl
    {
        private ContingentCollection contingents;
        private FlowLayoutPanel _Rows;

        public ContingentsView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Each assignment rebuilds the rows; null leaves the list empty.
        /// </summary>
        public ContingentCollection Contingents
        {
            get { return contingents; }
            set
            {
                contingents = value;
                _Rows.SuspendLayout();
                // Old rows are removed before new ones are added, so a reassignment never shows
                // rows from two collections; layout runs once, at ResumeLayout.
                _Rows.Controls.Clear();
                if (contingents != null)
                {
                    foreach (var contingent in contingents)
                    {
                        _Rows.Controls.Add(new ContingentView { Contingent = contingent });
                    }
                }
                _Rows.ResumeLayout();
            }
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
            // ContingentsView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._Rows);
            this.Name = "ContingentsView";
            this.Size = new System.Drawing.Size(691, 110);
            this.ResumeLayout(false);
        }
    }
}

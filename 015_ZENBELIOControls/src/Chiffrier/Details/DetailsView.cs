using System;
using System.Drawing;
using System.Windows.Forms;
using ZENBELIO.Data.Chiffrier.Details;

namespace ZENBELIO.Controls.Chiffrier.Details
{
    /// <summary>
    /// Base of the detail panels shown under a chiffrier line: holds the grid and the details being
    /// edited, and passes the details' events on to the subclass.
    /// </summary>
    public class DetailsView : UserControl
    {
        /// <summary>
        /// Used only to measure sample strings when sizing columns and rows.
        /// </summary>
        public static readonly Graphics DummyGraphics = Graphics.FromImage(new Bitmap(1, 1));

        private IDetails details;

        public DetailsView()
        {
            Grid = new SourceGrid3.Grid { Dock = DockStyle.Fill, Name = "Grid" };
            Controls.Add(Grid);
            RowHeight = (int)DummyGraphics.MeasureString(" 12345678901234567890 ", GridsStyle.Font).Height;
        }

        protected SourceGrid3.Grid Grid { get; private set; }

        /// <summary>
        /// Row height of the form-like views: a 20-digit sample measured in the grid font.
        /// </summary>
        protected int RowHeight { get; set; }

        /// <summary>
        /// Setting the details moves the event subscriptions from the old details to the new ones,
        /// then lets the subclass rebuild its grid.
        /// </summary>
        public IDetails Details
        {
            get { return details; }
            set
            {
                if (details != null)
                {
                    details.DetailAdded -= OnDetailAdded;
                    details.DetailRemoved -= OnDetailRemoved;
                    details.DetailInserted -= OnDetailInserted;
                    details.DetailsChanged -= details_DetailsChanged;
                }
                details = value;
                if (details != null)
                {
                    details.DetailAdded += OnDetailAdded;
                    details.DetailRemoved += OnDetailRemoved;
                    details.DetailInserted += OnDetailInserted;
                    details.DetailsChanged += details_DetailsChanged;
                }
                OnDetailsChanged();
            }
        }

        protected virtual void OnDetailsChanged()
        {
        }

        /// <summary>
        /// A detail put at a given place (a partial disposal's new line) rebuilds the view.
        /// </summary>
        private void OnDetailInserted(object sender, DetailEventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(() => OnDetailInserted(sender, e)));
                return;
            }
            OnDetailsChanged();
        }

        protected virtual void details_DetailsChanged(object sender, EventArgs e)
        {
        }

        protected virtual void OnDetailAdded(object sender, DetailEventArgs e)
        {
        }

        protected virtual void OnDetailRemoved(object sender, DetailEventArgs e)
        {
        }
    }
}

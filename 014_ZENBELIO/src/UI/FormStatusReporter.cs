using System;
using System.Drawing;
using System.Windows.Forms;
using ZENBELIO.Core.Managers;

namespace ZENBELIO.UI
{
    /// <summary>
    /// Small modal window that shows what a long task running on a worker thread is doing: a status
    /// line, a progress bar (fraction done, 0 to 1) and the errors it reports. The worker reports
    /// through IStatusReporter and ends the dialog by hiding it through Invoke, so the window's
    /// handle is made at construction: Invoke then works before ShowDialog starts.
    /// </summary>
    public class FormStatusReporter : Form, IStatusReporter
    {
        private readonly Label labelStatus;
        private readonly ProgressBar progressBar;

        public FormStatusReporter()
        {
            labelStatus = new Label
            {
                Dock = DockStyle.Fill,
                TextAlign = ContentAlignment.MiddleCenter,
                Text = "Veuillez patienter..."
            };
            progressBar = new ProgressBar
            {
                Dock = DockStyle.Bottom,
                Height = 18,
                Minimum = 0,
                Maximum = 100,
                Style = ProgressBarStyle.Marquee
            };

            SuspendLayout();
            Controls.Add(labelStatus);
            Controls.Add(progressBar);
            ClientSize = new Size(380, 90);
            ControlBox = false;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "ZENBELIO";
            Name = "FormStatusReporter";
            ResumeLayout(false);

            CreateHandle();
        }

        /// <summary>
        /// Hiding the shown dialog ends ShowDialog through its DialogResult: under Mono a modal
        /// form ended by Hide leaves its owner and the other windows disabled.
        /// </summary>
        protected override void SetVisibleCore(bool value)
        {
            if (!value && Modal && DialogResult == DialogResult.None)
            {
                DialogResult = DialogResult.OK;
                return;
            }
            base.SetVisibleCore(value);
        }

        public void SetStatus(string status)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<string>(SetStatus), status);
                return;
            }
            labelStatus.Text = status;
        }

        public void ChangePercentageComplete(double percentage)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<double>(ChangePercentageComplete), percentage);
                return;
            }
            progressBar.Style = ProgressBarStyle.Continuous;
            progressBar.Value = (int)Math.Round(Math.Max(0, Math.Min(1, percentage)) * 100);
        }

        public void ReportError(string message)
        {
            if (InvokeRequired)
            {
                Invoke(new Action<string>(ReportError), message);
                return;
            }
            MessageBox.Show(this, message, "ZENBELIO", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}

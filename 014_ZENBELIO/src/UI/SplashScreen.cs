using System;
using System.Drawing;
using System.Windows.Forms;
using Commons.DependencyInjection;
using Commons.Utils;
using ZENBELIO.Core.Managers;
using ZENBELIO.Properties;

namespace ZENBELIO.UI
{
    /// <summary>
    /// The window shown while the program starts: logo, active year, version and "Chargement...".
    /// Program shows it before the slow registrations, hands it to UpdateTools as the window that
    /// owns update messages, and hides it once the main form is on screen.
    /// </summary>
    public static class SplashScreen
    {
        private static SplashForm form;

        /// <summary>
        /// Shows the splash on the calling (UI) thread and paints it at once, since the message loop
        /// only starts with Application.Run. The year comes from the container's active-year
        /// provider.
        /// </summary>
        public static void Show(IContainer container)
        {
            if (form != null && !form.IsDisposed)
                return;

            form = new SplashForm(container.Resolve<IActiveYearProvider>().Year);
            form.Show();
            form.Refresh();
            Application.DoEvents();
        }

        public static Form getForm()
        {
            return form;
        }

        /// <summary>
        /// Closes the splash; does nothing when it was never shown or is already gone. Safe from
        /// any thread.
        /// </summary>
        public static void Hide()
        {
            Form splash = form;
            if (splash == null || splash.IsDisposed)
                return;

            if (splash.InvokeRequired)
            {
                splash.Invoke(new MethodInvoker(Hide));
                return;
            }
            splash.Close();
            splash.Dispose();
        }

        public static void Activate()
        {
            if (form != null && !form.IsDisposed)
                form.Activate();
        }

        public static void Focus()
        {
            if (form != null && !form.IsDisposed)
                form.Focus();
        }

        private class SplashForm : Form
        {
            public SplashForm(string year)
            {
                var logo = new PictureBox
                {
                    Image = Resources.logo_long550,
                    SizeMode = PictureBoxSizeMode.CenterImage,
                    Dock = DockStyle.Top,
                    Height = 160,
                    BackColor = Color.White
                };
                var title = new Label
                {
                    Text = "ZENBELIO " + year,
                    Font = new Font(FontFamily.GenericSansSerif, 16F, FontStyle.Bold),
                    TextAlign = ContentAlignment.MiddleCenter,
                    Dock = DockStyle.Top,
                    Height = 40
                };
                var version = new Label
                {
                    Text = "Version " + UpdateTools.getVersion(),
                    TextAlign = ContentAlignment.MiddleCenter,
                    Dock = DockStyle.Top,
                    Height = 24
                };
                var status = new Label
                {
                    Text = "Chargement...",
                    TextAlign = ContentAlignment.MiddleCenter,
                    Dock = DockStyle.Fill
                };

                SuspendLayout();
                Controls.Add(status);
                Controls.Add(version);
                Controls.Add(title);
                Controls.Add(logo);
                BackColor = Color.White;
                ClientSize = new Size(550, 260);
                FormBorderStyle = FormBorderStyle.None;
                ShowInTaskbar = false;
                StartPosition = FormStartPosition.CenterScreen;
                TopMost = true;
                Text = "ZENBELIO";
                Name = "SplashScreen";
                ResumeLayout(false);
            }
        }
    }
}

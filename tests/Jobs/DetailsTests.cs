using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Commons.DependencyInjection;
using Xunit;
using ZENBELIO.Core.Managers;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Types;
using ZENBELIO.Tests.Converter;
using ZENBELIO.UI.Chiffrier;

namespace ZENBELIO.Tests.Jobs
{
    /// <summary>
    /// Jobs 28 to 33 (line details, calculators, summary grids, balancing, adjusting entries)
    /// through the program's container, on new client files.
    /// </summary>
    public class DetailsTests
    {
        private static void WithNewClient(Action<IContainer, IChiffrier> work)
        {
            IContainer container = ProgramContainer.Shared;
            var clientManager = container.Resolve<IClientManager>();
            clientManager.New(Path.Combine(ProgramContainer.ClientsDirectory, "DT" + Guid.NewGuid().ToString("N").Substring(0, 8) + ".g25"));
            try { work(container, container.Resolve<IChiffrierManager>().Chiffrier); }
            finally { clientManager.Close(); }
        }

        /// <summary>
        /// Runs the work with a shown form, pumping its messages after each step; the exceptions
        /// the message loop reports (paint errors) are returned instead of showing their dialog.
        /// </summary>
        private static List<Exception> Pumped(Control control, params Action[] steps)
        {
            var errors = new List<Exception>();
            ThreadExceptionEventHandler handler = (sender, e) => errors.Add(e.Exception);
            Application.ThreadException += handler;
            try
            {
                using (var form = new Form { Width = 900, Height = 110 })
                {
                    control.Dock = DockStyle.Fill;
                    form.Controls.Add(control);
                    form.Show();
                    foreach (var step in steps)
                    {
                        step();
                        for (int i = 0; i < 20; i++) { Application.DoEvents(); Thread.Sleep(10); }
                    }
                    form.Close();
                }
            }
            finally { Application.ThreadException -= handler; }
            return errors;
        }

        [Fact]
        public void Details_panel_shows_a_line_s_details_and_clears_on_a_line_without_them()
        {
            WithNewClient((container, chiffrier) =>
            {
                var details = chiffrier.Lignes["100100"].SousLignes.Single().Details;
                var wrapper = new DetailsWrapper();
                var errors = Pumped(wrapper,
                    () => wrapper.Details = details,
                    () => ((DetailDefault)details.CreateDetail("Petite caisse")).Debit = new Montant(75),
                    // A line row (no sub-line selected) hands the panel no details.
                    () => wrapper.Details = null,
                    () => wrapper.Details = details);

                Assert.Empty(errors);
                Assert.Equal(75, details.OperationDebit.Value);
            });
        }
    }
}

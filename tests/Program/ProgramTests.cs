using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using Xunit;
using ZENBELIO.Managers;
using ZENBELIO.UI;

namespace ZENBELIO.Tests.Startup
{
    public class ProgramTests
    {
        // The recent-client list as RecentClientManager writes RecentClient.xml and reads it
        // back: the four most recently opened files, newest first, one entry per file.
        [Fact]
        public void RecentClientsKeepTheFourLatestFilesAcrossASaveAndLoad()
        {
            var clients = new RecentClientCollection();
            var start = new DateTime(2025, 3, 1, 9, 0, 0);
            for (int i = 0; i < 5; i++)
                clients.Add(new RecentClient("C" + i, "Client " + i, start.AddDays(i), "/clients/C" + i + ".g25"));
            clients.Add(new RecentClient("C1", "Client 1 renommé", start.AddDays(10), "/clients/C1.g25"));

            var serializer = new XmlSerializer(typeof(RecentClientCollection));
            var xml = new StringWriter();
            serializer.Serialize(xml, clients);
            var read = (RecentClientCollection)serializer.Deserialize(new StringReader(xml.ToString()));

            Assert.Equal(new[] { "C1", "C4", "C3", "C2" }, read.Select(c => c.FolderName).ToArray());
            Assert.Equal("Client 1 renommé", read.First().CorporateName);
            Assert.Equal(start.AddDays(10), read.First().LastOpened);
        }

        // Open and save run on a worker thread behind the status window: the worker reports its
        // progress and hides the window through Invoke, which ends ShowDialog.
        [Fact]
        public void StatusWindowClosesWhenTheWorkerHidesIt()
        {
            using (var reporter = new FormStatusReporter())
            {
                string shown = null;
                ThreadPool.QueueUserWorkItem(state =>
                {
                    reporter.SetStatus("Conversion de dossier en cours...");
                    reporter.ChangePercentageComplete(0.5);
                    reporter.Invoke((MethodInvoker)(() => shown = reporter.Controls.OfType<Label>().Single().Text));
                    reporter.Invoke((MethodInvoker)reporter.Hide);
                });
                reporter.ShowDialog();

                Assert.Equal("Conversion de dossier en cours...", shown);
                Assert.Equal(50, reporter.Controls.OfType<ProgressBar>().Single().Value);
            }
        }
    }
}

/*
 * Tests ActivationManager and ActivationForm against a local HTTP server or against an address
 * where nothing answers. A refused key must leave the copy not activated and write no activation
 * file. An unreachable server must be reported as such. The form must format the key and show the
 * refusal in red, and must reject a malformed key without asking the server.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Commons.Activation;
using Xunit;

namespace ZENBELIO.Tests.Activation
{
    // Activation against the activation server, here the local stand-in that refuses every key.
    public class ActivationTests : IDisposable
    {
        /// <summary>
        /// Random.Next(1000) gives 0 to 999, so the port falls between 19000 and 19999.
        /// </summary>
        private readonly int port = 19000 + new Random().Next(1000);
        private readonly System.Net.HttpListener server;

        public ActivationTests()
        {
            // xUnit builds a new instance of the class for each test, so each test starts its own
            // server here and stops it in Dispose.
            server = LocalServers.Program.Start(port, Path.GetTempPath());
        }

        public void Dispose() => server.Stop();

        private string ServerUrl => "http://127.0.0.1:" + port + "/";

        /// <summary>
        /// This is the file a successful activation would leave behind, so the refusal test checks
        /// that it does not exist.
        /// </summary>
        private static string ActivationFile(string product) =>
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), @"ExampleVendor\" + product, "Activation.infos");

        [Fact]
        public void ActivateRefusedByTheServerLeavesTheCopyNotActivated()
        {
            var manager = new ActivationManager("ZENBELIO-test", ServerUrl);

            ActivationStatus status = manager.Activate("ABCD-1234-EFGH-5678", "comptable");

            Assert.Equal(ActivationStatus.UnexistingActivationKey, status);
            Assert.True(manager.ActivationRequired);
            Assert.False(manager.Activated);
            Assert.False(File.Exists(ActivationFile("ZENBELIO-test")));
        }

        [Fact]
        public void ActivateWithNoServerAnsweringReportsItUnreachable()
        {
            // Nothing is expected to listen on loopback port 1, so the connection is refused and
            // Activate must map that to ServerUnreachable.
            var manager = new ActivationManager("ZENBELIO-test", "http://127.0.0.1:1/");

            Assert.Equal(ActivationStatus.ServerUnreachable, manager.Activate("ABCD-1234-EFGH-5678", "comptable"));
            Assert.False(manager.Activated);
        }

        // The form's Activer button (a DotNetBar ButtonX stand-in) reaches the form's handler, which
        // formats the key, asks the server and shows the refusal in red.
        [Fact]
        public void ActiverButtonShowsTheServersRefusal()
        {
            using (var form = new ActivationForm(new ActivationManager("ZENBELIO-test", ServerUrl)))
            {
                form.Show();
                form.UserName = "comptable";
                // The key is typed in lowercase without dashes, and after the click it must read
                // back as ABCD-1234-EFGH-5678, in four uppercase groups of four.
                form.ActivationKey = "abcd1234efgh5678";

                ((Button) form.Controls.Find("buttonActivateDeactivate", true)[0]).PerformClick();

                Label error = (Label) form.Controls.Find("labelError", true)[0];
                Assert.Equal("ABCD-1234-EFGH-5678", form.ActivationKey);
                Assert.Equal("La clé d'activation fournie n'existe pas sur notre serveur d'activation.", error.Text);
                Assert.Equal(Color.Red, error.ForeColor);
                Assert.False(form.IsActivated);
            }
        }

        [Fact]
        public void MalformedKeyIsReportedWithoutAskingTheServer()
        {
            // Through this unreachable address any request would fail, so seeing the format
            // message shows that the key was checked before the server was contacted.
            using (var form = new ActivationForm(new ActivationManager("ZENBELIO-test", "http://127.0.0.1:1/")))
            {
                form.Show();
                // The key has only three groups instead of four.
                form.ActivationKey = "ABCD-1234-EFGH";

                ((Button) form.Controls.Find("buttonActivateDeactivate", true)[0]).PerformClick();

                Assert.Equal("Le format de la clé d'activation est incorrect.", form.Controls.Find("labelError", true)[0].Text);
            }
        }
    }
}

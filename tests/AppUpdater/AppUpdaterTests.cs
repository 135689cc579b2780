using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Xunit;

namespace ZENBELIO.Tests.AppUpdater
{
    public class AppUpdaterTests
    {
        // Started with (exe path, date, URL), the updater downloads the zip and unzips it over its folder;
        // an entry whose path leads out of the folder ("../x") is left out.
        [Fact]
        public void DownloadsTheZipAndUnzipsItOverTheInstallFolder()
        {
            string root = Install(), app = Path.Combine(root, "app"), served = Path.Combine(root, "srv");
            Directory.CreateDirectory(served);
            using (var zip = ZipFile.Open(Path.Combine(served, "update.zip"), ZipArchiveMode.Create))
            {
                using (var w = new StreamWriter(zip.CreateEntry("ZENBELIO.exe").Open())) w.Write("new");
                using (var w = new StreamWriter(zip.CreateEntry("lisezmoi.txt").Open())) w.Write("notes");
                using (var w = new StreamWriter(zip.CreateEntry("../x").Open())) w.Write("x");
            }
            int port = 18000 + new Random().Next(1000);
            var server = LocalServers.Program.Start(port, served);
            try
            {
                Assert.Equal(0, Run(app, "http://127.0.0.1:" + port + "/update/2025/update.zip", app, false));
                Assert.Equal("new", File.ReadAllText(Path.Combine(app, "ZENBELIO.exe")));
                Assert.Equal("notes", File.ReadAllText(Path.Combine(app, "lisezmoi.txt")));
                Assert.False(File.Exists(Path.Combine(app, "tmp.zip")));
                Assert.False(File.Exists(Path.Combine(root, "x")));
                Assert.False(File.Exists(Path.Combine(app, "x")));
            }
            finally
            {
                server.Stop();
                Directory.Delete(root, true);
            }
        }

        // A served archive that cannot be read ends the update as failed: the updater exits with an
        // error code and keeps the archive. Its messages are closed with the Enter key.
        [Fact]
        public void UnreadableArchiveEndsTheUpdateAsFailed()
        {
            string root = Install(), app = Path.Combine(root, "app"), served = Path.Combine(root, "srv");
            Directory.CreateDirectory(served);
            File.WriteAllText(Path.Combine(served, "update.zip"), "not an archive");
            int port = 18000 + new Random().Next(1000);
            var server = LocalServers.Program.Start(port, served);
            try
            {
                Assert.NotEqual(0, Run(app, "http://127.0.0.1:" + port + "/update/2025/update.zip", app, true));
                Assert.True(File.Exists(Path.Combine(app, "tmp.zip")));
            }
            finally
            {
                server.Stop();
                Directory.Delete(root, true);
            }
        }

        // A download that fails partway ends the update as failed and keeps the installed program.
        [Fact]
        public void DownloadFailedPartwayEndsTheUpdateAsFailedAndKeepsTheProgram()
        {
            string root = Install(), app = Path.Combine(root, "app");
            try
            {
                Assert.NotEqual(0, Run(app, Serve(Zip("ZENBELIO.exe", new string('n', 200000)), true), app, true));
                Assert.Equal("old", File.ReadAllText(Path.Combine(app, "ZENBELIO.exe")));
            }
            finally { Directory.Delete(root, true); }
        }

        // With protect_config set to "1", a config file already in the program folder is kept, even when
        // the updater is started from another working folder (here the zip is served with no length).
        [Fact]
        public void ProtectedConfigIsKeptWhenStartedFromAnotherFolder()
        {
            string root = Install(), app = Path.Combine(root, "app"), config = Path.Combine(app, "AppUpdater.exe.config");
            File.WriteAllText(config, File.ReadAllText(config).Replace("<AppUpdater.Properties.Settings>",
                "<AppUpdater.Properties.Settings><setting name=\"protect_config\" serializeAs=\"String\"><value>1</value></setting>"));
            string kept = File.ReadAllText(config);
            try
            {
                Assert.Equal(0, Run(app, Serve(Zip("ZENBELIO.exe", "new", "AppUpdater.exe.config", "other"), false), root, false));
                Assert.Equal("new", File.ReadAllText(Path.Combine(app, "ZENBELIO.exe")));
                Assert.Equal(kept, File.ReadAllText(config));
            }
            finally { Directory.Delete(root, true); }
        }

        // A file held open by another program cannot be written now: the check answers false instead of throwing.
        [Fact]
        public void FileInUseCannotBeWritten()
        {
            string path = Path.GetTempFileName();
            try
            {
                using (new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
                    Assert.False(global::AppUpdater.AppUpdaterUI.CanWriteFile(path));
                Assert.True(global::AppUpdater.AppUpdaterUI.CanWriteFile(path));
            }
            finally { File.Delete(path); }
        }

        // Copies the built updater into a new temp folder's "app" beside an old ZENBELIO.exe; returns the temp folder.
        private static string Install()
        {
            string root = Path.Combine(Path.GetTempPath(), "appupd-" + Guid.NewGuid().ToString("N")), app = Path.Combine(root, "app");
            Directory.CreateDirectory(app);
            string built = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../001_AppUpdater/bin/Release"));
            foreach (var f in new[] { "AppUpdater.exe", "AppUpdater.exe.config", "DotNetZip.dll" })
                File.Copy(Path.Combine(built, f), Path.Combine(app, f));
            File.WriteAllText(Path.Combine(app, "ZENBELIO.exe"), "old");
            return root;
        }

        // Runs the updater in app on url from the working folder dir; closeMessages closes its messages with Enter.
        private static int Run(string app, string url, string dir, bool closeMessages)
        {
            var start = new ProcessStartInfo("mono", "\"" + Path.Combine(app, "AppUpdater.exe") + "\" \"file://" + Path.Combine(app, "ZENBELIO.exe") + "\" 0 " + url)
            { WorkingDirectory = dir, UseShellExecute = false };
            using (var process = Process.Start(start))
            {
                for (int i = 0; i < 60 && !process.WaitForExit(1000); i++)
                    if (closeMessages)
                        using (var key = Process.Start(new ProcessStartInfo("xdotool", "key Return") { UseShellExecute = false }))
                            key.WaitForExit();
                bool exited = process.HasExited;
                if (!exited) process.Kill();
                Assert.True(exited);
                return process.ExitCode;
            }
        }

        // Serves data once over HTTP/1.0: whole with no length, or (cutOff) half of it after a Content-Length of the
        // whole, then the connection is reset (Mono reports no error for a connection simply closed early).
        private static string Serve(byte[] data, bool cutOff)
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Task.Run(() =>
            {
                using (var socket = listener.AcceptSocket())
                {
                    var buffer = new byte[4096];
                    string request = "";
                    for (int n = 1; n > 0 && !request.Contains("\r\n\r\n"); request += Encoding.ASCII.GetString(buffer, 0, n))
                        n = socket.Receive(buffer);
                    socket.Send(Encoding.ASCII.GetBytes("HTTP/1.0 200 OK\r\n" + (cutOff ? "Content-Length: " + data.Length + "\r\n" : "") + "\r\n"));
                    socket.Send(data, cutOff ? data.Length / 2 : data.Length, SocketFlags.None);
                    if (cutOff)
                    {
                        System.Threading.Thread.Sleep(500);
                        socket.LingerState = new LingerOption(true, 0);
                    }
                }
                listener.Stop();
            });
            return "http://127.0.0.1:" + ((IPEndPoint) listener.LocalEndpoint).Port + "/update.zip";
        }

        private static byte[] Zip(params string[] nameThenText)
        {
            var mem = new MemoryStream();
            using (var zip = new ZipArchive(mem, ZipArchiveMode.Create, true))
                for (int i = 0; i < nameThenText.Length; i += 2)
                    using (var w = new StreamWriter(zip.CreateEntry(nameThenText[i]).Open())) w.Write(nameThenText[i + 1]);
            return mem.ToArray();
        }
    }
}

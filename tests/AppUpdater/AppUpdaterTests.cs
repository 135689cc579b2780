using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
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
            string root = Path.Combine(Path.GetTempPath(), "appupd-" + Guid.NewGuid().ToString("N"));
            string app = Path.Combine(root, "app"), served = Path.Combine(root, "srv");
            Directory.CreateDirectory(app);
            Directory.CreateDirectory(served);
            string built = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../001_AppUpdater/bin/Release"));
            foreach (var f in new[] { "AppUpdater.exe", "AppUpdater.exe.config", "DotNetZip.dll" })
                File.Copy(Path.Combine(built, f), Path.Combine(app, f));
            File.WriteAllText(Path.Combine(app, "ZENBELIO.exe"), "old");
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
                var start = new ProcessStartInfo("mono", "AppUpdater.exe \"file://" + Path.Combine(app, "ZENBELIO.exe") + "\" 0 http://127.0.0.1:" + port + "/update/2025/update.zip")
                { WorkingDirectory = app, UseShellExecute = false };
                using (var process = Process.Start(start))
                {
                    Assert.True(process.WaitForExit(60000));
                    Assert.Equal(0, process.ExitCode);
                }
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
            string root = Path.Combine(Path.GetTempPath(), "appupd-" + Guid.NewGuid().ToString("N"));
            string app = Path.Combine(root, "app"), served = Path.Combine(root, "srv");
            Directory.CreateDirectory(app);
            Directory.CreateDirectory(served);
            string built = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../001_AppUpdater/bin/Release"));
            foreach (var f in new[] { "AppUpdater.exe", "AppUpdater.exe.config", "DotNetZip.dll" })
                File.Copy(Path.Combine(built, f), Path.Combine(app, f));
            File.WriteAllText(Path.Combine(app, "ZENBELIO.exe"), "old");
            File.WriteAllText(Path.Combine(served, "update.zip"), "not an archive");
            int port = 18000 + new Random().Next(1000);
            var server = LocalServers.Program.Start(port, served);
            try
            {
                var start = new ProcessStartInfo("mono", "AppUpdater.exe \"file://" + Path.Combine(app, "ZENBELIO.exe") + "\" 0 http://127.0.0.1:" + port + "/update/2025/update.zip")
                { WorkingDirectory = app, UseShellExecute = false };
                using (var process = Process.Start(start))
                {
                    for (int i = 0; i < 60 && !process.WaitForExit(1000); i++)
                        using (var key = Process.Start(new ProcessStartInfo("xdotool", "key Return") { UseShellExecute = false }))
                            key.WaitForExit();
                    Assert.True(process.HasExited);
                    Assert.NotEqual(0, process.ExitCode);
                }
                Assert.True(File.Exists(Path.Combine(app, "tmp.zip")));
            }
            finally
            {
                server.Stop();
                Directory.Delete(root, true);
            }
        }
    }
}

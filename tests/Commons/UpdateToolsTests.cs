/*
 * Checks UpdateTools.ValidInstallationMD5 against a main_md5.xml that lists ZENBELIO.exe with its
 * MD5. The check must be true while the file matches the listed hash and false once its content
 * changes.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using Commons.Utils;
using Xunit;

namespace ZENBELIO.Tests.Base
{
    public class UpdateToolsTests
    {
        [Fact]
        public void ValidInstallationMD5_ComparesInstalledFilesWithMainMd5Xml()
        {
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            string previous = Environment.CurrentDirectory;
            try
            {
                // ValidInstallationMD5 takes no folder and the files are written by relative path,
                // so the current directory is pointed at a fresh temp folder and restored in
                // finally.
                Environment.CurrentDirectory = folder;
                File.WriteAllText("ZENBELIO.exe", "programme");
                string md5;
                using (var stream = File.OpenRead("ZENBELIO.exe"))
                    md5 = UpdateTools.ToHex(MD5.Create().ComputeHash(stream), false);
                File.WriteAllText("main_md5.xml", "<files><file MD5=\"" + md5 + "\" Updater=\"0\">ZENBELIO.exe</file></files>");
                Assert.True(UpdateTools.ValidInstallationMD5());

                File.WriteAllText("ZENBELIO.exe", "programme modifié");
                Assert.False(UpdateTools.ValidInstallationMD5());
            }
            finally
            {
                Environment.CurrentDirectory = previous;
                Directory.Delete(folder, true);
            }
        }
    }
}

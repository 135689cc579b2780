/*
 * Tests that drive the shared client manager through new, save, autosave, close and open cycles on
 * files in the clients directory, checking what data comes back, whether write access is granted
 * and what happens to the lock file next to each client file. Values set through the entreprise
 * client manager are written by the client manager's Save and read back after Open, so the two
 * managers work on the same open file.
 */
using System;
using System.IO;
using Commons;
using Commons.DependencyInjection;
using Xunit;
using ZENBELIO.Core;
using ZENBELIO.Core.Managers;
using ZENBELIO.Documents.MissionExamen;
using ZENBELIO.Exceptions;
using ZENBELIO.Tests.Converter;

namespace ZENBELIO.Tests.Core
{
    /// <summary>
    /// Client files created, saved, closed and opened again through the client
    /// manager of the program's container (built like Program.Main, shared by the whole run).
    /// </summary>
    public class ClientFileTests
    {
        private static string NewFileName()
        {
            // "CF" plus eight hex characters of a fresh GUID gives each test its own file name, so
            // tests sharing the clients directory do not collide.
            return Path.Combine(ProgramContainer.ClientsDirectory, "CF" + Guid.NewGuid().ToString("N").Substring(0, 8) + ".g25");
        }

        [Fact]
        public void NewClientFileIsSavedAndOpensAgain()
        {
            IContainer container = ProgramContainer.Shared;
            var clientManager = container.Resolve<IClientManager>();
            var entrepriseClientManager = container.Resolve<IEntrepriseClientManager>();
            string file = NewFileName();

            clientManager.New(file);
            entrepriseClientManager.EntrepriseClient.RaisonSociale = "Ferme Tremblay inc.";
            // Save then Close before reopening, so the assertion reads what was stored on disk,
            // not what is still in memory.
            clientManager.Save();
            clientManager.Close();
            try
            {
                clientManager.Open(file, true, null);
                // A write open of a file nobody else locks must grant write access.
                Assert.True(clientManager.WriteAccess);
                Assert.Equal("Ferme Tremblay inc.", entrepriseClientManager.EntrepriseClient.RaisonSociale);
            }
            finally
            {
                clientManager.Close();
            }
        }

        /// <summary>
        /// A newer autosave that cannot be copied into the year folder (its package holds no data
        /// files) gives way to the next older one, which is recovered (the same autosave was
        /// offered again and again, and the open never ended).
        /// </summary>
        [Fact]
        public void AutosaveThatFailsToLoadGivesWayToTheOlderOne()
        {
            var clientManager = ProgramContainer.Shared.Resolve<IClientManager>();
            var entrepriseClientManager = ProgramContainer.Shared.Resolve<IEntrepriseClientManager>();
            string file = NewFileName();
            string kept = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            clientManager.New(file);
            entrepriseClientManager.EntrepriseClient.RaisonSociale = "Sauvegardé";
            clientManager.Save();
            // Only the autosave carries this change, so the saved file alone would give back
            // "Sauvegardé".
            entrepriseClientManager.EntrepriseClient.RaisonSociale = "Récupéré";
            clientManager.Autosave();
            string autosaveDirectory = clientManager.ClientAutosaveDirectory;
            // The autosave just written is the first file in the directory without a .zip
            // extension.
            string autosave = Array.Find(Directory.GetFiles(autosaveDirectory), f => Path.GetExtension(f) != ".zip");
            // The autosave is kept outside the directory while Close runs and put back afterwards,
            // so whatever Close does to the autosave directory cannot remove it.
            File.Move(autosave, kept);
            clientManager.Close();
            File.Move(kept, autosave);
            // The pause makes the package created next newer than the restored autosave.
            System.Threading.Thread.Sleep(50);
            string other = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllText(other, "autre");
            // A package holding only a text file becomes the newest autosave, one with no data
            // files to copy into the year folder.
            using (var package = FilePackage.Create(Path.Combine(autosaveDirectory, Path.GetRandomFileName())))
            {
                package.PackageFile(other);
                package.SaveAndClose();
            }

            int offered = 0;
            // The first two offers are accepted and any later one is cancelled. The broken newer
            // package is offered first and fails, the older autosave is offered second and loads,
            // so a count of exactly 2 shows the offers stopped.
            EventHandler<AutosaveLoadEventArgs> accept = (s, e) => e.Cancel = ++offered > 2;
            clientManager.AutosaveLoadRequest += accept;
            try
            {
                clientManager.Open(file, true, null);
                Assert.Equal(2, offered);
                Assert.Equal("Récupéré", entrepriseClientManager.EntrepriseClient.RaisonSociale);
            }
            finally
            {
                // The handler is removed so later tests on the shared manager do not get it.
                clientManager.AutosaveLoadRequest -= accept;
                clientManager.Close();
                File.Delete(other);
            }
        }

        [Fact]
        public void NewClientFileHasTheReviewForms()
        {
            IContainer container = ProgramContainer.Shared;
            var clientManager = container.Resolve<IClientManager>();
            clientManager.New(NewFileName());
            try
            {
                // The form exists right after New, with no save or reopen.
                Assert.NotNull(container.Resolve<MissionExamenManager>().GetForm(FormTypes.ImportanceRelative));
            }
            finally
            {
                clientManager.Close();
            }
        }

        [Fact]
        public void FileLockedByAnotherUserOpensReadOnlyOnly()
        {
            var clientManager = ProgramContainer.Shared.Resolve<IClientManager>();
            string file = NewFileName();
            clientManager.New(file);
            clientManager.Close();
            // The lock file sits beside the client file and is named "~" plus the file name plus
            // ".lock".
            string lockFile = Path.Combine(Path.GetDirectoryName(file), "~" + Path.GetFileName(file) + ".lock");
            File.WriteAllText(lockFile, "AUTREPOSTE;autre;false");

            // A write open is refused while another user holds the lock, but a read-only open of
            // the same file succeeds.
            Assert.Throws<FileLockedException>(() => clientManager.Open(file, true, null));
            clientManager.Open(file, false, null);
            try
            {
                Assert.False(clientManager.WriteAccess);
            }
            finally
            {
                clientManager.Close();
            }
            // The unchanged content shows the read-only open and close neither rewrote nor removed
            // the other user's lock.
            Assert.Equal("AUTREPOSTE;autre;false", File.ReadAllText(lockFile));
        }

        /// <summary>
        /// A read-only open refused because the file needs upgrading keeps the lock of the user
        /// who holds the file read-write.
        /// </summary>
        [Fact]
        public void RefusedReadOnlyOpenKeepsTheOtherUsersLock()
        {
            var clientManager = ProgramContainer.Shared.Resolve<IClientManager>();
            string file = NewFileName();
            clientManager.New(file);
            clientManager.Close();
            var inf = new InfFile();
            inf.Read(file);
            // Writing an older Data version into the file makes the next open require an upgrade.
            inf.SetValue("Versions", "Data", "1.53");
            inf.Write(file);
            string lockFile = Path.Combine(Path.GetDirectoryName(file), "~" + Path.GetFileName(file) + ".lock");
            File.WriteAllText(lockFile, "AUTREPOSTE;autre;false");

            // A read-only open cannot upgrade, so it throws.
            Assert.Throws<InvalidOperationException>(() => clientManager.Open(file, false, null));
            Assert.True(File.Exists(lockFile));
        }

        /// <summary>
        /// A previous-year file gives up its lock at open, so closing it keeps the lock another
        /// user took meanwhile.
        /// </summary>
        [Fact]
        public void ClosingAPreviousYearFileKeepsTheOtherUsersLock()
        {
            var clientManager = ProgramContainer.Shared.Resolve<IClientManager>();
            string file = Path.ChangeExtension(NewFileName(), clientManager.LastYearFileExtension);
            // The text after the first two characters of the extension is read as a two-digit
            // year, so ".g24" would give 2024.
            int lastYear = int.Parse(clientManager.LastYearFileExtension.Substring(2)) + 2000;
            clientManager.New(file);
            var periode = ProgramContainer.Shared.Resolve<IEntrepriseClientManager>().EntrepriseClient.Periodes.Courant;
            // The current period covers that whole year, matching the previous-year extension.
            periode.Debut = new DateTime(lastYear, 1, 1);
            periode.Fin = new DateTime(lastYear, 12, 31);
            clientManager.Save();
            clientManager.Close();

            clientManager.Open(file, true, null);
            string lockFile = Path.Combine(Path.GetDirectoryName(file), "~" + Path.GetFileName(file) + ".lock");
            // Written after the open, this lock stands for another user taking the file meanwhile.
            File.WriteAllText(lockFile, "AUTREPOSTE;autre;false");
            clientManager.Close();
            Assert.True(File.Exists(lockFile));
            // The lock is removed by hand, since Close is expected to leave it.
            File.Delete(lockFile);
        }
    }
}

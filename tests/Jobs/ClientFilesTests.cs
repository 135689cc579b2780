/*
 * Drives whole client-file operations through the IClientManager of the program's shared
 * container. It covers saving under a new name, carrying last year's file into this year,
 * same-year conversion, restoring the final archive, autosave recovery, cloning, closing, schema
 * update on open, and a fixed asset with no date. Each test creates a randomly named file in the
 * clients directory and reads the client through IEntrepriseClientManager or IChiffrierManager,
 * which show whichever file is open. Each test closes in a finally block. Lock files and autosaves
 * are checked directly on disk.
 */
using System;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using Commons;
using Xunit;
using ZENBELIO.Core.Managers;
using ZENBELIO.Tests.Converter;

namespace ZENBELIO.Tests.Jobs
{
    /// <summary>
    /// Client files through the client manager of the program's container (new,
    /// save, open and the lock are in tests/Core/ClientFileTests.cs).
    /// </summary>
    public class ClientFilesTests
    {
        private static IClientManager ClientManager => ProgramContainer.Shared.Resolve<IClientManager>();

        /// <summary>
        /// Each access resolves from the shared container. After Open, its EntrepriseClient is the
        /// client of the file just opened, which the assertions rely on.
        /// </summary>
        private static IEntrepriseClientManager EntrepriseClientManager => ProgramContainer.Shared.Resolve<IEntrepriseClientManager>();

        /// <summary>
        /// Names are "CJ" plus the first eight hex digits of a new GUID, so files in the shared
        /// clients directory do not collide. The extension is passed in so that this-year and
        /// last-year files can both be made.
        /// </summary>
        private static string NewFileName(string extension)
        {
            return Path.Combine(ProgramContainer.ClientsDirectory, "CJ" + Guid.NewGuid().ToString("N").Substring(0, 8) + extension);
        }

        private static string LockFile(string file)
        {
            // The lock sits beside the file as "~", the full file name and ".lock". For a.g25 it
            // is ~a.g25.lock.
            return Path.Combine(Path.GetDirectoryName(file), "~" + Path.GetFileName(file) + ".lock");
        }

        [Fact]
        public void SaveAsRenamesTheFileWithItsDataAndLock()
        {
            var clientManager = ClientManager;
            string oldFile = NewFileName(clientManager.FileExtension);
            string newFile = NewFileName(clientManager.FileExtension);
            clientManager.New(oldFile);
            try
            {
                EntrepriseClientManager.EntrepriseClient.RaisonSociale = "Renommée inc.";
                // SaveAs moves the lock with the file: the new name gets a lock and the old name
                // loses its lock.
                clientManager.SaveAs(newFile);
                Assert.Equal(newFile, clientManager.FilePath);
                Assert.True(File.Exists(LockFile(newFile)));
                Assert.False(File.Exists(LockFile(oldFile)));
                clientManager.Close();
                // Reopening the renamed file shows that it holds the name set before SaveAs.
                clientManager.Open(newFile, true, null);
                Assert.Equal("Renommée inc.", EntrepriseClientManager.EntrepriseClient.RaisonSociale);
            }
            finally
            {
                // The finally runs Close again after the try's own Close, so a second Close on a
                // closed manager must not throw.
                clientManager.Close();
            }
        }

        [Fact]
        public void LastYearFileIsCarriedIntoThisYear()
        {
            var clientManager = ClientManager;
            string lastYearFile = NewFileName(clientManager.LastYearFileExtension);
            // Path.GetExtension of the extension keeps it whole, and Substring(2) drops the dot
            // and the letter, leaving the two-digit year. An extension ending in 24 gives 24 +
            // 2000 = 2024.
            int lastYear = int.Parse(Path.GetExtension(clientManager.LastYearFileExtension).Substring(2)) + 2000;
            clientManager.New(lastYearFile);
            try
            {
                var periode = EntrepriseClientManager.EntrepriseClient.Periodes.Courant;
                // The current period is set to that whole calendar year, matching the last-year
                // extension.
                periode.Debut = new DateTime(lastYear, 1, 1);
                periode.Fin = new DateTime(lastYear, 12, 31);
                clientManager.Save();
                clientManager.Close();

                clientManager.Open(lastYearFile, true, null);
                // The reopened file is flagged as previous-year, and a backup exists before the
                // year is shifted.
                Assert.True(clientManager.IsPreviousYear);
                Assert.True(clientManager.BackupExists());
                // DecalerAnnee gives the open file this year's extension and shifts its periods,
                // as the following checks show.
                clientManager.DecalerAnnee(null);

                string thisYearFile = Path.ChangeExtension(lastYearFile, clientManager.FileExtension);
                Assert.Equal(thisYearFile, clientManager.FilePath);
                Assert.False(clientManager.IsPreviousYear);
                clientManager.Close();

                clientManager.Open(thisYearFile, true, null);
                // The current period now ends on December 31 of the next year, and the old current
                // period has become the previous one.
                Assert.Equal(new DateTime(lastYear + 1, 12, 31), EntrepriseClientManager.EntrepriseClient.Periodes.Courant.Fin);
                Assert.Equal(new DateTime(lastYear, 12, 31), EntrepriseClientManager.EntrepriseClient.Periodes.Precedent.Fin);
            }
            finally
            {
                clientManager.Close();
            }
        }

        [Fact]
        public void SameYearConversionSavesTheNextPeriodUnderAnotherName()
        {
            var clientManager = ClientManager;
            string file = NewFileName(clientManager.FileExtension);
            string converted = NewFileName(clientManager.FileExtension);
            // The same derivation is made from this year's extension. The period runs from April 1
            // of the year before to March 31 of that year, so it straddles two calendar years.
            int year = int.Parse(Path.GetExtension(clientManager.FileExtension).Substring(2)) + 2000;
            clientManager.New(file);
            try
            {
                var periode = EntrepriseClientManager.EntrepriseClient.Periodes.Courant;
                periode.Debut = new DateTime(year - 1, 4, 1);
                periode.Fin = new DateTime(year, 3, 31);
                clientManager.Save();

                // SaveAsAction with the dialog's same-year box checked.
                clientManager.SaveAs(converted);
                // After SaveAs the open file is the copy, so DecalerAnnee shifts only the copy and
                // it keeps the copy's path.
                clientManager.DecalerAnnee(null);
                Assert.Equal(converted, clientManager.FilePath);
                clientManager.Close();

                clientManager.Open(converted, true, null);
                // The copy's new period starts the day after the old end, and the old period
                // becomes the previous one.
                Assert.Equal(new DateTime(year, 4, 1), EntrepriseClientManager.EntrepriseClient.Periodes.Courant.Debut);
                Assert.Equal(new DateTime(year, 3, 31), EntrepriseClientManager.EntrepriseClient.Periodes.Precedent.Fin);
                clientManager.Open(file, true, null);
                // The original still ends on March 31, so the shift touched only the copy.
                Assert.Equal(new DateTime(year, 3, 31), EntrepriseClientManager.EntrepriseClient.Periodes.Courant.Fin);
            }
            finally
            {
                clientManager.Close();
            }
        }

        [Fact]
        public void FinalVersionIsRestored()
        {
            var clientManager = ClientManager;
            string file = NewFileName(clientManager.FileExtension);
            clientManager.New(file);
            try
            {
                EntrepriseClientManager.EntrepriseClient.RaisonSociale = "Version finale";
                // The archive is taken while the first name is set. The later Save changes only
                // the working file.
                clientManager.CreateArchiveFinal();
                Assert.True(clientManager.FinalExists());
                EntrepriseClientManager.EntrepriseClient.RaisonSociale = "Version de travail";
                clientManager.Save();

                clientManager.LoadArchiveFinal();
                // Loading the final archive leaves no client open, so the file must be opened
                // again to see the restored name.
                Assert.False(clientManager.ClientOpened);
                clientManager.Open(file, true, null);
                Assert.Equal("Version finale", EntrepriseClientManager.EntrepriseClient.RaisonSociale);
            }
            finally
            {
                clientManager.Close();
            }
        }

        [Fact]
        public void AutosaveIsRecoveredAfterACrash()
        {
            var clientManager = ClientManager;
            string file = NewFileName(clientManager.FileExtension);
            // A temporary path outside the autosave folder, where the autosave is parked while
            // Close runs.
            string kept = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            clientManager.New(file);
            EntrepriseClientManager.EntrepriseClient.RaisonSociale = "Sauvegardé";
            clientManager.Save();
            EntrepriseClientManager.EntrepriseClient.RaisonSociale = "Non sauvegardé";
            clientManager.Autosave();
            string autosaveDirectory = clientManager.ClientAutosaveDirectory;
            // The session "crashes": the autosave is left on disk as a close would not leave it.
            string autosave = Array.Find(Directory.GetFiles(autosaveDirectory), f => Path.GetExtension(f) != ".zip");
            File.Move(autosave, kept);
            clientManager.Close();
            File.Move(kept, autosave);

            int offered = 0;
            // The handler only counts requests and leaves the event arguments untouched. Opening
            // must offer the autosave exactly once and load its unsaved name.
            EventHandler<AutosaveLoadEventArgs> accept = (s, e) => offered++;
            clientManager.AutosaveLoadRequest += accept;
            try
            {
                clientManager.Open(file, true, null);
                Assert.Equal(1, offered);
                Assert.Equal("Non sauvegardé", EntrepriseClientManager.EntrepriseClient.RaisonSociale);
            }
            finally
            {
                // The handler is detached in the finally so it does not stay attached to the
                // manager after this test.
                clientManager.AutosaveLoadRequest -= accept;
                clientManager.Close();
            }
        }

        // Cloner... saves the open file under a new name (SaveAsAction in CLONE mode); the
        // source file stays on disk as it was saved and opens apart from its clone.
        [Fact]
        public void CloneLeavesTheSourceFileAsItWas()
        {
            var clientManager = ClientManager;
            string source = NewFileName(clientManager.FileExtension);
            string clone = NewFileName(clientManager.FileExtension);
            clientManager.New(source);
            try
            {
                EntrepriseClientManager.EntrepriseClient.RaisonSociale = "Source inc.";
                clientManager.Save();
                // After SaveAs the open file is the clone, so the next change and Save go to the
                // clone only.
                clientManager.SaveAs(clone);
                EntrepriseClientManager.EntrepriseClient.RaisonSociale = "Clone inc.";
                clientManager.Save();
                clientManager.Close();

                clientManager.Open(source, true, null);
                Assert.Equal("Source inc.", EntrepriseClientManager.EntrepriseClient.RaisonSociale);
                clientManager.Open(clone, true, null);
                Assert.Equal("Clone inc.", EntrepriseClientManager.EntrepriseClient.RaisonSociale);
            }
            finally
            {
                clientManager.Close();
            }
        }

        // Fermer closes the file (after CloseAction's save prompt): the lock and the
        // session's autosaves go, and the program returns to the no-file state.
        [Fact]
        public void CloseReleasesTheLockAndTheAutosaves()
        {
            var clientManager = ClientManager;
            string file = NewFileName(clientManager.FileExtension);
            clientManager.New(file);
            // An autosave is made so that Close has one to remove.
            clientManager.Autosave();
            string autosaveDirectory = clientManager.ClientAutosaveDirectory;
            Assert.Contains(Directory.GetFiles(autosaveDirectory), f => Path.GetExtension(f) != ".zip");

            clientManager.Close();

            Assert.False(clientManager.ClientOpened);
            // Close also returns the application state to NoClientOpened in the same container.
            Assert.Equal(ApplicationState.NoClientOpened, ProgramContainer.Shared.Resolve<IApplicationStateChanger>().CurrentState);
            Assert.False(File.Exists(LockFile(file)));
            // Only the non-zip autosaves must be gone; .zip files in the folder are not checked.
            Assert.DoesNotContain(Directory.GetFiles(autosaveDirectory), f => Path.GetExtension(f) != ".zip");
        }

        // A file of data version 1.53 (its sub-lines without the codeGL column, as
        // tests/Dao/DataUpdateTests.cs makes one) is brought to 1.54 when it is opened, and opens
        // with its trial balance.
        [Fact]
        public void FileOfAnOlderSchemaIsUpdatedWhenItIsOpened()
        {
            var clientManager = ClientManager;
            string file = NewFileName(clientManager.FileExtension);
            clientManager.New(file);
            // The path and version are read while the file is open: the year data folder, the
            // chiffrier name from the file's settings, and the data version a new file gets.
            string chiffrierFile = Path.Combine(clientManager.ClientDataYearDirectory, clientManager.FileInformations.ChiffrierFile);
            string latest = clientManager.FileInformations.Version;
            // The file is closed before its settings and database are edited on disk.
            clientManager.Close();
            try
            {
                var inf = new InfFile();
                inf.Read(file);
                // The settings file is set back to 1.53, so opening it must run the update.
                inf.SetValue("Versions", "Data", "1.53");
                inf.Write(file);
                // The chiffrier is opened here with SQLite, and codeGL is dropped to give it the
                // 1.53 shape.
                using (var connection = new SQLiteConnection("Data Source=" + chiffrierFile + ";Version=3;"))
                {
                    connection.Open();
                    using (var drop = new SQLiteCommand("ALTER TABLE SousLigne DROP COLUMN codeGL", connection))
                        drop.ExecuteNonQuery();
                }

                clientManager.Open(file, true, null);

                inf = new InfFile();
                inf.Read(file);
                Assert.Equal(latest, inf.GetValue("Versions", "Data", ""));
                Assert.True(ProgramContainer.Shared.Resolve<IChiffrierManager>().Chiffrier.Lignes.TryGetValue("100100", out _));
            }
            finally
            {
                clientManager.Close();
            }
        }

        // A fixed asset typed without its acquisition date is saved with a null date and the
        // file opens again with the asset.
        [Fact]
        public void FixedAssetWithoutAcquisitionDateIsOpenedAgain()
        {
            var clientManager = ClientManager;
            string file = NewFileName(clientManager.FileExtension);
            clientManager.New(file);
            try
            {
                var details = ProgramContainer.Shared.Resolve<IChiffrierManager>().Chiffrier.Lignes["176900"].SousLignes.First().Details;
                ((ZENBELIO.Data.Chiffrier.Details.DetailImmobilisation)details.CreateDetail("Tracteur")).CoutAcquisition = 50000;
                clientManager.Save();
                clientManager.Close();

                clientManager.Open(file, true, null);
                // After the save and reopen, the asset is found again as the first detail, with
                // its description intact.
                var tracteur = ProgramContainer.Shared.Resolve<IChiffrierManager>().Chiffrier.Lignes["176900"].SousLignes.First().Details.First();
                Assert.Equal("Tracteur", tracteur.Description);
            }
            finally
            {
                clientManager.Close();
            }
        }
    }
}

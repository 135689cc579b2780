using System;
using System.IO;
using Xunit;
using ZENBELIO.Core.Managers;
using ZENBELIO.Tests.Converter;

namespace ZENBELIO.Tests.Jobs
{
    /// <summary>
    /// Jobs 11, 14, 16, 17 and 20 through the client manager of the program's container (new,
    /// save, open and the lock are in tests/Core/ClientFileTests.cs).
    /// </summary>
    public class ClientFilesTests
    {
        private static IClientManager ClientManager => ProgramContainer.Shared.Resolve<IClientManager>();

        private static IEntrepriseClientManager EntrepriseClientManager => ProgramContainer.Shared.Resolve<IEntrepriseClientManager>();

        private static string NewFileName(string extension)
        {
            return Path.Combine(ProgramContainer.ClientsDirectory, "CJ" + Guid.NewGuid().ToString("N").Substring(0, 8) + extension);
        }

        private static string LockFile(string file)
        {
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
                clientManager.SaveAs(newFile);
                Assert.Equal(newFile, clientManager.FilePath);
                Assert.True(File.Exists(LockFile(newFile)));
                Assert.False(File.Exists(LockFile(oldFile)));
                clientManager.Close();
                clientManager.Open(newFile, true, null);
                Assert.Equal("Renommée inc.", EntrepriseClientManager.EntrepriseClient.RaisonSociale);
            }
            finally
            {
                clientManager.Close();
            }
        }

        [Fact]
        public void LastYearFileIsCarriedIntoThisYear()
        {
            var clientManager = ClientManager;
            string lastYearFile = NewFileName(clientManager.LastYearFileExtension);
            int lastYear = int.Parse(Path.GetExtension(clientManager.LastYearFileExtension).Substring(2)) + 2000;
            clientManager.New(lastYearFile);
            try
            {
                var periode = EntrepriseClientManager.EntrepriseClient.Periodes.Courant;
                periode.Debut = new DateTime(lastYear, 1, 1);
                periode.Fin = new DateTime(lastYear, 12, 31);
                clientManager.Save();
                clientManager.Close();

                clientManager.Open(lastYearFile, true, null);
                Assert.True(clientManager.IsPreviousYear);
                Assert.True(clientManager.BackupExists());
                clientManager.DecalerAnnee(null);

                string thisYearFile = Path.ChangeExtension(lastYearFile, clientManager.FileExtension);
                Assert.Equal(thisYearFile, clientManager.FilePath);
                Assert.False(clientManager.IsPreviousYear);
                clientManager.Close();

                clientManager.Open(thisYearFile, true, null);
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
                clientManager.DecalerAnnee(null);
                Assert.Equal(converted, clientManager.FilePath);
                clientManager.Close();

                clientManager.Open(converted, true, null);
                Assert.Equal(new DateTime(year, 4, 1), EntrepriseClientManager.EntrepriseClient.Periodes.Courant.Debut);
                Assert.Equal(new DateTime(year, 3, 31), EntrepriseClientManager.EntrepriseClient.Periodes.Precedent.Fin);
                clientManager.Open(file, true, null);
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
                clientManager.CreateArchiveFinal();
                Assert.True(clientManager.FinalExists());
                EntrepriseClientManager.EntrepriseClient.RaisonSociale = "Version de travail";
                clientManager.Save();

                clientManager.LoadArchiveFinal();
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
                clientManager.AutosaveLoadRequest -= accept;
                clientManager.Close();
            }
        }
    }
}

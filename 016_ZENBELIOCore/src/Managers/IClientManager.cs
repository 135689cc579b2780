/*
 * Contract for the open client file. It covers the file's paths and directories, its access and
 * open state, the file lifecycle with locking and autosave, year shifting, and archive, final and
 * backup copies.
 */
using System;
using Commons;
using ZENBELIO.Documents;

namespace ZENBELIO.Core.Managers
{
  public interface IClientManager : IDocumentsProvider
  {
    ClientFileInformations FileInformations { get; }
    string FilePath { get; }
    String FileExtension { get; }
    String LastYearFileExtension { get; }
    String FileName { get; }
    String ClientDirectory { get; }
    String ClientDataDirectory { get; }
    String ClientDataYearDirectory { get; }
    String ClientDataLastYearDirectory { get; }
    String ClientAutosaveDirectory { get; }
    String ClientAttachmentsDirectory { get; }
    bool WriteAccess { get; }
    bool ClientOpened { get; }
    bool IsPreviousYear { get; }

    void New(string filePath);
    void Open(string filePath, bool readWrite, IStatusReporter statusReporter);
    void Save();
    void SaveAs(string filePath);
    void Close();
    void Autosave();
    void ReleaseFileLock(string filePath);
    void GetFileLock(string filePath);

    event EventHandler<AutosaveLoadEventArgs> AutosaveLoadRequest;

    bool IsValid(string filePath);
    void DecalerAnnee(IStatusReporter statusReporter);
    void Delete();
    /// <summary>
    /// Register takes an IManager, whose New, Load, Save and Close methods match the client
    /// lifecycle calls declared here.
    /// </summary>
    void Register(IManager manager);

    /// <summary>
    /// Returns a String, unlike the other archive calls, which return nothing.
    /// </summary>
    String CreateArchive();

    bool FinalExists();
    void CreateArchiveFinal();
    void LoadArchiveFinal();

    /// <summary>
    /// Supprime le backup
    /// </summary>
    void BackupRemove();

    /// <summary>
    /// Indique si le backup existe
    /// </summary>
    bool BackupExists();

    /// <summary>
    /// Créer le backup
    /// </summary>
    /// <param name="year">Année du backup</param>
    void CreateArchiveBackup(string year);

    /// <summary>
    /// Charge le backup
    /// </summary>
    void LoadArchiveBackup();
  }
}

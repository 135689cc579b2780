using System.IO;

namespace FileHandler.FileSystem.Folders
{
    /// <summary>
    /// Classe de manipulation des dossiers.
    /// </summary>
    public class FolderManager
    {
        /// <summary>
        /// Si le dossier existe, retourne vrai.
        /// </summary>
        /// <param name="_path"></param>
        /// <returns></returns>
        public bool Exists(string _path)
        {
            return Directory.Exists(_path);
        }

        /// <summary>
        /// Créer les dossiers manquants.
        /// </summary>
        /// <param name="_path"></param>
        public void Create(string _path)
        {
            // Every missing level is created, and an existing folder is not an error.
            Directory.CreateDirectory(_path);
        }

        /// <summary>
        /// Supprime le dossier fourni.
        /// </summary>
        /// <param name="_path"></param>
        public void Delete(string _path)
        {
            // The delete is recursive, so all contents go too; a missing folder is skipped.
            if (Directory.Exists(_path))
                Directory.Delete(_path, true);
        }

        /// <summary>
        /// Déplace le dossier fourni.
        /// </summary>
        /// <param name="_originpath"></param>
        /// <param name="_targetpath"></param>
        public void Move(string _originpath, string _targetpath)
        {
            // A missing source is skipped; an existing target makes Directory.Move throw.
            if (Directory.Exists(_originpath))
                Directory.Move(_originpath, _targetpath);
        }

        /// <summary>
        /// Retourne les sous dossiers du dossier fourni.
        /// </summary>
        /// <param name="_path"></param>
        /// <returns></returns>
        public string[] SubFolders(string _path)
        {
            // Returns only direct subfolders as full paths, and throws DirectoryNotFoundException
            // for a missing folder.
            return Directory.GetDirectories(_path);
        }

        /// <summary>
        /// Retourne les fichiers du dossier fourni.
        /// </summary>
        /// <param name="_path"></param>
        /// <returns></returns>
        public string[] Files(string _path)
        {
            // Returns only files directly inside the folder, not in subfolders.
            return Directory.GetFiles(_path);
        }

        public DirectoryInfo DirectoryInformation(string _path)
        {
            // Returns null for a missing folder instead of throwing.
            return Directory.Exists(_path) ? new DirectoryInfo(_path) : null;
        }
    }
}

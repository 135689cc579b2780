using System.IO;
using System.Diagnostics;

namespace FileHandler.FileSystem.Files
{
    /// <summary>
    /// Classe de manipulation de fichiers.
    /// </summary>
    public class FileManager
    {
        /// <summary>
        /// Retourne vrai si le fichier existe sur la machine.
        /// </summary>
        /// <param name="_path"></param>
        /// <returns></returns>
        public bool Exists(string _path)
        {
            return File.Exists(_path);
        }

        /// <summary>
        /// Supprime un fichier en dur.
        /// </summary>
        /// <param name="_path"></param>
        public void Delete(string _path)
        {
            // A missing file is skipped silently rather than raising an error.
            if (File.Exists(_path))
                File.Delete(_path);
        }

        /// <summary>
        /// Déplace un fichier d'un dossier A vers B.
        /// <para>Ecrase le fichier en dur s'il existe déjà.</para>
        /// </summary>
        /// <param name="_originpath"></param>
        /// <param name="_targetpath"></param>
        public void Move(string _originpath, string _targetpath)
        {
            // A missing source is skipped silently. File.Move without an overwrite flag throws
            // IOException when the target already exists.
            if (File.Exists(_originpath))
                File.Move(_originpath, _targetpath);
        }

        /// <summary>
        /// Démarre le fichier fourni.
        /// </summary>
        /// <param name="_path"></param>
        public void Execute(string _path)
        {
            // A missing file is skipped silently, and the started Process is not returned to the
            // caller.
            if (File.Exists(_path))
                Process.Start(_path);
        }

        /// <summary>
        /// Retourne les infos du fichier.
        /// </summary>
        /// <param name="_path"></param>
        /// <returns></returns>
        public FileInfo FileInformation(string _path)
        {
            // Returns null rather than a FileInfo when the file does not exist.
            return File.Exists(_path) ? new FileInfo(_path) : null;
        }
    }
}

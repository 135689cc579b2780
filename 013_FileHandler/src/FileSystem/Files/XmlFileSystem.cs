using System;
using System.Linq;
using System.Xml;
using System.IO;

namespace FileHandler.FileSystem.Files
{
    /// <summary>
    /// Gère le système de fichier Xml.
    /// <para>Outil de lecture/écriture.</para>
    /// </summary>
    public class XmlFileSystem
    {
        /// <summary>
        /// Retourne TRUE si le fichier existe en dur sur le disque dur.
        /// </summary>
        /// <param name="_filepath"></param>
        /// <returns></returns>
        public static bool Exists(string _filepath)
        {
            return File.Exists(_filepath);
        }

        /// <summary>
        /// Permet de supprimer le fichier Xml.
        /// </summary>
        /// <param name="_filepath"></param>
        public static void Delete(string _filepath)
        {
            // Unlike FileManager, this does no existence check; File.Delete does not throw for a
            // missing file, but does for a missing directory.
            File.Delete(_filepath);
        }

        /// <summary>
        /// Permet de déplacer le fichier Xml.
        /// </summary>
        /// <param name="_sourcepath"></param>
        /// <param name="_destinationpath"></param>
        public static void Move(string _sourcepath, string _destinationpath)
        {
            // Throws IOException if the destination already exists.
            File.Move(_sourcepath, _destinationpath);
        }

        /// <summary>
        /// Permet de copier le fichier Xml.
        /// </summary>
        /// <param name="_sourcepath"></param>
        /// <param name="_destinationpath"></param>
        /// <param name="_overwrite">Permet d'écraser un fichier en dur s'il y en a déjà un.</param>
        public static void Copy(string _sourcepath, string _destinationpath, bool _overwrite)
        {
            File.Copy(_sourcepath, _destinationpath, _overwrite);
        }

        /// <summary>
        /// Permet de remplacer un fichier en dur par un autre fichier.
        /// <para>Le fichier _sourcepath sera appelé comme le fichier _destinationpath en dur.</para>
        /// </summary>
        /// <param name="_sourcepath"></param>
        /// <param name="_destinationpath"></param>
        public static void Replace(string _sourcepath, string _destinationpath)
        {
            // The old destination is kept beside the source name, so replacing with "new.xml"
            // leaves the previous contents in "new.xml_bak".
            File.Replace(_sourcepath, _destinationpath, _sourcepath + "_bak");
        }

        /// <summary>
        /// Permet de remplacer un fichier en dur par un autre fichier.
        /// <para>Le fichier _sourcepath sera appelé comme le fichier _destinationpath en dur.</para>
        /// </summary>
        /// <param name="_sourcepath"></param>
        /// <param name="_destinationpath"></param>
        public static void Replace(string _sourcepath, string _destinationpath, string _backupfilepath)
        {
           File.Replace(_sourcepath, _destinationpath, _backupfilepath);
        }

        /// <summary>
        /// CReate an FSXmlDocument from an Xml file.
        /// </summary>
        /// <param name="_filepath"></param>
        /// <returns></returns>
        public static FSXmlDocument Read(string _filepath)
        {
            // The whole file is parsed here, so load errors surface from Read.
            return new FSXmlDocument(_filepath);
        }

        /// <summary>
        /// Write the xml document as an Xml file.
        /// </summary>
        /// <param name="_doc"></param>
        /// <param name="_overwrite"></param>
        public static void Write(FSXmlDocument _doc, bool _overwrite)
        {
            // Without overwrite, an existing file is left untouched and the call returns without
            // notice.
            if (!_overwrite)
                if (File.Exists(_doc.FilePath))
                    return;

            // WriteAllText writes UTF-8 without a BOM whatever XmlDeclaration says, so changing
            // the declared encoding does not change the bytes written.
            File.WriteAllText(_doc.FilePath, _doc.ToXmlText());
        }

        /// <summary>
        /// Write the xml document as an Xml file.
        /// </summary>
        /// <param name="_doc"></param>
        /// <param name="_filepath"></param>
        /// <param name="_overwrite"></param>
        public static void Write(FSXmlDocument _doc, string _filepath, bool _overwrite)
        {
            if (!_overwrite)
                if (File.Exists(_filepath))
                    return;

            // Only the given path is written; FilePath stays unchanged, so later Write(bool) and
            // Reload still use the old path.
            File.WriteAllText(_filepath, _doc.ToXmlText());
        }
    }
}

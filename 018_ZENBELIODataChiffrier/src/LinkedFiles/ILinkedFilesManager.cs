/*
 * Declares file attachments per ISousLigne. It has the lifecycle calls New, Load, Save, Close and
 * DecalerAnnee, plus add, remove, clear and query calls for each sub-line. StartLoad and
 * FinishLoad bracket a load, and AddFile has an overload that takes a LinkMethod.
 */
using System.Collections.Generic;

namespace ZENBELIO.Data.Chiffrier.LinkedFiles
{
    public interface ILinkedFilesManager
    {
        void New();
        void Load();
        void Save();
        void Close();
        void DecalerAnnee();

        void AddFile(ISousLigne sousLigne, string file);
        void AddFile(ISousLigne sousLigne, string file, LinkMethod method);
        void RemoveFile(ISousLigne sousLigne, string file);
        void ClearFiles(ISousLigne sousLigne);

        bool HasLinkedFiles(ISousLigne sousLigne);
        bool HasLinkedFilesErrors(ISousLigne sousLigne);
        IEnumerable<string> GetFiles(ISousLigne sousLigne);

        void StartLoad();
        void FinishLoad();
    }
}

/*
 * Cancelable event data carrying autosave file information, set once at construction and read-only
 * afterwards.
 */
using System.IO;

namespace ZENBELIO.Core.Managers
{
    public class AutosaveLoadEventArgs : System.ComponentModel.CancelEventArgs
    {
        private readonly FileInfo _autosaveFileInfo;
        public FileInfo AutosaveFileInfo
        {
            get
            {
                return _autosaveFileInfo;
            }
        }


        public AutosaveLoadEventArgs(FileInfo autosaveFileInfo)
        {
            _autosaveFileInfo = autosaveFileInfo;
        }
    }
}

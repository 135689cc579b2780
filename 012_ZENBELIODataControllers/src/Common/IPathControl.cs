/*
 * A view control holding a path string, file filters, a File-or-Folder kind and a save flag, with
 * a PathChanged event.
 */
using System;

namespace ZENBELIO.Data.Controllers.Common
{
    public interface IPathControl : IControl
    {
        string Path { get; set; }
        string Filters { get; set; }
        PathType PathType { get; set; }
        bool SaveFile { get; set; }
        event EventHandler PathChanged;
    }

    public enum PathType
    {
        File,
        Folder
    }
}

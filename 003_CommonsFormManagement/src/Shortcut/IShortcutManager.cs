/*
 * Declares read access to a collection of action shortcuts.
 */
using System.Collections.Generic;

namespace Commons.FormManagement.Shortcut
{
    public interface IShortcutManager
    {
        IEnumerable<ActionShortcut> Shortcuts { get; }
    }
}

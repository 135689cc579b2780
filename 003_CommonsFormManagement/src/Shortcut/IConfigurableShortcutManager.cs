/*
 * Declares binding shortcuts to menu items, unbinding menu items, and attaching shortcuts to
 * actions that have no menu item.
 */
using System;
using System.Windows.Forms;

namespace Commons.FormManagement.Shortcut
{
    public interface IConfigurableShortcutManager
    {
        void RegisterMenuItemShortcut(ToolStripMenuItem menuItem, ActionShortcut shortcut);

        void UnregisterMenuItem(ToolStripMenuItem menuItem);

        void AddHiddenAction(ActionShortcut shortcut, EventHandler action);
    }
}

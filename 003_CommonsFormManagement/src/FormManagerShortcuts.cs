/*
 * Keeps menu items and ActionShortcut objects in step. Registering an item adds its shortcut the
 * first time, copies its keys onto the item, and listens for key changes so every linked item is
 * updated. Disposing or unregistering an item removes it, and the shortcut together with its
 * identifier is released once no item uses it. All mutations run under one lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Commons.FormManagement.Shortcut;

namespace Commons.FormManagement
{
    /**
     * Liste des raccourcis (menu item).
     * Pour faire le lien entre le menu et l'action, il faut passer exclusivement par ces méthodes, sinon les shortcuts seront inactifs.
     */
    internal class FormManagerShortcuts
    {
        /// <summary>
        /// Identifiers of the shortcuts now held; a second shortcut object with the same identifier
        /// is refused.
        /// </summary>
        private readonly HashSet<string> takenIdentifiers;
        private readonly List<ActionShortcut> shortcuts;

        /// <summary>
        /// Two maps, one from shortcut to its menu items and one from item back to its shortcut.
        /// UnregisterMenuItem uses the reverse map to find the list.
        /// </summary>
        private readonly Dictionary<ActionShortcut, List<ToolStripMenuItem>> registeredItems;
        private readonly Dictionary<ToolStripMenuItem, ActionShortcut> itemsRegistredShortcuts;

        private readonly object registerLock = new object();

        public FormManagerShortcuts()
        {
            this.takenIdentifiers = new HashSet<string>();
            this.shortcuts = new List<ActionShortcut>();

            this.registeredItems = new Dictionary<ActionShortcut, List<ToolStripMenuItem>>();
            this.itemsRegistredShortcuts = new Dictionary<ToolStripMenuItem, ActionShortcut>();
        }

        public IEnumerable<ActionShortcut> Shortcuts
        {
            get
            {
                return this.shortcuts;
            }
        }

        /// <summary>
        /// A null shortcut is ignored. Registering the same menu item twice makes Dictionary.Add
        /// throw ArgumentException.
        /// </summary>
        public void RegisterMenuItem(ToolStripMenuItem menuItem, ActionShortcut shortcut)
        {
            if (shortcut == null)
            {
                return;
            }

            lock (this.registerLock)
            {
                // Contains uses reference equality here, since the shown ActionShortcut does not
                // override Equals.
                if (!this.shortcuts.Contains(shortcut))
                {
                    this.addActionShortcut(shortcut);
                }

                // Hooking Disposed lets a disposed item unregister itself and release its
                // shortcut.
                menuItem.Disposed += this.menuItemDisposed;
                this.getRegistredItemsList(shortcut).Add(menuItem);
                this.itemsRegistredShortcuts.Add(menuItem, shortcut);

                menuItem.ShortcutKeys = shortcut.ShortcutKeys;
            }
        }

        /// <summary>
        /// An item that was never registered makes the dictionary indexer throw
        /// KeyNotFoundException.
        /// </summary>
        public void UnregisterMenuItem(ToolStripMenuItem menuItem)
        {
            lock (this.registerLock)
            {
                menuItem.Disposed -= this.menuItemDisposed;
                ActionShortcut shortcut = this.itemsRegistredShortcuts[menuItem];

                var list = this.getRegistredItemsList(shortcut);
                list.Remove(menuItem);
                this.itemsRegistredShortcuts.Remove(menuItem);

                // Example: a shortcut linked to two items survives the first unregister with one
                // item left. The second unregister empties the list and frees the identifier for
                // reuse.
                if (list.Count == 0)
                {
                    this.removeActionShortcut(shortcut);
                }
            }
        }

        /// <summary>
        /// Runs under the lock, so key updates do not interleave with registration changes. Every
        /// linked item receives the new keys.
        /// </summary>
        private void shortcutKeyChanged(object sender, EventArgs e)
        {
            var shortcut = (ActionShortcut)sender;

            lock (this.registerLock)
            {
                foreach (ToolStripMenuItem item in this.getRegistredItemsList(shortcut))
                {
                    item.ShortcutKeys = shortcut.ShortcutKeys;
                }
            }
        }

        /// <summary>
        /// The handler reaches UnregisterMenuItem, which takes the lock itself; .NET monitors are
        /// reentrant, so this also works when it is called while the lock is already held.
        /// </summary>
        private void menuItemDisposed(object sender, EventArgs e)
        {
            var menuItem = (ToolStripMenuItem)sender;
            this.UnregisterMenuItem(menuItem);
        }

        private void addActionShortcut(ActionShortcut shortcut)
        {
            if (shortcut == null)
            {
                return;
            }

            // Registering a different shortcut object with an identifier already in use throws
            // ArgumentException, and nothing is added.
            if (this.takenIdentifiers.Contains(shortcut.Identifier))
            {
                throw new ArgumentException("identifier already in use.");
            }
            this.takenIdentifiers.Add(shortcut.Identifier);

            shortcut.ShortcutKeysChanged += this.shortcutKeyChanged;
            this.shortcuts.Add(shortcut);
        }

        private void removeActionShortcut(ActionShortcut shortcut)
        {
            this.takenIdentifiers.Remove(shortcut.Identifier);

            shortcut.ShortcutKeysChanged -= this.shortcutKeyChanged;
            this.shortcuts.Remove(shortcut);
            // Drops the item list too, so getRegistredItemsList starts a new empty list if the
            // shortcut is registered again.
            this.registeredItems.Remove(shortcut);
        }

        /// <summary>
        /// Creates the list on first use. Even a read from shortcutKeyChanged therefore leaves an
        /// entry behind.
        /// </summary>
        private List<ToolStripMenuItem> getRegistredItemsList(ActionShortcut shortcut)
        {
            if (!this.registeredItems.ContainsKey(shortcut))
            {
                this.registeredItems.Add(shortcut, new List<ToolStripMenuItem>());
            }

            return this.registeredItems[shortcut];
        }
    }
}

/*
 * A named action whose key combination can change at run time. A non-empty identifier is required,
 * and each actual change of keys raises ShortcutKeysChanged.
 */
using System;
using System.Windows.Forms;

namespace Commons.FormManagement.Shortcut
{
    /**
     * Raccourci d'action.
     */
    public class ActionShortcut
    {
        public string Identifier { get; private set; }

        public ActionShortcut(string identifier) : this(identifier, Keys.None)
        {
        }

        private readonly object shortcutKeysChangedLock = new object();

		public ActionShortcut(string identifier, Keys shortcutKeys)
		{
            if (String.IsNullOrEmpty(identifier))
            {
                throw new ArgumentException("Identifier must not be empty.");
            }
            this.Identifier = identifier;
			this.ShortcutKeys = shortcutKeys;
        }

		private Keys shortcutKeys;

		public event EventHandler ShortcutKeysChanged;

		public Keys ShortcutKeys
		{
			get
			{
				return this.shortcutKeys;
			}
			set
			{
				// Assigning the same keys again raises no event. So the constructor with
				// Keys.None, which matches the field's default, raises nothing.
				if (this.shortcutKeys != value)
				{
					this.shortcutKeys = value;
					this.fireShortcutKeysChanged();
				}
			}
		}

		private void fireShortcutKeysChanged()
		{
			// The handler list is read into a local before invoking it, so handlers removed or
			// added during the call do not change that invocation.
			var handlers = this.ShortcutKeysChanged;
			if (handlers != null)
			{
				lock (this.shortcutKeysChangedLock)
				{
					handlers = this.ShortcutKeysChanged;
				}
				if (handlers != null)
				{
					handlers(this, EventArgs.Empty);
				}
			}
		}
    }
}

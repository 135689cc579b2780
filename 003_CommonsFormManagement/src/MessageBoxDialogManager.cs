/*
 * Implements IDialogManager with WinForms MessageBox calls, one per message kind. Each kind comes
 * with or without a caller title. Without a title, the information, warning and error kinds use
 * fixed French captions. Only the plain Message kind shows no icon.
 */
using System.Windows.Forms;
using Commons.Utils;

namespace Commons.FormManagement
{
    /**
     * Utilisation d'une MessageBox pour montrer les messages.
     */
    public class MessageBoxDialogManager : IDialogManager
    {
        private const string DEFAULT_CAPTION_INFORMATION = "Information";
        private const string DEFAULT_CAPTION_WARNING = "Avertissement";
        private const string DEFAULT_CAPTION_ERROR = "Erreur";

        /// <summary>
        /// No caption, no icon; only the default OK button.
        /// </summary>
        public void Message(string message)
        {
            MessageBox.Show(message);
        }

        public void Message(string title, string message)
        {
            MessageBox.Show(message, title);
        }

        /// <summary>
        /// Without a title, the fixed caption for this kind is used, with an OK button and the
        /// matching icon.
        /// </summary>
        public void Information(string message)
        {
            MessageBox.Show(message, DEFAULT_CAPTION_INFORMATION, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public void Information(string title, string message)
        {
            MessageBox.Show(message, title, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public void Warning(string message)
        {
            MessageBox.Show(message, DEFAULT_CAPTION_WARNING, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        public void Warning(string title, string message)
        {
            MessageBox.Show(message, title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        public void Error(string message)
        {
            MessageBox.Show(message, DEFAULT_CAPTION_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public void Error(string title, string message)
        {
            MessageBox.Show(message, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}

/*
 * Declares message, information, warning and error dialogs, each taking a message alone or with a
 * title.
 */
namespace Commons.FormManagement
{
    public interface IDialogManager
    {
        void Message(string message);
        void Message(string title, string message);

        void Information(string message);

        void Information(string title, string message);

        void Warning(string message);

        void Warning(string title, string message);

        void Error(string message);

        void Error(string title, string message);
    }
}

/*
 * Declares showing controls within one screen zone, optionally titled or in a new tab. It also
 * declares closing all content, the zone's history, and an event raised when the displayed control
 * changes.
 */
namespace Commons.FormManagement.Screen
{
    using Commons.FormManagement.History;
    using System.Windows.Forms;

    public interface IZoneManager
    {
        void Show(Control control);

        void Show(Control control, bool inNewTab);

        void Show(Control control, string displayName);

        void Show(Control control, string displayName, bool inNewTab);

        void CloseAll();

        IHistoryList History { get; }

        event DisplayedControlChangedEventHandler DisplayedControlChanged;
    }
}

/*
 * Declares the handler signature for events that report a change of displayed control.
 */
namespace Commons.FormManagement.Screen
{
    public delegate void DisplayedControlChangedEventHandler(object sender, DisplayedControlChangedEventArgs e);
}

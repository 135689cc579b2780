/*
 * Declares preparing a host control, then creating a manager for each screen zone.
 */
using System.Windows.Forms;

namespace Commons.FormManagement.Screen
{
    public interface IFormInitializer
    {
        void InitializeContainer(Control container);

        IZoneManager InitializeZone(Zone zone);
    }
}

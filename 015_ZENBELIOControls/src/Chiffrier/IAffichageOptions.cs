/*
 * Exposes one event that is raised when a display option changes.
 */
namespace ZENBELIO.Controls.Chiffrier
{
    public interface IAffichageOptions
    {
        event System.EventHandler DisplayOptionChanged;
    }
}

/*
 * Declares how navigation handlers are added to a navigation manager.
 */
namespace Commons.FormManagement.Navigation
{
    public interface IConfigurableNavigationManager
    {
        void AddNavigationHandler(INavigationHandler item);
    }
}

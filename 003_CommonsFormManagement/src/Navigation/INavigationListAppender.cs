/*
 * Declares a sink that collects navigation items added one at a time.
 */
namespace Commons.FormManagement.Navigation
{
    public interface INavigationListAppender
    {
        void Add(NavigationItem item);
    }
}

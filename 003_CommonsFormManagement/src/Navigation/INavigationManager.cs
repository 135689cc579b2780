/*
 * Declares navigation with no argument or with a string request.
 */
namespace Commons.FormManagement.Navigation
{
    public interface INavigationManager
    {
        void Navigate();

        void Navigate(string request);
    }
}

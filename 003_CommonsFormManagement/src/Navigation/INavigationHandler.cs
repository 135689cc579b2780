/*
 * Declares a handler that contributes navigation items and handles the string requests it reports
 * it can handle.
 */
namespace Commons.FormManagement.Navigation
{
    public interface INavigationHandler
    {
        void AppendItems(INavigationListAppender appender);

        bool CanHandle(string request);

        void Handle(string request);
    }
}

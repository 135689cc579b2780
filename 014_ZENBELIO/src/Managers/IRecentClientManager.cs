/*
 * Exposes the recent client collection and the current entry, both read-only.
 */
namespace ZENBELIO.Managers
{
    public interface IRecentClientManager
    {
         RecentClientCollection RecentClients { get; }

         RecentClient Current { get; }
    }
}

/*
 * Finds an appellation whose Complet matches the given text, ignoring case, or creates and
 * registers one with an empty second value. The result is true only when a new one was added.
 */
using System.Linq;

using ZENBELIO.Core.Managers;
using ZENBELIO.Data.Personnes;

namespace ZENBELIO.Tools.Converter.Builders
{
    public static class AppellationBuilder
    {
        public static bool TryGet(ICommonDataManager commonDataManager, string complet, out Appellation appellation)
        {
            appellation = commonDataManager.AppellationProvider.Values.FirstOrDefault(a => string.Compare(a.Complet, complet, true) == 0);

            bool added = appellation == null;

            if (added)
            {
                appellation = new Appellation(complet, string.Empty, false);
                commonDataManager.AppellationProvider.Add(appellation);
            }

            return added;
        }
    }
}

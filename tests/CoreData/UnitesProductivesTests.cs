/*
 * Loads the embedded list of productive units through UniteProductiveFile. It checks that there
 * are more than 20 units, that no ID repeats, that every unit has a category, and the values of
 * the first unit.
 */
using System.Linq;
using Xunit;
using ZENBELIO.Core;
using ZENBELIO.Data.Agricole.UnitesProductives;

namespace ZENBELIO.Tests.CoreData
{
    public class UnitesProductivesTests
    {
        [Fact]
        public void ListLoadsThroughUniteProductiveFile()
        {
            UniteProductive[] unites;
            using (var stream = ResourceStreams.UnitesProductives)
                unites = new UniteProductiveFile(stream).GetUnitesProductives().ToArray();

            Assert.True(unites.Length > 20);
            // A distinct count equal to the length means no ID repeats.
            Assert.Equal(unites.Length, unites.Select(u => u.ID).Distinct().Count());
            var lait = unites.First();
            Assert.Equal("410100", lait.TEDF);
            Assert.Equal(95f, lait.Rendement);
            Assert.Equal(82.5, lait.PrixUnitaire.Value);
            Assert.All(unites, u => Assert.False(string.IsNullOrEmpty(u.Categorie)));
        }
    }
}

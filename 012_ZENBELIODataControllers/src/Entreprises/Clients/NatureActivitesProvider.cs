/*
 * Supplies display labels for the four NatureActivites values listed in the constructor.
 */
namespace ZENBELIO.Data.Controllers.Entreprises.Clients
{
    using ZENBELIO.Data.Entreprises.Clients;

    public class NatureActivitesProvider : EnumDisplayNameProvider<NatureActivites>
    {
        /// <summary>
        /// Entreprise goes to the base constructor, matching DummyNatureActivitesControl's fixed
        /// value.
        /// </summary>
        public NatureActivitesProvider()
            : base(NatureActivites.Entreprise)
        {
            this.SetName(NatureActivites.Agricole, "Agricole");
            this.SetName(NatureActivites.Entreprise, "Entreprise");
            this.SetName(NatureActivites.Location, "Location");
            this.SetName(NatureActivites.Global, "Global");
        }
    }
}

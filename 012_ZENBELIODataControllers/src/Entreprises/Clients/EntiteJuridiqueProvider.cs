/*
 * Supplies the French display labels for EntiteJuridique values, filled once in the constructor
 * through the inherited SetName.
 */
namespace ZENBELIO.Data.Controllers.Entreprises.Clients
{
    using ZENBELIO.Data.Entreprises.Clients;

    public class EntiteJuridiqueProvider : EnumDisplayNameProvider<EntiteJuridique>
    {
        /// <summary>
        /// Particulier_En_Affaires goes to the base constructor, the same value
        /// DummyEntiteJuridiqueControl reports. Each of the nine SetName calls then pairs one enum
        /// value with the text shown for it.
        /// </summary>
        public EntiteJuridiqueProvider()
            : base(EntiteJuridique.Particulier_En_Affaires)
        {
            this.SetName(EntiteJuridique.Co_Exploitation, "Co-exploitation");
            this.SetName(EntiteJuridique.Fiducie, "Fiducie");
            this.SetName(EntiteJuridique.OSBL, "OSBL");
            this.SetName(EntiteJuridique.Particulier_En_Affaires, "Particulier en affaires");
            this.SetName(EntiteJuridique.Societe_Capital_Action, "Société à capital-action");
            this.SetName(EntiteJuridique.Societe_Nom_Collectif, "Société en nom collectif");
            this.SetName(EntiteJuridique.Societe_Commandite, "Société en commandite");
            this.SetName(EntiteJuridique.Societe_Participation, "Société en participation");
            this.SetName(EntiteJuridique.Succession, "Succession");
        }
    }
}

namespace ZENBELIO.Data.Controllers.Entreprises.Clients
{
    using ZENBELIO.Data.Entreprises.Clients;

    /// <summary>
    /// Display names for EntiteJuridique, with ParticulierEnAffaires as the default. CoProprietee
    /// is shown as "Co-exploitation".
    /// </summary>
    public class EntiteJuridiqueProvider : EnumDisplayNameProvider<EntiteJuridique>
    {
        public EntiteJuridiqueProvider()
            : base(EntiteJuridique.ParticulierEnAffaires)
        {
            this.SetName(EntiteJuridique.CoProprietee, "Co-exploitation");
            this.SetName(EntiteJuridique.Fiducie, "Fiducie");
            this.SetName(EntiteJuridique.OrganismeSansButLucratif, "OSBL");
            this.SetName(EntiteJuridique.ParticulierEnAffaires, "Particulier en affaires");
            this.SetName(EntiteJuridique.SocieteACapitalAction, "Société à capital-action");
            this.SetName(EntiteJuridique.SocieteEnNomCollectif, "Société en nom collectif");
            this.SetName(EntiteJuridique.SocieteEnCommandite, "Société en commandite");
            this.SetName(EntiteJuridique.SocieteEnParticipation, "Société en participation");
            this.SetName(EntiteJuridique.Succession, "Succession");
        }
    }
}

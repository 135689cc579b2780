namespace ZENBELIO.Core.Documents.Etats.FormulasProviders.NotesComplementaires
{
    /// <summary>
    /// Section identifiers of the note templates that build their cell ids by parts
    /// (NC_Operations_Entre_Apparentes(_V2), NC_Operations_Non_Monetaires, NC_Passif_*).
    /// </summary>
    internal static class Sections
    {
        public const string Main = "Main";
        public const string Titre = "Titre";
        public const string Textes = "Textes";
        public const string Operations = "Operations";
        public const string Total = "Total";
        public const string Ventes = "Ventes";
        public const string Charges = "Charges";
        public const string Clients = "Clients";
        public const string Crediteurs = "Crediteurs";
        public const string Billets_à_payer = "Billets a payer";
    }

    /// <summary>
    /// Row and cell identifiers used with Sections.
    /// </summary>
    internal static class Items
    {
        public const string Item = "Item";
        public const string Libelle = "Libelle";
        public const string NoNote = "NoNote";
        public const string Texte = "Texte";
    }

    /// <summary>
    /// Column identifiers of the current and prior period.
    /// </summary>
    internal static class MiseEnFormes
    {
        public const string Courant = "Courant";
        public const string Precedent = "Precedent";
    }
}

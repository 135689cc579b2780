namespace ZENBELIO.Data.Entreprises.Clients
{
    /// <summary>
    /// Type d'activités de l'entreprise.
    /// </summary>
    public enum NatureActivites
    {
        /// <summary>
        /// Kind of activity the client business carries on.
        /// </summary>
        Agricole,
        Entreprise,
        Location,
        Global
    }
}

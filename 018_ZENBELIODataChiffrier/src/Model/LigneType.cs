/*
 * Kind of line, explicitly numbered 0 to 34 with no gaps and grouped by the comments; a new kind
 * needs an unused number, such as 35, so existing values stay unchanged.
 */
namespace ZENBELIO.Data.Chiffrier.Model
{
    public enum LigneType
    {
        Default = 0,
        DefaultPartie = 1,
        //Circulations
        Circulation = 2,
        //Placements
        Placement = 3,
        PlacementAvecCourtTerme = 4,
        PlacementParts = 5,
        PlacementAvecJusteValeur = 6,
        PlacementAvecGainLatent = 7,
        //Stocks
        Stock = 8,
        StockAgricole = 9,
        StockAgricoleRevente = 10,
        //Immobilisation
        Immobilisation = 11,
        //Dettes
        DetteCourtTerme = 12,
        DetteLongTerme = 13,
        //Capital
        Actions = 14,
        Obligation = 15,
        Prelevement = 16,
        BeneficeNet = 17,
        //Poste a court terme
        CTPlacement = 18,
        /// <summary>
        /// CT kinds come in plain/Inverse pairs for Placement, DetteEcheant, DetteRenegociable,
        /// ApportReporte and ActionRachetable, while CTObligation and CTObligationLocAcq have no
        /// Inverse counterpart.
        /// </summary>
        CTPlacementInverse = 19,
        CTObligation = 20,
        CTObligationLocAcq = 21,
        CTDetteEcheant = 22,
        CTDetteEcheantInverse = 23,
        CTDetteRenegociable = 24,
        CTDetteRenegociableInverse = 25,
        //Prelevement
        SoldeDebutParticulier = 26,
        SoldeDebutAssocies = 27,
        SoldeDebutActionnaires = 28,
        //Apport reporté
        ApportReporte = 29,
        CTApportReporte = 30,
        CTApportReporteInverse = 31,
        //Action rachetable
        ActionsRachetables = 32,
        CTActionRachetable = 33,
        CTActionRachetableInverse = 34
    }
}

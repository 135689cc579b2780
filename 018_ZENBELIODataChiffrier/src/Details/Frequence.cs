/*
 * Nine periodicity values, explicitly numbered 0 to 8 from Annuel through Hebdomadaire, so each
 * name keeps its int value.
 */
namespace ZENBELIO.Data.Chiffrier.Details
{
    public enum Frequence : int
    {
        Annuel = 0,
        Semestriel = 1,
        QuatreMois = 2,
        Trimestriel = 3,
        DeuxMois = 4,
        Mensuel = 5,
        Bimensuel = 6,
        DeuxSemaines = 7,
        Hebdomadaire = 8
    }
}

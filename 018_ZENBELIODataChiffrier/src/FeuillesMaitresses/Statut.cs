/*
 * Four states numbered 0 to 3; without [Flags] these are exclusive values, not bits.
 */
namespace ZENBELIO.Data.Chiffrier.FeuillesMaitresses
{
    public enum Statut : int
    {
        Vide        = 0x00000000,
        NonTraitee  = 0x00000001,
        Faite       = 0x00000002,
        Revisee     = 0x00000003
    }
}

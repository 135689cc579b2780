/*
 * Kind of IEcriture, explicitly numbered 0 to 3.
 */
namespace ZENBELIO.Data.Chiffrier.Regularisations
{
    public enum EcritureType
    {
        Regularisation = 0,
        Ajustement = 1,
        Non_Conformite = 2,
        Reclassement =3
    }
}

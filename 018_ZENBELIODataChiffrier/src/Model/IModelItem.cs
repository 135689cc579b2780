/*
 * Shared by the four model interfaces: a ModelID and the ChiffrierContraintes bits it allows.
 */
using ZENBELIO.Data.Chiffrier.Contraintes;

namespace ZENBELIO.Data.Chiffrier.Model
{
    public interface IModelItem
    {
        string ModelID { get;set; }
        ChiffrierContraintes AllowedConstraints { get;set; }
    }
}

/*
 * Declares computing the ChiffrierModelDelta between an original and a target ChiffrierModel.
 */
using ZENBELIO.Data.Chiffrier.Model;
using ZENBELIO.Data.Chiffrier.Model.Delta;

namespace ZENBELIO.Data.Chiffrier.Factories.Delta
{
    public interface IChiffrierModelDeltaFactory
    {
        ChiffrierModelDelta GetDelta(ChiffrierModel original, ChiffrierModel target);
    }
}

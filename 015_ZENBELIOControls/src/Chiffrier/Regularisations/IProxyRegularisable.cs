/*
 * An IChiffrierItem that exposes, through RealTarget, the IRegularisable it represents.
 */
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Chiffrier.Regularisations;
namespace ZENBELIO.Controls.Chiffrier.Regularisations
{
    public interface IProxyRegularisable : IChiffrierItem
    {
        IRegularisable RealTarget { get; }
    }
}

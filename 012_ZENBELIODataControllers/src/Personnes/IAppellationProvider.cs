using ZENBELIO.Data.Personnes;

namespace ZENBELIO.Data.Controllers.Personnes
{
    /// <summary>
    /// Les appellations (M., Mme, ...) offertes.
    /// </summary>
    public interface IAppellationProvider : IListProvider<Appellation>
    {
    }
}

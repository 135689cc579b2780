using ZENBELIO.Data.Personnes;

namespace ZENBELIO.Data.Controllers.Personnes
{
    /// <summary>
    /// Les comptables du cabinet.
    /// </summary>
    public interface IComptableProvider : IListProvider<IComptable>
    {
    }
}

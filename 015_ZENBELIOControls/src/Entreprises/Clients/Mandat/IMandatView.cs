using ZENBELIO.Data.Entreprises.Clients.Mandats;

namespace ZENBELIO.Controls.Entreprises.Clients.Mandat
{
    /// <summary>
    /// A view contract that also carries the engagement settings themselves.
    /// </summary>
    public interface IMandatView : IView, IMandat
    {
    }
}

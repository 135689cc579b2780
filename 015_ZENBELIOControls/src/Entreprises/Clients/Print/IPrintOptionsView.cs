/*
 * Combines the view contract with the print options and adds a settable caption string.
 */
using ZENBELIO.Controls.Entreprises.Clients.Mandat;
using ZENBELIO.Data.Entreprises.Clients.Mandats;
namespace ZENBELIO.Controls.Entreprises.Clients.Print
{
    public interface IPrintOptionsView : IView, IOptionsImpression
    {
        string BnrCaption { get; set; }
    }
}

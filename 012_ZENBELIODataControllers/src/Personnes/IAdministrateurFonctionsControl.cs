/*
 * A view control bound to one IAdministrateur together with an AdministrateurFonctionsProvider,
 * with a FonctionsChanged event.
 */
using System;
using ZENBELIO.Data.Personnes;

namespace ZENBELIO.Data.Controllers.Personnes
{
    public interface IAdministrateurFonctionsControl : IControl
    {
        IAdministrateur Administrateur { get; set; }
        AdministrateurFonctionsProvider AdministrateurFonctionsProvider { get; set; }
        
        event EventHandler FonctionsChanged;
    }
}

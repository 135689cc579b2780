/*
 * A view control holding an EntiteJuridique value together with an EntiteJuridiqueProvider, plus
 * an EntiteJuridiqueChanged event.
 */
using System;
using ZENBELIO.Data.Entreprises.Clients;

namespace ZENBELIO.Data.Controllers.Entreprises.Clients
{
    public interface IEntiteJuridiqueControl : IControl
    {
        EntiteJuridique EntiteJuridique { get; set; }
        EntiteJuridiqueProvider EntiteJuridiqueProvider { get; set; }
        
        event EventHandler EntiteJuridiqueChanged;
    }
}

/*
 * A view control holding a TypeRapport value and a TypeRapportProvider, with a TypeRapportChanged
 * event.
 */
using System;
using ZENBELIO.Data.Entreprises.Clients.Mandats;

namespace ZENBELIO.Data.Controllers.Entreprises.Clients.Mandats
{
    public interface ITypeRapportControl : IControl
    {
        TypeRapport TypeRapport { get; set; }
        TypeRapportProvider TypeRapportProvider { get; set; }
        
        event EventHandler TypeRapportChanged;
    }
}

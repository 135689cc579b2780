/*
 * A view control whose Juridiction is a plain bool, with a change event.
 */
using System;

namespace ZENBELIO.Data.Controllers.Entreprises.Clients
{
    public interface IJuridictionControl : IControl
    {
        bool Juridiction { get; set; }
        
        event EventHandler JuridictionChanged;
    }
}

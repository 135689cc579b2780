/*
 * A view control holding one IComptable and an IComptableProvider, with a ComptableChanged event.
 */
using System;
using ZENBELIO.Data.Personnes;

namespace ZENBELIO.Data.Controllers.Personnes
{
    public interface IComptableControl : IControl
    {
        IComptable Comptable { get; set; }
        IComptableProvider ComptableProvider { get; set; }
        
        event EventHandler ComptableChanged;
    }
}

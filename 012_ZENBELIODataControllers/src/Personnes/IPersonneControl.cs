/*
 * A view control holding one IPersonne and an IPersonneProvider, with CanEdit and CanAdd flags and
 * a PersonneChanged event.
 */
using System;
using ZENBELIO.Data.Personnes;

namespace ZENBELIO.Data.Controllers.Personnes
{
    public interface IPersonneControl : IControl
    {
        bool CanEdit { get; set; }
        bool CanAdd { get; set; }
        IPersonne Personne { get; set; }
        IPersonneProvider PersonneProvider { get; set; }

        event EventHandler PersonneChanged;
    }
}

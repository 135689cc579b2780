/*
 * A person that also holds an underlying Personne and a NAS, each settable with its own change
 * event.
 */
using System;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Data.Personnes
{
    public interface IProprietaireUnique : ICloneable,
                                            IPersonne
    {
        IPersonne Personne { get; set; }
        NAS NAS { get; set; }

        event EventHandler PersonneChanged;
        event EventHandler NASChanged;
    }
}

/*
 * Is itself a person and also points to an underlying person. It holds combinable role flags, and
 * each setter has its own change event.
 */
using System;

namespace ZENBELIO.Data.Personnes
{
    public interface IAdministrateur : ICloneable,
                                        IPersonne
    {
        IPersonne Personne { get; set; }
        AdministrateurFonctions Fonctions { get; set; }

        event EventHandler PersonneChanged;
        event EventHandler FonctionsChanged;
    }
}

/*
 * Base person contract: appellation, title, names, notes and contact information. Each settable
 * member has a matching change event. PrenomNom and NomPrenom are get-only and declare no events
 * of their own.
 */
using System;
using ZENBELIO.Data.Coordonnees;

namespace ZENBELIO.Data.Personnes
{
    public interface IPersonne : ICloneable
    {
        Appellation Appellation { get; set; }

        string Titre { get; set; }
        string Nom { get; set; }
        string Prenom { get; set; }
        string PrenomNom { get; }
        string NomPrenom { get; }

        IInformationsContact InformationContact { get; }

        string Notes { get; set; }

        event EventHandler AppellationChanged;
        event EventHandler NomChanged;
        event EventHandler PrenomChanged;
        event EventHandler NotesChanged;
        event EventHandler TitreChanged;
    }
}

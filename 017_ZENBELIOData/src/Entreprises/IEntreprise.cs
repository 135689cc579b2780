/*
 * Base business contract: clonable, with a settable name that has its own change event and
 * get-only contact information.
 */
using System;
using ZENBELIO.Data.Coordonnees;

namespace ZENBELIO.Data.Entreprises
{
    public interface IEntreprise : ICloneable
    {
        string RaisonSociale { get; set; }
        IInformationsContact InformationContact { get; }

        event EventHandler RaisonSocialeChanged;
    }
}

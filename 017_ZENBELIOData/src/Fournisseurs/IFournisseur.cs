/*
 * Read-only supplier view: name, contact information and supplier type. Only the name has a change
 * event.
 */
using System;
using ZENBELIO.Data.Coordonnees;

namespace ZENBELIO.Data.Fournisseurs
{
    public interface IFournisseur
    {
        string NomFournisseur { get; }
        IInformationsContact InformationContact { get; }
        FournisseurType FournisseurType { get; }

        event EventHandler NomFournisseurChanged;
    }
}

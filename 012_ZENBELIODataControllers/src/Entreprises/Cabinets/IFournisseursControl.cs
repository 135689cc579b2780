/*
 * A view control listing IFournisseur items through Add, Remove and Clear, with separate request
 * events for creating an Entreprise or a Personne and one for deleting, each carrying
 * FournisseurEventArgs.
 */
using System;
using ZENBELIO.Data.Fournisseurs;

namespace ZENBELIO.Data.Controllers.Entreprises.Cabinets
{
    public interface IFournisseursControl : IControl
    {
        void Add(IFournisseur _Fournisseur);
        void Remove(IFournisseur _Fournisseur);

        void Clear();

        event EventHandler<FournisseurEventArgs> FournisseurCreateEntrepriseRequest;
        event EventHandler<FournisseurEventArgs> FournisseurCreatePersonneRequest;
        event EventHandler<FournisseurEventArgs> FournisseurDeleteRequest;
    }
}

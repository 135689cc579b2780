using System;
using System.Collections.Generic;
using ZENBELIO.Data.Personnes;
using ZENBELIO.Documents;

namespace ZENBELIO.Data.Entreprises.Clients.Proprietaires
{
    /// <summary>
    /// Liste de personnes typées <see cref="IPersonne"/> qui assument le rôle de propriétaires dans une entreprise cliente.
    /// </summary>
    public interface IProprietaires : ISignataires
    {
        /// <summary>
        /// The typed form below should list the same people as this untyped one.
        /// </summary>
        IEnumerable<IPersonne> GetProprietaires();
        /// <summary>
        /// Builds an owner from an existing person; the result is not added until Add is called.
        /// </summary>
        IPersonne Create(IPersonne _Personne);
        void Add(IPersonne _Proprietaire);
        void Remove(IPersonne _Proprietaire);
    }

    /// <summary>
    /// Liste de personnes <typeparamref name="T"/> qui assument le rôle de propriétaires dans une entreprise cliente.
    /// </summary>
    /// <typeparam name="T">Dérive de <see cref="IPersonne"/>.</typeparam>
    public interface IProprietaires<T> : ISignataires, IProprietaires, IEnumerable<T> where T : IPersonne
    {
        /// <summary>
        /// Same as Create but returns the concrete owner type.
        /// </summary>
        T TypedCreate(IPersonne _Personne);
        void Add(T _Proprietaire);
        void Remove(T _Proprietaire);
    }

    /// <summary>
    /// Liste de personnes typées <see cref="IPersonne"/> qui assument le rôle de propriétaires dans une entreprise cliente. L'objet qui implémente cette interface est responsable de
    /// maintenir la liste des proprios/signataires à jour avec la liste de proprios.
    /// </summary>
    public interface ISignataires
    {
        /// <summary>
        /// Signatories of one document, kept in step with the owner list by the implementer.
        /// </summary>
        IEnumerable<IPersonne> GetSignataires(Document _Document);
        IEnumerable<Document> GetDocuments(IPersonne _Personne);
        IEnumerable<IPersonne> GetSignataires();
        IEnumerable<Document> GetDocuments();

        /// <summary>
        /// Whether the person signs the given documents.
        /// </summary>
        bool GetActivation(IPersonne _Personne, IEnumerable<Document> _Documents);
        /// <summary>
        /// Turns the person's signing of the given documents on or off.
        /// </summary>
        void SetActivation(IPersonne _Personne, IEnumerable<Document> _Documents, bool _Value);

        event EventHandler<ProprietairesEventArgs> ProprietaireAdded;
        event EventHandler<ProprietairesEventArgs> ProprietaireRemoved;
    }
}

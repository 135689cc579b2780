using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Commons;
using ZENBELIO.Data.Personnes;
using ZENBELIO.Documents;

namespace ZENBELIO.Data.Entreprises.Clients.Proprietaires
{
    /// <summary>
    /// Base of the owner lists: keeps, for every owner, the documents he signs. The documents a
    /// list can sign are those of the provider whose TypeSignataire shares a flag with the list's.
    /// </summary>
    public abstract class Proprietaires<T> : IProprietaires<T> where T : IPersonne
    {
        protected IDocumentsProvider _DocumentProvider;

        /// <summary>
        /// Each owner and the documents he signs.
        /// </summary>
        protected Dictionary<IPersonne, List<Document>> Signataires;

        protected Proprietaires(IDocumentsProvider documentProvider)
        {
            _DocumentProvider = documentProvider;
            Signataires = new Dictionary<IPersonne, List<Document>>();
        }

        /// <summary>
        /// The kind of signer these owners are for the documents.
        /// </summary>
        protected abstract TypeSignataire getTypeSignataire();

        /// <summary>
        /// The documents these owners can sign.
        /// </summary>
        protected IEnumerable<Document> Documents
        {
            get
            {
                if (_DocumentProvider == null)
                    return Enumerable.Empty<Document>();
                var type = getTypeSignataire();
                return _DocumentProvider.AllDocuments.Where(d => (d.TypeSignataire & type) != 0).ToList();
            }
        }

        #region IProprietaires<T>

        public abstract T TypedCreate(IPersonne _Personne);

        public abstract IEnumerable<IPersonne> GetProprietaires();

        public abstract IEnumerator<T> GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IPersonne Create(IPersonne _Personne)
        {
            return TypedCreate(_Personne);
        }

        public virtual void Add(T _Proprietaire)
        {
            Add((IPersonne)_Proprietaire);
        }

        public virtual void Remove(T _Proprietaire)
        {
            Remove((IPersonne)_Proprietaire);
        }

        /// <summary>
        /// Registers the owner, signing no document yet (loading then turns on the stored ones).
        /// </summary>
        public void Add(IPersonne _Proprietaire)
        {
            // An owner given as a plain person (loading) goes through the typed list first.
            if (_Proprietaire is T typed && !GetProprietaires().Contains(_Proprietaire))
            {
                Add(typed);
                return;
            }
            lock (this)
            {
                if (!Signataires.ContainsKey(_Proprietaire))
                    Signataires.Add(_Proprietaire, new List<Document>());
            }
            ProprietaireAdded.Raise(this, new ProprietairesEventArgs(_Proprietaire));
        }

        public void Remove(IPersonne _Proprietaire)
        {
            // An owner given as a plain person (Supprimer) leaves the typed list first.
            if (_Proprietaire is T typed && GetProprietaires().Contains(_Proprietaire))
            {
                Remove(typed);
                return;
            }
            lock (this)
            {
                Signataires.Remove(_Proprietaire);
            }
            ProprietaireRemoved.Raise(this, new ProprietairesEventArgs(_Proprietaire));
        }

        #endregion

        #region ISignataires

        public virtual IEnumerable<IPersonne> GetSignataires(Document _Document)
        {
            lock (this)
            {
                return Signataires.Where(s => s.Value.Contains(_Document)).Select(s => s.Key).ToList();
            }
        }

        public virtual IEnumerable<Document> GetDocuments(IPersonne _Personne)
        {
            lock (this)
            {
                List<Document> documents;
                if (_Personne != null && Signataires.TryGetValue(_Personne, out documents))
                    return documents.ToList();
                return Enumerable.Empty<Document>();
            }
        }

        public IEnumerable<IPersonne> GetSignataires()
        {
            return GetProprietaires();
        }

        public IEnumerable<Document> GetDocuments()
        {
            return Documents;
        }

        /// <summary>
        /// True when the person signs all the given documents.
        /// </summary>
        public bool GetActivation(IPersonne _Personne, IEnumerable<Document> _Documents)
        {
            lock (this)
            {
                List<Document> documents;
                if (_Personne == null || !Signataires.TryGetValue(_Personne, out documents))
                    return false;
                return _Documents.All(documents.Contains);
            }
        }

        public void SetActivation(IPersonne _Personne, IEnumerable<Document> _Documents, bool _Value)
        {
            lock (this)
            {
                List<Document> documents;
                if (!Signataires.TryGetValue(_Personne, out documents))
                    return;
                foreach (var document in _Documents.ToList())
                {
                    if (_Value && !documents.Contains(document))
                        documents.Add(document);
                    else if (!_Value)
                        documents.Remove(document);
                }
            }
        }

        public event EventHandler<ProprietairesEventArgs> ProprietaireAdded;
        public event EventHandler<ProprietairesEventArgs> ProprietaireRemoved;

        #endregion
    }
}

/*
 * Four owner collections built on Proprietaires<T>: three keep a private list of typed owners
 * beside what the base class records, and one holds at most a single owner. Every Add and Remove
 * changes the local store under a lock on the instance, then calls the base method outside that
 * lock, and the typed create methods wrap a person and route it through Add. Saving writes the
 * owners under the key Proprietaires; loading reads the document provider from Documents, rebuilds
 * the signer dictionary, and re-registers each stored person with its documents through
 * SetActivation with true.
 */
using System.Collections;
using System.Collections.Generic;
using Commons.Serialization.DAO;
using Commons.Serialization.InstanceManipulation;
using ZENBELIO.Data.Personnes;
using ZENBELIO.Documents;
using System.Linq;
using Commons.Utils.Enumerators;

namespace ZENBELIO.Data.Entreprises.Clients.Proprietaires
{
    /// <summary>
    /// Typed administrator collection whose list mirrors the owners passed through the overridden
    /// Add and Remove.
    /// </summary>
    public class Administrateurs : Proprietaires<IAdministrateur>
    {
        private List<IAdministrateur> items;

        public Administrateurs(IDocumentsProvider documentProvider) : base(documentProvider)
        {
            items = new List<IAdministrateur>();
        }
        /// <summary>
        /// Each person is wrapped and sent through the overridden Add, so both the list and the
        /// base class receive it; a null array throws on Length.
        /// </summary>
        public Administrateurs(IPersonne[] personnes, IDocumentsProvider documentProvider) : base(documentProvider)
        {
            items = new List<IAdministrateur>();
            for (int i = 0; i < personnes.Length; i++)
            {
                Add(new Administrateur(personnes[i]));
            }
        }

        public sealed override IAdministrateur TypedCreate(IPersonne personne)
        {
            IAdministrateur administrateur = new Administrateur(personne);
            Add(administrateur);
            return administrateur;
        }
        /// <summary>
        /// The list accepts duplicates, and base.Add runs after the lock is released, so the base
        /// class is updated outside this lock.
        /// </summary>
        public sealed override void Add(IAdministrateur proprietaire)
        {
            lock (this)
            {
                items.Add(proprietaire);
            }
            base.Add(proprietaire);
        }
        /// <summary>
        /// List.Remove drops only the first match and does nothing when the owner is absent;
        /// base.Remove is still called either way.
        /// </summary>
        public sealed override void Remove(IAdministrateur proprietaire)
        {
            lock (this)
            {
                items.Remove(proprietaire);
            }
            base.Remove(proprietaire);
        }

        public sealed override IEnumerable<IPersonne> GetProprietaires()
        {
            lock (this)
            {
                // ToArray copies under the lock, so callers get a snapshot that later adds or
                // removes do not change.
                return items.ToArray();
            }
        }
        public sealed override IEnumerator<IAdministrateur> GetEnumerator()
        {
            // The lock covers only creating the enumerator; iteration runs unlocked, and a List
            // enumerator throws if the list changes while it is being walked.
            lock (this)
            {
                return items.GetEnumerator();
            }
        }
        protected override TypeSignataire getTypeSignataire() => TypeSignataire.Actionnaire;

        #region serialization

        [ObjectSaver]
        void save(InstanceInformations infos)
        {
            // Saves only the persons, cast from the typed list, under the key Proprietaires.
            infos["Proprietaires"] = new List<IPersonne>(new CastEnumerator<IAdministrateur, IPersonne>(items));
        }
        /// <summary>
        /// Rebuilds all state from the stored data.
        /// </summary>
        [ObjectLoader]
        void load(InstanceInformations infos)
        {
            // Provider, signer dictionary and list are all replaced rather than merged, so earlier
            // state on this instance is discarded.
            _DocumentProvider = infos.Get<IDocumentsProvider>("Documents");
            Signataires = new Dictionary<IPersonne, List<Document>>();
            items = new List<IAdministrateur>();

            var proprietaires = infos.Get<Dictionary<IPersonne, IEnumerable<Document>>>("Proprietaires");
            // Each stored person goes straight to base.Add, bypassing the overridden Add, and then
            // gets its saved documents activated.
            foreach (var proprio in proprietaires.Keys)
            {
                base.Add(proprio);
                SetActivation(proprio, proprietaires[proprio], true);
            }
        }

        #endregion
    }
    /// <summary>
    /// Same structure as Administrateurs, for shareholders: a list plus base state kept in step by
    /// Add and Remove.
    /// </summary>
    public class Actionnaires : Proprietaires<IActionnaire>
    {
        private List<IActionnaire> _Items;

        public Actionnaires(IDocumentsProvider documentProvider) : base(documentProvider)
        {
            _Items = new List<IActionnaire>();
        }
        public Actionnaires(IPersonne[] _Personnes, IDocumentsProvider documentProvider) : base(documentProvider)
        {
            _Items = new List<IActionnaire>();
            for (int i = 0; i < _Personnes.Length; i++)
            {
                Add(new Actionnaire(_Personnes[i]));
            }
        }

        public sealed override IActionnaire TypedCreate(IPersonne _Personne)
        {
            IActionnaire actionnaire = new Actionnaire(_Personne);
            Add(actionnaire);
            return actionnaire;
        }
        public sealed override void Add(IActionnaire _Proprietaire)
        {
            lock (this)
            {
                _Items.Add(_Proprietaire);
            }
            base.Add(_Proprietaire);
        }
        public sealed override void Remove(IActionnaire _Proprietaire)
        {
            lock (this)
            {
                _Items.Remove(_Proprietaire);
            }
            base.Remove(_Proprietaire);
        }

        public sealed override IEnumerable<IPersonne> GetProprietaires()
        {
            lock (this)
            {
                return _Items.ToArray();
            }
        }
        public sealed override IEnumerator<IActionnaire> GetEnumerator()
        {
            lock (this)
            {
                return _Items.GetEnumerator();
            }
        }
        protected override TypeSignataire getTypeSignataire() => TypeSignataire.Actionnaire;

        #region serialization

        [ObjectSaver]
        void save(InstanceInformations infos)
        {
            infos["Proprietaires"] = new List<IPersonne>(new CastEnumerator<IActionnaire, IPersonne>(_Items));
        }
        /// <summary>
        /// Rebuilds all state from the stored data.
        /// </summary>
        [ObjectLoader]
        void load(InstanceInformations infos)
        {
            _DocumentProvider = infos.Get<IDocumentsProvider>("Documents");
            Signataires = new Dictionary<IPersonne, List<Document>>();
            _Items = new List<IActionnaire>();

            var proprietaires = infos.Get<Dictionary<IPersonne, IEnumerable<Document>>>("Proprietaires");
            foreach (var proprio in proprietaires.Keys)
            {
                base.Add(proprio);
                SetActivation(proprio, proprietaires[proprio], true);
            }
        }

        #endregion
    }
    /// <summary>
    /// Partners collection with the same list-plus-base design.
    /// </summary>
    public class Associes : Proprietaires<IAssocie>
    {
        private List<IAssocie> _Items;

        public Associes(IDocumentsProvider documentProvider) : base(documentProvider)
        {
            _Items = new List<IAssocie>();
        }
        public Associes(IPersonne[] _Personnes, IDocumentsProvider documentProvider) : base(documentProvider)
        {
            _Items = new List<IAssocie>();
            for (int i = 0; i < _Personnes.Length; i++)
            {
                Add(new Associe(_Personnes[i]));
            }
        }

        public sealed override IAssocie TypedCreate(IPersonne _Personne)
        {
            IAssocie associe = new Associe(_Personne);
            Add(associe);
            return associe;
        }
        public sealed override void Add(IAssocie _Proprietaire)
        {
            lock (this)
            {
                _Items.Add(_Proprietaire);
            }
            base.Add(_Proprietaire);
        }
        public sealed override void Remove(IAssocie _Proprietaire)
        {
            lock (this)
            {
                _Items.Remove(_Proprietaire);
            }
            base.Remove(_Proprietaire);
        }

        public sealed override IEnumerable<IPersonne> GetProprietaires()
        {
            lock (this)
            {
                return _Items.ToArray();
            }
        }
        public sealed override IEnumerator<IAssocie> GetEnumerator()
        {
            lock (this)
            {
                // The boxed List enumerator always implements IEnumerator<IAssocie>, so the as
                // cast never yields null.
                return _Items.GetEnumerator() as IEnumerator<IAssocie>;
            }
        }
        protected override TypeSignataire getTypeSignataire() => TypeSignataire.Associe;

        #region serialization

        [ObjectSaver]
        void save(InstanceInformations infos)
        {
            infos["Proprietaires"] = new List<IPersonne>(new CastEnumerator<IAssocie, IPersonne>(_Items));
        }
        /// <summary>
        /// Rebuilds all state from the stored data.
        /// </summary>
        [ObjectLoader]
        void load(InstanceInformations infos)
        {
            _DocumentProvider = infos.Get<IDocumentsProvider>("Documents");
            Signataires = new Dictionary<IPersonne, List<Document>>();
            _Items = new List<IAssocie>();

            var proprietaires = infos.Get<Dictionary<IPersonne, IEnumerable<Document>>>("Proprietaires");
            foreach (var proprio in proprietaires.Keys)
            {
                base.Add(proprio);
                SetActivation(proprio, proprietaires[proprio], true);
            }
        }

        #endregion
    }

    /// <summary>
    /// Carries one person for owner-related events; the value is fixed at construction.
    /// </summary>
    public class ProprietairesEventArgs : System.EventArgs
    {
        private readonly IPersonne _Personne;

        public IPersonne Personne => _Personne;

        public ProprietairesEventArgs(IPersonne _Personne)
        {
            this._Personne = _Personne;
        }
    }

    /// <summary>
    /// Holds at most one owner in a field instead of a list; a second Add or TypedCreate throws
    /// until Remove clears it.
    /// </summary>
    public class ProprietaireUnique : Proprietaires<IProprietaireUnique>
    {
        private IProprietaireUnique _Proprietaire;

        public ProprietaireUnique(IDocumentsProvider documentProvider) : base(documentProvider)
        { }
        /// <summary>
        /// These constructors set the field directly without calling base.Add, so the base class is
        /// not told about this owner.
        /// </summary>
        public ProprietaireUnique(IProprietaireUnique _Proprietaire, IDocumentsProvider documentProvider) : base(documentProvider)
        {
            this._Proprietaire = _Proprietaire;
        }
        public ProprietaireUnique(IPersonne _Personne, IDocumentsProvider documentProvider) : base(documentProvider)
        {
            this._Proprietaire = new Personnes.ProprietaireUnique(_Personne);
        }

        /// <summary>
        /// With no owner set, this returns a one-element array holding null rather than an empty
        /// sequence.
        /// </summary>
        public sealed override IEnumerable<IPersonne> GetProprietaires() => new IProprietaireUnique[] { _Proprietaire };
        public sealed override IEnumerator<IProprietaireUnique> GetEnumerator()
        {
            lock (this)
            {
                return ((IEnumerable<IProprietaireUnique>)new IProprietaireUnique[] { _Proprietaire }).GetEnumerator();
            }
        }

        public sealed override IProprietaireUnique TypedCreate(IPersonne _Personne)
        {
            // Checked before wrapping so a second create fails early; Add then sets the field,
            // which is why _Proprietaire is the new owner when returned.
            if (_Proprietaire != null)
                throw new System.InvalidOperationException("Le propriétaire unique est déjà déjà définit.");

            Add(new Personnes.ProprietaireUnique(_Personne));
            return _Proprietaire;
        }
        public sealed override void Add(IProprietaireUnique _Proprietaire)
        {
            // The check runs outside the lock; passing null leaves the slot empty, so a later Add
            // still succeeds.
            if (this._Proprietaire != null)
                throw new System.InvalidOperationException("Le propriétaire unique est déjà définit.");

            lock (this)
            {
                this._Proprietaire = _Proprietaire;
            }
            base.Add(_Proprietaire);
        }
        public sealed override void Remove(IProprietaireUnique _Proprietaire)
        {
            // The argument is not compared with the stored owner: whatever owner is set is
            // cleared, and the argument is what base.Remove receives.
            if (this._Proprietaire == null)
                throw new System.InvalidOperationException("Le propriétaire unique n'est pas définit.");

            lock (this)
            {
                this._Proprietaire = null;
            }
            base.Remove(_Proprietaire);
        }

        /// <summary>
        /// The document is ignored; the single owner signs every document.
        /// </summary>
        public override IEnumerable<IPersonne> GetSignataires(Document _Document)
        {
            lock (this)
            {
                return new IProprietaireUnique[] { _Proprietaire };
            }
        }
        /// <summary>
        /// Returns the whole Documents collection whatever person is passed.
        /// </summary>
        public override IEnumerable<Document> GetDocuments(IPersonne _Personne)
        {
            lock (this)
            {
                return this.Documents;
            }
        }
        protected override TypeSignataire getTypeSignataire() => TypeSignataire.ProprietaireUnique;

        #region serialization

        [ObjectSaver]
        void save(InstanceInformations infos)
        {
            lock (this)
            {
                // Writes the single owner as a one-entry person list, read under the lock.
                infos["Proprietaires"] = new List<IPersonne>(new Commons.Enumerators.SingleValueEnumerator<IPersonne>(this._Proprietaire));
            }
        }
        [ObjectLoader]
        void load(InstanceInformations infos)
        {
            // The field is not cleared here, so Add below throws if an owner is already set.
            _DocumentProvider = infos.Get<IDocumentsProvider>("Documents");
            Signataires = new Dictionary<IPersonne, List<Document>>();

            var proprietaires = infos.Get<Dictionary<IPersonne, IEnumerable<Document>>>("Proprietaires");
            // Only the first key is used; an empty dictionary yields null and load stops with no
            // owner, and a key that is not an IProprietaireUnique makes the cast throw.
            IProprietaireUnique proprio = (IProprietaireUnique)proprietaires.Keys.FirstOrDefault();
            if (proprio == null)
                return;

            // Unlike the list collections, this goes through the overridden Add, so the field and
            // the base class both get the owner.
            Add(proprio);
            SetActivation(proprio, proprietaires[proprio], true);
        }

        #endregion
    }
}

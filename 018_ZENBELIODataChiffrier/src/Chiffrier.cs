/*
 * Holds an ordered list of meta-sections and exposes views over it: sections gathered from the
 * meta-sections, lignes gathered from those sections, and a collection of regularisation entries
 * built around this instance. Adding, inserting or removing a meta-section hooks or unhooks its
 * change event and raises ChiffrierChanged, and any change a meta-section reports is passed on
 * through that same event. GetUpdateHandle keeps IsUpdating true until the handle is disposed, and
 * then raises LignesRegenerated. GetItems walks sections, lignes, sous-lignes and details,
 * filtered by flags and a predicate. The accounting type and its change event are taken from the
 * provider given to the constructor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Commons;
using Commons.Logging;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Chiffrier.Model;
using ZENBELIO.Data.Chiffrier.Regularisations;
using ZENBELIO.Data.Entreprises;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Entreprises.Clients.Mandats;
using ZENBELIO.Data.Fiscal;

namespace ZENBELIO.Data.Chiffrier
{
    public class Chiffrier : IChiffrier, ITypeComptabiliteProvider
    {
        #region Private classes
        /// <summary>
        /// Token for an update phase. Building it sets IsUpdating. Dispose clears the flag and then
        /// raises LignesRegenerated.
        /// </summary>
        private struct UpdateHandle : IDisposable
        {
            private readonly Chiffrier chiffrier;

            public UpdateHandle(Chiffrier chiffrier)
            {
                // The field is assigned and null-checked in one step, so the flag is set only once
                // the check has passed.
                if ((this.chiffrier = chiffrier) == null)
                    throw new ArgumentNullException("chiffrier");
                chiffrier.IsUpdating = true;
            }

            #region IDisposable Members

            public void Dispose()
            {
                // end updating phase.
                chiffrier.IsUpdating = false;
                // This is raised after the flag is cleared, so handlers see IsUpdating as false.
                chiffrier.LignesRegenerated.Raise(chiffrier);
            }

            #endregion
        }
        #endregion

        #region Membres prives
        /// <summary>
        /// Backing list that keeps the order. The sections view reads this same list on each
        /// access, so inserts and removals show up there without copying.
        /// </summary>
        private readonly List<IMetaSection> metaSections;
        private readonly MetaSectionsSections sections;
        private readonly Regularisations.Ecritures ecritures;
        private readonly SectionsLignes lignes;
        private readonly Commons.Logging.Log log;
        private readonly ChiffrierVisibilityOptions visibilityOptions;
        private readonly ITypeComptabiliteProvider typeComptabliliteProvider;
        #endregion

        #region Propriétés
        public IEnumerable<IMetaSection> MetaSections
        {
            get { return metaSections; }
        }

        public Regularisations.Ecritures Ecritures
        {
            get { return ecritures; }
        }

        public ISections Sections
        {
            get { return sections; }
        }

        public ILignes Lignes
        {
            get { return lignes; }
        }

        public global::Commons.Logging.Log Log
        {
            get { return log; }
        }

        public bool IsUpdating { get; private set; }

        public ChiffrierVisibilityOptions VisibilityOptions
        {
            get { return visibilityOptions; }
        }
        #endregion

        #region Public methods
        /// <summary>
        /// IsUpdating stays true until the returned handle is disposed, which is typically done
        /// with a using block.
        /// </summary>
        public IDisposable GetUpdateHandle()
        {
            return new UpdateHandle(this);
        }
        #endregion

        #region Events

        public event EventHandler LignesRegenerated;
        public event EventHandler ChiffrierChanged;

        #endregion
        #region IEnumerable<IMetaSection> Implementation
        public IEnumerator<IMetaSection> GetEnumerator()
        {
            return metaSections.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return metaSections.GetEnumerator();
        }

        #endregion

        #region public methods
        /// <summary>
        /// Moves the chiffrier to a new start date. It first takes a snapshot of the lignes and
        /// their sous-lignes, then shifts the lignes and then the sous-lignes. Details are shifted
        /// only for sous-lignes that ask for it. Current values are then reset, empty details are
        /// removed, and every écriture that is not an automatic regularisation is dropped.
        /// </summary>
        public void DecalerAnnee(DateTime dateDebut)
        {
            //Decaler les details pour le celle chiffrier
            List<ILigne> lignes = Lignes.ToList();
            // The sous-lignes are gathered before any shifting, so all the later steps work on the
            // same set. The loop below casts each ligne to Ligne, so an ILigne of any other type
            // throws InvalidCastException.
            var sousLignes = new List<ISousLigne>();

            //Recupere les details
            foreach (Ligne ligne in Lignes)
            {
                sousLignes.AddRange(ligne.SousLignes);
            }

            lignes.ForEach(l => l.DecalerAnnee(dateDebut));

            sousLignes.ForEach(sl => sl.DecalerAnnee(dateDebut));

            sousLignes.Where(sl => sl.MustConvertDetailsYear).ToList().ForEach(sl => sl.Details.DecalerAnnee(dateDebut));

            sousLignes.ForEach(sl => sl.ResetCourant());

            foreach (var itemSousLigne in sousLignes)
            {
                // ToList copies the matching details before Remove runs, so the details collection
                // is not changed while it is being enumerated.
                itemSousLigne.Details.Where(d => d.isEmpty()).ToList().ForEach(d => d.Remove());
            }

            // This loop runs over a copy because Remove changes Ecritures while it is being
            // scanned.
            foreach (IEcriture itemRegul in new List<IEcriture>(this.Ecritures))
            {
                if (!itemRegul.IsRegulAutomatique)
                {
                    Ecritures.Remove(itemRegul);
                }
            }

        }
        #endregion

        /// <summary>
        /// The order of construction matters. The sections view wraps metaSections, and the lignes
        /// view wraps sections. visibilityOptions is stored as given, without a null check.
        /// </summary>
        public Chiffrier(ITypeComptabiliteProvider typeComptabliliteProvider, ChiffrierVisibilityOptions visibilityOptions)
        {
            if (typeComptabliliteProvider == null)
                throw new ArgumentNullException("typeComptabliliteProvider");
            this.typeComptabliliteProvider = typeComptabliliteProvider;

            this.ecritures = new Regularisations.Ecritures(this);
            this.metaSections = new List<IMetaSection>();
            this.sections = new MetaSectionsSections(metaSections);
            this.lignes = new SectionsLignes(sections);
            this.log = new Log();
            this.IsUpdating = false;
            this.visibilityOptions = visibilityOptions;
        }

        public IEnumerable<IChiffrierItem> GetItems(ChiffrierItemFlags flags)
        {
            return GetItems(flags, c => true);
        }

        /// <summary>
        /// Builds a new list in document order: section, then its lignes, then each ligne's
        /// sous-lignes, then their details. A ligne is added only if it is optional (AllowDynamic)
        /// and LignesOptionelles is set, or if it has at least one sous-ligne and
        /// LignesAvecSousLignes is set. Its sous-lignes and details are visited either way. For
        /// example, flags set to Details alone give only the details that pass the predicate.
        /// </summary>
        public IEnumerable<IChiffrierItem> GetItems(ChiffrierItemFlags flags, Func<IChiffrierItem, bool> predicate)
        {
            var items = new List<IChiffrierItem>();
            foreach (var section in Sections)
            {
                if ((flags & ChiffrierItemFlags.Sections) == ChiffrierItemFlags.Sections)
                {
                    if (predicate(section)) items.Add(section);
                }

                foreach (var ligne in section.Lignes)
                {
                    if ((ligne.AllowDynamic && (flags & ChiffrierItemFlags.LignesOptionelles) == ChiffrierItemFlags.LignesOptionelles)
                        || ((ligne.SousLignes.GetEnumerator().MoveNext())
                            && (flags & ChiffrierItemFlags.LignesAvecSousLignes) == ChiffrierItemFlags.LignesAvecSousLignes))
                    {
                        if (predicate(ligne)) items.Add(ligne);
                    }

                    foreach (var sousLigne in ligne.SousLignes)
                    {
                        if ((flags & ChiffrierItemFlags.SousLignes) == ChiffrierItemFlags.SousLignes)
                        {
                            if (predicate(sousLigne)) items.Add(sousLigne);
                        }

                        if ((flags & ChiffrierItemFlags.Details) == ChiffrierItemFlags.Details)
                        {
                            // Cast only changes the static type, so the filtered details can be
                            // added to the item list.
                            items.AddRange(sousLigne.Details.Where(detail => predicate(detail)).Cast<IChiffrierItem>());
                        }
                    }
                }
            }

            return items;
        }

        /// <summary>
        /// Add the metaSections to the collection of metaSections.
        /// </summary>
        /// <param name="metaSections">The metaSections.</param>
        internal void AddRange(IEnumerable<IMetaSection> metaSections)
        {
            this.metaSections.AddRange(metaSections);
            // Each item is cast to MetaSection, so any other IMetaSection implementation throws
            // InvalidCastException after the list has already been extended.
            foreach (MetaSection item in metaSections)
            {
                item.MetaSectionChanged += MetaSectionMetaSectionChanged;
            }
            // A single ChiffrierChanged is raised for the whole batch, even when the batch is
            // empty.
            OnChiffrierChanged(EventArgs.Empty);
        }

        /// <summary>
        /// A null anchor inserts at the front. Otherwise the new meta-section goes right after the
        /// anchor: with [A, B] and anchor A, IndexOf gives 0, so it is inserted at 1, giving [A,
        /// new, B]. An anchor not in the list gives IndexOf -1, which also inserts at 0.
        /// </summary>
        public void Add(IMetaSection metaSection, IMetaSection afterMetaSection)
        {
            // If afterIndex is null, insert at the beggining of the collection.
            if (afterMetaSection == null)
            {
                this.metaSections.Insert(0, metaSection);
            }
            else
            {
                this.metaSections.Insert(this.metaSections.IndexOf(afterMetaSection) + 1, metaSection);
            }

            metaSection.MetaSectionChanged += MetaSectionMetaSectionChanged;
            OnChiffrierChanged(EventArgs.Empty);
        }

        /// <summary>
        /// PrepareForDelete runs while the meta-section is still in the list. ChiffrierChanged is
        /// raised even if the meta-section was not present.
        /// </summary>
        public void Remove(IMetaSection metaSection)
        {
            metaSection.PrepareForDelete();
            metaSections.Remove(metaSection);
            metaSection.MetaSectionChanged -= MetaSectionMetaSectionChanged;
            OnChiffrierChanged(EventArgs.Empty);
        }

        void MetaSectionMetaSectionChanged(object sender, EventArgs e)
        {
            OnChiffrierChanged(e);
        }

        private readonly object eventLock = new object();
        /// <summary>
        /// The handler is copied under the lock and then invoked outside it, so a handler can
        /// subscribe or unsubscribe while it is running. The outer check skips the lock when there
        /// are no subscribers.
        /// </summary>
        private void OnChiffrierChanged(EventArgs e)
        {
            if (ChiffrierChanged != null)
            {
                EventHandler handler;
                lock (eventLock)
                {
                    handler = ChiffrierChanged;
                }

                if (handler != null)
                    handler(this, e);
            }
        }

        #region ITypeComptabiliteProvider Members

        public ZENBELIO.Data.Entreprises.Clients.Mandats.TypeComptabilite TypeComptabilite
        {
            get { return typeComptabliliteProvider.TypeComptabilite; }
        }

        /// <summary>
        /// Subscriptions are passed straight to the provider, so handlers are attached to the
        /// provider itself and not to this object.
        /// </summary>
        public event EventHandler TypeComptabiliteChanged
        {
            add { typeComptabliliteProvider.TypeComptabiliteChanged += value; }
            remove { typeComptabliliteProvider.TypeComptabiliteChanged -= value; }
        }
        #endregion
    }
}

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Commons.Logging;
using ZENBELIO.Data.Chiffrier.Model;

namespace ZENBELIO.Data.Chiffrier
{
    /// <summary>
    /// Classe décrivant une meta-section du chiffrier (i.e.: Balance vérification).
    /// </summary>
    public class MetaSection : IMetaSection, IDisposable
    {
        #region Champs

        /// <summary>
        /// Les sections du meta-section.
        /// </summary>
        private readonly Sections _sections;

        /// <summary>
        /// Objet servant aux locks d'événements.
        /// </summary>
        private readonly object _eventLock = new Object();

        /// <summary>
        /// Le chiffrier parent de cette META section.
        /// </summary>
        private readonly IChiffrier _chiffrier;

        private readonly IMetaSectionModel _model;

        private readonly Log _Log;

        #endregion

        #region Constructeurs

        /// <summary>
        /// Constructeur par défaut.
        /// </summary>
        /// <param name="chiffrier">Chiffrier parent de cette section.</param>
        /// <param name="model">Model de cette section.</param>
        /// <exception cref="ArgumentNullException">Si chiffrier ou model sont null.</exception>
        public MetaSection(IChiffrier chiffrier, IMetaSectionModel model)
        {
            // Assigned, then checked, so both the chiffrier and the model are required before any
            // other state is built.
            if ((_chiffrier = chiffrier) == null)
            {
                throw new ArgumentNullException("chiffrier");
            }

            if ((_model = model) == null)
            {
                throw new ArgumentNullException("model");
            }

            // The log is a child of the chiffrier's log.
            this._Log = chiffrier.Log.CreateChildLog();
            _sections = new Sections();
        }

        ~MetaSection()
        {
            if (_sections != null)
            {
                Dispose();
            }
        }

        #endregion

        #region Propriétés

        /// <summary>
        /// Retourner ou modifier le titre de la meta-section.
        /// </summary>
        public string Titre
        {
            get;
            set;
        }

        /// <summary>
        /// Retourner les sections contenues par cette META section.
        /// </summary>
        public ISections Sections
        {
            get
            {
                return _sections;
            }
        }

        /// <summary>
        /// Retourner le modèle de cette META section.
        /// </summary>
        public IMetaSectionModel Model
        {
            get
            {
                return _model;
            }
        }

        public Log Log
        {
            get { return this._Log; }
        }

        #endregion

        #region Méthodes

        /// <summary>
        /// Ajouter une section.
        /// </summary>
        /// <param name="section">Section à ajouter.</param>
        /// <exception cref="ArgumentNullException">Si la section spécifiée est null.</exception>
        // internal, seul le chiffrier peut ajouter des sections
        internal void Add(ISection section)
        {
            // This internal overload has no duplicate check, unlike the public Add below; the
            // caller must not add a section twice.
            if (section == null)
            {
                throw new ArgumentNullException("section");
            }

            _sections.Add(section);
            // Subscribing after the section is stored means its later changes reach
            // MetaSectionChanged as well.
            section.SectionChanged += SectionSectionChanged;
            // Listeners are notified after the section is in place, so handlers already see it
            // when they enumerate.
            this.OnMetaSectionChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Ajouter une nouvelle section à la méta section spécifique, après la section spécifiée.
        /// </summary>
        /// <param name="section">La nouvelle section à ajouter.</param>
        /// <param name="afterSection">La section après laquelle ajouter la nouvelle section.</param>
        /// <exception cref="ArgumentNullException">Si section est null.</exception>
        /// <exception cref="ArgumentException">Si la méta section contient déjà la section spécifiée.</exception>
        public void Add(ISection section, ISection afterSection)
        {
            if (section == null)
            {
                throw new ArgumentNullException("section");
            }

            // A section can appear only once here; otherwise its changes would be forwarded twice.
            if (_sections.Contains(section))
            {
                throw new ArgumentException("La meta section contient déjà la section spécifiée.");
            }

            _sections.Add(section, afterSection);
            section.SectionChanged += SectionSectionChanged;
            this.OnMetaSectionChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Retirer une section de la META Section.
        /// </summary>
        /// <param name="section">Section à retirer.</param>
        public void Remove(ISection section)
        {
            // Removal does not raise MetaSectionChanged, unlike Add.
            _sections.Remove(section);
            section.SectionChanged -= SectionSectionChanged;
        }

        public void PrepareForDelete()
        {
            foreach (ISection section in _sections)
            {
                section.PrepareForDelete();
            }
        }

        /// <summary>
        /// Retourne si le chiffrier est présentement en train d'être mis à jour. En mode batch.
        /// </summary>
        public bool IsUpdating
        {
            get { return _chiffrier.IsUpdating; }
        }

        /// <summary>
        /// Déterminer si la META section contient des valeurs dans une de ses sections.
        /// </summary>
        /// <returns>true si la META section est vide, false si elle contient des valeurs.</returns>
        public bool IsEmpty()
        {
            // True when no section reports values; a meta-section without sections is empty.
            return !_sections.Any(s => !s.IsEmpty());
        }
        #endregion

        #region Événements

        /// <summary>
        /// Déclenché lorsqu'une des META sections du chiffrier a changé.
        /// </summary>
        /// <remarks>Lors de l'ajout ou de la suppression d'une section.</remarks>
        public event EventHandler MetaSectionChanged;

        #endregion

        #region IEnumerable Implementation

        /// <summary>
        /// Retourner un énumérateur pour itérer sur les sections du chiffrier.
        /// </summary>
        /// <returns>Un énumérateur du dictionnaire.</returns>
        public IEnumerator<ISection> GetEnumerator()
        {
            return _sections.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _sections.GetEnumerator();
        }

        #endregion

        #region Méthodes privées

        /// <summary>
        /// Méthode permettant de déclencher l'événement MetaSectionChanged, du changement dans le chiffrier.
        /// </summary>
        /// <param name="sender">La section ayant envoyé l'événement.</param>
        /// <param name="e">Les événements..</param>
        private void SectionSectionChanged(object sender, EventArgs e)
        {
            // The section's arguments are forwarded as they are, but the sender becomes this
            // meta-section.
            OnMetaSectionChanged(e);
        }

        /// <summary>
        /// Méthode permettant de déclencher l'événement MetaSectionChanged, du changement dans le chiffrier.
        /// </summary>
        /// <param name="e">Les événements..</param>
        private void OnMetaSectionChanged(EventArgs e)
        {
            // The delegate is copied and then invoked outside the lock, so handlers never run
            // while _eventLock is held.
            if (MetaSectionChanged != null)
            {
                // On copie l'event handler pour bien synchroniser
                EventHandler threadSafeDelegate;

                // Synchroniser cette partie de code
                lock (_eventLock)
                {
                    // Copie dans un delegate thread-safe
                    threadSafeDelegate = MetaSectionChanged;
                }

                if (threadSafeDelegate != null)
                {
                    threadSafeDelegate(this, e);
                }
            }
        }

        #endregion

        public void Dispose()
        {
            // Assumes every section is a Section; any other ISection implementation makes the cast
            // throw InvalidCastException.
            foreach (ISection section in _sections)
            {
                ((Section)section).SectionChanged -= SectionSectionChanged;
            }
        }
    }
}

/*
 * Holds one Etat built from a model: an ordered list of sections whose rows are flattened on
 * demand into a linked list, plus a cached title and activation flag computed from formula
 * objects. Section and visibility events clear the flattened rows and the column-width cache, then
 * are re-raised to subscribers, so the next read of Rows or ColumnsWidths rebuilds them.
 * Invalidate cascades through dependent Etats, sections and rows before raising Invalidated.
 * Dispose detaches every handler this instance registered and disposes the sections.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Commons;
using Commons.Print;
using ZENBELIO.Documents.Etats.Factories;
using ZENBELIO.Documents.Etats.Formules;
using ZENBELIO.Documents.Etats.Modeles;
using ZENBELIO.Documents.Etats.Modeles.Factories;
using Document = ZENBELIO.Documents.Document;

namespace ZENBELIO.Documents.Etats
{
    public class Etat : IDisposable
    {
        /// <summary>
        /// Its ConditionsChanged event is routed to SectionColumnsChanged, and the handler is
        /// removed again in Dispose.
        /// </summary>
        private readonly ICellVisibilityProvider _cellVisibilityProvider;
        private readonly SessionCacheManager _cacheManager;
        /// <summary>
        /// Both caches are built by _cacheManager, whose session handles are handed out by
        /// GetCacheSessionHandle.
        /// </summary>
        private readonly ISessionCacheValue<bool> _activatedCache;
        private readonly ISessionCacheValue<string> _titreCache;

        private readonly EtatModel _model;
        private readonly Document _etatType;

        private readonly List<Section> sections;

        private readonly EtatActivatedFormulas _etatActivatedFormulas;
        private readonly EtatTitreFormulas _etatTitreFormulas;        
        private readonly EtatDiagnosticFormulas _etatDiagnosticFormulas;

        /// <summary>
        /// Flattened rows of all sections in section order; CreateRows fills it and ClearRows
        /// empties it.
        /// </summary>
        private readonly LinkedList<Row> rows;
        /// <summary>
        /// Maps each row to its node in rows, so NextRows can start from a given row without
        /// scanning the list.
        /// </summary>
        private readonly Dictionary<Row, LinkedListNode<Row>> rowsStartNode;

        /// <summary>
        /// False after ClearRows; Rows and NextRows call CreateRows while it is false.
        /// </summary>
        private bool rowsGenerated;

        public bool IsEtat { get; set; }
        public bool IsAnnexe { get; set; }
        public bool IsHideSeparator { get; set; }
        public bool IsNote { get; set; }
        public bool WithExerciceTermine { get; set;}
        public string Shortcut { get; set; }

        public Etat(EtatModel model, Document etatType, EtatActivatedFormulas etatFormulas, EtatTitreFormulas etatTitreFormulas, EtatDiagnosticFormulas etatDiagnosticFormulas, ICellVisibilityProvider cellVisibilityProvider)
        {
            this.Dependencies = new List<Etat>();

            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            if (etatType == null)
            {
                throw new ArgumentNullException("etatType");
            }
            if (cellVisibilityProvider == null)
            {
                throw new ArgumentNullException("cellVisibilityProvider");
            }

            this._model = model;
            this._etatType = etatType;
            this._cellVisibilityProvider = cellVisibilityProvider;
            this._cacheManager = new SessionCacheManager();
            this._activatedCache = _cacheManager.BuildChachedValue<bool>();
            this._titreCache = _cacheManager.BuildChachedValue<string>();

            // Missing formula objects are replaced by fresh default instances, so the properties
            // and forwarded events below never dereference null.
            this._etatActivatedFormulas = etatFormulas != null ? etatFormulas : new EtatActivatedFormulas();
            this._etatTitreFormulas = etatTitreFormulas != null ? etatTitreFormulas : new EtatTitreFormulas();            
            this._etatDiagnosticFormulas = etatDiagnosticFormulas != null ? etatDiagnosticFormulas : new EtatDiagnosticFormulas();

            this.rows = new LinkedList<Row>();
            this.rowsStartNode = new Dictionary<Row, LinkedListNode<Row>>();
            this.rowsGenerated = false;
            
            this.sections = new List<Section>();
            // Visibility changes take the same path as a section's column change: flattened rows
            // and widths are cleared and ColumnsChanged is raised.
            cellVisibilityProvider.ConditionsChanged += SectionColumnsChanged;

            this.Dependencies = new List<Etat>();
        }

        ~Etat()
        {
            Dispose();
        }

        /// <summary>
        /// Subscribes to the section's events and clears the flattened rows, so the new section's
        /// rows appear at the next read.
        /// </summary>
        internal void AddSection(Section section)
        {
            if (section == null)
            {
                throw new ArgumentNullException("section");
            }
            sections.Add(section);
            section.RowsChanged += SectionRowsChanged;
            section.ColumnsChanged += SectionColumnsChanged;
            ClearRows();
        }

        internal string EtatId { get { return _model.ID; } }

        internal string FullId { get { return _model.FullID; } }

        internal Document EtatType { get { return _etatType; } }

        internal SessionCacheManager CacheManager {  get { return _cacheManager; } }

        public string Titre
        {
            get
            {
                // The formula title wins; when it is null, the document type's Name is used, and
                // the chosen value is stored in the cache and served while the entry stays valid.
                if(_titreCache.IsValueValid)
                {
                    return _titreCache.Value;
                }
                else
                {
                    return _titreCache.CacheValue(_etatTitreFormulas.Titre ?? this.EtatType.Name);
                }
            }
            // The setter writes straight into the cache, so a set title is returned instead of the
            // formula title while the cache entry stays valid.
            set => _titreCache.CacheValue(value);
        }

        public string Diagnostic => _etatDiagnosticFormulas.Diagnostic;

        public IEnumerable<Row> Rows
        {
            get
            {
                if (!rowsGenerated)
                {
                    CreateRows();
                }
                // Returns a copy, so callers can keep iterating while events clear or rebuild the
                // internal list.
                return rows.ToList<Row>();
            }
        }

        private void CreateRows()
        {
            // Clearing first also drops the width cache and empties rowsStartNode; Dictionary.Add
            // throws ArgumentException if the same row instance is produced twice.
            ClearRows();
            foreach (Row row in sections.SelectMany(s => s.Rows))
            {
                // Each row is initialized every time the list is rebuilt, not only on the first
                // build.
                row.Initialize();
                var node = rows.AddLast(row);
                rowsStartNode.Add(row, node);
            }
            rowsGenerated = true;
        }

        private void ClearRows()
        {
           widths = null;
           rows.Clear();
           rowsStartNode.Clear();
           rowsGenerated = false;
        }

        /// <summary>
        /// Yields the rows that follow startRow in flattened order, excluding startRow itself; an
        /// unknown row yields nothing. Because this is an iterator, the rebuild check runs at first
        /// enumeration, not at the call.
        /// </summary>
        internal IEnumerable<Row> NextRows(Row startRow)
        {
            if(!rowsGenerated)
            {
                CreateRows();
            }

            if (rowsStartNode.TryGetValue(startRow, out LinkedListNode<Row> node))
            {
                node = node.Next;
                while (node != null)
                {
                    yield return node.Value;
                    node = node.Next;
                }
            }
        }

        public Section GetSection(string sectionId)
        {
            if (sectionId == null)
            {
                return null;
            }

            // string.Equals compares ordinally and case-sensitively; the first matching section
            // wins.
            return sections.FirstOrDefault(s => string.Equals(s.SectionId, sectionId));
        }

        /// <summary>
        /// 0 and 1 are always part of the result, whatever the sections report.
        /// </summary>
        private static readonly float[] DefaultWidths = new float[] { 0, 1 };

        private IEnumerable<float> widths;

        /// <summary>
        /// Merges every section's widths with DefaultWidths, removes duplicates and sorts
        /// ascending; for example, sections giving 0.5, 1 and 0.25 produce 0, 0.25, 0.5, 1. The
        /// list is computed once and kept until ClearRows resets it.
        /// </summary>
        public IEnumerable<float> ColumnsWidths(VisibleState requestedState)
        {
            if (widths == null)
            {
                widths = DefaultWidths.Union(sections.SelectMany(e => e.ColumnsWidths(requestedState))).Distinct().OrderBy(e => e).ToList();
            }

            return widths;
        }

        public bool Activated
        {
            get
            {
                if(_activatedCache.IsValueValid)
                {
                    return _activatedCache.Value;
                }
                else
                {
                    // Evaluates the formula only when the cache entry is not valid, then stores
                    // and returns the result.
                    return _activatedCache.CacheValue(_etatActivatedFormulas.Activated);
                }
            }
        }

        /// <summary>
        /// Returns the cache manager's session handle as an IDisposable for the caller to dispose.
        /// </summary>
        public IDisposable GetCacheSessionHandle()
        {
            return _cacheManager.GetSessionHandle();
        }

        public event EventHandler RowsChanged;
        public event EventHandler ColumnsChanged;

        /// <summary>
        /// Handlers are attached to the formula object itself, so that object, not this Etat,
        /// raises the event.
        /// </summary>
        public event EventHandler ActivatedChanged
        {
            add
            {
                _etatActivatedFormulas.ActivatedChanged += value;
            }
            remove
            {
                _etatActivatedFormulas.ActivatedChanged -= value;
            }
        }

        public event EventHandler TitreChanged
        {
            add
            {
                _etatTitreFormulas.TitreChanged += value;
            }

            remove
            {
                _etatTitreFormulas.TitreChanged -= value;
            }
        }

        public event EventHandler DiagnosticChanged
        {
            add
            {
                _etatDiagnosticFormulas.DiagnosticChanged += value;
            }

            remove
            {
                _etatDiagnosticFormulas.DiagnosticChanged -= value;
            }
        }

        /// <summary>
        /// Guards only the read of a handler field; OnInvalidated and both section handlers use it.
        /// </summary>
        private readonly object eventLock = new object();
        private event EventHandler invalidated;
        public event EventHandler Invalidated
        {
            add
            {
                invalidated += value;
            }
            remove
            {
                invalidated -= value;
            }
        }

        protected virtual void OnInvalidated(object sender, EventArgs e)
        {
            if (invalidated != null)
            {
                EventHandler eventHandler;
                // The delegate is copied under the lock and invoked outside it, so handlers run
                // without holding eventLock.
                lock (eventLock)
                {
                    eventHandler = invalidated;
                }
                if (eventHandler != null)
                {
                    eventHandler(sender, e);
                }
            }
        }

        /// <summary>
        /// Runs when any added section reports row changes; it clears the flattened rows before
        /// forwarding, so handlers that read Rows see a rebuilt list, and it passes on the section
        /// as sender.
        /// </summary>
        private void SectionRowsChanged(object sender, EventArgs e)
        {
            ClearRows();
            if (RowsChanged != null)
            {
                EventHandler eventHandler;
                lock (eventLock)
                {
                    eventHandler = RowsChanged;
                }
                if (eventHandler != null)
                {
                    eventHandler(sender, e);
                }
            }
        }

        /// <summary>
        /// Also wired to the visibility provider; clearing rows resets widths too, so ColumnsWidths
        /// recomputes at the next call.
        /// </summary>
        private void SectionColumnsChanged(object sender, EventArgs e)
        {
            ClearRows();
            if (ColumnsChanged != null)
            {
                EventHandler eventHandler;
                lock (eventLock)
                {
                    eventHandler = ColumnsChanged;
                }
                if (eventHandler != null)
                {
                    eventHandler(sender, e);
                }
            }
        }

        public void Invalidate()
        {
            // Order: dependent Etats first (null entries skipped), then sections, then rows
            // (reading Rows regenerates them if they were cleared), and only then the Invalidated
            // event.
            Dependencies.Where(d => d != null).ToList().ForEach((d) => d.Invalidate());
            sections.ForEach(s => s.Invalidate());
            Rows.ToList().ForEach(r => r.Invalidate());
            OnInvalidated(this, EventArgs.Empty);
        }

        public override string ToString()
        {
            return $"Etat {this.FullId}";
        }

        /// <summary>
        /// Also called from the finalizer; each section is unsubscribed before being disposed.
        /// </summary>
        public void Dispose()
        {
            // A constructor that threw on a null argument left the sections unset.
            if (sections == null)
                return;
            foreach (var section in sections)
            {
                section.RowsChanged -= SectionRowsChanged;
                section.ColumnsChanged -= SectionColumnsChanged;
                section.Dispose();
            }

            sections.Clear();
            ClearRows();
            _cellVisibilityProvider.ConditionsChanged -= SectionColumnsChanged;
        }

        /// <summary>
        /// The constructor starts this as an empty list; Invalidate reaches each non-null entry.
        /// </summary>
        public List<Etat> Dependencies { get; set; }
    }
}

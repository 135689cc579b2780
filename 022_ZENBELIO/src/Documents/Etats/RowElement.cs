using System;
using System.Collections.Generic;
using ZENBELIO.Documents.Etats.Formules;
using ZENBELIO.Documents.Etats.Modeles;

namespace ZENBELIO.Documents.Etats
{
    /// <summary>
    /// Clase de base d'une ligne et d'un bloc de lignes ("DynamicRow")
    ///  
	/// Un élément de ligne est composé de cellules.
	/// Il appartient à une section toutefois ce type permet en interne d'associer à une ligne un sous état.
	/// 
    /// On peut en fonction de ce type qui n'est pas une ligne proprement dite ("Row" est la vraie ligne) en tant qu'élément (cf "RowSource"
    /// manipuler son contenu par des motifs tels que les "Compositey", "Décorator" et dans ce dernier cas rapporté à ligne de rapport elle
    /// n'est pas directement visible.
    /// 
    /// Toute la "mécanique" d'état et les sous états sont implémentés à ce niveau.
    /// </summary>
    public abstract class RowElement : IDisposable
    {
        /// <summary>
        /// The model is mandatory and fixed at construction; RowId, FullId and Model all read from
        /// it.
        /// </summary>
        private readonly RowModel _rowModel;

        /// <summary>
        /// The section may be null here, though Row checks it itself; it is set to null again on
        /// Dispose.
        /// </summary>
        protected RowElement(RowModel rowModel, Section section)
        {
            if (rowModel == null)
                throw new ArgumentNullException("rowModel");
            Section = section;
            _rowModel = rowModel;
        }

        /// <summary>
        /// Finalization runs Dispose, which only clears the Section reference and so can be
        /// repeated safely.
        /// </summary>
        ~RowElement()
        {
 			Dispose();
        }

        /// <summary>
		/// Les lignes. Dans le cas d'une ligne c'est la ligne elle-même. Néanmoins, dans le motif "Décorateur" implémenté ici, une ligne peut contenir
		/// des sous-lignes actives ou non.
        /// </summary>
        public abstract IEnumerable<Row> Rows { get; }

        /// <summary>
        /// Gives the cumulative relative column positions for the given visibility level; the last
        /// value is expected to be 1.
        /// </summary>
        internal abstract IEnumerable<float> ColumnsWidths(VisibleState requestedState);

	    protected virtual void OnRowsChanged(object sender, EventArgs e)
        {
            if (RowsChanged != null)
            {
                EventHandler handler;
                // The delegate is read under a lock so that a concurrent add or remove cannot be
                // seen halfway. The handler itself is called outside the lock to avoid holding it
                // during callbacks.
                lock (_eventLock)
                {
                    handler = RowsChanged;
                }
                if (handler != null)
                    handler(sender, e);
            }
        }

        internal event EventHandler RowsChanged;

        protected virtual void OnColumnsChanged(object sender, EventArgs e)
        {
            if (ColumnsChanged != null)
            {
                EventHandler handler;
                lock (_eventLock)
                {
                    handler = ColumnsChanged;
                }
                if (handler != null)
                    handler(sender, e);
            }
        }

        internal event EventHandler ColumnsChanged;

        #region "Row/Columns Width"
        /// <summary>
		/// Indique si la ligne est vide
		/// </summary>
		/// <returns></returns>
		public abstract bool IsEmpty { get; }

        public abstract ICell GetCell(string cellId);
        public abstract ICell GetCell(string cellId, object item);
        
        /// <summary>
        /// Indique si la ligne est visible
        /// </summary>
        /// <returns></returns>
        public abstract bool IsVisible(VisibleState requestedState);

        /// <summary>
        /// Section contenante
        /// </summary>
        /// <value>The section.</value>
        public Section Section { get; private set; }
        #endregion

        #region "Perso"

        /// <summary>
        /// Renvoie l'identifiant de la ligne
        /// </summary>
        /// <value>The id.</value>
        internal string RowId
        {
            get { return _rowModel.ID; }
        }

        /// <summary>
        /// Renvoie l'identifiant complet de la ligne
        /// </summary>
        /// <value>The full id.</value>
        internal string FullId
        {
            get { return _rowModel.FullID; }
        }

        #region "Model"
        public RowModel Model
        {
            get { return _rowModel; }
        }
        #endregion

        #endregion //Model

        #region "IsDynamicRow"
        internal virtual bool IsDynamicRow { get { return false; } }
		#endregion

		/// <summary>
		/// Réfère à si la section à laquelle appartient la ligne soit activée. Réfère à la section elle-même et dans le cas des sous-sections à 
		/// la section représentative du sous-état.
		/// </summary>

		public bool IsActivated
		{
			// This forwards to the containing section, so setting it activates or deactivates
			// every row of that section. After Dispose, Section is null and this throws.
			get { return Section.IsActivated; }
			set { Section.IsActivated = value; }
		}

		#region "Implementation of IDisposable"

		private readonly object _eventLock = new object();
		public virtual void Dispose()
		{
            // Dropping the section reference breaks the link to the parent, so any member that
            // reaches through Section fails after this point.
            Section = null;
		}
		#endregion
	}
}

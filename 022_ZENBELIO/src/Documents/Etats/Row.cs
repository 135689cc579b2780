using System;
using System.Collections.Generic;
using System.Linq;
using ZENBELIO.Documents.Etats.Factories;
using ZENBELIO.Documents.Etats.Formules;
using ZENBELIO.Documents.Etats.Modeles;
using ZENBELIO.Documents.Etats.Styles;

namespace ZENBELIO.Documents.Etats
{
    /// <summary>
    /// Représente une ligne d'un état.
    /// Une ligne est composée de cellules.
    /// Son affichage dépend de la visibilité de la section qui la contient.
    /// </summary>
    public class Row : RowElement, IRow
    {
        #region Constantes
        private const string IdFormat = "{0}{1}{2}";
        #endregion

        // cache la visibilité de la ligne
        private Commons.ISessionCacheValue<VisibleState> _visibleCache;
        
        // les formules associées aux éléments de la ligne
        private readonly ItemsFormulas _formulas;
        
        // les cellules 
        private List<CellElement> _cells;
        private readonly object _rowItem;

        private readonly IRowPageBreakManager _pageBreakManager;
        private readonly ICellVisibilityProvider _cellVisibilityProvider;
        private readonly IDictionary<string, CellFormulas> _cellFormulas;

        private readonly IIdentifierProvider _identifierProvider;

        /// <summary>
        /// Repository des styles
        /// </summary>
        private readonly IStyleRepository _styleRepository;

        /// <summary>
        /// Fournisseur de valeurs manuelles
        /// </summary>
        private readonly IManualValueProvider _manualValueProvider;

		private Section _parentSection;

		private Dictionary<VisibleState, float> _automaticWidths;

		private bool _cellsCreated;
        private readonly ICellFactory _cellFactory;

        /// <summary>
        /// Constructeur par défaut
        /// </summary>
        /// <param name="parentSection">Section contenant la ligne</param>
        /// <param name="model">Modèle</param>
        /// <param name="formulas">Formules</param>
        /// <param name="rowItem">
        /// Ligne fonctionnelle sous-jacente (dans le cas d'un rapport directement basé sur des tables, c'est la ligne de table exploitée pour construire cette instance)
        /// </param>
        /// <param name="cellFormulas">Formules des cellules contenues dans cette ligne</param>
        /// <param name="identifierProvider">Fournisseur d'identificateur pour wrapper d'objets</param>
        /// <param name="styleRepository">Gestionnaire de styles</param>
        /// <param name="manualValueProvider">Fournisseur de valeurs manuelles</param>
        /// <param name="pageBreakManager">Gestionnaire de position des sauts de page</param>
        /// <param name="cellVisibilityProvider">Fournisseur d'informations sur la visibilité des cellules en fonction des caractéristiques du document</param>
        /// <param name="cellFactory"></param>
        internal Row(Section parentSection, RowModel model, ItemsFormulas formulas, object rowItem, IEnumerable<CellFormulas> cellFormulas, IIdentifierProvider identifierProvider, IStyleRepository styleRepository,
            IManualValueProvider manualValueProvider, IRowPageBreakManager pageBreakManager, ICellVisibilityProvider cellVisibilityProvider, ICellFactory cellFactory)
            : base(model, parentSection)
        {
        	if (parentSection == null)
        		throw new ArgumentNullException("parentSection");
            if (pageBreakManager == null)
                throw new ArgumentNullException("pageBreakManager");
            if (cellFactory == null)
                throw new ArgumentNullException("cellFactory");
            // Without formulas an empty set keyed on the model id is used, so later calls on
            // _formulas need no null checks.
            _formulas = formulas ?? new ItemsFormulas(model.ID);
        	_rowItem = rowItem;
            _cellFactory = cellFactory;
            _pageBreakManager = pageBreakManager;
            _cellVisibilityProvider = cellVisibilityProvider;
            _parentSection = parentSection;
			_visibleCache = _parentSection.Etat.CacheManager.BuildChachedValue<VisibleState>();

            if (cellFormulas == null)
                throw new ArgumentNullException("cellFormulas");
            if (identifierProvider == null)
                throw new ArgumentNullException("identifierProvider");
            if (styleRepository == null)
                throw new ArgumentNullException("styleRepository");
            if (manualValueProvider == null)
                throw new ArgumentNullException("manualValueProvider");
            _identifierProvider = identifierProvider;
            _styleRepository = styleRepository;
            _manualValueProvider = manualValueProvider;
            _cellFormulas = new Dictionary<string, CellFormulas>();
            foreach (var f in cellFormulas.Where(c => c != null))
            {
               // Add throws if two non-null formulas share the same Id.
               _cellFormulas.Add(f.Id, f);    
            }

		    _cells = new List<CellElement>();
			_cellsCreated = false;
			_automaticWidths = new Dictionary<VisibleState, float>();
        }

        /// <summary>
        /// The finalizer runs Dispose, which also clears managed collections; it can therefore run
        /// after an explicit Dispose and must tolerate repeated calls.
        /// </summary>
        ~Row()
        {
 			Dispose();
        }

        internal void Initialize()
        {
			_automaticWidths.Clear();
        }

        /// <summary>
        /// Renvoie l'identifiant de la ligne
        /// </summary>
        /// <value></value>
        /// <returns>L'identifiant.</returns>
        public string Id
        {
            // Several table rows built from the same model are told apart by the identification of
            // their underlying item; without an item the model id is enough.
            get { return _rowItem != null ? string.Format("{0}-{1}", Model.FullID, _identifierProvider.GetIdentification(_rowItem)) : Model.FullID; }
        }

        public Style Style
        {
		    get { return string.IsNullOrEmpty(Model.StyleName) ? Style.Default : _styleRepository.GetStyle(Model.StyleName); }
        }

        /// <summary>
        /// Ligne sous-jacente. Je suis un wrapper d'une ligne fonctionnelle (pas forcément d'une ligne de table, on peut aussi envisager
        /// un wrapper d'interaction pour ne pas qu'un rapport soit directement basé sur des tables
        /// </summary>
        internal object RowItem
        {
            get { return _rowItem; }
        }

        /// <summary>
        /// Indique si la ligne est toujours affichée, peu importe la position dans le document
        /// </summary>
        /// <value><c>true</c> si [is fixed row]; sinon, <c>false</c>.</value>
        public bool IsFixedRow
        {
            get { return _formulas.FixedRow; }
        }

        #region "Rows"

        /// <summary>
        /// Renvoie les lignes
        /// </summary>
        /// <value></value>
        public override IEnumerable<Row> Rows
        {
            get
            {

                yield return this;
            }
        }

        #endregion

        #region Columns
        /// <summary>
        /// Calcul les largeurs relatives des "Cellules" de la ligne (la somme donne 1)
        /// </summary>
        /// <returns></returns>
        internal override IEnumerable<float> ColumnsWidths(VisibleState requestedState)
        {
        	var previous = 0F;
            // Returns cumulative positions, not individual widths. Each value is the running sum
            // rounded to two decimals, e.g. widths 0.333, 0.333 and 0.334 give 0.33, 0.67 and 1.
            // The running total lives in a captured variable, so the sequence is only correct when
            // enumerated once from the start.
            return Cells.Where(c => c.IsColumnVisible(requestedState)).Select(c => previous = (float)Math.Round(c.Width(requestedState) + previous, 2, MidpointRounding.AwayFromZero));
        }

        #endregion //Columns
        
		/// <summary>
		/// Invalidation de la "Cellules"
		/// </summary>
		public void Invalidate()
		{
			_cells.Select(c => c as ICell).Where(c => c != null).ToList().ForEach(c => c.Invalidate());
		}

        /// <summary>
        /// Indique si la ligne est visible
        /// </summary>
        /// <returns></returns>
        public override bool IsVisible(VisibleState requestedState)
        {
            // VisibleState is compared by order: a row that is visible at a given level is also
            // visible at every lower level requested.
            return GetCachedIsVisible() >= requestedState;
        }

        private VisibleState GetCachedIsVisible()
        {
            // The first evaluation is cached for the current cache session; later calls do not
            // re-run formulas or walk neighbouring rows until that cache is invalidated.
            return _visibleCache.IsValueValid ? _visibleCache.Value : _visibleCache.CacheValue(GetIsVisible());
        }

        private VisibleState GetIsVisible()
        {
			// The session handle covers the whole evaluation, including the recursive visibility
			// calls on the following rows.
			using (_parentSection.Etat.CacheManager.GetSessionHandle())
			{
				if (HasCells)
				{
					// on évalue l'activation des sections contenantes (pour les sous sections)
					Section currentSection = _parentSection;
					// Any deactivated ancestor section hides the row, and this takes priority even
					// over a visibility formula.
					while (currentSection != null)
					{
						if (HasCells && currentSection != null && !currentSection.IsActivated)
						{
							return VisibleState.Hidden;
						}
						currentSection = currentSection.Section;
					}
				}

				if (_formulas.HasVisibilityFormula)
				{
					// si une formule de visibilité est spécifiée, c'est elle qui fait foi
					return _formulas.IsVisible(this, _rowItem);
				}

				if (!HasCells)
				{
					// comportement "historique"
					Row nextVisibleRow = NextVisibleRow;
					// A row without cells, such as a spacer, is printed only when the next visible
					// row has cells and at least one non-empty text value.
					return nextVisibleRow != null && nextVisibleRow.HasCells && !nextVisibleRow.AllEmptyTextCells ? VisibleState.PrintVisible : VisibleState.Hidden;
				}

				if (HasContent)
				{
					// on détermine si la ligne doit être imprimée avec ses données ou masquée
					return !Cells.All(c => c.IsEmptyValue != CellElement.EmptyValue.NotEmpty) || !Cells.Any(c => c.IsEmptyValue == CellElement.EmptyValue.Empty) ? VisibleState.PrintVisible : VisibleState.Hidden;
				}

				// sinon la ligne suit la visibilité de la ligne suivante
				Row nextRow = NextRow;
				// A row that has cells but no content takes the visibility of the next row; this
				// recursion ends at the last row, which is then Hidden.
				return nextRow != null ? nextRow.GetCachedIsVisible() : VisibleState.Hidden;
			}
        }

        /// <summary>
        /// Détermine si un saut de page doit être pris à l'endroit de la ligne
        /// </summary>
        public bool HasPageBreakBefore
        {
			// The page-break key adds the item identification to the full id, so each table row
			// instance keeps its own break. Getter and setter must build the key the same way.
			get { return _pageBreakManager.HasPageBreak(_parentSection.Etat.EtatId, string.Format("{0}-{1}", FullId, _identifierProvider.GetIdentification(_rowItem))); }
			set { _pageBreakManager.SetPageBreak(_parentSection.Etat.EtatId, string.Format("{0}-{1}", FullId, _identifierProvider.GetIdentification(_rowItem)), value); }
        }

        /// <summary>
        /// Renvoie la ligne suivante
        /// </summary>
        /// <value>The next row.</value>
        private Row NextVisibleRow
        {
            get { return _parentSection == null ? null : _parentSection.Etat.NextRows(this).FirstOrDefault(r => r.IsVisible(VisibleState.PrintVisible)); }
        }

        private Row NextRow
        {
            get { return _parentSection == null ? null : _parentSection.Etat.NextRows(this).FirstOrDefault(); }
        }

        /// <summary>
        /// Détermine si la ligne a des "Cellules"
        /// </summary>
        private bool HasCells
        {
		    // Take(1) stops after the first element, and reading AllCells builds the cells if this
		    // has not been done yet.
		    get { return AllCells.Take(1).Count() > 0; }
        }

        private bool HasContent
        {
            get { return Cells.Any(c => { var value = c.Value; return value != null && !String.Empty.Equals(value); }); }
        }

        /// <summary>
        /// Détermine si toutes les cellules de la ligne sont vides
        /// </summary>
        private bool AllEmptyTextCells
        {
            get
            {
                if (HasCells)
                {
                    return Cells.OfType<ICell>().All(c =>
                                                         {
                                                             var valeurCellule = c.GetValue<object>(CheckEmptyTextCellAggregator);
                                                             var chn = valeurCellule as string;
                                                             return valeurCellule == null || (chn != null && string.Empty.Equals(valeurCellule)) ||
                                                                    (chn == null && valeurCellule == null);
                                                         });
                }
                return true;
            }
        }

        private static string CheckEmptyTextCellAggregator(object v1, object v2)
        {
            // Returns "_" only when both values are non-null and non-empty. Any null or empty side
            // makes the aggregate empty.
            return  !(!String.Empty.Equals(v1) && !string.Empty.Equals(v2) && v1!= null && v2 != null)? string.Empty : "_";
        }

        public virtual bool IsActivable { get { return false; }}

        /// <summary>
        /// Renvoie la largeur automatique d'une cellule en fonction du nombre de cellule visible
        /// </summary>
        /// <returns></returns>
        internal float AutomaticCellWidth(VisibleState requestedState)
        {
			float width;
			// Only the non-equal split is cached; the case where every visible cell is automatic
			// is recomputed on each call.
			if (!_automaticWidths.TryGetValue(requestedState, out width))
			{
				var cells = Cells.Where(c => c.IsColumnVisible(requestedState));
				var automaticCells = cells.Count(c => c.IsAutomaticWidth);
				if (cells.All(c => c.IsAutomaticWidth))
					return 1F / automaticCells; // egalité
				var manualSum = cells.Sum(c => c.IsAutomaticWidth ? 0.0F : c.Width(requestedState));
				// Example: manual widths 0.5 and 0.2 with two automatic cells give (1 - 0.7) / 2 =
				// 0.15 each.
				width = (1 - manualSum) / automaticCells;
				_automaticWidths.Add(requestedState, width);
			}
        	return width;
        }

        /// <summary>
        /// Indique si la ligne est vide
        /// </summary>
        /// <returns></returns>
        public override bool IsEmpty
        {
            get { return AllCells.All(c => c.IsEmptyValue != CellElement.EmptyValue.NotEmpty); }
        }

        #region Implementation of IRow

        public event EventHandler VisibilityChanged
        {
            add { _formulas.VisibilityChanged += value; }
            remove { _formulas.VisibilityChanged -= value; }
        }

        /// <summary>
        /// Les "Ccellules" de la ligne. Ces cellules sont visibles.
        /// </summary>
        public IEnumerable<Cell> Cells
        {
            get
            {
                // filtrage des visibilités "statiques" des cellules en fonction de paramètres externes (par exemple filtrage des "Cellules" en fonction des textes du document)
                // note : cette visibilité est évaluée même en période d'indisponibilité des données "Cellules" (par exemple pour des états sur tables non chargées)
                return AllCells.Where(c => _cellVisibilityProvider.IsCellVisible(c.Model)).SelectMany(c => c.Cells);
            }
        }

        private IEnumerable<CellElement> AllCells
        {
            get
            {
                if (!_cellsCreated)
                    CreateCells();
                return _cells;
            }
        }

        private void CreateCells()
        {
            ClearCells();
            // The flag is set before the cells are built so that any re-entrant access to AllCells
            // during construction sees the partial list instead of starting over.
            _cellsCreated = true;
            var location = 0;
            foreach (var c in Model.Cellules)
            {
                // Column position advances by each cell's ColumnSpan, so a cell spanning two
                // columns moves the next cell two columns to the right.
                var columnElement = Section.GetColumnElement(location);
                CellFormulas formulas;
                formulas = c.FullID != null && _cellFormulas.TryGetValue(c.FullID, out formulas) ? formulas : null;
                Style style;
                style = c.StyleName != null && _styleRepository.TryGetStyle(c.StyleName, out style) ? style : null;
                // The section's activation cell stores its manual value under the bare row id,
                // shared by every instance of the row. Other editable cells add '.' and the item
                // identification, so each instance keeps its own value.
                if (Section.SectionModel.ActivationCell != c)
                {
                    _cells.Add(!columnElement.IsDynamicColumn
                                   ? new Cell(this, columnElement, c, style, _rowItem, formulas: formulas,
                                              manualValue:
                                                  c.Editable
                                                      ? _manualValueProvider.GetManualValue(Section.Etat.EtatType, Section.FullId, string.Format(IdFormat, RowId, '.', _identifierProvider.GetIdentification(RowItem)), c.ID)
                                                      : null,
                                              identificationProvider: _identifierProvider, columnItem: null)
                                   : _cellFactory.BuildDynamicCell(this, columnElement, c, formulas, style));
                }
                else
                {
                    _cells.Add(!columnElement.IsDynamicColumn
                                   ? new Cell(this, columnElement, c, style, _rowItem, formulas: formulas,
                                              manualValue:
                                                  _manualValueProvider.GetManualValue(Section.Etat.EtatType, Section.FullId, RowId, c.ID),
                                              identificationProvider: _identifierProvider, columnItem: null)
                                   : _cellFactory.BuildDynamicCell(this, columnElement, c, formulas, style));
                }
                location += c.ColumnSpan;
            }
            // Suppression des cellules vides en fin de ligne
            while (_cells.Count > 0 && _cells.Last().IsEmpty)
                _cells.Remove(_cells.Last());
        }

        private void ClearCells()
        {
			// Automatic widths depend on the cell list, so they are cleared along with it.
			_automaticWidths.Clear();
			foreach (var c in _cells)
                c.Dispose();
            _cells.Clear();
			_cellsCreated = false;
        }

        #endregion

        #region "Implementation of IRowSource"
        public override ICell GetCell(string cellId)
        {
            return cellId == null ? null : AllCells.FirstOrDefault(c => string.Equals(c.CellId, cellId)) as ICell;
        }

        public override ICell GetCell(string cellId, object item)
        {
            if (item == null)
                return GetCell(cellId);
            // Dynamic cells repeat a cell id once per column item, so the item is part of the
            // match; this search runs only over visible cells.
            return cellId == null ? null : Cells.FirstOrDefault(c => string.Equals(c.CellId, cellId) && Equals(c.ColumnItem, item));
        }

        #endregion

        public override string ToString()
        {
            return "Row " + FullId;
        }

        public override void Dispose()
        {
            base.Dispose();
            if (_cells != null)
                ClearCells();
            if (_cellFormulas != null)
                _cellFormulas.Clear();
            _parentSection = null;
        }
    }
}

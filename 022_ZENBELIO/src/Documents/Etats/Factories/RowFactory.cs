/*
 * Builds rows by handing each Row the six collaborators this factory was constructed with, so all
 * rows it builds share one identifier provider, style repository, manual value provider, page
 * break manager, cell visibility provider and cell factory. Dynamic rows receive only the section,
 * model and formulas, plus this factory itself.
 */
using System;
using System.Collections.Generic;
using ZENBELIO.Documents.Etats.Formules;
using ZENBELIO.Documents.Etats.Modeles;
using ZENBELIO.Documents.Etats.Styles;

namespace ZENBELIO.Documents.Etats.Factories
{
    /// <summary>
    /// Factory de rows.
    /// </summary>
    public class RowFactory : IRowFactory
    {
        private readonly IIdentifierProvider _identifierProvider;
        private readonly IStyleRepository _styleRepository;
        private readonly IManualValueProvider _manualValueProvider;
        private readonly IRowPageBreakManager _pageBreakManager;
        private readonly ICellVisibilityProvider _cellVisibilityProvider;
        /// <summary>
        /// Not used by this class directly; it is forwarded to every Row built here.
        /// </summary>
        private readonly ICellFactory _cellFactory;

        /// <summary>
        /// Builder de rows.
        /// </summary>
        /// <param name="identifierProvider"></param>
        /// <param name="styleRepository"></param>
        /// <param name="manualValueProvider"></param>
        /// <param name="pageBreakManager"></param>
        /// <param name="cellVisibilityProvider"></param>
        /// <param name="cellFactory"></param>
        /// <exception cref="ArgumentNullException">Occure when <paramref name="identifierProvider"/>, <paramref name="styleRepository"/>, <paramref name="manualValueProvider"/>, <paramref name="pageBreakManager"/>, <paramref name="cellVisibilityProvider"/> or <paramref name="cellFactory"/> is null.</exception>
        public RowFactory(IIdentifierProvider identifierProvider, IStyleRepository styleRepository,
            IManualValueProvider manualValueProvider, IRowPageBreakManager pageBreakManager,
            ICellVisibilityProvider cellVisibilityProvider, ICellFactory cellFactory)
        {
            // Every dependency is checked before any field is assigned, so construction either
            // fails with ArgumentNullException or leaves all six fields non-null.
            if (identifierProvider == null)
                throw new ArgumentNullException("identifierProvider");
            if (styleRepository == null)
                throw new ArgumentNullException("styleRepository");
            if (manualValueProvider == null)
                throw new ArgumentNullException("manualValueProvider");
            if (pageBreakManager == null)
                throw new ArgumentNullException("pageBreakManager");
            if (cellVisibilityProvider == null)
                throw new ArgumentNullException("cellVisibilityProvider");
            if (cellFactory == null)
                throw new ArgumentNullException("cellFactory");

            _identifierProvider = identifierProvider;
            _cellFactory = cellFactory;
            _cellVisibilityProvider = cellVisibilityProvider;
            _pageBreakManager = pageBreakManager;
            _manualValueProvider = manualValueProvider;
            _styleRepository = styleRepository;
        }

        /// <summary>
        /// Arguments are not checked here; a null section, model, formulas, item or cell formulas
        /// reaches the Row constructor as it is.
        /// </summary>
        public Row BuildRow(Section section, RowModel model, ItemsFormulas formulas, object rowItem, IEnumerable<CellFormulas> cellFormulas)
        {
            return new Row(section, model, formulas, rowItem, cellFormulas, _identifierProvider, _styleRepository, 
                _manualValueProvider, _pageBreakManager,
                _cellVisibilityProvider, _cellFactory);
        }

        /// <summary>
        /// The factory passes itself rather than its collaborators, so anything the DynamicRow
        /// builds through it gets the same shared dependencies as BuildRow.
        /// </summary>
        public DynamicRow BuildDynamicRow(Section section, RowModel model, ItemsFormulas formulas, IEnumerable<CellFormulas> cellFormulas)
        {
            return new DynamicRow(section, model, formulas, cellFormulas, this);
        }
    }
}

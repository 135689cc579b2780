using System;
using ZENBELIO.Documents.Etats.Formules;
using ZENBELIO.Documents.Etats.Modeles;
using ZENBELIO.Documents.Etats.Styles;

namespace ZENBELIO.Documents.Etats.Factories
{
    /// <summary>
    /// Le builder de cellule
    /// </summary>
    public class CellFactory : ICellFactory
    {
        /// <summary>
        /// Joins an id, a '.' and an item identification. Row "R1" with item id "42" gives "R1.42".
        /// </summary>
        private const string IDFormat = "{0}{1}{2}";

        private readonly IIdentifierProvider _identifierProvider;
        private readonly IManualValueProvider _manualValueProvider;

        /// <summary>
        /// Build a cell from given Arguments
        /// </summary>
        /// <param name="identifierProvider"></param>
        /// <param name="manualValueProvider"></param>
        /// <exception cref="ArgumentNullException">Occures when one of the parameter is null</exception>
        public CellFactory(IIdentifierProvider identifierProvider,
            IManualValueProvider manualValueProvider)
        {
            if (identifierProvider == null)
                throw new ArgumentNullException("identifierProvider");
            if (manualValueProvider == null)
                throw new ArgumentNullException("manualValueProvider");

            _identifierProvider = identifierProvider;
            _manualValueProvider = manualValueProvider;
        }

        /// <param name="row">The row being build</param>
        /// <param name="column">The column being build</param>
        /// <param name="model">The cell model read from the template</param>
        /// <param name="style">The style containing all the visual formatting</param>
        /// <param name="formulas">The cell formulas</param>
        /// <returns>a new cell</returns>
        public Cell BuildCell(Row row, Column column, CellModel model, Style style, CellFormulas formulas)
        {
            // The manual value is looked up by etat type, section full id, row key and cell key.
            // Model "C3" with column item id "A" gives the cell key "C3.A".
            return new Cell(row, column, model, style, row.RowItem, column.ColumnItem, formulas,
                _manualValueProvider.GetManualValue(row.Section.Etat.EtatType, row.Section.FullId,
                    string.Format(IDFormat, row.RowId, '.', _identifierProvider.GetIdentification(row.RowItem)),
                    string.Format(IDFormat, model.ID, '.', _identifierProvider.GetIdentification(column.ColumnItem))),
                _identifierProvider);
        }

        /// <summary>
        /// This factory is handed to the dynamic cell.
        /// </summary>
        public DynamicCell BuildDynamicCell(Row row, ColumnElement column, CellModel model, CellFormulas formulas,
            Style style)
        {
            return new DynamicCell(row, column, model, formulas, style, this);
        }
    }
}

/*
 * Contract for building cells: concrete cells tied to a Row and a Column, and dynamic cells tied
 * to a Row and a ColumnElement.
 */
using ZENBELIO.Documents.Etats.Formules;
using ZENBELIO.Documents.Etats.Modeles;
using ZENBELIO.Documents.Etats.Styles;

namespace ZENBELIO.Documents.Etats.Factories
{
    public interface ICellFactory
    {
        Cell BuildCell(Row row, Column column, CellModel model, Style style, CellFormulas formulas);
        DynamicCell BuildDynamicCell(Row row, ColumnElement column, CellModel model, CellFormulas formulas, Style style);
    }
}

/*
 * Contract for building rows: a concrete row for one row item with its cell formulas, or a dynamic
 * row without an item.
 */
using System.Collections.Generic;
using ZENBELIO.Documents.Etats.Formules;
using ZENBELIO.Documents.Etats.Modeles;

namespace ZENBELIO.Documents.Etats.Factories
{
    public interface IRowFactory
    {
        Row BuildRow(Section section, RowModel model, ItemsFormulas formulas, object rowItem, IEnumerable<CellFormulas> cellFormulas);
        DynamicRow BuildDynamicRow(Section section, RowModel model, ItemsFormulas formulas, IEnumerable<CellFormulas> cellFormulas);
    }
}

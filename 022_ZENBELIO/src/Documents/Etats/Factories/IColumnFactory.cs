/*
 * Contract for building a concrete column for one column item, or a dynamic column without an
 * item.
 */
using ZENBELIO.Documents.Etats.Formules;
using ZENBELIO.Documents.Etats.Modeles;

namespace ZENBELIO.Documents.Etats.Factories
{
    public interface IColumnFactory
    {
        Column BuildColumn(Section section, ColumnModel model, object columnItem, ItemsFormulas formula);
        DynamicColumn BuildDynamicColumn(Section section, ColumnModel model, ItemsFormulas formula);
    }
}

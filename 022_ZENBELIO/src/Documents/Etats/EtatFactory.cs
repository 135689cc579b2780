/*
 * Turns a report definition stream into an Etat: the model factory parses the stream, then each
 * model section is built recursively with its columns, subsections and rows and added to the Etat
 * in model order. Formula lookups by full ID decide whether a column or row is built as dynamic,
 * which needs formulas with items, or as plain.
 */
using System;
using System.IO;
using System.Linq;
using ZENBELIO.Documents.Etats.Factories;
using ZENBELIO.Documents.Etats.Formules;
using ZENBELIO.Documents.Etats.Modeles;
using ZENBELIO.Documents.Etats.Modeles.Factories;

namespace ZENBELIO.Documents.Etats
{
    public class EtatFactory : IEtatFactory
    {
        private readonly IEtatModelFactory _etatModelFactory;
        private readonly IManualValueProvider _manualValueProvider;
        

        private readonly ICellVisibilityProvider _cellVisibilityProvider;
        private readonly IColumnFactory _columnFactory;
        private readonly IRowFactory _rowFactory;

        /// <summary>
        /// All five collaborators are required; a null one throws ArgumentNullException before
        /// anything is stored.
        /// </summary>
        public EtatFactory(IEtatModelFactory etatModelFactory,  IManualValueProvider manualValueProvider, ICellVisibilityProvider cellVisibilityProvider, IColumnFactory columnFactory, IRowFactory rowFactory)
        {

            if (cellVisibilityProvider == null)
            {
                throw new ArgumentNullException("cellVisibilityProvider");
            }
            if (columnFactory == null)
            {
                throw new ArgumentNullException("columnFactory");
            }
            if (rowFactory == null)
            {
                throw new ArgumentNullException("rowFactory");
            }
            if (etatModelFactory == null)
            {
                throw new ArgumentNullException("etatModelFactory");
            }
            if (manualValueProvider == null)
            {
                throw new ArgumentNullException("manualValueProvider");
            }
            _rowFactory = rowFactory;            
            _columnFactory = columnFactory;
            _columnFactory = columnFactory;
            _cellVisibilityProvider = cellVisibilityProvider;
            _etatModelFactory = etatModelFactory;
            _manualValueProvider = manualValueProvider;
        }

        public Etat BuildEtat(Stream etatStream, IFormulasProvider formulasProvider, ZENBELIO.Documents.Document etatType)
        {
            EtatModel model = _etatModelFactory.GetEtatModel(etatStream);
            // The formula objects come from formulasProvider, and the Etat substitutes defaults
            // for any that are null.
            Etat e = new Etat(model, etatType, formulasProvider.EtatActivatedFormulas, formulasProvider.EtatTitreFormula, formulasProvider.EtatDiagnosticFormulas, _cellVisibilityProvider);

            foreach (var section in model.Sections)
            {
                // Top-level sections have no parent section; each AddSection clears the Etat's
                // flattened rows.
                e.AddSection(BuildSection(e, null, section, formulasProvider));
            }

            return e;
        }

        private Section BuildSection(Etat etat, Section parentSection, SectionModel sectionModel, IFormulasProvider formulasProvider)
        {
            var section = new Section(etat, parentSection, sectionModel, _manualValueProvider);
            foreach (var colModel in sectionModel.Colonnes)
            {
                ItemsFormulas itemsFormulas = null;
                ColumnElement column;
                // A column is dynamic only when it has a FullID and its formulas have items;
                // otherwise BuildColumn receives the looked-up formulas, which are null when the
                // lookup failed or was skipped.
                if (colModel.FullID != null && formulasProvider.Columns.TryGetValue(colModel.FullID, out itemsFormulas) && itemsFormulas.HasItems)
                {
                    column = _columnFactory.BuildDynamicColumn(section, colModel, itemsFormulas);
                }
                else
                {
                    column = _columnFactory.BuildColumn(section, colModel, null, itemsFormulas);
                }
                section.AddColumn(column);
            }

            // One slot per child, with subsections and rows placed by their Order, so Order must
            // lie between 0 and Count minus 1. With Count 3, a subsection at Order 1 and rows at 0
            // and 2 give row, section, row.
            var rows = new RowElement[sectionModel.Count];

            foreach (var sub in sectionModel.SousSections)
            {
                rows[sub.Order] = BuildSection(etat, section, sub, formulasProvider);
            }

            foreach (var row in sectionModel.Lignes)
            {
                CellFormulas cellFormula = null;

                // This is a deferred query: each cell's formula is looked up only when the
                // sequence is enumerated, giving null for cells without a FullID or a matching
                // formula.
                var cells = row.Cellules
                    .Select(
                        c =>
                        c.FullID != null && formulasProvider.Cells.TryGetValue(c.FullID, out cellFormula)
                            ? cellFormula
                            : null);

                ItemsFormulas itemsFormulas = null;
                // A row becomes dynamic only when its formulas are found and have items; otherwise
                // BuildRow receives whatever the lookup left in itemsFormulas, possibly null.
                rows[row.Order] =
                    row.ID != null && formulasProvider.Rows.TryGetValue(row.FullID, out itemsFormulas) &&
                    itemsFormulas.HasItems
                        ? _rowFactory.BuildDynamicRow(section, row, itemsFormulas, cells)
                        : _rowFactory.BuildRow(section, row, itemsFormulas, null, cells);
            }

            // Children are added in slot order; sections go through AddSection and everything else
            // through AddRow.
            foreach (var row in rows)
            {
                if (row is Section)
                {
                    section.AddSection(row as Section);
                }
                else
                {
                    section.AddRow(row);
                }
            }

            return section;
        }
    }
}

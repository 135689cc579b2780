/*
 * Builds the chiffrier grid rows from the section, ligne and sous-ligne model, writing cells at a
 * running row index passed by ref, so each builder leaves it on the next free row. Every builder
 * records its rows in the shared maps (_ligneRows, _noLigneItems, _parentLigne, _sousLigneRows,
 * _manualLines) and returns a visibility action. A section's action calls those of its lignes with
 * the empty-lines option and its own fold state. Each action remembers its last arguments, so a
 * fold click or an added sous-ligne can reapply them. Dynamic lignes keep their rows in step with
 * the model through handlers registered in _handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Types;
using Commons;
using Commons.Objects;
using Commons.SourceGridExtensions.Cells.Models;
using SourceGrid3.Cells;
using SourceGrid3.Cells.Controllers;
using Cell = SourceGrid3.Cells.Real.Cell;
using SourceGrid3;

namespace ZENBELIO.Controls.Chiffrier
{
    /// <summary>
    /// The section, ligne and sous-ligne rows of the chiffrier grid. Row counts follow
    /// GetRowsCount: one header row per section, then per ligne one row, one row per sous-ligne
    /// unless the ligne has a single fixed sous-ligne (the ligne row then edits it), and the
    /// "nouvelle sous-ligne" row of dynamic lignes.
    /// </summary>
    public partial class ChiffrierGrid
    {
        /// <summary>
        /// Debit columns open each amount pair; FillEmptyCells gives blank cells there the
        /// left-border initializer, matching the montantLeft cells written in those columns.
        /// </summary>
        private static readonly int[] LeftBorderColumns = { BilanDebitColumn, BalanceDebitColumn, OperationDebitColumn, RegulDebitColumn, CourantDebitColumn, ComparatifDebitColumn };

        /// <summary>
        /// Writes the section header row and the rows of its lignes, and returns the action that
        /// sets their visibility. An unfolded section shows its empty lignes too; folding follows
        /// the empty-lines option, and a click on the header's first cell switches one section.
        /// </summary>
        private Action<bool, bool> CreateSectionRow(ISection section, ref int index)
        {
            // The fold state is created from _currentAllVisible and kept in _sectionCollapseStates
            // with every other section's state.
            var collapseState = new CollapseState(_currentAllVisible);
            _sectionCollapseStates.Add(collapseState);

            var toggle = new CustomEvents();
            // As in the schedule grid, the icon shows whether the section is unfolded.
            _unmodifiableSectionCell.Get(grid1[index, ExpandColumn] = new Cell(), cell => cell.AddController(toggle),
                GridInitializers.Model<System.Drawing.Image>(() => collapseState.Expanded ? GridsStyle.ExpandImage : GridsStyle.CollapseImage));
            // Cell models read the section through lambdas, so a redraw shows current values
            // without the cells being rebuilt.
            _unmodifiableSectionCell.Get(grid1[index, SectionTitleColumn] = new Cell(), GridInitializers.Model<string>(() => section.NoSection));
            _unmodifiableSectionCell.Get(grid1[index, DescriptionColumn] = new Cell(),
                GridInitializers.ColumnSpan(DescriptionColumnSpan),
                GridInitializers.Model<string>(() => section.Titre));
            // Filling runs after the titled cells are written, so it only touches columns that are
            // still null.
            FillEmptyCells(index, _unmodifiableSectionCell, _unmodifiableSectionCellLeftBorder);

            var row = grid1.Rows[index];
            // Sections share _ligneRows with lignes and sous-lignes, and _noLigneItems gets an
            // entry only when the number is non-empty.
            _ligneRows[section] = row;
            if (!string.IsNullOrEmpty(section.NoLigne)) _noLigneItems[section.NoLigne] = section;

            // The header takes the row at index, and lignes start on the next row; currentIndex is
            // a local copy because a ref parameter cannot be captured by the Select lambda.
            var currentIndex = ++index;
            // ToList runs the builders at once and in ligne order, so the rows are written now
            // rather than when the actions are first enumerated.
            var ligneActions = section.Select(ligne => CreateLigneRows(ligne, ref currentIndex)).ToList();
            index = currentIndex;

            // lastForDisplay keeps the latest option, so a fold click can reapply it without being
            // passed it.
            var lastForDisplay = _currentAllVisible;
            Action apply = () =>
            {
                // The header shows when the option is on or the section has amounts, e.g. with the
                // option off an empty section hides its header.
                _rowVisibilityManager.SetVisible(row, lastForDisplay || !section.IsEmpty());
                foreach (var action in ligneActions)
                {
                    action(lastForDisplay, collapseState.Expanded);
                }
            };
            toggle.Click += (sender, e) =>
            {
                collapseState.Expanded = !collapseState.Expanded;
                // Layout is suspended around the many SetVisible calls, so the rows are laid out
                // once.
                grid1.Rows.SuspendLayout();
                apply();
                grid1.Rows.ResumeLayout();
                // Focus and drawing are then brought in line with the new visibility.
                FocusVisibleRow();
                invalidate();
            };
            // The caller's option is stored and applied, while the lignes receive this section's
            // own fold state.
            return (forDisplay, metaSectionEmpty) =>
            {
                lastForDisplay = forDisplay;
                apply();
            };
        }

        /// <summary>
        /// Writes the ligne row and, unless it edits its single fixed sous-ligne itself, one row per
        /// sous-ligne plus the "nouvelle sous-ligne" row of a dynamic ligne. The returned action
        /// takes the empty-lines option and whether the section is unfolded: folded, only the rows
        /// with amounts stay.
        /// </summary>
        private Action<bool, bool> CreateLigneRows(ILigne ligne, ref int index)
        {
            // The grid rows must already exist, sized as GetRowsCount describes; this method only
            // writes cells into them and records the ligne row first.
            var ligneRow = grid1.Rows[index];
            _ligneRows[ligne] = ligneRow;
            if (!string.IsNullOrEmpty(ligne.NoLigne)) _noLigneItems[ligne.NoLigne] = ligne;

            var sousLignes = ligne.ToList();
            // A ligne with exactly one sous-ligne and no dynamic adding takes one row; e.g. three
            // sous-lignes on a dynamic ligne take 1 + 3 + 1 = 5 rows.
            if (sousLignes.Count == 1 && !ligne.AllowDynamic)
            {
                // The ligne row edits its only sous-ligne.
                var sousLigne = sousLignes[0];
                CreateSousLigneCells(sousLigne, index, ligne.NoLigne);
                _parentLigne[sousLigne] = ligne;
                // Both the ligne and its sous-ligne map to the same row, so a lookup by either
                // item lands on it.
                _ligneRows[sousLigne] = ligneRow;
                index++;
                return (forDisplay, sectionExpanded) => _rowVisibilityManager.SetVisible(ligneRow, sectionExpanded || !ligne.IsEmpty());
            }

            CreateLigneTotalCells(ligne, index);
            index++;

            // sousLigneRows is captured by apply and by the add and remove handlers, so it must
            // stay the list of this ligne's current sous-ligne rows.
            var sousLigneRows = new List<RowInfo>();
            foreach (var sousLigne in sousLignes)
            {
                CreateSousLigneCells(sousLigne, index, sousLigne.NoSousLigneComplet);
                _parentLigne[sousLigne] = ligne;
                _ligneRows[sousLigne] = grid1.Rows[index];
                // Only sous-lignes of dynamic lignes go into _manualLines, and the removal handler
                // acts only on those.
                if (ligne.AllowDynamic) _manualLines[sousLigne] = grid1.Rows[index];
                sousLigneRows.Add(grid1.Rows[index]);
                index++;
            }

            Action<bool, bool, bool, bool> optionalRow = null;
            RowInfo optionalRowInfo = null;
            if (ligne.AllowDynamic)
            {
                // The RowInfo is kept rather than its number, so inserts above it still find the
                // row's current Index.
                optionalRowInfo = grid1.Rows[index];
                optionalRow = CreateOptionalSousLigneRow(ligne, ref index);
            }

            var lastForDisplay = _currentAllVisible;
            // Until the section first calls the action, the ligne is treated as being in an
            // unfolded section.
            var lastSectionExpanded = true;
            Action apply = () =>
            {
                var ligneEmpty = ligne.IsEmpty();
                _rowVisibilityManager.SetVisible(ligneRow, lastSectionExpanded || !ligneEmpty);
                foreach (var sousLigneRow in sousLigneRows)
                {
                    ISousLigne sousLigne;
                    // A row whose sous-ligne is not in _sousLigneRows counts as visible.
                    _sousLigneRows.TryGetValue(sousLigneRow, out sousLigne);
                    _rowVisibilityManager.SetVisible(sousLigneRow, lastSectionExpanded || sousLigne == null || !sousLigne.IsEmpty());
                }
                if (optionalRow != null) optionalRow(lastForDisplay, lastSectionExpanded, true, ligneEmpty);
            };

            if (ligne.AllowDynamic)
            {
                // A sous-ligne added by the user gets its row just above the "nouvelle sous-ligne"
                // row, before CreateSousLigne returns, so the optional row can move the focus to it.
                _handlers.Add(new AnonymousHandlerCleaner<EventHandler<SousLigneEventArgs>>((sender, e) =>
                {
                    // E.g. with the nouvelle row at 12, the new row is inserted at 12 and the
                    // nouvelle row moves to 13, so each added sous-ligne comes last among the
                    // ligne's rows.
                    var at = optionalRowInfo.Index;
                    grid1.Rows.Insert(at);
                    CreateSousLigneCells(e.SousLigne, at, e.SousLigne.NoSousLigneComplet);
                    var newRow = grid1.Rows[at];
                    _parentLigne[e.SousLigne] = ligne;
                    _ligneRows[e.SousLigne] = newRow;
                    _manualLines[e.SousLigne] = newRow;
                    sousLigneRows.Add(newRow);
                    // apply reruns with the remembered option and fold state, so the new row gets
                    // the same visibility as its siblings.
                    apply();
                    invalidate();
                }, h => ligne.SousLigneAdded += h, h => ligne.SousLigneAdded -= h));
                _handlers.Add(new AnonymousHandlerCleaner<EventHandler<SousLigneEventArgs>>((sender, e) =>
                {
                    RowInfo removed;
                    // Sous-lignes without a row in _manualLines are ignored, so a removal event
                    // for any other item changes nothing.
                    if (!_manualLines.TryGetValue(e.SousLigne, out removed)) return;
                    _manualLines.Remove(e.SousLigne);
                    _ligneRows.Remove(e.SousLigne);
                    _parentLigne.Remove(e.SousLigne);
                    _sousLigneRows.Remove(removed);
                    sousLigneRows.Remove(removed);
                    // The maps are cleared first, and removed.Index is read only now, so inserts
                    // made above this row since it was created are already counted.
                    grid1.Rows.Remove(removed.Index);
                    invalidate();
                }, h => ligne.SousLigneRemoved += h, h => ligne.SousLigneRemoved -= h));
            }

            // Both flags are stored, so the add handler's apply reuses them.
            return (forDisplay, sectionExpanded) =>
            {
                lastForDisplay = forDisplay;
                lastSectionExpanded = sectionExpanded;
                apply();
            };
        }

        /// <summary>
        /// Ligne row of a ligne with several sous-lignes: its number, label and totals, read only.
        /// </summary>
        private void CreateLigneTotalCells(ILigne ligne, int index)
        {
            // Every cell of a total row goes through HiddenUnselectable, and its models get only
            // getters, so nothing on this row is edited.
            var view = new Initialize<ICell>(GridInitializers.HiddenUnselectable, GridInitializers.View(GridsStyle.LigneRowView));
            var montant = new Initialize<ICell>(GridInitializers.HiddenUnselectable, GridInitializers.View(GridsStyle.MontantLigneRowView));
            var montantLeft = new Initialize<ICell>(GridInitializers.HiddenUnselectable, GridInitializers.View(GridsStyle.MontantLigneRowLeftBorderView));

            view.Get(grid1[index, NoLigneColumn] = new Cell(), GridInitializers.Model<string>(() => ligne.NoLigne));
            view.Get(grid1[index, IGRFColumn] = new Cell(), GridInitializers.Model<string>(() => ligne.NoIGRF));
            view.Get(grid1[index, TEDFColumn] = new Cell(), GridInitializers.Model<string>(() => ligne.NoTEDF));
            view.Get(grid1[index, DescriptionColumn] = new Cell(), GridInitializers.ColumnSpan(DescriptionColumnSpan), GridInitializers.Model<string>(() => ligne.Libelle));

            montantLeft.Get(grid1[index, BilanDebitColumn] = new Cell(), GridInitializers.Model<Montant>(() => ligne.BilanDebit));
            montant.Get(grid1[index, BilanCreditColumn] = new Cell(), GridInitializers.Model<Montant>(() => ligne.BilanCredit));
            montantLeft.Get(grid1[index, BalanceDebitColumn] = new Cell(), GridInitializers.Model<Montant>(() => ligne.BalanceVerificationDebit));
            montant.Get(grid1[index, BalanceCreditColumn] = new Cell(), GridInitializers.Model<Montant>(() => ligne.BalanceVerificationCredit));
            montantLeft.Get(grid1[index, OperationDebitColumn] = new Cell(), GridInitializers.Model<Montant>(() => ligne.OperationDebit));
            montant.Get(grid1[index, OperationCreditColumn] = new Cell(), GridInitializers.Model<Montant>(() => ligne.OperationCredit));
            montantLeft.Get(grid1[index, RegulDebitColumn] = new Cell(), GridInitializers.Model<Montant>(() => ligne.RegulDebit));
            montant.Get(grid1[index, RegulCreditColumn] = new Cell(), GridInitializers.Model<Montant>(() => ligne.RegulCredit));
            montantLeft.Get(grid1[index, CourantDebitColumn] = new Cell(), GridInitializers.Model<Montant>(() => ligne.CourantDebit));
            montant.Get(grid1[index, CourantCreditColumn] = new Cell(), GridInitializers.Model<Montant>(() => ligne.CourantCredit));
            montantLeft.Get(grid1[index, ComparatifDebitColumn] = new Cell(), GridInitializers.Model<Montant>(() => ligne.ComparatifDebit));
            montant.Get(grid1[index, ComparatifCreditColumn] = new Cell(), GridInitializers.Model<Montant>(() => ligne.ComparatifCredit));
            // The plain view initializer fills both kinds of blank cell here, so the empty debit
            // columns of a total row get no left-border initializer.
            FillEmptyCells(index, view, view);
        }

        /// <summary>
        /// Editable row of one sous-ligne: G-L code, IGRF, TEDF, label, balance, operation and
        /// comparative amounts; Bilan, Régularisation and Courant are computed. Delete on an edited
        /// cell returns it to its computed value.
        /// </summary>
        private void CreateSousLigneCells(ISousLigne sousLigne, int index, string noLigne)
        {
            var montant = new Initialize<ICell>(GridInitializers.HiddenUnselectable, GridInitializers.View(GridsStyle.MontantRowView));
            var montantLeft = new Initialize<ICell>(GridInitializers.HiddenUnselectable, GridInitializers.View(GridsStyle.MontantRowLeftBorderView));
            // The editor and the invalidate controller are built once and shared by the six
            // editable amount cells.
            var editor = GridInitializers.Editor(_montantEditor);
            var controllerize = GridInitializers.Controller(_invalidateController);

            _unselectableSousLigneCell.Get(grid1[index, ExpandColumn] = new Cell());
            // noLigne is the ligne's number when this row stands for the ligne itself, and the
            // full sous-ligne number otherwise, as the two callers pass it.
            _unselectableSousLigneCell.Get(grid1[index, NoLigneColumn] = new Cell(), GridInitializers.Model<string>(() => noLigne));
            _textSousLigneCell.Get(grid1[index, GrandLivreColumn] = new Cell(),
                GridInitializers.Model<string>(() => sousLigne.CodeGL, value => sousLigne.CodeGL = value),
                GridInitializers.Controller(Keys.Delete, sousLigne.DeleteCodeGL));
            _textSousLigneCell.Get(grid1[index, IGRFColumn] = new Cell(),
                GridInitializers.Model<string>(() => sousLigne.NoIGRF, value => sousLigne.NoIGRF = value),
                GridInitializers.Controller(Keys.Delete, sousLigne.DeleteNoIGRF));
            _textSousLigneCell.Get(grid1[index, TEDFColumn] = new Cell(),
                GridInitializers.Model<string>(() => sousLigne.NoTEDF, value => sousLigne.NoTEDF = value),
                GridInitializers.Controller(Keys.Delete, sousLigne.DeleteNoTEDF));
            _textSousLigneCell.Get(grid1[index, DescriptionColumn] = new Cell(),
                GridInitializers.ColumnSpan(DescriptionColumnSpan),
                GridInitializers.Model<string>(() => sousLigne.Libelle, value => sousLigne.Libelle = value),
                GridInitializers.Controller(Keys.Delete, sousLigne.DeleteLibelle));

            montantLeft.Get(grid1[index, BilanDebitColumn] = new Cell(), GridInitializers.Model<Montant>(() => sousLigne.BilanDebit));
            montant.Get(grid1[index, BilanCreditColumn] = new Cell(), GridInitializers.Model<Montant>(() => sousLigne.BilanCredit));
            montantLeft.Get(grid1[index, BalanceDebitColumn] = new Cell(), editor, controllerize,
                GridInitializers.Model<Montant>(() => sousLigne.BalanceVerificationDebit, value => sousLigne.BalanceVerificationDebit = value),
                GridInitializers.Controller(Keys.Delete, sousLigne.DeleteBalanceVerificationDebit));
            montant.Get(grid1[index, BalanceCreditColumn] = new Cell(), editor, controllerize,
                GridInitializers.Model<Montant>(() => sousLigne.BalanceVerificationCredit, value => sousLigne.BalanceVerificationCredit = value),
                GridInitializers.Controller(Keys.Delete, sousLigne.DeleteBalanceVerificationCredit));
            montantLeft.Get(grid1[index, OperationDebitColumn] = new Cell(), editor, controllerize,
                GridInitializers.Model<Montant>(() => sousLigne.OperationDebit, value => sousLigne.OperationDebit = value),
                GridInitializers.Controller(Keys.Delete, sousLigne.DeleteOperationDebit));
            montant.Get(grid1[index, OperationCreditColumn] = new Cell(), editor, controllerize,
                GridInitializers.Model<Montant>(() => sousLigne.OperationCredit, value => sousLigne.OperationCredit = value),
                GridInitializers.Controller(Keys.Delete, sousLigne.DeleteOperationCredit));
            montantLeft.Get(grid1[index, RegulDebitColumn] = new Cell(), GridInitializers.Model<Montant>(() => sousLigne.RegulDebit));
            montant.Get(grid1[index, RegulCreditColumn] = new Cell(), GridInitializers.Model<Montant>(() => sousLigne.RegulCredit));
            montantLeft.Get(grid1[index, CourantDebitColumn] = new Cell(), GridInitializers.Model<Montant>(() => sousLigne.CourantDebit));
            montant.Get(grid1[index, CourantCreditColumn] = new Cell(), GridInitializers.Model<Montant>(() => sousLigne.CourantCredit));
            // The comparative cell displays ComparatifDebit, but a typed value goes into
            // ComparatifManuelDebit, and Delete calls DeleteComparatifDebit.
            montantLeft.Get(grid1[index, ComparatifDebitColumn] = new Cell(), editor, controllerize,
                GridInitializers.Model<Montant>(() => sousLigne.ComparatifDebit, value => sousLigne.ComparatifManuelDebit = value),
                GridInitializers.Controller(Keys.Delete, sousLigne.DeleteComparatifDebit));
            montant.Get(grid1[index, ComparatifCreditColumn] = new Cell(), editor, controllerize,
                GridInitializers.Model<Montant>(() => sousLigne.ComparatifCredit, value => sousLigne.ComparatifManuelCredit = value),
                GridInitializers.Controller(Keys.Delete, sousLigne.DeleteComparatifCredit));
            FillEmptyCells(index, _unselectableSousLigneCell, _unselectableSousLigneCell);

            // This map lets the visibility code find a row's sous-ligne, and the removal handler
            // drops the entry again.
            _sousLigneRows[grid1.Rows[index]] = sousLigne;
        }

        /// <summary>
        /// Gives every still empty cell of the row the plain initializer, or the left-border one in
        /// the first column of each amount pair.
        /// </summary>
        private void FillEmptyCells(int index, Initialize<ICell> plain, Initialize<ICell> leftBorder)
        {
            for (var i = 0; i < ColumnsCount; i++)
            {
                // Cells covered by the description's span are skipped, so only columns that show
                // on their own get a blank cell.
                if (grid1[index, i] == null && !IsCoveredBySpan(index, i))
                {
                    (LeftBorderColumns.Contains(i) ? leftBorder : plain).Get(grid1[index, i] = new Cell());
                }
            }
        }

        private bool IsCoveredBySpan(int index, int column)
        {
            // E.g. a description cell with ColumnSpan 2 makes this true for
            // OptionalDescriptionColumn and false for every other column; a span of 1 makes it
            // false everywhere.
            return column == OptionalDescriptionColumn && grid1[index, DescriptionColumn] != null && grid1[index, DescriptionColumn].ColumnSpan > 1;
        }
    }
}

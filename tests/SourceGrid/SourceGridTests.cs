using System;
using System.Reflection;
using System.Windows.Forms;
using Commons.SourceGridExtensions;
using Commons.SourceGridExtensions.Cells;
using Commons.SourceGridExtensions.Cells.Controllers;
using Commons.SourceGridExtensions.Cells.Editors;
using Commons.SourceGridExtensions.Cells.Models;
using SourceGrid3;
using SourceGrid3.Cells.Controllers;
using Xunit;
using Cell = SourceGrid3.Cells.Real.Cell;

namespace ZENBELIO.Tests.SourceGrid
{
    /// <summary>
    /// A list grid of 005 with a header row and three amount rows, each bound to an int through a
    /// DelegateModel and edited with one TextBoxXEditor, as the detail grids set them up.
    /// </summary>
    public sealed class SourceGridTests : IDisposable
    {
        private readonly Form _form = new Form();
        private readonly ListGrid _grid = new ListGrid { Dock = DockStyle.Fill };
        private readonly TextBoxXEditor _editor = new TextBoxXEditor(typeof(int));
        private readonly EditorKeyEndEditHelper _keyHelper;
        private readonly int[] _values = { 7, 8, 9 };
        private int _changes;

        public SourceGridTests()
        {
            _form.Controls.Add(_grid);
            _grid.Redim(4, 1);
            _grid.FixedRows = 1;
            _grid[0, 0] = new StaticColumnHeader("Montant");
            for (int i = 0; i < _values.Length; i++)
            {
                int row = i;
                var cell = new Cell { Editor = _editor };
                cell.Model.ValueModel = new DelegateModel<int>(() => _values[row], v => _values[row] = v);
                _grid[row + 1, 0] = cell;
            }
            var events = new CustomEvents();
            events.ValueChanged += (sender, e) => _changes++;
            _grid.Controller.AddController(events);
            _keyHelper = new EditorKeyEndEditHelper(_grid);
            _keyHelper.Register(_editor);
            _form.Show();
        }

        public void Dispose() => _form.Dispose();

        private static void Raise(Control control, string method, EventArgs e) =>
            typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { e.GetType() }, null)
                .Invoke(control, new object[] { e });

        /// <summary>Types into the focused cell, then presses Down in the editor's text box.</summary>
        private void TypeAndPressDown(string text)
        {
            Raise(_grid, "OnKeyPress", new KeyPressEventArgs(text[0]));
            Assert.True(_editor.IsEditing);
            var textBox = (TextBox)_editor.Control.Controls[0];
            textBox.Text = text;
            Raise(textBox, "OnPreviewKeyDown", new PreviewKeyDownEventArgs(Keys.Down));
        }

        [Fact]
        public void TypedAmountIsWrittenThroughTheModelAndFocusMovesDown()
        {
            Assert.True(_grid.Selection.Focus(new Position(1, 0)));

            TypeAndPressDown("42");

            Assert.False(_editor.IsEditing);
            Assert.Equal(42, _values[0]);
            Assert.Equal(1, _changes);
            Assert.Equal("42", new CellContext(_grid, new Position(1, 0)).GetDisplayText());
            Assert.Equal(new Position(2, 0), _grid.Selection.ActivePosition);
        }

        [Fact]
        public void TextThatIsNotAnAmountLeavesTheValue()
        {
            Assert.True(_grid.Selection.Focus(new Position(1, 0)));

            TypeAndPressDown("x");

            Assert.False(_editor.IsEditing);
            Assert.Equal(7, _values[0]);
            Assert.Equal(0, _changes);
        }

        /// <summary>With AutoAdjustHeightOnEdit (as the statement grid sets it), a row lower than
        /// the editor's text box grows to hold it while the cell is edited, and gets its height
        /// back when the edit is cancelled.</summary>
        [Fact]
        public void RowGrowsToHoldTheTextBoxWhileEditedAndShrinksBack()
        {
            _editor.AutoAdjustHeightOnEdit = true;
            _grid.Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 16);
            Assert.True(_grid.Selection.Focus(new Position(1, 0)));
            int height = _grid.Rows.GetHeight(1);

            Raise(_grid, "OnKeyPress", new KeyPressEventArgs('4'));
            var textBox = (TextBox)_editor.Control.Controls[0];
            Assert.True(textBox.PreferredHeight > height);
            Assert.True(_grid.Rows.GetHeight(1) >= textBox.PreferredHeight);

            Raise(textBox, "OnPreviewKeyDown", new PreviewKeyDownEventArgs(Keys.Escape));
            Assert.False(_editor.IsEditing);
            Assert.Equal(height, _grid.Rows.GetHeight(1));
            Assert.Equal(7, _values[0]);
        }

        private sealed class Line : ZENBELIO.Data.Chiffrier.IChiffrierItem
        {
            public string NoLigne { get; set; }
            public string Libelle { get; set; }
            public string NoSousLigneComplet => NoLigne;
            public string CodeGL => string.Empty;
        }

        /// <summary>The trial-balance destination editor (a text box in a panel) keeps the keys
        /// typed after the first one, and Enter in its text box ends the edit with the line typed.</summary>
        [Fact]
        public void DestinationLineTypedThenEnterIsWrittenToTheCell()
        {
            var editor = new ZENBELIO.Controls.Chiffrier.Editors.ChiffrierItemEditor
            {
                ChiffrierItems = new[] { new Line { NoLigne = "100100", Libelle = "Encaisse" }, new Line { NoLigne = "110100", Libelle = "Placements" } }
            };
            _grid[1, 0] = new Cell { Editor = editor };
            Assert.True(_grid.Selection.Focus(new Position(1, 0)));

            Raise(_grid, "OnKeyPress", new KeyPressEventArgs('1'));
            var textBox = (TextBox)editor.Control.Controls[0];
            Assert.True(textBox.Focused);
            textBox.Text = "100100";
            Raise(textBox, "OnPreviewKeyDown", new PreviewKeyDownEventArgs(Keys.Enter));

            Assert.False(editor.IsEditing);
            Assert.Equal("100100", new CellContext(_grid, new Position(1, 0)).GetDisplayText());
        }

        /// <summary>Ctrl+C and Ctrl+X on a blank cell that has no editor (as a worksheet's
        /// label cells) leave it as it was: nothing goes to the clipboard and nothing is cleared.</summary>
        [Fact]
        public void CopyAndCutOfABlankCellWithoutEditorLeaveIt()
        {
            _grid.Controller.AddController(new ClipboardController());
            _grid[1, 0] = new Cell();
            Assert.True(_grid.Selection.Focus(new Position(1, 0)));

            Raise(_grid, "OnKeyDown", new KeyEventArgs(Keys.Control | Keys.C));
            Raise(_grid, "OnKeyDown", new KeyEventArgs(Keys.Control | Keys.X));

            Assert.True(string.IsNullOrEmpty(new CellContext(_grid, new Position(1, 0)).GetDisplayText()));
        }

        [Fact]
        public void EndKeySkipsHiddenRowsAndHeadersTakeNoFocus()
        {
            _grid.Controller.AddController(UnfocussableHiddenController.Default);
            _grid.Controller.AddController(GridHomeEndController.Default);
            new RowVisibilityManager().SetVisible(_grid.Rows[3], false);
            Assert.False(_grid.Selection.Focus(new Position(0, 0)));
            Assert.True(_grid.Selection.Focus(new Position(1, 0)));

            Raise(_grid, "OnKeyDown", new KeyEventArgs(Keys.End));

            Assert.Equal(new Position(2, 0), _grid.Selection.ActivePosition);
        }
    }
}

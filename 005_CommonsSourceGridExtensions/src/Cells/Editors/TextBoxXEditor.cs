using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using SourceGrid3;
using SourceGrid3.Cells.Editors;

namespace Commons.SourceGridExtensions.Cells.Editors
{
    /// <summary>
    /// Similar to TextBoxUITypeEditor except that the TextAlign is set based on the column alignment and
    /// the control is Dockfilled using Grid.ActiveEditor
    /// </summary>
    public class TextBoxXEditor : EditorControlBase
    {
        /// <summary>
        /// Horizontal padding inside the host panel; top and bottom are zero so the text box fills
        /// the cell height.
        /// </summary>
        private const int NearPadding = 4;
        private const int TopPadding = 0;
        private const int BottomPadding = 0;

        private bool wordwrap;
        private bool multiline;

        private PreviewKeyDownPanel panel;
        private TextBoxX editor;
        
        protected string Value
        {
            get { return editor.Text; }
            set { editor.Text = value; }
        }

        public TextBoxXEditor()
            : this(typeof(System.String))
        {
            wordwrap = false;
            multiline = false;
        }


        public TextBoxXEditor(Type type)
            : base(type)
        {
            wordwrap = false;
            multiline = false;
        }


        public bool WordWrap
        {
            // Before the control is created the values are kept in fields and applied in
            // CreateControl; afterwards they go straight to the text box.
            get{ return editor == null ? wordwrap : editor.WordWrap; }
            set { if (editor != null) editor.WordWrap = value; else wordwrap = value; }
        }
        
        public bool Multiline
        {
            get { return editor == null ? multiline : editor.Multiline; }
            set { if (editor != null) editor.Multiline = value; else multiline = value; }
        }

        public bool AutoAdjustHeightOnEdit { get; set; }
        
        /// <summary>
        /// Initialize and create a control that will be used to edit. The control will be resized
        /// and repositioned by the ActiveEditor property
        /// </summary>
        protected override Control CreateControl()
        {
            // The text box sits in a panel so padding can be applied and key presses passed on
            // through the panel's PreviewKeyDown.
            panel = new PreviewKeyDownPanel();
            editor = new TextBoxX();
            editor.PreviewKeyDown += EditorPreviewKeyDown;
            
            panel.Controls.Add(editor);
            panel.Padding = new Padding(NearPadding, TopPadding, NearPadding, BottomPadding);
            editor.Dock = DockStyle.Fill;
            editor.Validating += EditorValidating;
            editor.WordWrap = wordwrap;
            editor.Multiline = multiline;

            // The grid focuses the panel, so the focus is handed on to the text box inside it.
            panel.Enter += (sender, e) =>
                               {
                                   editor.Focus();
                               };                               
            return panel;
        }

        protected virtual void EditorPreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // Ctrl+E replaces the selection with a non-breaking space and puts the caret just
            // after it.
            if (e.Control && e.KeyCode == Keys.E)
            {
                var selStart = editor.SelectionStart;
                editor.Text = editor.Text.Remove(selStart, editor.SelectionLength).Insert(selStart, "\xa0");
                editor.SelectionStart = selStart + 1;
            }
            
            // Special keys implementation, left and right arrows are supported but
            // up and down arrows are only supported if Multiline is enabled
            switch (e.KeyCode)
            {
                case Keys.Left:
                case Keys.Right:
                    break;
                case Keys.Up:
                case Keys.Down:
                    // Up and Down stay inside a multiline editor; otherwise they are passed on so
                    // the grid can move between cells.
                    if (editor != null && editor.Multiline) break;
                    InvokePreviewKeyDown(e);
                    break;
                default:
                    InvokePreviewKeyDown(e);
                    break;
            }
        }

        /// <summary>
        /// Invokes KeyDown
        /// </summary>
        /// <param name="e"></param>
        protected void InvokePreviewKeyDown(PreviewKeyDownEventArgs e)
        {
            panel.InvokePreviewKeyDown(e);
        }

        // Validates the entered value
        // Allows derived classes to include validation in the manner of an event handler
        private void EditorValidating(object sender, CancelEventArgs e)
        {
            if (!Validate(editor.Text)) e.Cancel = true;
        }
        
        /// <summary>
        /// Validates entering value against validation supplus
        /// Allows derived class create validation 
        /// </summary>
        /// <param name="p">value to be validated as a string</param>
        /// <returns>returns true if the value passes validation returns false if it dose not</returns>
        protected virtual bool Validate(string p)
        {
            return true;
        }

        public override object GetEditedValue()
        {
            // Trailing whitespace is dropped before spaces are changed to non-breaking ones.
            return StringUtils.InsertInsecableSpaces(editor.Text.TrimEnd(Array.Empty<char>()));
        }
        
        public override void SendCharToEditor(char key)
        {
            // The typed character replaces the whole text and the caret goes after it, so typing
            // on a cell starts new text.
            editor.Text = key.ToString();
            editor.SelectionStart = editor.Text.Length;
        }

        public override void SetEditValue(object editValue)
        {
            editor.Text = editValue != null ? editValue.ToString() : String.Empty;
        }

        protected override void OnStartingEdit(CellContext cellContext, Control editorControl)
        {
            base.OnStartingEdit(cellContext, editorControl);
            // The text box follows the cell's horizontal alignment; any other alignment value
            // leaves the previous TextAlign in place.
            switch (cellContext.Cell.View.TextAlignment)
            {
                case DevAge.Drawing.ContentAlignment.TopCenter:
                case DevAge.Drawing.ContentAlignment.MiddleCenter:
                case DevAge.Drawing.ContentAlignment.BottomCenter:
                    editor.TextAlign = HorizontalAlignment.Center;
                    break;
                case DevAge.Drawing.ContentAlignment.TopLeft:
                case DevAge.Drawing.ContentAlignment.MiddleLeft:
                case DevAge.Drawing.ContentAlignment.BottomLeft:
                    editor.TextAlign = HorizontalAlignment.Left;
                    break;
                case DevAge.Drawing.ContentAlignment.TopRight:
                case DevAge.Drawing.ContentAlignment.MiddleRight:
                case DevAge.Drawing.ContentAlignment.BottomRight:
                    editor.TextAlign = HorizontalAlignment.Right;
                    break;
            }

            if (AutoAdjustHeightOnEdit)
            {
                // The row height is captured at edit start so it can be put back when the edit is
                // confirmed or undone. While editing, the row is at least as high as the text box.
                var heightBeforeEditing = cellContext.Grid.Rows.GetHeight(cellContext.Position.Row);
                restoreHeightFunc = () =>
                {
                    cellContext.Grid.Rows.SetHeight(cellContext.Position.Row, heightBeforeEditing);
                };

                cellContext.Grid.Rows.SetHeight(cellContext.Position.Row, Math.Max(heightBeforeEditing, editor.PreferredHeight));
            }
            editor.BackColor = cellContext.Cell.View.BackColor;
        }

        private delegate void RestoreCellHeightDelegate();

        private RestoreCellHeightDelegate restoreHeightFunc;

        public override void UndoEditValue()
        {
            // restoreHeightFunc is set in OnStartingEdit only when AutoAdjustHeightOnEdit is true,
            // so the flag must not change while an edit is in progress.
            if (AutoAdjustHeightOnEdit)
            this.restoreHeightFunc();
            base.UndoEditValue();
        }


        public override bool SetCellValue(CellContext cellContext, object newValue)
        {
            if (AutoAdjustHeightOnEdit)
                this.restoreHeightFunc();
            var bResult =  base.SetCellValue(cellContext, newValue);
            // All cells are repainted because the new value may affect other cells.
            cellContext.Grid.InvalidateCells();
            return bResult;
        }

        /// <summary>
        /// Exposes the protected OnPreviewKeyDown so the editor can forward key events through the
        /// panel.
        /// </summary>
        private class PreviewKeyDownPanel : Panel
        {
            public void InvokePreviewKeyDown(PreviewKeyDownEventArgs e)
            {
                OnPreviewKeyDown(e);
            }
        }
    }
}

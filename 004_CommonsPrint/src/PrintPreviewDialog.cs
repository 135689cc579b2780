/*
 * Replaces the stock print action of the print-preview dialog so that printing sends the page
 * images already rendered in the preview, not a new run of the preview's document. A private
 * PrintDocument prints those images one per page, reading them by reflection from the preview
 * control. A page-cursor field carries the start page from the print dialog through BeginPrint
 * into the PrintPage calls. Printing is reached through a replacement toolbar button, a Ctrl+P
 * menu item and key handler, and on Mono the stock toolbar's first button; Escape closes the
 * dialog.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Reflection;
using System.Windows.Forms;

namespace Commons.Print
{
    public class PrintPreviewDialog : System.Windows.Forms.PrintPreviewDialog
    {
        /// <summary>
        /// Put first on the toolstrip in place of the hidden stock print button; its Click runs
        /// PrintPreviewClick.
        /// </summary>
        private ToolStripButton myPrintButton;
        /// <summary>
        /// Separate from the preview's Document: it draws preview images, and only the orientation
        /// and paper size of Document's page settings are copied to it.
        /// </summary>
        private PrintDocument innerPrintDocument;
        /// <summary>
        /// Zero-based index of the next preview page to print. PrintPreviewClick sets it for a page
        /// range or the current page, BeginPrint resets it to 0 for any other range, and PrintPage
        /// advances it.
        /// </summary>
        private int innerPrintDocument_pageNumber;

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Returning true marks Escape as handled, so the base dialog does not process it as
            // well.
            if (keyData == Keys.Escape)
            {
                Close();
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// The base dialog's private toolstrip is read by reflection; if the field is absent (Mono)
        /// the stock toolbar's print button is joined to the custom print path.
        /// </summary>
        public PrintPreviewDialog()
        {
            Type t_PPD = typeof(System.Windows.Forms.PrintPreviewDialog);
            // With KeyPreview on, the form sees Ctrl+P before whichever child control has the
            // focus.
            KeyPreview = true;
            KeyDown += PrintPreviewDialogKeyDown;

            MainMenu _MainMenu = new MainMenu();

            // The menu item's Ctrl+P shortcut and the KeyDown handler both lead to
            // PrintPreviewClick.
            MenuItem printMenu = new MenuItem("Imprimer", PrintPreviewClick, Shortcut.CtrlP);

            _MainMenu.MenuItems.Add(printMenu);

            Menu = _MainMenu;

            innerPrintDocument = new PrintDocument();
            // Print raises BeginPrint once, then QueryPageSettings and PrintPage for each page, in
            // that order.
            innerPrintDocument.BeginPrint += innerPrintDocument_BeginPrint;
            innerPrintDocument.PrintPage += innerPrintDocument_PrintPage;
            innerPrintDocument.QueryPageSettings += InnerPrintDocumentQueryPageSettings;
            FieldInfo fieldInfoPpc = t_PPD.GetField("toolStrip1", BindingFlags.Instance | BindingFlags.NonPublic);
            if (fieldInfoPpc == null)
            {
                // Mono: the toolbar is a ToolBar in Controls whose print button only logs; the preview is
                // drawn before it takes the focus (the page status window drawing it takes the focus away).
                ToolBar toolBar = (ToolBar)Controls[0];
                // Only clicks on the first toolbar button are routed to the custom print path; the
                // other buttons keep their stock behaviour.
                toolBar.ButtonClick += (s, e) => { if (e.Button == toolBar.Buttons[0]) PrintPreviewClick(s, e); };
                Shown += delegate { PrintPreviewControl.Refresh(); PrintPreviewControl.Focus(); };
                return;
            }

            ToolStrip toolStrip = (ToolStrip)fieldInfoPpc.GetValue(this);
            // The toolstrip gets the Ctrl+P handler too, since it can hold the focus.
            toolStrip.KeyDown += PrintPreviewDialogKeyDown;

            ToolStripButton button = (ToolStripButton)toolStrip.Items[0];
            // The stock print button is hidden and its tooltip reused, so the replacement looks
            // the same but runs PrintPreviewClick.
            button.Visible = false;
            myPrintButton = new ToolStripButton
            {
                ToolTipText = button.ToolTipText,
                ImageIndex = 0

            };

            // The items after the stock button are copied aside, the strip is cleared and refilled
            // with the new button first; with 10 items, 9 are kept and the stock button is
            // dropped.
            ToolStripItem[] temp = new ToolStripItem[toolStrip.Items.Count - 1];
            for (int i = 0; i < temp.Length; i++)
            {
                temp[i] = toolStrip.Items[i + 1];
            }
            toolStrip.Items.Clear();
            toolStrip.Items.Add(myPrintButton);
            for (int i = 0; i < temp.Length; i++)
            {
                toolStrip.Items.Add(temp[i]);
            }

            // Items[0] is now myPrintButton.
            toolStrip.Items[0].Click += PrintPreviewClick;
        }
        private void PrintPreviewDialogKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.P && e.Control)
            {
                PrintPreviewClick(this, System.EventArgs.Empty);
            }
        }

        private void InnerPrintDocumentQueryPageSettings(object sender, QueryPageSettingsEventArgs e)
        {
            // Runs before each PrintPage for the page at the cursor: an image taller than wide,
            // such as 850x1100, prints portrait; a wider or square one prints landscape.
            Image i = GetImageForPage(innerPrintDocument_pageNumber);
            if (i.Height > i.Width)
            {
                e.PageSettings.Landscape = false;
            }
            else
            {
                e.PageSettings.Landscape = true;
            }
        }

        private void FermerClick(object sender, System.EventArgs e)
        {
            Close();
        }

        private void PrintPreviewClick(object sender, System.EventArgs e)
        {
            // PrintDialog allowing to handle Range of pages to print
            PrintDialog printDialog = new PrintDialog();
            // Reset on each click, so the dialog always opens on all pages whatever was chosen
            // last time.
            innerPrintDocument.PrinterSettings.PrintRange = PrintRange.AllPages;
            printDialog.Document = innerPrintDocument;
            printDialog.AllowSomePages = true;
            printDialog.AllowCurrentPage = true;
            printDialog.AllowSelection = true;

            innerPrintDocument.PrinterSettings.Collate = true;

            if (printDialog.ShowDialog() == DialogResult.OK)
            {
                // The break stops the loop after its first pass, so Print is called at most once;
                // with Copies at 0 nothing prints.
                for (short i = 0; i < innerPrintDocument.PrinterSettings.Copies; i++)
                {
                    if (i >= 1)
                    {
                        break;
                    }

                    // A selection is printed as the current page.
                    if (innerPrintDocument.PrinterSettings.PrintRange == PrintRange.Selection)
                    {
                        innerPrintDocument.PrinterSettings.PrintRange = PrintRange.CurrentPage;
                    }
                    if (innerPrintDocument.PrinterSettings.PrintRange == PrintRange.SomePages)
                    {
                        // FromPage is one-based and must lie between 1 and the number of rendered
                        // pages; on failure the method returns without printing and without
                        // refocusing the preview.
                        if (innerPrintDocument.PrinterSettings.FromPage <= 0)
                        {
                            MessageBox.Show(this, "La page de début doit être plus grande que 0.", "ZENBELIO", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            return;
                        }
                        if (innerPrintDocument.PrinterSettings.FromPage > NumberOfPages())
                        {
                            MessageBox.Show(this, "La page de début ne doit pas dépasser le nombre de pages.", "ZENBELIO", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                            return;
                        }

                        // One-based page to zero-based cursor: FromPage 3 gives index 2.
                        innerPrintDocument_pageNumber = innerPrintDocument.PrinterSettings.FromPage - 1;

                    }
                    else if (innerPrintDocument.PrinterSettings.PrintRange == PrintRange.CurrentPage)
                    {
                        // The current page is read from the base dialog's private up-down control,
                        // whose field name differs by runtime; its one-based value becomes the
                        // zero-based cursor.
                        FieldInfo f = typeof(System.Windows.Forms.PrintPreviewDialog).GetField("pageCounter", BindingFlags.Instance | BindingFlags.NonPublic) ?? typeof(System.Windows.Forms.PrintPreviewDialog).GetField("pageUpDown", BindingFlags.Instance | BindingFlags.NonPublic);
                        NumericUpDown n = (NumericUpDown)f.GetValue(this);
                        innerPrintDocument_pageNumber = Convert.ToInt32(n.Value) - 1;
                    }

                    // Only a default: QueryPageSettings then sets each page's orientation from its
                    // image.
                    innerPrintDocument.DefaultPageSettings.Landscape = Document.DefaultPageSettings.Landscape;
                    innerPrintDocument.DefaultPageSettings.PaperSize = Document.DefaultPageSettings.PaperSize;
                    innerPrintDocument.DefaultPageSettings.PrinterSettings.Collate = true;
                    innerPrintDocument.Print();

                }
            }
            // Mono leaves the focus on the closed print dialog: the keys go back to the preview.
            PrintPreviewControl.Focus();
        }

        private int NumberOfPages()
        {
            // Reads the rendered preview pages from the preview control's private field by
            // reflection (named page_infos under Mono); the count is the number of pages already
            // rendered.
            FieldInfo f = typeof(PrintPreviewControl).GetField("pageInfo", BindingFlags.Instance | BindingFlags.NonPublic) ?? typeof(PrintPreviewControl).GetField("page_infos", BindingFlags.Instance | BindingFlags.NonPublic);
            PreviewPageInfo[] ppi_Array = (PreviewPageInfo[])f.GetValue(PrintPreviewControl);
            return ppi_Array.Length;
        }

        /// <summary>
        /// The zero-based index picks one rendered page; the array is read anew on each call, and
        /// an index past its end throws.
        /// </summary>
        private Image GetImageForPage(int pageNumber)
        {
            FieldInfo f = typeof(PrintPreviewControl).GetField("pageInfo", BindingFlags.Instance | BindingFlags.NonPublic) ?? typeof(PrintPreviewControl).GetField("page_infos", BindingFlags.Instance | BindingFlags.NonPublic);
            PreviewPageInfo[] ppi_Array = (PreviewPageInfo[])f.GetValue(PrintPreviewControl);
            return ppi_Array[pageNumber].Image;
        }

        private void innerPrintDocument_PrintPage(object sender, PrintPageEventArgs e)
        {
            // Shifting by the negative hard margins puts the image's origin at the paper's corner
            // rather than at the printable area's.
            e.Graphics.TranslateTransform(-1 * e.PageSettings.HardMarginX, -1 * e.PageSettings.HardMarginY);
            e.Graphics.DrawImage(GetImageForPage(innerPrintDocument_pageNumber), 0, 0);

            // Printing stops after the last rendered page, after ToPage for a page range, or after
            // one page for the current page.
            if (innerPrintDocument_pageNumber == NumberOfPages() - 1)
            {
                e.HasMorePages = false;
                return;
            }
            else if (innerPrintDocument.PrinterSettings.PrintRange == PrintRange.SomePages &&
                (innerPrintDocument_pageNumber + 1 > innerPrintDocument.PrinterSettings.ToPage - 1))
            {
                e.HasMorePages = false;
                return;
            }
            else if (innerPrintDocument.PrinterSettings.PrintRange == PrintRange.CurrentPage)
            {
                e.HasMorePages = false;
                return;
            }
            innerPrintDocument_pageNumber++;
            e.HasMorePages = true;
        }

        private void innerPrintDocument_BeginPrint(object sender, PrintEventArgs e)
        {
            // A page range or current page keeps the cursor set by PrintPreviewClick; every other
            // range starts from the first page.
            if (innerPrintDocument.PrinterSettings.PrintRange != PrintRange.SomePages &&
                innerPrintDocument.PrinterSettings.PrintRange != PrintRange.CurrentPage)
            {
                innerPrintDocument_pageNumber = 0;
            }
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // PrintPreviewDialog
            this.ClientSize = new System.Drawing.Size(400, 300);
            this.Name = "PrintPreviewDialog";
            this.ResumeLayout(false);

        }

        private void previewControl_Click(object sender, System.EventArgs e)
        {
        }
    }
}

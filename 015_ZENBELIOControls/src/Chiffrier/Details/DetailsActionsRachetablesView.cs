/*
 * Shows and edits one DetailActionsRachetables record in a SourceGrid3 grid. Four labelled values
 * sit in column 5, five yearly amounts sit under year headings in row 6, and a long description
 * fills column 7. The constructor builds every cell once. Each cell's value model reads and writes
 * the currently bound record through delegates, so OnDetailsChanged only swaps the
 * detailActionsRachetables field and rebuilds no cells. While no record is bound, getters return
 * zero or a placeholder and setters drop the value. ResizeColumns sets the widths at construction
 * and on every resize, giving the leftover width to the description column.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Commons;
using Commons.SourceGridExtensions;
using Commons.SourceGridExtensions.Cells.Controllers;
using Commons.SourceGridExtensions.Cells.Editors;
using Commons.SourceGridExtensions.Cells.Models;
using Commons.SourceGridExtensions.Cells.Views;
using ZENBELIO.Controls.Chiffrier.Editors;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Types;
using SourceGrid3;
using SourceGrid3.Cells;
using SourceGrid3.Cells.Controllers;
using SourceGrid3.Cells.Editors;
using SourceGrid3.Cells.Models;
using SourceGrid3.Cells.Real;
using SourceGrid3.Cells.Views;
using Cell = SourceGrid3.Cells.Real.Cell;

namespace ZENBELIO.Controls.Chiffrier.Details
{
	/// <summary>
	/// Grid-based details view for one DetailActionsRachetables record, laid out as a fixed form
	/// rather than a list of rows.
	/// </summary>
	public class DetailsActionsRachetablesView : DetailsView
	{
        /// <summary>
        /// Static, so every instance shares it. The constructor overwrites it with the measured
        /// height of a line of text in GridsStyle.Font before applying it to the rows.
        /// </summary>
        protected static int RowHeight = 20;

        private const int ColumnsCount = 8;
        private const int RowsCount = 7;

        /// <summary>
        /// Holds a condition that is true while no record is bound. It is attached to every cell
        /// set up through the text configurator or the configurators built on it.
        /// </summary>
        private readonly ConditionnalUnselectable nullUnselectable;

        /// <summary>
        /// One editor instance per value kind is shared by all cells of that kind. Each is
        /// registered once with editorKeyEndEditHelper.
        /// </summary>
        private readonly MontantEditor montantEditor = new MontantEditor();
        private readonly TextBoxXEditor textEditor = new TextBoxXEditor();
        /// <summary>
        /// Editor typed for int, used only by the share-count cell at row 0, column 5.
        /// </summary>
        private readonly TextBoxXEditor intEditor = new TextBoxXEditor(typeof (int));
	    private readonly EditorKeyEndEditHelper editorKeyEndEditHelper;

        /// <summary>
        /// Read every time a year heading in row 5 is drawn, so it must be set before the grid
        /// paints those cells.
        /// </summary>
        public static IPeriodeProvider PeriodeProvider { get; set; }

		/// <summary>
		/// The record currently shown. All value delegates read this field at call time, so
		/// replacing it rebinds every cell at once.
		/// </summary>
		private DetailActionsRachetables detailActionsRachetables;

		public DetailsActionsRachetablesView()
		{
            InitializeComponent();
            // The lambda captures this instance, so the condition follows later rebinding without
            // being recreated.
            nullUnselectable = new ConditionnalUnselectable(() => detailActionsRachetables == null);

            // Multi-line word wrap lets the description cell, which spans seven rows, show long
            // text across its height.
            textEditor.WordWrap = true;
            textEditor.Multiline = true;
            
            InitializeComponent();
			// Measures a sample string in the grid font, so rows follow the font's real line
			// height instead of the initial 20.
			RowHeight = (int)DummyGraphics.MeasureString(" 12345678901234567890 ", GridsStyle.Font).Height;
            // Every editor is registered before any cell uses it, so ending an edit by key behaves
            // the same in every editable cell.
            editorKeyEndEditHelper = new EditorKeyEndEditHelper(Grid);
            editorKeyEndEditHelper.Register(montantEditor);
            editorKeyEndEditHelper.Register(textEditor);
            editorKeyEndEditHelper.Register(intEditor);

			// Cells are created here, after the editors are prepared. The loop below then sets
			// every row to the measured height, because Redim creates rows with their default
			// height.
			InitializeGrid();
			foreach (RowInfo row in Grid.Rows.OfType<RowInfo>())
			{
				row.Height = RowHeight;
			}

			Grid.BackColor = GridsStyle.DetailCellBackground;
			// Adds a ClipboardController to the grid-wide controller chain, so it applies to every
			// cell and not just one.
			Grid.Controller.AddController(new ClipboardController());
		}

		/// <summary>
		/// Widths depend on the client width, so they are recomputed after every resize once the
		/// base class has updated the size.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			this.ResizeColumns();
		}

		private void InitializeGrid()
        {
            // Applies the single-cell selection style before Redim and before any cell is created.
            GridsStyle.SetupSingleCellSelectionWithFocus(Grid);
			// Both arguments come from ColumnsCount. ResizeColumns does nothing until the column
			// count equals ColumnsCount, so widths can only be applied from here on.
			Grid.Redim(ColumnsCount, ColumnsCount);
			ResizeColumns();

            // Bold view without wrapping, used only for the section heading in row 4.
            var headerView = new SourceGrid3.Cells.Views.Cell(GridsStyle.CellViewNoBorderBold)
                                 {
                                     BackColor = GridsStyle.DetailCellBackground,
                                     TextAlignment = DevAge.Drawing.ContentAlignment.MiddleLeft,
                                     WordWrap = false
                                 };
            // Shared by all label cells. Because it is one object, changing it restyles every
            // label at once.
            var noBorderView = new SourceGrid3.Cells.Views.Cell(GridsStyle.CellViewNoBorder)
                                   {
                                       TextAlignment = DevAge.Drawing.ContentAlignment.MiddleLeft,
                                       WordWrap = true,
                                       BackColor = GridsStyle.DetailCellBackground
                                   };
            // Base view for editable cells: light rectangle border, top-left text with wrapping,
            // and a 10-point generic sans-serif font.
            var editableText = new SourceGrid3.Cells.Views.Cell(GridsStyle.RowView)
                                   {
                                       Border = GridsStyle.LigntRectangleBorder,
                                       TextAlignment = DevAge.Drawing.ContentAlignment.TopLeft,
                                       WordWrap = true,
                                       Font = new Font(FontFamily.GenericSansSerif, 10)
                                   };

            // Copy of editableText in the optional-text colour. The description cell switches to
            // it while the placeholder is showing.
            var editableOptionalText = new SourceGrid3.Cells.Views.Cell(editableText)
            {
                ForeColor = GridsStyle.OptionalTextColor,
                Font = new Font(FontFamily.GenericSansSerif, 10),
            };


            // Editable montant view with the same light border as text cells. The int cell uses it
            // too, so the share count is aligned like the amounts.
            var editableMontant = new SourceGrid3.Cells.Views.Cell(GridsStyle.MontantRowView)
                                      {
                                          Border = GridsStyle.LigntRectangleBorder
                                      };


			// Label configurator: no border, background colour, and Unselectable.Default so focus
			// skips the labels.
			var headerCell = new ObjectConfigurator<ICell>(cell =>
			                                               	{
			                                               		cell.View = noBorderView;
		                                               			// This sets BackColor on the shared noBorderView
		                                               			// object, not on a per-cell copy.
		                                               			cell.View.BackColor = GridsStyle.DetailCellBackground;
			                                               		cell.AddController(Unselectable.Default);
			                                               	});
            // Base editable configurator. Its cells become subject to nullUnselectable and edit
            // through the multi-line text editor.
            var text = new ObjectConfigurator<ICell>(cell =>
                                                         {
                                                             cell.View = editableText;
                                                             cell.AddController(nullUnselectable);
                                                             cell.Editor = textEditor;
                                                         });

			// Built on text, so montant cells also get nullUnselectable. This action sets the
			// montant view and editor.
			var montant = new ObjectConfigurator<ICell>(text, cell =>
			                                                   	{
			                                                   		cell.View = editableMontant;
			                                                   		cell.Editor = montantEditor;
			                                                   	});

			// Same chain as montant, but with intEditor, for cells whose model is
			// DelegateModel<int>.
			var intConfigurator = new ObjectConfigurator<ICell>(text, cell =>
			                                                   	{
			                                                   		cell.View = editableMontant;
			                                                   		cell.Editor = intEditor;
			                                                   	});

			//Commentaire
			Grid[0, 7] = new Cell();
			// The extra action turns the cell into the description area at column 7. A RowSpan of
			// 7 covers rows 0 to 6, the full height of the form.
			text.Configure(Grid[0, 7], cell => {
			                                   	cell.RowSpan = 7;
			                                   	// The optional-colour view is chosen whenever no
			                                   	// record is bound or the description is null or
			                                   	// empty, which are exactly the cases where the
			                                   	// getter returns the placeholder.
			                                   	cell.View = new ConditionalViewWrapper(editableOptionalText, editableText, () => detailActionsRachetables == null
                                                                                                                                || string.IsNullOrEmpty(detailActionsRachetables.Description));
			                                   	// Delete sets Description to an empty string. That
			                                   	// makes both the view condition and the getter fall
			                                   	// back to the placeholder.
			                                   	cell.AddController(new KeyDownController(Keys.Delete, () =>
			                                   	                                                       	{
			                                   	                                                       		detailActionsRachetables.Description = string.Empty;
			                                   	                                                       	}));
                                                // The getter returns "Description longue" when there
                                                // is no record or no text. The setter writes only
                                                // when a record is bound, otherwise the edit is
                                                // dropped.
                                                cell.Model.ValueModel = new DelegateModel<string>(() => detailActionsRachetables == null || string.IsNullOrEmpty(detailActionsRachetables.Description) ? "Description longue" : detailActionsRachetables.Description,
                                                                                                  value =>
                                                                                                      {
                                                                                                          if(detailActionsRachetables != null)
                                                                                                          {
                                                                                                              detailActionsRachetables.Description = value;
                                                                                                          }
                                                                                                      });
			                                   });

			//Nbr actions rachetables
			headerCell.Configure(Grid[0, 0] = new Cell("Nombre d'actions:"), cell => cell.ColumnSpan = 5);

            //Valeur action
			headerCell.Configure(Grid[1, 0] = new Cell("Valeur d'une action:"), cell => cell.ColumnSpan = 5);

            //Actions emises
			headerCell.Configure(Grid[2, 0] = new Cell("Actions émises:"), cell => cell.ColumnSpan = 5);

            //Actions rachetées
			headerCell.Configure(Grid[3, 0] = new Cell("Actions rachetées:"), cell => cell.ColumnSpan = 5);

            Grid[0, 5] = new Cell();
			// The share count sits in column 5, to the right of its label, which spans columns 0
			// to 4.
			intConfigurator.Configure(Grid[0, 5], cell => {
			                                          	// Delete resets Nbr to 0, the same value the getter
			                                          	// shows when no record is bound.
			                                          	cell.AddController(new KeyDownController(Keys.Delete, () =>
			                                          	                                                      	{
			                                          	                                                      		detailActionsRachetables.Nbr = 0;
			                                          	                                                      	}));
                                                // While unbound the getter returns 0 and the setter
                                                // ignores the value. This same pattern repeats for
                                                // every value cell below.
                                                cell.Model.ValueModel = new DelegateModel<int>(() => detailActionsRachetables == null ? 0 : detailActionsRachetables.Nbr,
                                                                                               value =>
                                                                                                   {
                                                                                               		if(detailActionsRachetables != null)
                                                                                               		{
                                                                                               			detailActionsRachetables.Nbr = value;
                                                                                               		}
                                                                                               	});
			                                          });

			Grid[1, 5] = new Cell();
			// Unit value for one share, in column 5 of row 1.
			montant.Configure(Grid[1, 5], cell => {
			                                     	cell.AddController(new KeyDownController(Keys.Delete, () =>
			                                     	                                                      	{
			                                     	                                                      		// Delete puts ValeurUnitaire back to Montant.Zero.
			                                     	                                                      		detailActionsRachetables.ValeurUnitaire = Montant.Zero;
			                                     	                                                      	}));
			                                     	cell.Model.ValueModel = new DelegateModel<Montant>(() => detailActionsRachetables == null ? Montant.Zero : detailActionsRachetables.ValeurUnitaire,
			                                     	                                                   value =>
			                                     	                                                   	{
			                                     	                                                   		if(detailActionsRachetables != null)
			                                     	                                                   		{
			                                     	                                                   			detailActionsRachetables.ValeurUnitaire = value;
			                                     	                                                   		}
			                                     	                                                   	});
			                                     });

			Grid[2, 5] = new Cell();
			// Issued amount, in column 5 of row 2.
			montant.Configure(Grid[2, 5], cell => {
			                                  	cell.AddController(new KeyDownController(Keys.Delete, () =>
			                                  	                                                      	{
			                                  	                                                      		// Delete puts Emises back to Montant.Zero.
			                                  	                                                      		detailActionsRachetables.Emises = Montant.Zero;
			                                  	                                                      	}));
                                                cell.Model.ValueModel = new DelegateModel<Montant>(() => detailActionsRachetables == null ? Montant.Zero : detailActionsRachetables.Emises,
                                                                                                   value =>
                                                                                                       {
                                                                                               			if(detailActionsRachetables != null)
                                                                                               			{
                                                                                               				detailActionsRachetables.Emises = value;
                                                                                               			}
                                                                                               		});
			                                  });
			Grid[3, 5] = new Cell();
			// Bought-back amount, in column 5 of row 3.
			montant.Configure(Grid[3, 5], cell => {
			                                     	cell.AddController(new KeyDownController(Keys.Delete, () =>
			                                     	                                                      	{
			                                     	                                                      		// Delete puts Rachetees back to Montant.Zero.
			                                     	                                                      		detailActionsRachetables.Rachetees = Montant.Zero;
			                                     	                                                      	}));
			                                     	cell.Model.ValueModel = new DelegateModel<Montant>(() => detailActionsRachetables == null ? Montant.Zero : detailActionsRachetables.Rachetees,
			                                     	                                                   value =>
			                                     	                                                   	{
			                                     	                                                   		if(detailActionsRachetables != null)
			                                     	                                                   		{
			                                     	                                                   			detailActionsRachetables.Rachetees = value;
			                                     	                                                   		}
			                                     	                                                   	});
			                                     });

            // Section-heading configurator using the bold non-wrapping headerView, also
            // unselectable.
            var sectionHeader = new ObjectConfigurator<ICell>(cell =>
            {
                cell.View = headerView;
                cell.AddController(Unselectable.Default);
            });

		    sectionHeader.Configure(Grid[4, 0] = new Cell(),
		            cell =>
		            {
		                // Spans columns 0 to 4, matching the labels above it, so the heading text
		                // is not clipped by the value column.
		                cell.ColumnSpan = 5;
		                cell.Value = "Rachetables au cours des prochains exercices";
		            });


		    // Centred variant of the label view, used so each year heading lines up over its
		    // amount column.
		    var noBorderCenteredView = new SourceGrid3.Cells.Views.Cell(GridsStyle.CellViewNoBorder) { BackColor = GridsStyle.DetailCellBackground, TextAlignment = DevAge.Drawing.ContentAlignment.MiddleCenter};
		    var headerCenteredCell = new ObjectConfigurator<ICell>(cell =>
		    {
		        cell.View = noBorderCenteredView;
		        cell.AddController(Unselectable.Default);
		    });

		    // Five headings fill columns 1 to 5, the same columns as CT1 to CT5 in row 6.
		    for (int i = 0; i < 5; i++)
		    {
                // The lambda below runs only when the cell is drawn. Capturing i directly would
                // see its final value of 5, so every heading would show year + 6. The copy keeps
                // each heading's own offset.
                var index = i;
		        headerCenteredCell.Configure(
		            Grid[5, 1 + i] = new Cell(),
		            cell =>
		            {
		                // Read on every draw: the heading shows the current period's end year plus
		                // index + 1. For an end year Y, columns 1 to 5 read Y+1 through Y+5.
		                cell.Model.ValueModel = new DelegateModel<string>(() => string.Format("{0}", PeriodeProvider.PeriodeCourante.Fin.Year + (index + 1)));
		            });
		    }

            // Row label for the amounts row. No ColumnSpan is set, so it stays in column 0 and
            // leaves columns 1 to 5 free for CT1 to CT5.
            headerCell.Configure(Grid[6, 0] = new Cell("Montants:"));

			// CT1 sits under the first year heading (end year + 1). CT2 to CT5 follow in columns 2
			// to 5 in the same order.
			montant.Configure(Grid[6, 1] = new Cell(), cell =>
			                                            	{
			                                            		cell.AddController(new KeyDownController(Keys.Delete, () =>
			                                            		                                                      	{
			                                            		                                                      		// Delete resets only CT1. Each amount cell below
			                                            		                                                      		// clears just its own field.
			                                            		                                                      		detailActionsRachetables.CT1 = Montant.Zero;
			                                            		                                                      	}));
                                                                cell.Model.ValueModel = new DelegateModel<Montant>(() => detailActionsRachetables == null ? Montant.Zero : detailActionsRachetables.CT1,
                                                                                                                   value =>
                                                                                                                       {
			                                                               									if(detailActionsRachetables != null)
			                                                               									{
			                                                               										detailActionsRachetables.CT1 = value;
			                                                               									}
			                                                                               							});
			                                            	});
			
            // CT2, under the heading for end year + 2.
            montant.Configure(Grid[6, 2] = new Cell(), cell =>
			                                                	{
			                                                		cell.AddController(new KeyDownController(Keys.Delete, () =>
			                                                		                                                      	{
			                                                		                                                      		detailActionsRachetables.CT2 = Montant.Zero;
			                                                		                                                      	}));
			                                                		cell.Model.ValueModel = new DelegateModel<Montant>(() => detailActionsRachetables == null ? Montant.Zero : detailActionsRachetables.CT2,
			                                                		                                                   value =>
			                                                		                                                   	{
			                                                		                                                   		if(detailActionsRachetables != null)
			                                                		                                                   		{
			                                                		                                                   			detailActionsRachetables.CT2 = value;
			                                                		                                                   		}
			                                                		                                                   	});
			                                                	});

			// CT3, under the heading for end year + 3.
			montant.Configure(Grid[6, 3] = new Cell(), cell =>
			                                             	{
			                                             		cell.AddController(new KeyDownController(Keys.Delete, () =>
			                                             		                                                      	{
			                                             		                                                      		detailActionsRachetables.CT3 = Montant.Zero;
			                                             		                                                      	}));
                                                                cell.Model.ValueModel = new DelegateModel<Montant>(() => detailActionsRachetables == null ? Montant.Zero : detailActionsRachetables.CT3,
                                                                                                                   value =>
                                                                                                                       {
			                                                               									if(detailActionsRachetables != null)
			                                                               									{
			                                                               										detailActionsRachetables.CT3 = value;
			                                                               									}
			                                                               								});
			                                             	});

			// CT4, under the heading for end year + 4.
			montant.Configure(Grid[6, 4] = new Cell(), cell =>
			                                             	{
			                                             		cell.AddController(new KeyDownController(Keys.Delete, () =>
			                                             		                                                      	{
			                                             		                                                      		detailActionsRachetables.CT4 = Montant.Zero;
			                                             		                                                      	}));
			                                             		cell.Model.ValueModel = new DelegateModel<Montant>(() => detailActionsRachetables == null ? Montant.Zero : detailActionsRachetables.CT4,
			                                             		                                                   value =>
			                                             		                                                   	{
			                                             		                                                   		if(detailActionsRachetables != null)
			                                             		                                                   		{
			                                             		                                                   			detailActionsRachetables.CT4 = value;
			                                             		                                                   		}
			                                             		                                                   	});
			                                             	});

			// CT5, under the heading for end year + 5, the last amount column.
			montant.Configure(Grid[6, 5] = new Cell(), cell =>
			                                             	{
			                                             		cell.AddController(new KeyDownController(Keys.Delete, () =>
			                                             		                                                      	{
			                                             		                                                      		detailActionsRachetables.CT5 = Montant.Zero;
			                                             		                                                      	}));
			                                             		cell.Model.ValueModel = new DelegateModel<Montant>(() => detailActionsRachetables == null ? Montant.Zero : detailActionsRachetables.CT5,
			                                             		                                                   value =>
			                                             		                                                   	{
			                                             		                                                   		if(detailActionsRachetables != null)
			                                             		                                                   		{
			                                             		                                                   			detailActionsRachetables.CT5 = value;
			                                             		                                                   		}
			                                             		                                                   	});
			                                             	});
		}

		/// <summary>
		/// Columns 0 to 5 are sized from measured sample strings, column 6 is a 5-pixel gap, and
		/// column 7 takes what is left, with at least 250 pixels.
		/// </summary>
		private void ResizeColumns()
		{
			// OnResize can fire before InitializeGrid has run Redim. At that point the grid is
			// missing or has the wrong column count, so setting widths is skipped.
			if(Grid == null || Grid.Columns.Count != ColumnsCount)
			{
				return;
			}
			// Starts from the client width less 20 pixels; each fixed column's width is then
			// subtracted in turn.
			int width = Grid.ClientSize.Width - 20;
			int columnWidth;
			// Column 0 is measured from a nine-digit sample. Columns 1 to 5 use a ten-digit sample
			// so amounts fit.
			Grid.Columns[0].Width = columnWidth = (int)DummyGraphics.MeasureString(" 123456789 ", GridsStyle.Font).Width;
			width -= columnWidth;
			Grid.Columns[1].Width = columnWidth = (int)DummyGraphics.MeasureString(" 1234567890 ", GridsStyle.Font).Width;
			width -= columnWidth;
			Grid.Columns[2].Width = columnWidth = (int)DummyGraphics.MeasureString(" 1234567890 ", GridsStyle.Font).Width;
			width -= columnWidth;
			Grid.Columns[3].Width = columnWidth = (int)DummyGraphics.MeasureString(" 1234567890 ", GridsStyle.Font).Width;
			width -= columnWidth;
			Grid.Columns[4].Width = columnWidth = (int)DummyGraphics.MeasureString(" 1234567890 ", GridsStyle.Font).Width;
			width -= columnWidth;
			Grid.Columns[5].Width = columnWidth = (int)DummyGraphics.MeasureString(" 1234567890 ", GridsStyle.Font).Width;
			width -= columnWidth;
			// Fixed 5-pixel gap between the value columns and the description column.
			Grid.Columns[6].Width = columnWidth = 5;
			width -= columnWidth;
			// Example: client width 800, a 70-pixel column 0 and five 80-pixel columns leave
			// 800-20-70-400-5 = 305 pixels. With client width 500 the remainder is 5, so the
			// 250-pixel minimum applies and the grid becomes wider than its client area.
			Grid.Columns[7].Width = Math.Max(width, 250);
		}


		/// <summary>
		/// Runs again on the UI thread when called from another thread, because the bound record
		/// and the grid may only be touched there.
		/// </summary>
		protected override void OnDetailsChanged()
		{
			if(this.InvokeRequired)
			{
				// Invoke blocks until the UI-thread call has finished, so the caller returns only
				// after the record is rebound.
				this.Invoke(new MethodInvoker(OnDetailsChanged));
				return;
			}
			base.OnDetailsChanged();
			if(this.detailActionsRachetables != null)
			{
				// Unsubscribes from the outgoing record before the field is replaced. Otherwise
				// the old record would keep a handler pointing at this view.
				unregisterEvents();
			}
			// Details must be a OneDetail<DetailActionsRachetables>. Any other non-null type makes
			// this cast throw InvalidCastException. A null Details leaves the view unbound.
			detailActionsRachetables = this.Details == null ? null : ((OneDetail<DetailActionsRachetables>)this.Details).Item;
			if(detailActionsRachetables != null)
			{
				// Subscribes only for a non-null record, which keeps the pairing with
				// unregisterEvents consistent.
				registerEvents();
			}
		}

		/// <summary>
		/// Must be called at most once per bound record and balanced by unregisterEvents, or the
		/// handler would be attached twice.
		/// </summary>
		private void registerEvents()
		{
			detailActionsRachetables.DetailChanged += DetailActionsRachetables_DetailChanged;
		}

		private void DetailActionsRachetables_DetailChanged(object sender, EventArgs e)
		{

		}

		/// <summary>
		/// Removes the handler added by registerEvents. It is called only while
		/// detailActionsRachetables still holds the record that was subscribed.
		/// </summary>
		private void unregisterEvents()
		{
			detailActionsRachetables.DetailChanged -= DetailActionsRachetables_DetailChanged;
		}

		#region Designer
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Standard pattern: the components container is disposed only on an explicit dispose, then
		/// the base class releases the control.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Creates the components container and sets font-based auto scaling. The constructor calls
		/// it before any cell is created.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		}
		#endregion
	}
}

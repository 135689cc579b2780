/*
 * Lays out and binds a fixed 10-row by 9-column SourceGrid form for one DetailObligation: loan
 * balances sit in column 5 of rows 1 to 4, a schedule of capital and interest payments for five
 * years plus "Autres" sits in rows 8 and 9, and a description fills column 8 at full height. Value
 * cells hold no copies of the data. Each one uses a DelegateModel whose getter reads the current
 * detailObligation, or zero when there is none, and whose setter writes back, so invalidating the
 * cells is enough to refresh the grid. OnDetailsChanged swaps the bound object and moves the
 * DetailChanged subscription to it, and that event drives the redraw. The calculator link raises
 * CalculPortionCourtTermeRequested and copies the returned short-term portions and loan into the
 * detail. The static PeriodeProvider must be set before any instance is built, because
 * InitializeGrid reads the current period.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Commons;
using Commons.SourceGridExtensions;
using Commons.SourceGridExtensions.Cells.Controllers;
using Commons.SourceGridExtensions.Cells.Editors;
using Commons.SourceGridExtensions.Cells.Models;
using Commons.SourceGridExtensions.Cells.Views;
using DevAge.Drawing;
using ZENBELIO.Controls.Chiffrier.Editors;
using ZENBELIO.Data.Chiffrier.Dette;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Types;
using ZENBELIO.Data.Validators;
using SourceGrid3.Cells;
using SourceGrid3.Cells.Controllers;
using SourceGrid3.Cells.Views;
using Cell = SourceGrid3.Cells.Real.Cell;
using Link = SourceGrid3.Cells.Real.Link;
using ContentAlignment = DevAge.Drawing.ContentAlignment;

namespace ZENBELIO.Controls.Chiffrier.Details {
	using System.Linq;

	public class DetailObligationView : DetailsView {
		/// <summary>
		/// Row 0 holds both the "Emprunt" title and the top of the description cell, which spans
		/// every row, so the two row constants share a value.
		/// </summary>
		private const int EmpruntTitleRowIndex = 0;
		private const int DescriptionRowIndex = EmpruntTitleRowIndex;
		private const int SoldePrecedentRowIndex = EmpruntTitleRowIndex + 1;
		private const int NouveauxEmpruntsRowIndex = SoldePrecedentRowIndex + 1;
		private const int CapitalRembourseRowIndex = NouveauxEmpruntsRowIndex + 1;
		private const int SoldeCourantRowIndex = CapitalRembourseRowIndex + 1;
		/// <summary>
		/// The spacer row is only a 5-pixel gap between the balance block and the payment schedule;
		/// it holds no cells.
		/// </summary>
		private const int SpacerRowIndex = SoldeCourantRowIndex + 1;
		private const int VersementHeaderRowIndex = SpacerRowIndex + 1;
		private const int YearHeaderRowIndex = VersementHeaderRowIndex + 1;
		private const int CapitalRowIndex = YearHeaderRowIndex + 1;
		private const int InteretsRowIndex = CapitalRowIndex + 1;

		private const int EmpruntLabelColumnIndex = 0;
		private const int VersementsLabelColumnIndex = 0;
		/// <summary>
		/// Resolves to column 5: the balance labels span columns 0 to 4 and their amounts sit in
		/// column 5.
		/// </summary>
		private const int ValueColumnIndex = EmpruntLabelColumnIndex + 5;
		private const int VersementsStartColumnIndex = VersementsLabelColumnIndex + 1;
		/// <summary>
		/// Resolves to column 8. Column 7 is left empty as a narrow gap, and columns 1 to 6 carry
		/// the five yearly payment columns plus "Autres".
		/// </summary>
		private const int DescriptionColumnIndex = VersementsStartColumnIndex + 7;
		/// <summary>
		/// Resolves to column 3, so the four-column calculator link spans columns 3 to 6 in row 0.
		/// </summary>
		private const int CalculateurColumnIndex = DescriptionColumnIndex - 5;
		private const int EmpruntLabelColumnSpan = ValueColumnIndex - EmpruntLabelColumnIndex;
		private const int ColumnsCount = DescriptionColumnIndex + 1;
		private const int RowsCount = InteretsRowIndex + 1;

		public event EventHandler<DettePortionCourtTermeEventArgs> CalculPortionCourtTermeRequested;
		private readonly MontantEditor montantEditor = new MontantEditor();
		private readonly TextBoxXEditor textBoxEditor = new TextBoxXEditor();
		/// <summary>
		/// Makes editable cells unselectable while no detail is bound, so the user cannot enter
		/// cells whose setters would have nothing to write to.
		/// </summary>
		private readonly ConditionnalUnselectable nullUnselectable;

		private readonly object eventLock = new object();
		/// <summary>
		/// The object every cell model reads and writes. Null means nothing is displayed, and
		/// getters then return Montant.Zero.
		/// </summary>
		private DetailObligation detailObligation;
		private readonly EditorKeyEndEditHelper editorKeyEndEditHelper;

		public DetailObligationView() {
			// Created before InitializeGrid because the editable-cell configurators attach this
			// instance to their cells.
			nullUnselectable = new ConditionnalUnselectable(() => detailObligation == null);
			textBoxEditor.WordWrap = true;
			textBoxEditor.Multiline = true;
			InitializeComponent();
			// Both editors are registered with the key end-edit helper before InitializeGrid
			// assigns them to cells.
			editorKeyEndEditHelper = new EditorKeyEndEditHelper((SourceGrid3.GridVirtual) Grid);
			editorKeyEndEditHelper.Register(montantEditor);
			editorKeyEndEditHelper.Register(textBoxEditor);
			InitializeGrid();
			Grid.Controller.AddController(new ClipboardController());
		}

		/// <summary>
		/// Static and shared by all instances. InitializeGrid dereferences it, so it must be
		/// assigned before the first view is constructed.
		/// </summary>
		public static IPeriodeProvider PeriodeProvider { get; set; }

		/// <summary>
		/// Builds every cell once. Models are delegates over detailObligation, so binding a
		/// different object later needs no rebuild, only an invalidate.
		/// </summary>
		private void InitializeGrid() {
			GridsStyle.SetupSingleCellSelectionWithFocus(Grid);
			// Redim must run before ResizeColumns, whose guard skips any grid that does not have
			// exactly ColumnsCount columns.
			Grid.Redim(RowsCount, ColumnsCount);
			ResizeColumns();

			foreach (SourceGrid3.RowInfo row in Grid.Rows.OfType<SourceGrid3.RowInfo>()) {
				row.Height = RowHeight;
			}
			Grid.Rows[SpacerRowIndex].Height = 5;

			Grid.BackColor = GridsStyle.DetailCellBackground;
			SourceGrid3.Cells.Views.Cell headerView = new SourceGrid3.Cells.Views.Cell(GridsStyle.CellViewNoBorderBold) {
				BackColor = GridsStyle.DetailCellBackground,
				TextAlignment = ContentAlignment.MiddleLeft,
				WordWrap = false,
			};
			SourceGrid3.Cells.Views.Cell noBorderView = new SourceGrid3.Cells.Views.Cell(GridsStyle.CellViewNoBorder) {
				BackColor = GridsStyle.DetailCellBackground,
				TextAlignment = ContentAlignment.MiddleLeft,
				WordWrap = false
			};
			SourceGrid3.Cells.Views.Cell noBorderCenteredView = new SourceGrid3.Cells.Views.Cell(GridsStyle.CellViewNoBorder) {
				BackColor = GridsStyle.DetailCellBackground,
				TextAlignment = ContentAlignment.MiddleCenter
			};
			SourceGrid3.Cells.Views.Cell editableText = new SourceGrid3.Cells.Views.Cell(GridsStyle.RowView) {
				Border = GridsStyle.LigntRectangleBorder,
				TextAlignment = ContentAlignment.TopLeft,
				WordWrap = true,
				Font = new System.Drawing.Font(FontFamily.GenericSansSerif, 10),
			};
			// Inherits the editable text style but uses the optional-text colour. It is used for
			// the description placeholder.
			SourceGrid3.Cells.Views.Cell editableOptionalText = new SourceGrid3.Cells.Views.Cell(editableText) {
				ForeColor = GridsStyle.OptionalTextColor
			};
			SourceGrid3.Cells.Views.Link linkView = new SourceGrid3.Cells.Views.Link() {
				BackColor = GridsStyle.DetailCellBackground,
				TextAlignment = ContentAlignment.MiddleRight,
				Border = RectangleBorder.NoBorder,
				Font = new System.Drawing.Font(FontFamily.GenericSansSerif, 7.0f, FontStyle.Underline),
				ForeColor = GridsStyle.LinkColor
			};
			SourceGrid3.Cells.Views.Cell editableMontant = new SourceGrid3.Cells.Views.Cell(GridsStyle.MontantRowView) {
				Border = GridsStyle.LigntRectangleBorder,
			};
			// The grey background marks the current-balance cell as computed rather than typed.
			SourceGrid3.Cells.Views.Cell nonEditableMontant = new SourceGrid3.Cells.Views.Cell(GridsStyle.MontantRowView) {
				Border = GridsStyle.LigntRectangleBorder,
				BackColor = Color.LightGray
			};

			ObjectConfigurator<ICell> configureMontantrowHeader = new ObjectConfigurator<ICell>(
				cell => {
					cell.View = headerView;
					cell.AddController(Unselectable.Default);
				});
			ObjectConfigurator<ICell> configurePlaciExStaticText = new ObjectConfigurator<ICell>(
				cell => {
					cell.View = noBorderView;
					cell.AddController(Unselectable.Default);
				});
			ObjectConfigurator<ICell> configurePlaciExStaticTextCentered = new ObjectConfigurator<ICell>(
				cell => {
					cell.View = noBorderCenteredView;
					cell.AddController(Unselectable.Default);
				});
			ObjectConfigurator<ICell> configureProposPlaciEditableText = new ObjectConfigurator<ICell>(
				cell => {
					cell.View = editableText;
					cell.AddController(nullUnselectable);
					cell.Editor = textBoxEditor;
					textBoxEditor.WordWrap = true;
				});
			// Reuses the editable-text configuration, including nullUnselectable, with the amount
			// view and the amount editor.
			ObjectConfigurator<ICell> configureEditableMontantCell = new ObjectConfigurator<ICell>(
				configureProposPlaciEditableText,
				cell => {
					cell.View = editableMontant;
					cell.Editor = montantEditor;
				});
			// Same as the editable amount setup but with a grey view. The cell configured with it
			// replaces this editor with a read-only text box.
			ObjectConfigurator<ICell> configureNonEditableMontantCell = new ObjectConfigurator<ICell>(
				configureProposPlaciEditableText,
				cell => {
					cell.View = nonEditableMontant;
					cell.Editor = montantEditor;
				});

			configureMontantrowHeader.Configure(Grid[EmpruntTitleRowIndex, EmpruntLabelColumnIndex] = new Cell("Emprunt"), cell => cell.ColumnSpan = 2);
			// The date is formatted once, here, so this label keeps the period start from
			// construction time even if the provider's period later changes.
			configurePlaciExStaticText.Configure(Grid[SoldePrecedentRowIndex, EmpruntLabelColumnIndex] = new Cell(), cell => {
				cell.ColumnSpan = 5;
				cell.Value = string.Format("Solde au {0}:", PeriodeProvider.PeriodeCourante.Debut.ToShortDateString());
			});
			configurePlaciExStaticText.Configure(Grid[NouveauxEmpruntsRowIndex, EmpruntLabelColumnIndex] = new Cell("Nouveaux emprunts:"), cell => { cell.ColumnSpan = 5; });
			configurePlaciExStaticText.Configure(Grid[CapitalRembourseRowIndex, EmpruntLabelColumnIndex] = new Cell("Capital remboursé:"), cell => { cell.ColumnSpan = 5; });
			// As with the previous balance label, the period end is captured at construction and
			// is not re-read on redraw.
			configurePlaciExStaticText.Configure(Grid[SoldeCourantRowIndex, EmpruntLabelColumnIndex] = new Cell(), cell => {
				cell.ColumnSpan = 5;
				cell.Value = string.Format("Solde au {0}:", PeriodeProvider.PeriodeCourante.Fin.ToShortDateString());
			});
			configureMontantrowHeader.Configure(Grid[VersementHeaderRowIndex, VersementsLabelColumnIndex] = new Cell(), cell => {
				cell.ColumnSpan = 5;
				cell.Value = "Versements au cours des prochains exercices";
			});
			CustomEvents calculController = new CustomEvents();
			// Returns silently when nothing is bound. Otherwise it hands the current loan to the
			// event handlers and expects them to fill in Emprunt and PortionCourtTerme on the
			// args.
			calculController.Click += (sender, e) => {
				if (detailObligation == null) {
					return;
				}
				var args = new DettePortionCourtTermeEventArgs(detailObligation.Emprunt);
				OnCalculPortionCourtTermeRequested(args);
				// A null Emprunt after the event is treated as "no result", for example when there
				// is no subscriber or the user cancelled, and it leaves the detail untouched.
				if (args.Emprunt == null) {
					return;
				}
				detailObligation.CapitalPortionCT1 = args.PortionCourtTerme.CapitalPortion1;
				detailObligation.CapitalPortionCT2 = args.PortionCourtTerme.CapitalPortion2;
				detailObligation.CapitalPortionCT3 = args.PortionCourtTerme.CapitalPortion3;
				detailObligation.CapitalPortionCT4 = args.PortionCourtTerme.CapitalPortion4;
				detailObligation.CapitalPortionCT5 = args.PortionCourtTerme.CapitalPortion5;
				detailObligation.InteretPortionCT1 = args.PortionCourtTerme.InteretPortion1;
				detailObligation.InteretPortionCT2 = args.PortionCourtTerme.InteretPortion2;
				detailObligation.InteretPortionCT3 = args.PortionCourtTerme.InteretPortion3;
				detailObligation.InteretPortionCT4 = args.PortionCourtTerme.InteretPortion4;
				detailObligation.InteretPortionCT5 = args.PortionCourtTerme.InteretPortion5;
				// The loan is assigned after the ten portions. The cells are then invalidated so
				// that every DelegateModel re-reads the new values.
				detailObligation.Emprunt = args.Emprunt;
				Grid.InvalidateCells();
			};
			// Row 0, columns 3 to 6: the link shares the title row, to the right of the two-column
			// "Emprunt" label.
			configurePlaciExStaticText.Configure(Grid[0, CalculateurColumnIndex] = new Link(), cell => {
				cell.ColumnSpan = 4;
				cell.View = linkView;
				cell.Value = "Calculateur d'emprunt";
				cell.Controller.AddController(calculController);
			});
			// Fills columns 1 to 5 of the year header. If the period ends in year Y, they show Y+1
			// through Y+5.
			for(var i = 0; i < 5; i++) {
				// Copies the loop variable so each closure keeps its own offset. Capturing i
				// directly would make every header read the final value 5 and show Y+6.
				var index = i;
				configurePlaciExStaticTextCentered.Configure(Grid[ YearHeaderRowIndex, VersementsStartColumnIndex + i] = new Cell(), cell => {
					// Unlike the balance labels, the year is recomputed on every paint, so it
					// follows changes to PeriodeCourante.
					cell.Model.ValueModel = new DelegateModel<string>(() =>
						string.Format("{0}", PeriodeProvider.PeriodeCourante.Fin.Year + (index + 1)));
				});
			}
			// Column 6 (VersementsStart + 5) lines up with the CapitalPortionCTAutre and
			// InteretPortionCTAutre cells below it.
			configurePlaciExStaticTextCentered.Configure(Grid[YearHeaderRowIndex ,VersementsLabelColumnIndex + 6] = new Cell("Autres"));
			configurePlaciExStaticText.Configure(Grid[CapitalRowIndex, VersementsLabelColumnIndex] = new Cell("Capital:"));
			configurePlaciExStaticText.Configure(Grid[InteretsRowIndex, VersementsLabelColumnIndex] = new Cell("Intérêts:"));
			configureEditableMontantCell.Configure(Grid[SoldePrecedentRowIndex, ValueColumnIndex] = new Cell(), cell => {
				// Delete clears the amount to zero instead of opening the editor.
				cell.AddController(new KeyDownController(Keys.Delete, () => detailObligation.SoldeAnP = Montant.Zero));
				// The getter falls back to zero with no detail, and the setter drops edits in that
				// case. Each amount cell below follows the same pattern with a different property.
				cell.Model.ValueModel = new DelegateModel<Montant>(() => detailObligation == null ? Montant.Zero : detailObligation.SoldeAnP, value => {
					if(detailObligation != null) {
						detailObligation.SoldeAnP = value;
					}
				});
			});
			configureEditableMontantCell.Configure(Grid[NouveauxEmpruntsRowIndex, ValueColumnIndex] = new Cell(), cell => {
				cell.AddController(new KeyDownController(Keys.Delete, () => detailObligation.NewEmprunt = Montant.Zero));
				cell.Model.ValueModel = new DelegateModel<Montant>(() => detailObligation == null ? Montant.Zero : detailObligation.NewEmprunt, value => {
					if(detailObligation != null) {
						detailObligation.NewEmprunt = value;
					}
				});
			});
			configureEditableMontantCell.Configure(Grid[CapitalRembourseRowIndex, ValueColumnIndex] = new Cell(), cell => {
				cell.AddController(new KeyDownController(Keys.Delete, () => detailObligation.CapitalRembourse = Montant.Zero));
				cell.Model.ValueModel = new DelegateModel<Montant>(() => detailObligation == null ? Montant.Zero : detailObligation.CapitalRembourse, value => {
					if(detailObligation != null) {
						detailObligation.CapitalRembourse = value;
					}
				});
			});
			// The current balance is display-only: the text box has EnableEdit off, and the model
			// is given a null setter.
			configureNonEditableMontantCell.Configure(Grid[SoldeCourantRowIndex, ValueColumnIndex] = new Cell(), cell => {
				cell.Editor = new SourceGrid3.Cells.Editors.TextBox(typeof(string)) {
					EnableEdit = false
				};
				// Shows SoldeAnC from the detail. Nothing in this view writes it, so its value
				// comes from the detail object itself.
				cell.Model.ValueModel = new DelegateModel<Montant>(() => detailObligation == null ? Montant.Zero : detailObligation.SoldeAnC, null);
			});

			configureEditableMontantCell.Configure(Grid[CapitalRowIndex, VersementsStartColumnIndex] = new Cell(), cell => {
				cell.AddController(new KeyDownController(Keys.Delete, () => detailObligation.CapitalPortionCT1 = Montant.Zero));
				// Up from any of the five yearly capital cells jumps straight to the current
				// balance amount, past the unselectable header and spacer rows.
				cell.AddController(new KeyDownController(Keys.Up, () => FocusCell(SoldeCourantRowIndex, ValueColumnIndex)));
				cell.Model.ValueModel = new DelegateModel<Montant>(() => detailObligation == null ? Montant.Zero : detailObligation.CapitalPortionCT1, value => {
					if (detailObligation != null) {
						detailObligation.CapitalPortionCT1 = value;
					}
				});
			});
			configureEditableMontantCell.Configure(Grid[CapitalRowIndex, VersementsStartColumnIndex + 1] = new Cell(), cell => {
				cell.AddController(new KeyDownController(Keys.Delete, () => detailObligation.CapitalPortionCT2 = Montant.Zero));
				cell.AddController(new KeyDownController(Keys.Up, () => FocusCell(SoldeCourantRowIndex, ValueColumnIndex)));
				cell.Model.ValueModel = new DelegateModel<Montant>(() => detailObligation == null ? Montant.Zero : detailObligation.CapitalPortionCT2, value => {
					if (detailObligation != null) {
						detailObligation.CapitalPortionCT2 = value;
					}
				});
			});
			configureEditableMontantCell.Configure(Grid[CapitalRowIndex, VersementsStartColumnIndex + 2] = new Cell(), cell => {
				cell.AddController(new KeyDownController(Keys.Delete, () => detailObligation.CapitalPortionCT3 = Montant.Zero));
				cell.AddController(new KeyDownController(Keys.Up, () => FocusCell(SoldeCourantRowIndex, ValueColumnIndex)));
				cell.Model.ValueModel = new DelegateModel<Montant>(() => detailObligation == null ? Montant.Zero : detailObligation.CapitalPortionCT3, value => {
					if (detailObligation != null) {
						detailObligation.CapitalPortionCT3 = value;
					}
				});
			});
			configureEditableMontantCell.Configure(Grid[CapitalRowIndex, VersementsStartColumnIndex + 3] = new Cell(), cell => {
				cell.AddController(new KeyDownController(Keys.Delete, () => detailObligation.CapitalPortionCT4 = Montant.Zero));
				cell.AddController(new KeyDownController(Keys.Up, () => FocusCell(SoldeCourantRowIndex, ValueColumnIndex)));
				cell.Model.ValueModel = new DelegateModel<Montant>(() => detailObligation == null ? Montant.Zero : detailObligation.CapitalPortionCT4, value => {
					if (detailObligation != null) {
						detailObligation.CapitalPortionCT4 = value;
					}
				});
			});
			configureEditableMontantCell.Configure(Grid[CapitalRowIndex, VersementsStartColumnIndex + 4] = new Cell(), cell => {
				cell.AddController(new KeyDownController(Keys.Delete, () => detailObligation.CapitalPortionCT5 = Montant.Zero));
				cell.AddController(new KeyDownController(Keys.Up, () => FocusCell(SoldeCourantRowIndex, ValueColumnIndex)));
				cell.Model.ValueModel = new DelegateModel<Montant>(() => detailObligation == null ? Montant.Zero : detailObligation.CapitalPortionCT5, value => {
					if (detailObligation != null) {
						detailObligation.CapitalPortionCT5 = value;
					}
				});
			});
			// The "Autres" capital cell gets Delete handling but, unlike columns 1 to 5, no Up-key
			// shortcut.
			configureEditableMontantCell.Configure(Grid[CapitalRowIndex, VersementsStartColumnIndex + 5] = new Cell(), cell => {
				cell.AddController(new KeyDownController(Keys.Delete, () => detailObligation.CapitalPortionCTAutre = Montant.Zero));
				cell.Model.ValueModel = new DelegateModel<Montant>(() => detailObligation == null ? Montant.Zero : detailObligation.CapitalPortionCTAutre, value => {
					if (detailObligation != null) {
						detailObligation.CapitalPortionCTAutre = value;
					}
				});
			});
			// Intérêts
			configureEditableMontantCell.Configure(Grid[InteretsRowIndex, VersementsStartColumnIndex] = new Cell(), cell => {
				cell.AddController(new KeyDownController(Keys.Delete, () => detailObligation.InteretPortionCT1 = Montant.Zero));
				cell.Model.ValueModel = new DelegateModel<Montant>(() => detailObligation == null ? Montant.Zero : detailObligation.InteretPortionCT1, value => {
					if (detailObligation != null) {
						detailObligation.InteretPortionCT1 = value;
					}
				});
			});
			configureEditableMontantCell.Configure(Grid[InteretsRowIndex, VersementsStartColumnIndex + 1] = new Cell(), cell => {
				cell.AddController(new KeyDownController(Keys.Delete, () => detailObligation.InteretPortionCT2 = Montant.Zero));
				cell.Model.ValueModel = new DelegateModel<Montant>(() => detailObligation == null ? Montant.Zero : detailObligation.InteretPortionCT2, value => {
					if (detailObligation != null) {
						detailObligation.InteretPortionCT2 = value;
					}
				});
			});
			configureEditableMontantCell.Configure(Grid[InteretsRowIndex, VersementsStartColumnIndex + 2] = new Cell(), cell => {
				cell.AddController(new KeyDownController(Keys.Delete, () => detailObligation.InteretPortionCT3 = Montant.Zero));
				cell.Model.ValueModel = new DelegateModel<Montant>(() => detailObligation == null ? Montant.Zero : detailObligation.InteretPortionCT3, value => {
					if (detailObligation != null) {
						detailObligation.InteretPortionCT3 = value;
					}
				});
			});
			configureEditableMontantCell.Configure(Grid[InteretsRowIndex, VersementsStartColumnIndex + 3] = new Cell(), cell => {
				cell.AddController(new KeyDownController(Keys.Delete, () => detailObligation.InteretPortionCT4 = Montant.Zero));
				cell.Model.ValueModel = new DelegateModel<Montant>(() => detailObligation == null ? Montant.Zero : detailObligation.InteretPortionCT4, value => {
					if (detailObligation != null) {
						detailObligation.InteretPortionCT4 = value;
					}
				});
			});
			configureEditableMontantCell.Configure(Grid[InteretsRowIndex, VersementsStartColumnIndex + 4] = new Cell(), cell => {
				cell.AddController(new KeyDownController(Keys.Delete, () => detailObligation.InteretPortionCT5 = Montant.Zero));
				cell.Model.ValueModel = new DelegateModel<Montant>(() => detailObligation == null ? Montant.Zero : detailObligation.InteretPortionCT5, value => {
					if (detailObligation != null) {
						detailObligation.InteretPortionCT5 = value;
					}
				});
			});
			configureEditableMontantCell.Configure(Grid[InteretsRowIndex, VersementsStartColumnIndex + 5] = new Cell(), cell => {
				cell.AddController(new KeyDownController(Keys.Delete, () => detailObligation.InteretPortionCTAutre = Montant.Zero));
				cell.Model.ValueModel = new DelegateModel<Montant>(() => detailObligation == null ? Montant.Zero : detailObligation.InteretPortionCTAutre, value => {
					if (detailObligation != null) {
						detailObligation.InteretPortionCTAutre = value;
					}
				});
			});
			// The description spans all 10 rows of column 8, so one merged cell covers the whole
			// right side of the form.
			configureProposPlaciEditableText.Configure(Grid[0, DescriptionColumnIndex] = new Cell(), cell => {
				cell.RowSpan = RowsCount;
				// Chooses the grey optional-text view while the description is empty or nothing is
				// bound, which marks the value shown as a placeholder.
				cell.View = new ConditionalViewWrapper(editableOptionalText, editableText, () => detailObligation == null || string.IsNullOrEmpty(detailObligation.Description));
				cell.AddController(new KeyDownController(Keys.Delete, () => detailObligation.Description = string.Empty));
				// Left leaves the description for the current balance amount, the nearest editable
				// cell on its left.
				cell.AddController(new KeyDownController(Keys.Left, () => FocusCell(SoldeCourantRowIndex, ValueColumnIndex)));
				// An empty description displays "Description de la dette". The placeholder exists
				// only in the getter; the stored value stays empty until the user types something.
				cell.Model.ValueModel = new DelegateModel<string>(() => detailObligation == null || string.IsNullOrEmpty(detailObligation.Description) ? "Description de la dette" : detailObligation.Description, value => { detailObligation.Description = value; });
			});
		}

		private void FocusCell(int row, int column) {
			Grid[row, column].Focus();
		}

		/// <summary>
		/// Gives columns 0 to 6 widths measured from sample digit strings in the grid font and
		/// column 7 a fixed 5 pixels. Column 8 gets whatever is left, with at least 250. Example: a
		/// client width of 900 with 600 used leaves 300 for the description; with 800 used it still
		/// gets 250, wider than the remaining space.
		/// </summary>
		private void ResizeColumns() {
			// OnResize can fire before InitializeGrid has redimensioned the grid. The column-count
			// check skips resizing until all nine columns exist.
			if(Grid == null || Grid.Columns.Count != ColumnsCount) {
				return;
			}
			int width = Grid.ClientSize.Width;
			int subWidth;
			Grid.Columns[EmpruntLabelColumnIndex + 0].Width = subWidth = (int)DummyGraphics.MeasureString(" 123456789 ", GridsStyle.Font).Width; width -= subWidth;
			Grid.Columns[EmpruntLabelColumnIndex + 1].Width = subWidth = (int)DummyGraphics.MeasureString(" 1234567890 ", GridsStyle.Font).Width; width -= subWidth;
			Grid.Columns[EmpruntLabelColumnIndex + 2].Width = subWidth = (int)DummyGraphics.MeasureString(" 1234567890 ", GridsStyle.Font).Width; width -= subWidth;
			Grid.Columns[EmpruntLabelColumnIndex + 3].Width = subWidth = (int)DummyGraphics.MeasureString(" 1234567890 ", GridsStyle.Font).Width; width -= subWidth;
			Grid.Columns[EmpruntLabelColumnIndex + 4].Width = subWidth = (int)DummyGraphics.MeasureString(" 1234567890 ", GridsStyle.Font).Width; width -= subWidth;
			Grid.Columns[ValueColumnIndex].Width = subWidth = (int)DummyGraphics.MeasureString(" 1234567890 ", GridsStyle.Font).Width; width -= subWidth;
			Grid.Columns[ValueColumnIndex + 1].Width = subWidth = (int)DummyGraphics.MeasureString(" 1234567890 ", GridsStyle.Font).Width; width -= subWidth;
			//DescriptionColumnIndex - 1 -> Is the empty column between Autres and 'Description de la dette'
			Grid.Columns[DescriptionColumnIndex - 1].Width = subWidth = 5; width -= subWidth;
			Grid.Columns[DescriptionColumnIndex + 0].Width = Math.Max(width, 250);
		}

		/// <summary>
		/// Runs on the UI thread. The old subscription is removed before the field is overwritten,
		/// because after that the old object can no longer be reached to unsubscribe it.
		/// </summary>
		protected override void OnDetailsChanged() {
			if(InvokeRequired) {
				Invoke(new MethodInvoker(OnDetailsChanged));
				return;
			}
			base.OnDetailsChanged();
			if(detailObligation != null) {
				UnregisterEvents();
			}
			// Expects Details to be a OneDetail<DetailObligation>; the cast throws for any other
			// type.
			detailObligation = Details == null ? null : ((OneDetail<DetailObligation>) Details).Item;
			if(detailObligation != null) {
				RegisterEvents();
			}
		}

		private void RegisterEvents() {
			detailObligation.DetailChanged += DetailObligationDetailChanged;
		}

		private void UnregisterEvents() {
			detailObligation.DetailChanged -= DetailObligationDetailChanged;
		}

		/// <summary>
		/// Any change on the bound detail, including ones raised from another thread, is marshalled
		/// to the UI thread and triggers a full cell invalidate so the delegate models re-read it.
		/// </summary>
		private void DetailObligationDetailChanged(object sender, EventArgs e) {
			if(InvokeRequired) {
				Invoke(new MethodInvoker(() => DetailObligationDetailChanged(sender, e)));
				return;
			}
			Grid.InvalidateCells();
		}

		protected override void OnResize(EventArgs e) {
			base.OnResize(e);
			ResizeColumns();
		}

		/// <summary>
		/// Copies the delegate under eventLock and invokes the copy, so a handler removed
		/// concurrently cannot null the field between check and call.
		/// </summary>
		protected virtual void OnCalculPortionCourtTermeRequested(DettePortionCourtTermeEventArgs e) {
			if(CalculPortionCourtTermeRequested != null) {
				EventHandler<DettePortionCourtTermeEventArgs> handler;
				lock (eventLock) {
					handler = CalculPortionCourtTermeRequested;
				}
				handler?.Invoke(this, e);
			}
		}

		/// <summary>
		/// Cell [1, 5] is the previous-balance amount, the first editable value in the form.
		/// </summary>
		protected override void OnEnter(EventArgs e) {
			base.OnEnter(e);
			Grid.Focus();
			Grid[1, 5].Focus();
		}

		/// <summary>
		/// Clearing and resetting the selection on leave stops a stale highlighted cell from
		/// staying visible when focus moves elsewhere.
		/// </summary>
		protected override void OnLeave(EventArgs e) {
			base.OnLeave(e);
			Grid.Selection.Clear();
			Grid.Selection.Reset();
		}

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private System.ComponentModel.IContainer components;

		#region Component Designer generated code

		private void InitializeComponent() {
			this.SuspendLayout();
			// 
			// DetailObligationView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "DetailObligationView";
			this.Padding = new System.Windows.Forms.Padding(10, 0, 10, 10);
			this.Size = new System.Drawing.Size(524, 151);
			this.ResumeLayout(false);

		}

		#endregion
	}
}

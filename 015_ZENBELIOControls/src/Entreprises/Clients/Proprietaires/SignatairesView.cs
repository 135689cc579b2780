/*
 * Shows a grid of checkboxes that switches each signatory on or off for each group of documents.
 * The first column names a document group, and each further column is one signatory from the
 * Signataires source. Setting Signataires swaps the event subscriptions and rebuilds the grid. An
 * added signatory rebuilds everything, while a removed one only drops its column and shrinks the
 * width. Each checkbox reads and writes through DocumentGroup, which applies the activation to all
 * of that group's documents through ISignataires. Header cells are redrawn when a signatory's name
 * changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevAge.Drawing;
using ZENBELIO.Data.Entreprises.Clients.Proprietaires;
using ZENBELIO.Documents;
using Commons;
using Commons.SourceGridExtensions.Cells.Controllers;
using Commons.SourceGridExtensions.Cells.Models;
using ZENBELIO.Data.Personnes;
using ProprietaireUnique = ZENBELIO.Data.Entreprises.Clients.Proprietaires.ProprietaireUnique;
using SourceGrid3;
using SourceGrid3.Cells;
using SourceGrid3.Cells.Controllers;
using SourceGrid3.Cells.Models;
using SourceGrid3.Cells.Real;
using SortOrder = SourceGrid3.SortOrder;
namespace ZENBELIO.Controls.Entreprises.Clients.Proprietaires
{
	public class SignatairesView: UserControl
	{
		ISignataires _signataires;
		IEnumerable<DocumentGroup> _groups;
		/// <summary>
		/// Maps each signatory to its grid column. CreateHeaderRow fills it, and removal uses it to
		/// find the column to drop.
		/// </summary>
		readonly Dictionary<IPersonne, ColumnInfo> _personneColumns;
		/// <summary>
		/// Holds one name-change handler wrapper per signatory; an entry is removed when its
		/// signatory is removed, and all are cleared on rebuild.
		/// </summary>
		readonly Dictionary<IPersonne, AnonymousHandlerCleaner<EventHandler>> _handlers;
		/// <summary>
		/// Shared view for every header cell: centred text and image on a light blue background
		/// with a one-pixel light gray border.
		/// </summary>
		readonly SourceGrid3.Cells.Views.Cell headerView =
			new SourceGrid3.Cells.Views.Cell
				{
					TextAlignment = DevAge.Drawing.ContentAlignment.MiddleCenter,
					ImageAlignment = DevAge.Drawing.ContentAlignment.MiddleCenter,
					BackColor = Color.FromArgb(255, 226, 238, 255),
					Border = new RectangleBorder(new Border(Color.LightGray, 1)),
					ForeColor = Color.Black
				};
		private IContainer components;
		private SourceGrid3.Grid grid1;

		public SignatairesView()
		{

			InitializeComponent();
			this._personneColumns = new Dictionary<IPersonne, ColumnInfo>();
			this._handlers = new Dictionary<IPersonne, AnonymousHandlerCleaner<EventHandler>>();
			this.InitializeGrid();
		}

		public ISignataires Signataires
		{
			get
			{
				return this._signataires;
			}
			set
			{
				// Unsubscribes from the old source before storing the new one, so only the current
				// source can trigger rebuilds. A null value leaves the grid's rows cleared.
				if (_signataires != null)
					this.UnregisterEvents();
				if ((this._signataires = value) != null)
					this.RegisterEvents();
				this.InitializeGrid();
			}
		}

		void RegisterEvents()
		{
			this._signataires.ProprietaireAdded += this.SignatairesProprietaireAdded;
			this._signataires.ProprietaireRemoved += this.SignatairesProprietaireRemoved;
		}

		void UnregisterEvents()
		{
			this._signataires.ProprietaireAdded -= this.SignatairesProprietaireAdded;
			this._signataires.ProprietaireRemoved -= this.SignatairesProprietaireRemoved;
		}

		void SignatairesProprietaireRemoved(object sender, ProprietairesEventArgs e)
		{
			// Events may arrive off the UI thread, so the handler calls itself again on the
			// control's thread before touching the grid.
			if(this.InvokeRequired) this.Invoke((MethodInvoker)(() => this.SignatairesProprietaireRemoved(sender, e)));
			else
			{
				ColumnInfo column;
				// Only a signatory that has a column is removed; unknown ones are ignored. The
				// control's width shrinks by that column's width, which is 125 for a signatory
				// column.
				if (this._personneColumns.TryGetValue(e.Personne, out column))
				{
					this._personneColumns.Remove(e.Personne);
					this._handlers.Remove(e.Personne);
					this.grid1.Columns.Remove(column.Index);
					this.Width -= column.Width;
				}
			}
		}

		void SignatairesProprietaireAdded(object sender, ProprietairesEventArgs e)
		{
			// An addition rebuilds the whole grid because every document row needs a new checkbox
			// column.
			this.InitializeGrid();
		}

		void InitializeGrid()
		{
			if(this.InvokeRequired) this.Invoke((MethodInvoker)this.InitializeGrid);
			else
			{
				// A single-owner source returns before anything is cleared, so the grid keeps
				// whatever it showed.
				if(this._signataires is ProprietaireUnique) return;
				this.grid1.Dock = DockStyle.None;
				this.grid1.BackColor = Color.FromArgb(255, 226, 238, 255);
				this.grid1.Rows.Clear();
				this._personneColumns.Clear();
				this._handlers.Clear();
				if (this._signataires != null)
				{
					// GetDocuments keeps only groups that matched at least one document, so an
					// empty group gets no row.
					this._groups = this.GetDocuments();
					// Rows are sized from the kept groups, plus the header row.
					this.grid1.Redim(this._groups.Count() + 1, (this._signataires).GetSignataires().Count() + 1);
					int index = 0;
					this.CreateHeaderRow(ref index, (this._signataires).GetSignataires());
					foreach (DocumentGroup group in this._groups)
						this.CreateDocumentRow(ref index, group);
					this.grid1.AutoSize();
					this.grid1.Rows[0].Height = 35;
					// Width starts at the 300-pixel name column and adds 125 for each signatory
					// column; with 3 signatories the grid is 300 + 3 × 125 = 675 wide.
					int width = 300, documents = 125;
					this.grid1.Columns[0].Width = width;
					for (int pIndex = 1; pIndex < this.grid1.ColumnsCount; pIndex++)
					{
						this.grid1.Columns[pIndex].Width = documents;
						width += 125;
					}
					this.grid1.Width = width;
					// Sums the height of every row and adds 20. The overridden Height property
					// sends this to the grid, not to the control.
					this.Height = this.grid1.Rows.OfType<RowInfo>().Aggregate(0, (i, r) => i + r.Height) + 20;
				}
				this.grid1.Controller.AddController(UnfocussableHiddenController.Default);
			}
		}

		/// <summary>
		/// Hides Control.Height so that reads and writes go to the grid's height rather than the
		/// control's.
		/// </summary>
		public new int Height
		{
			get { return this.grid1.Height; }
			set { this.grid1.Height = value; }
		}

		void CreateDocumentRow(ref int index, DocumentGroup group)
		{
			int col = 0;
			// The name cell reads group.Name through a delegate model instead of holding a copied
			// string.
			this.grid1[index, col++] = new Cell();
			((Cell)this.grid1[index, col - 1]).Model.ValueModel =
				new DelegateModel<string>(
					() => group.Name);
			ObjectConfigurator<ICell> checkboxConfigurator = new ObjectConfigurator<ICell>(cell => { });
			foreach(IPersonne localSignataire in this._signataires.GetSignataires())
			{
				// Copied into a local so that each checkbox's closures capture their own
				// signatory. The delegate model gets and sets the group's activation for that
				// person.
				var localPersonne = localSignataire;
				checkboxConfigurator.Configure(this.grid1[index, col++] = new SourceGrid3.Cells.Real.CheckBox(string.Empty, false),
					cell => { ((ICellVirtual)cell).Model.ValueModel = new DelegateModel<bool>(() => group.GetActivation(localPersonne), value => group.SetActivation(localPersonne, value)); });
			}
			// Moves index so the next group is written on the next row.
			index++;
		}

		void CreateHeaderRow(ref int index, IEnumerable<IPersonne> signataires)
		{
			// Row 0 is always the header, and the caller's index moves past it even when there are
			// no signatories.
			this.grid1[index, 0] = new Header("Documents") {View = this.headerView};
			this.grid1.Columns[0].Width = 300;
			this.grid1.Rows[index].Height = 35;
			index++;
			if(signataires.Count() == 0) return;
			int col = 1;
			foreach(IPersonne signataire in signataires)
			{
				// Column numbers follow the order of GetSignataires starting at 1, the same order
				// CreateDocumentRow uses for its checkboxes. Each signatory must appear once,
				// since Dictionary.Add throws on a duplicate key.
				this._personneColumns.Add(signataire, this.grid1.Columns[col]);
				var localPersonne = signataire;
				var localCol = col;
				this.grid1[0, col] = new Cell(localPersonne.Prenom + Environment.NewLine + localPersonne.Nom) { View = this.headerView };
				this.grid1.Columns[col].Width = 125;
				col++;
				// The handler invalidates header cell (0, localCol) so the shown name is redrawn.
				// The two lambdas given to the wrapper attach it to NomChanged and PrenomChanged
				// and detach it again.
				this._handlers.Add(signataire,
					new AnonymousHandlerCleaner<EventHandler>((sender, e) => this.grid1.InvalidateCell(new Position(0, localCol)),
					h =>
						{
							localPersonne.NomChanged += h; localPersonne.PrenomChanged += h;
						},
						h =>
						{
							localPersonne.NomChanged -= h; localPersonne.PrenomChanged -= h;
						}));
			}
		}

		IEnumerable<DocumentGroup> GetDocuments()
		{
			// Builds the groups in a fixed order, and that order sets the row order. Each group
			// filters documents by exact Id and is kept only when it matched at least one
			// document.
			IEnumerable<Document> documents = this._signataires.GetDocuments();

			List<DocumentGroup> result = new List<DocumentGroup>();
			DocumentGroup bilanGroup = new DocumentGroup(this._signataires, "Bilan", documents.Where(d => d.Id == "Bilan"));
			if(bilanGroup.HasDocuments) result.Add(bilanGroup);
			// Several mission, affirmation and recommendation letter Ids share this one row.
			DocumentGroup mandatgroup = new DocumentGroup(this._signataires, "Lettres Mission/Affirmation", documents.Where(d => d.Id == "Mission2017" || d.Id == "Mission" || d.Id == "Affirmation" || d.Id == "Recommandations" || d.Id == "MissionAvisLecteur" || d.Id=="MissionCompilation"));
			if(mandatgroup.HasDocuments) result.Add(mandatgroup);
			DocumentGroup renonciationgroup = new DocumentGroup(this._signataires, "Lettres renonciation", documents.Where(d => d.Id == "Renonciation"));
			if(renonciationgroup.HasDocuments) result.Add(renonciationgroup);
			DocumentGroup preparationGroup = new DocumentGroup(this._signataires, "Travaux préparatoires", documents.Where(d => d.Id == "Preparation"));
			if(preparationGroup.HasDocuments) result.Add(preparationGroup);
			// The resolution groups exist only when SecurityUtils.IsDomainRenteza is true.
			if(SecurityUtils.IsDomainRenteza)
			{
				DocumentGroup resolutionDalteRioGroup = new DocumentGroup(this._signataires, "Résolution d'adoption des états financiers", documents.Where(d => d.Id == "ResolutionAdoptionDalteRio"));
				if(resolutionDalteRioGroup.HasDocuments) result.Add(resolutionDalteRioGroup);
				DocumentGroup resolutionActionnairesGroup = new DocumentGroup(this._signataires, "Résolution des actionnaires", documents.Where(d => d.Id == "ResolutionActionnaires"));
				if(resolutionActionnairesGroup.HasDocuments) result.Add(resolutionActionnairesGroup);
				DocumentGroup resolutionOfficiersGroup = new DocumentGroup(this._signataires, "Résolution d'élection des officiers", documents.Where(d => d.Id == "ResolutionElectionOfficiers"));
				if(resolutionOfficiersGroup.HasDocuments) result.Add(resolutionOfficiersGroup);
				DocumentGroup resolutionDividendeOrdinaire = new DocumentGroup(this._signataires, "Résolution du dividende ordinaire - Validité", documents.Where(d => d.Id == "ResolutionDividendeOrdinaire"));
				if(resolutionDividendeOrdinaire.HasDocuments) result.Add(resolutionDividendeOrdinaire);
				DocumentGroup resolutionDividendeOrdinaireRenonciation = new DocumentGroup(this._signataires, "Résolution du dividende ordinaire - Renonciation", documents.Where(d => d.Id == "ResolutionDividendeOrdinaireRenonciation"));
				if(resolutionDividendeOrdinaireRenonciation.HasDocuments) result.Add(resolutionDividendeOrdinaireRenonciation);
				DocumentGroup resolutionDividendeDetermine = new DocumentGroup(this._signataires, "Résolution du dividende déterminé - Validité", documents.Where(d => d.Id == "ResolutionDividendeDetermine"));
				if(resolutionDividendeDetermine.HasDocuments) result.Add(resolutionDividendeDetermine);
				DocumentGroup resolutionDividendeDetermineRenonciation = new DocumentGroup(this._signataires, "Résolution du dividende déterminé - Renonciation", documents.Where(d => d.Id == "ResolutionDividendeDetermineRenonciation"));
				if(resolutionDividendeDetermineRenonciation.HasDocuments) result.Add(resolutionDividendeDetermineRenonciation);
			}
			return result;
		}

		protected override void Dispose(bool disposing)
		{
			// Only the designer's component container is disposed here, and only on an explicit
			// dispose.
			if (disposing && this.components != null)
				this.components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.grid1 = new SourceGrid3.Grid();
			this.SuspendLayout();
			this.grid1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.grid1.Dock = DockStyle.Fill;
			this.grid1.GridToolTipActive = true;
			this.grid1.Location = new System.Drawing.Point(0, 0);
			this.grid1.Name = "grid1";
			this.grid1.Size = new System.Drawing.Size(300, 150);
			this.grid1.SpecialKeys = SourceGrid3.GridSpecialKeys.Default;
			this.grid1.StyleGrid = null;
			this.grid1.TabIndex = 0;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.grid1);
			this.MaximumSize = new System.Drawing.Size(1550, 300);
			this.MinimumSize = new System.Drawing.Size(300, 150);
			this.Name = "SignatairesView";
			this.Size = new System.Drawing.Size(300, 150);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		/// <summary>
		/// Collects documents under one row label; activation is read and set for all of the
		/// group's documents in a single ISignataires call.
		/// </summary>
		class DocumentGroup
		{
			readonly ISignataires _signataires;
			readonly List<Document> _documents;
			readonly string _name;

			public string Name
			{
				get { return this._name; }
			}

			public bool HasDocuments
			{
				get { return this._documents.Count > 0; }
			}

			public DocumentGroup(ISignataires signataires, string name, IEnumerable<Document> documents)
			{
				if (signataires == null) throw new ArgumentNullException("signataires");
				this._signataires = signataires;
				this._name = name;
				// Copies the filtered sequence into a list so the Where query runs once and
				// HasDocuments is a plain count.
				this._documents = new List<Document>(documents);
			}

			public bool GetActivation(IPersonne personne)
			{
				return this._signataires.GetActivation(personne, this._documents);
			}

			public void SetActivation(IPersonne personne, bool value)
			{
				this._signataires.SetActivation(personne, this._documents, value);
			}
		}
	}
}

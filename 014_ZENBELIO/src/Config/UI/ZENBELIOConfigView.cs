/*
 * Hosts the configuration screen: a category tree on the left, a title, description and content
 * panel on the right, and Ok, Annuler and Appliquer buttons below. Each category view is built
 * once from a section of the config manager's Config and kept in a field. Selecting a tree node
 * swaps the matching view into the content panel. The buttons persist or reload only through the
 * manager: Ok and Appliquer save, Annuler reloads, and Ok and Annuler also signal completion and
 * close the hosting form.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Commons.FormManagement.ObjectManipulation;
using ZENBELIO.Config;
using ZENBELIO.Core.Config;
using DevComponents.DotNetBar;
using DevComponents.AdvTree;


namespace ZENBELIO.Config.UI
{
	/// <summary>
	/// Description résumée de ZENBELIOConfigView.
	/// </summary>
	public class ZENBELIOConfigView : ObjectModifier
	{

		#region Champs
		/// <summary>
		/// Every category view is built from sections of this manager's Config, and its Save and
		/// Load are what the buttons call to persist or revert.
		/// </summary>
		private readonly ZENBELIOConfigManager configManager;
		private ZENBELIOAppPathsView  zenbelioAppPathsView ;
		private GeneralView generalView;
		private ZENBELIOImprimanteView printView;
		private ZENBELIOExportIGRFView igrfView;
		private ZENBELIOConfigAffichageView affichageConfigView;
		private GEFPDFOptionView zenbelioPdfOptionView;

		#endregion

		#region Constructeur

		/// <summary>
		/// Constructeur de la class ZenbelioConfigView.
		/// </summary>
		/// <param name="configManager">Le geetionnaire de config indispenseble pour le fonctionnement du logiciel ZENBELIO.</param>
		public ZENBELIOConfigView(ZENBELIOConfigManager configManager)
		{
			this.configManager = configManager;

			//initialise les composant de la forme.
			InitializeComponent();
			// Runs after InitializeComponent and before the tree handler is attached, so every
			// view field is set by the time a node selection tries to display one.
			InitializeViews(); 

			//associe l'évenement à la selection d'un noeud.
			configTree.AfterNodeSelect += ConfigTreeAfterNodeSelect;

		}

		/// <summary>
		/// Initialise les vues de configuration.
		/// </summary>
		private void InitializeViews()
		{
			// Each view gets Dock Fill so it fills the content panel when added; AppPaths is
			// handed to both this view and the general view.
			zenbelioAppPathsView = new ZENBELIOAppPathsView(configManager.Config.AppPaths) { Dock = DockStyle.Fill };
			generalView = new GeneralView(configManager.Config.AppPaths, configManager.Config.AutoSave, configManager.Config.Localization) { Dock = DockStyle.Fill };
			printView = new ZENBELIOImprimanteView( configManager.Config.Print ) { Dock = DockStyle.Fill };
			igrfView = new ZENBELIOExportIGRFView( configManager.Config.Export ) { Dock = DockStyle.Fill };
			affichageConfigView = new ZENBELIOConfigAffichageView(configManager.Config.InterfaceOptionsConfig) { Dock = DockStyle.Fill };
			zenbelioPdfOptionView = new GEFPDFOptionView(configManager.Config.ZENBELIOPdfConfig) { Dock = DockStyle.Fill };
		}
		#endregion

		#region Methodes

		protected override void OnLoad(EventArgs e)
		{
			// Selecting the first root node, generalNode, raises AfterNodeSelect, so the screen
			// opens on the general view instead of the designer placeholder title and description.
			base.OnLoad(e);
			//valeurs par défaut des views.
			configTree.SelectedNode = configTree.Nodes[0];
		}

		#endregion

		#region Evenement
		/// <summary>
		/// Evement appelé lors de la selection d'un noeud dans l'arbre de config.
		/// </summary>
		private void ConfigTreeAfterNodeSelect(object sender, AdvTreeNodeEventArgs e)
		{
			// Clearing first keeps a single view in the panel; the removed view is not disposed
			// and stays in its field, so its edits survive switching nodes.
			_DisplayPanel.Controls.Clear();
			_Titre.Text = "";
			_Description.Text = "";
			
			// Cases match the designer node names; a node with no case, such as the parent
			// impressionNode or exportationNode, leaves the panel empty with a blank title and
			// description.
			switch (e.Node.Name)
			{
				// ===Général=== //
				case "generalNode":
					_Titre.Text = "Général";
					_Description.Text = "Vous pouvez modifier les options de langues et de sauvegarde automatique.";
					_DisplayPanel.Controls.Add(generalView);
					break;

				// ===Chemins===//
				case "cheminsNode":
					_Titre.Text = "Chemins par défaut";
					_Description.Text = "Vous pouvez modifier les chemins par défaut pour mieux adapter le logiciel à votre environement de travail.";
					_DisplayPanel.Controls.Add(zenbelioAppPathsView);
					break;

				// ===Impression===//
				case "imprimantesNode":
					_Titre.Text = "Impression";
					_Description.Text = "Vous pouvez modifier les options d'impression pour mieux adapter le logiciel à votre environement de travail.";

					_DisplayPanel.Controls.Add(printView);
					break;

					// ===Exportation IGRF===//
				case "igrfNode":
					_Titre.Text = "Exportation - IGRF";
					_Description.Text = "Vous pouvez modifier les options d'exportation pour les fichier IGRF afin de mieux adapter le transfert de données vers vos logiciels fiscaux.";
					
					_DisplayPanel.Controls.Add(igrfView);
					break;

				// ===Affichage===//
				case "affichageNode":
					_Titre.Text = "Affichage";
					_Description.Text = "Vous pouvez modifier les options d'affichage pour améliorer votre ergonomie.";

					_DisplayPanel.Controls.Add( affichageConfigView );
					break;

				// ===PDF===//
				case "pdfNode":
					_Titre.Text = "Impression PDF";
					_Description.Text = "Vous pouvez modifier la façon dont vos documents PDF seront générés.";

					_DisplayPanel.Controls.Add(zenbelioPdfOptionView);
					break;
			}
		}

		/// <summary>
		/// Evenement du boutton Ok. Il valide les saisie.
		/// </summary>
		private void OkClick(object sender, EventArgs e)
		{
			// Save runs first; if it throws, completion is not signalled and the form stays open.
			configManager.Save();
			OnManipulationCompleted();

			// The form is closed only when this control sits directly on a Form; inside any other
			// container the buttons still save or reload but nothing closes.
			Form f = Parent as Form; //La parent doit être une forme.
			if (f != null)
			{
				f.Close();
			}

		}

		/// <summary>
		/// Evenement du boutton Annuler. Il annulle les saisie.
		/// </summary>
		private void AnnulerClick(object sender, EventArgs e)
		{
			// The IGRF view writes its edits straight into its config section, so cancelling
			// relies on reloading from the manager rather than undoing anything here.
			configManager.Load();
			OnManipulationCompleted();

			Form f = Parent as Form; //La parent doit être une forme.
			if (f != null)
			{
				f.Close();
			}
		}

		/// <summary>
		/// Evenement du boutton Appliquer. Il valide les saisie sans fermé la forme.
		/// </summary>
		private void AppliquerClick(object sender, EventArgs e)
		{
			// Saves without signalling completion or closing, so the user can keep editing after
			// applying.
			configManager.Save();
		}

		/// <summary>
		/// Nettoyer les ressources utilisées.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Code généré par le Concepteur de composants

		/// <summary> 
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent()
		{
			this.configTree = new AdvTree();
			this.generalNode = new Node();
			this.cheminsNode = new Node();
			this.impressionNode = new Node();
			this.imprimantesNode = new Node();
			this.documentsNode = new Node();
			this.pdfNode = new Node();
			this.exportationNode = new Node();
			this.igrfNode = new Node();
			this.affichageNode = new Node();
			this.nodeConnector1 = new NodeConnector();
			this.elementStyle1 = new ElementStyle();
			this._ConfigPanel = new PanelEx();
			this._DisplayPanel = new Panel();
			this._Description = new LabelX();
			this._Titre = new LabelX();
			this.panelEx1 = new PanelEx();
			this._Ok = new ButtonX();
			this._Annuler = new ButtonX();
			this._Appliquer = new ButtonX();
			((ISupportInitialize)(this.configTree)).BeginInit();
			this._ConfigPanel.SuspendLayout();
			this.panelEx1.SuspendLayout();
			this.SuspendLayout();
			// 
			// configTree
			// 
			this.configTree.AccessibleRole = System.Windows.Forms.AccessibleRole.Outline;
			this.configTree.AllowDrop = true;
			this.configTree.BackColor = System.Drawing.SystemColors.Window;
			// 
			// 
			// 
			this.configTree.BackgroundStyle.Class = "TreeBorderKey";
			this.configTree.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.configTree.Dock = DockStyle.Left;
			this.configTree.LicenseKey = "YOUR-ADVTREE-LICENSE-KEY";
			this.configTree.Location = new System.Drawing.Point(0, 0);
			this.configTree.Name = "configTree";
			this.configTree.Nodes.AddRange(new Node[] {
            this.generalNode,
            this.cheminsNode,
            this.impressionNode,
            this.exportationNode,
            this.affichageNode});
			this.configTree.NodesConnector = this.nodeConnector1;
			this.configTree.NodeStyle = this.elementStyle1;
			this.configTree.PathSeparator = ";";
			this.configTree.Size = new System.Drawing.Size(175, 464);
			this.configTree.Styles.Add(this.elementStyle1);
			this.configTree.TabIndex = 0;
			this.configTree.Text = "advTree1";
			// 
			// generalNode
			// 
			this.generalNode.Expanded = true;
			this.generalNode.Name = "generalNode";
			this.generalNode.Text = "Général";
			// 
			// cheminsNode
			// 
			this.cheminsNode.Expanded = true;
			this.cheminsNode.Name = "cheminsNode";
			this.cheminsNode.Text = "Chemins par défaut";
			// 
			// impressionNode
			// 
			this.impressionNode.Expanded = true;
			this.impressionNode.Name = "impressionNode";
			this.impressionNode.Nodes.AddRange(new Node[] {
            this.imprimantesNode,
            this.documentsNode,
            this.pdfNode});
			this.impressionNode.Text = "Impression";
			// 
			// imprimantesNode
			// 
			this.imprimantesNode.Expanded = true;
			this.imprimantesNode.Name = "imprimantesNode";
			this.imprimantesNode.Text = "Imprimantes";
			// 
			// documentsNode
			// 
			this.documentsNode.Name = "documentsNode";
			this.documentsNode.Text = "Documents";
			this.documentsNode.Visible = false;
			// 
			// pdfNode
			// 
			this.pdfNode.Expanded = true;
			this.pdfNode.Name = "pdfNode";
			this.pdfNode.Text = "PDF";
			// 
			// exportationNode
			// 
			this.exportationNode.Expanded = true;
			this.exportationNode.Name = "exportationNode";
			this.exportationNode.Nodes.AddRange(new Node[] {
            this.igrfNode});
			this.exportationNode.Text = "Exportation";
			// 
			// igrfNode
			// 
			this.igrfNode.Expanded = true;
			this.igrfNode.Name = "igrfNode";
			this.igrfNode.Text = "IGRF";
			// 
			// affichageNode
			// 
			this.affichageNode.Name = "affichageNode";
			this.affichageNode.Text = "Affichage";
			// 
			// nodeConnector1
			// 
			this.nodeConnector1.LineColor = System.Drawing.SystemColors.ControlText;
			// 
			// elementStyle1
			// 
			this.elementStyle1.Class = "";
			this.elementStyle1.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.elementStyle1.Name = "elementStyle1";
			this.elementStyle1.TextColor = System.Drawing.SystemColors.ControlText;
			// 
			// _ConfigPanel
			// 
			this._ConfigPanel.CanvasColor = System.Drawing.SystemColors.Control;
			this._ConfigPanel.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this._ConfigPanel.Controls.Add(this._DisplayPanel);
			this._ConfigPanel.Controls.Add(this._Description);
			this._ConfigPanel.Controls.Add(this._Titre);
			this._ConfigPanel.Dock = DockStyle.Fill;
			this._ConfigPanel.Location = new System.Drawing.Point(175, 0);
			this._ConfigPanel.Margin = new Padding(5, 10, 5, 5);
			this._ConfigPanel.Name = "_ConfigPanel";
			this._ConfigPanel.Padding = new Padding(5, 10, 5, 5);
			this._ConfigPanel.Size = new System.Drawing.Size(425, 464);
			// 
			// 
			// 
			this._ConfigPanel.Style.Alignment = System.Drawing.StringAlignment.Center;
			this._ConfigPanel.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
			this._ConfigPanel.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
			this._ConfigPanel.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
			this._ConfigPanel.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
			this._ConfigPanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
			this._ConfigPanel.Style.GradientAngle = 90;
			this._ConfigPanel.TabIndex = 1;
			// 
			// _DisplayPanel
			// 
			this._DisplayPanel.Dock = DockStyle.Fill;
			this._DisplayPanel.Location = new System.Drawing.Point(5, 80);
			this._DisplayPanel.Name = "_DisplayPanel";
			this._DisplayPanel.Size = new System.Drawing.Size(415, 379);
			this._DisplayPanel.TabIndex = 2;
			// 
			// _Description
			// 
			// 
			// 
			// 
			this._Description.BackgroundStyle.Class = "";
			this._Description.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this._Description.Dock = DockStyle.Top;
			this._Description.Location = new System.Drawing.Point(5, 33);
			this._Description.Margin = new Padding(10, 10, 10, 10);
			this._Description.Name = "_Description";
			this._Description.PaddingLeft = 10;
			this._Description.PaddingTop = 4;
			this._Description.Size = new System.Drawing.Size(415, 47);
			this._Description.TabIndex = 1;
			this._Description.Text = "[Description de la config]\r\n[3 lignes]";
			this._Description.TextLineAlignment = System.Drawing.StringAlignment.Near;
			this._Description.WordWrap = true;
			// 
			// _Titre
			// 
			// 
			// 
			// 
			this._Titre.BackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground2;
			this._Titre.BackgroundStyle.BackColorGradientAngle = 90;
			this._Titre.BackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemPressedBackground;
			this._Titre.BackgroundStyle.Class = "";
			this._Titre.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this._Titre.Dock = DockStyle.Top;
			this._Titre.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._Titre.Location = new System.Drawing.Point(5, 10);
			this._Titre.Name = "_Titre";
			this._Titre.PaddingLeft = 5;
			this._Titre.Size = new System.Drawing.Size(415, 23);
			this._Titre.TabIndex = 0;
			this._Titre.Text = "[Titre de la config]";
			// 
			// panelEx1
			// 
			this.panelEx1.CanvasColor = System.Drawing.SystemColors.Control;
			this.panelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
			this.panelEx1.Controls.Add(this._Ok);
			this.panelEx1.Controls.Add(this._Annuler);
			this.panelEx1.Controls.Add(this._Appliquer);
			this.panelEx1.Dock = DockStyle.Bottom;
			this.panelEx1.Location = new System.Drawing.Point(0, 464);
			this.panelEx1.Name = "panelEx1";
			this.panelEx1.Size = new System.Drawing.Size(600, 36);
			// 
			// 
			// 
			this.panelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
			this.panelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
			this.panelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
			this.panelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
			this.panelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
			this.panelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
			this.panelEx1.Style.GradientAngle = 90;
			this.panelEx1.TabIndex = 0;
			// 
			// _Ok
			// 
			this._Ok.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this._Ok.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this._Ok.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
			this._Ok.Location = new System.Drawing.Point(358, 6);
			this._Ok.Name = "_Ok";
			this._Ok.Size = new System.Drawing.Size(75, 23);
			this._Ok.TabIndex = 2;
			this._Ok.Text = "Ok";
			this._Ok.Click += OkClick;
			// 
			// _Annuler
			// 
			this._Annuler.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this._Annuler.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this._Annuler.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
			this._Annuler.Location = new System.Drawing.Point(439, 6);
			this._Annuler.Name = "_Annuler";
			this._Annuler.Size = new System.Drawing.Size(75, 23);
			this._Annuler.TabIndex = 1;
			this._Annuler.Text = "Annuler";
			this._Annuler.Click += AnnulerClick;
			// 
			// _Appliquer
			// 
			this._Appliquer.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this._Appliquer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this._Appliquer.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
			this._Appliquer.Location = new System.Drawing.Point(520, 6);
			this._Appliquer.Name = "_Appliquer";
			this._Appliquer.Size = new System.Drawing.Size(75, 23);
			this._Appliquer.TabIndex = 0;
			this._Appliquer.Text = "Appliquer";
			this._Appliquer.Click += AppliquerClick;
			// 
			// ZENBELIOConfigView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this._ConfigPanel);
			this.Controls.Add(this.configTree);
			this.Controls.Add(this.panelEx1);
			this.Name = "ZENBELIOConfigView";
			this.Size = new System.Drawing.Size(600, 500);
			((System.ComponentModel.ISupportInitialize)(this.configTree)).EndInit();
			this._ConfigPanel.ResumeLayout(false);
			this.panelEx1.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		#region Champs

		/// <summary>
		/// Container de composant.
		/// </summary>
		private IContainer components;
		private AdvTree configTree;
		private NodeConnector nodeConnector1;
		private ElementStyle elementStyle1;
		private PanelEx _ConfigPanel;
		private Node generalNode;
		private Node cheminsNode;
		private Node impressionNode;
		private Node pdfNode;
		private Node imprimantesNode;
		private Node exportationNode;
		private Node igrfNode;
		private LabelX _Titre;
		private LabelX _Description;
		private Panel _DisplayPanel;
		private PanelEx panelEx1;
		private ButtonX _Appliquer;
		private ButtonX _Ok;
		private ButtonX _Annuler;
		private Node documentsNode;
		private Node affichageNode;

		#endregion

		#endregion
	}
}

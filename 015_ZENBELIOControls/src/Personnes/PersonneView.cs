using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using Commons.Controls;
using ZENBELIO.Data.Personnes;
using ZENBELIO.Data.Coordonnees;
using ZENBELIO.Data.Controllers.Personnes;

using ZENBELIO.Controls.Common;
using ZENBELIO.Controls.Coordonnees;
using ZENBELIO.Data.Controllers.Common;

namespace ZENBELIO.Controls.Personnes
{
    /// <summary>
    /// Vue associée à une personne (IPersonne): identité, informations de contact et adresse.
    /// Même présentation que PersonneFournisseurView.
    /// </summary>
    public class PersonneView : UserControl
    {
        #region Attributes

        private System.ComponentModel.IContainer components;
        private ZENBELIO.Controls.Coordonnees.InformationsContactView _InformationsContactView;
        private ZENBELIO.Controls.Coordonnees.AdresseView _AdresseView;
        private ZENBELIO.Controls.Common.TextControl _Nom;
        private ZENBELIO.Controls.Common.TextControl _Prenom;
        private DevComponents.DotNetBar.LabelX labelX1;
        private DevComponents.DotNetBar.LabelX labelX2;
        private AppellationControl _Appellation;
        private DevComponents.DotNetBar.LabelX labelX3;
        private DevComponents.DotNetBar.ExpandablePanel _IdentificationPanel;
        private DevComponents.DotNetBar.ExpandablePanel _InformationContactPanel;

        #endregion

        #region Controller

        PersonneController _PersonneController;

        public PersonneController PersonneController
        {
            get { return _PersonneController; }
        }

        #endregion

        #region Accessors

        /// <summary>
        /// Retourne ou spécifie la personne à modifier dans cette vue; la vue et la personne
        /// restent synchronisées par le contrôleur.
        /// </summary>
        public IPersonne Personne
        {
            get { return _PersonneController.Model; }
            set { _PersonneController.Model = value; }
        }
        #endregion

        #region Constructor

        /// <summary>
        /// The controller and its ModelChanged subscription exist before InitializeComponent, but
        /// the sub-views that the handler writes to exist only afterwards, so no model may be set
        /// until the constructor has returned.
        /// </summary>
        public PersonneView()
        {
            _PersonneController = new PersonneController();
            _PersonneController.ModelChanged += new EventHandler(_PersonneController_ModelChanged);


            InitializeComponent();

            // The input controls exist only after InitializeComponent, so they are handed to the
            // controller here.
            _PersonneController.AppellationCtrl = _Appellation;
            _PersonneController.NomCtrl = _Nom;
            _PersonneController.PrenomCtrl = _Prenom;
        }

        /// <summary>
        /// Keeps the contact and address sub-views bound to the current model. A model must carry a
        /// non-null InformationContact, because its Adresse is read without a check.
        /// </summary>
        void _PersonneController_ModelChanged(object sender, EventArgs e)
        {
            if (_PersonneController.HasModel)
            {
                _InformationsContactView.InformationsContact = _PersonneController.Model.InformationContact;
                _AdresseView.Adresse = _PersonneController.Model.InformationContact.Adresse;
            }
            else
            {
                // Without a model, both sub-views are cleared so they stop showing the previous
                // person.
                _InformationsContactView.InformationsContact = null;
                _AdresseView.Adresse = null;
            }

        }

        #endregion

        /// <summary>
        /// Handlers are attached to the inner appellation control, not to this view.
        /// </summary>
        public event EventHandler<AppellationEventArgs> AppellationCreateRequest
        {
            add { _Appellation.CreateRequest += value; }
            remove { _Appellation.CreateRequest -= value; }
        }
        public event EventHandler<AppellationEventArgs> AppellationEditRequest
        {
            add { _Appellation.EditRequest += value; }
            remove { _Appellation.EditRequest -= value; }
        }

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.labelX1 = new DevComponents.DotNetBar.LabelX();
            this.labelX2 = new DevComponents.DotNetBar.LabelX();
            this.labelX3 = new DevComponents.DotNetBar.LabelX();
            this._Appellation = new AppellationControl();
            this._Prenom = new ZENBELIO.Controls.Common.TextControl();
            this._Nom = new ZENBELIO.Controls.Common.TextControl();
            this._AdresseView = new ZENBELIO.Controls.Coordonnees.AdresseView();
            this._InformationsContactView = new ZENBELIO.Controls.Coordonnees.InformationsContactView();
            this._IdentificationPanel = new DevComponents.DotNetBar.ExpandablePanel();
            this._InformationContactPanel = new DevComponents.DotNetBar.ExpandablePanel();
            this._IdentificationPanel.SuspendLayout();
            this._InformationContactPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelX1
            // 
            this.labelX1.AutoSize = true;
            this.labelX1.Location = new System.Drawing.Point(3, 84);
            this.labelX1.Name = "labelX1";
            this.labelX1.Size = new System.Drawing.Size(26, 15);
            this.labelX1.TabIndex = 4;
            this.labelX1.Text = "Nom";
            // 
            // labelX2
            // 
            this.labelX2.AutoSize = true;
            this.labelX2.Location = new System.Drawing.Point(3, 58);
            this.labelX2.Name = "labelX2";
            this.labelX2.Size = new System.Drawing.Size(41, 15);
            this.labelX2.TabIndex = 5;
            this.labelX2.Text = "Prénom";
            // 
            // labelX3
            // 
            this.labelX3.AutoSize = true;
            this.labelX3.Location = new System.Drawing.Point(3, 32);
            this.labelX3.Name = "labelX3";
            this.labelX3.Size = new System.Drawing.Size(57, 15);
            this.labelX3.TabIndex = 7;
            this.labelX3.Text = "Appellation";
            // 
            // _Appellation
            // 
            this._Appellation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this._Appellation.Appellation = null;
            this._Appellation.AppellationProvider = null;
            this._Appellation.Location = new System.Drawing.Point(90, 30);
            this._Appellation.MaximumSize = new System.Drawing.Size(2000, 20);
            this._Appellation.MinimumSize = new System.Drawing.Size(80, 20);
            this._Appellation.Name = "_Appellation";
            this._Appellation.Size = new System.Drawing.Size(192, 20);
            this._Appellation.TabIndex = 4;
            // 
            // _Prenom
            // 
            this._Prenom.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this._Prenom.Location = new System.Drawing.Point(90, 56);
            this._Prenom.MaximumSize = new System.Drawing.Size(2000, 20);
            this._Prenom.MinimumSize = new System.Drawing.Size(30, 20);
            this._Prenom.Multiline = false;
            this._Prenom.Name = "_Prenom";
            this._Prenom.ReadOnly = false;
            this._Prenom.Size = new System.Drawing.Size(192, 20);
            this._Prenom.TabIndex = 0;
            this._Prenom.WatermarkText = "";
            // 
            // _Nom
            // 
            this._Nom.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this._Nom.Location = new System.Drawing.Point(90, 82);
            this._Nom.MaximumSize = new System.Drawing.Size(2000, 20);
            this._Nom.MinimumSize = new System.Drawing.Size(30, 20);
            this._Nom.Multiline = false;
            this._Nom.Name = "_Nom";
            this._Nom.ReadOnly = false;
            this._Nom.Size = new System.Drawing.Size(192, 20);
            this._Nom.TabIndex = 1;
            this._Nom.WatermarkText = "";
            // 
            // _AdresseView
            // 
            this._AdresseView.Adresse = null;
            this._AdresseView.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this._AdresseView.BackColor = System.Drawing.Color.Transparent;
            this._AdresseView.Location = new System.Drawing.Point(3, 28);
            this._AdresseView.MaximumSize = new System.Drawing.Size(800, 155);
            this._AdresseView.MinimumSize = new System.Drawing.Size(280, 155);
            this._AdresseView.Name = "_AdresseView";
            this._AdresseView.Size = new System.Drawing.Size(280, 155);
            this._AdresseView.TabIndex = 2;
            // 
            // _InformationsContactView
            // 
            this._InformationsContactView.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this._InformationsContactView.BackColor = System.Drawing.Color.Transparent;
            this._InformationsContactView.InformationsContact = null;
            this._InformationsContactView.Location = new System.Drawing.Point(3, 183);
            this._InformationsContactView.Name = "_InformationsContactView";
            this._InformationsContactView.Size = new System.Drawing.Size(279, 103);
            this._InformationsContactView.TabIndex = 3;
            // 
            // _IdentificationPanel
            // 
            this._IdentificationPanel.CanvasColor = System.Drawing.SystemColors.Control;
            this._IdentificationPanel.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this._IdentificationPanel.Controls.Add(this._Appellation);
            this._IdentificationPanel.Controls.Add(this.labelX3);
            this._IdentificationPanel.Controls.Add(this._Nom);
            this._IdentificationPanel.Controls.Add(this._Prenom);
            this._IdentificationPanel.Controls.Add(this.labelX2);
            this._IdentificationPanel.Controls.Add(this.labelX1);
            this._IdentificationPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this._IdentificationPanel.ExpandOnTitleClick = true;
            this._IdentificationPanel.Location = new System.Drawing.Point(0, 0);
            this._IdentificationPanel.Name = "_IdentificationPanel";
            this._IdentificationPanel.Size = new System.Drawing.Size(285, 109);
            this._IdentificationPanel.Style.Alignment = System.Drawing.StringAlignment.Center;
            this._IdentificationPanel.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this._IdentificationPanel.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this._IdentificationPanel.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this._IdentificationPanel.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
            this._IdentificationPanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
            this._IdentificationPanel.Style.GradientAngle = 90;
            this._IdentificationPanel.TabIndex = 8;
            this._IdentificationPanel.TitleHeight = 22;
            this._IdentificationPanel.TitleStyle.Alignment = System.Drawing.StringAlignment.Center;
            this._IdentificationPanel.TitleStyle.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this._IdentificationPanel.TitleStyle.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this._IdentificationPanel.TitleStyle.Border = DevComponents.DotNetBar.eBorderType.RaisedInner;
            this._IdentificationPanel.TitleStyle.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this._IdentificationPanel.TitleStyle.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this._IdentificationPanel.TitleStyle.GradientAngle = 90;
            this._IdentificationPanel.TitleText = "Identification";
            // 
            // _InformationContactPanel
            // 
            this._InformationContactPanel.CanvasColor = System.Drawing.SystemColors.Control;
            this._InformationContactPanel.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this._InformationContactPanel.Controls.Add(this._AdresseView);
            this._InformationContactPanel.Controls.Add(this._InformationsContactView);
            this._InformationContactPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this._InformationContactPanel.ExpandOnTitleClick = true;
            this._InformationContactPanel.Location = new System.Drawing.Point(0, 109);
            this._InformationContactPanel.Name = "_InformationContactPanel";
            this._InformationContactPanel.Size = new System.Drawing.Size(285, 290);
            this._InformationContactPanel.Style.Alignment = System.Drawing.StringAlignment.Center;
            this._InformationContactPanel.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this._InformationContactPanel.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this._InformationContactPanel.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this._InformationContactPanel.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
            this._InformationContactPanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
            this._InformationContactPanel.Style.GradientAngle = 90;
            this._InformationContactPanel.TabIndex = 9;
            this._InformationContactPanel.TitleHeight = 22;
            this._InformationContactPanel.TitleStyle.Alignment = System.Drawing.StringAlignment.Center;
            this._InformationContactPanel.TitleStyle.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this._InformationContactPanel.TitleStyle.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this._InformationContactPanel.TitleStyle.Border = DevComponents.DotNetBar.eBorderType.RaisedInner;
            this._InformationContactPanel.TitleStyle.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this._InformationContactPanel.TitleStyle.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this._InformationContactPanel.TitleStyle.GradientAngle = 90;
            this._InformationContactPanel.TitleText = "Informations de contact";
            // 
            // PersonneView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this._InformationContactPanel);
            this.Controls.Add(this._IdentificationPanel);
            this.Name = "PersonneView";
            this.Size = new System.Drawing.Size(285, 401);
            this._IdentificationPanel.ResumeLayout(false);
            this._IdentificationPanel.PerformLayout();
            this._InformationContactPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}

/*
 * A WinForms user control for editing an accountant record, with two data controllers that are
 * handed its input controls. A ComptableController holds the accountant model and receives the
 * grouping, permit, signature path, signature preview, contact-information and address controls. A
 * PersonneController receives the courtesy title, first name and last name controls, and is fed
 * the same model object cast to IPersonne. Model changes cascade from the accountant controller to
 * the person controller, then into the contact and address sub-views. Request events raised by the
 * courtesy-title and signature-path controls are re-exposed so a hosting form can handle them.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using ZENBELIO.Controls.Coordonnees;
using ZENBELIO.Data.Controllers;
using ZENBELIO.Data.Controllers.Common;
using ZENBELIO.Controls.Common;
using ZENBELIO.Data.Controllers.Personnes;
using ZENBELIO.Data.Personnes;

namespace ZENBELIO.Controls.Personnes
{
    public class ComptableView : UserControl
    {
        #region Propriétés

        /// <summary>
        /// Created once in the constructor and never replaced; the Comptable property reads and
        /// writes this controller's Model rather than keeping its own copy.
        /// </summary>
        ZENBELIO.Data.Controllers.Personnes.ComptableController _ComptableController;
        public ZENBELIO.Data.Controllers.Personnes.ComptableController ComptableController
        {
            get { return _ComptableController; }
        }

        public ZENBELIO.Data.Personnes.IComptable Comptable
        {
            get { return _ComptableController.Model; }
            set { _ComptableController.Model = value; }
        }

        /// <summary>
        /// Bound to the same object as the accountant controller, seen as IPersonne; it has no
        /// public accessor and gets its model only through _ComptableController_ModelChanged.
        /// </summary>
        ZENBELIO.Data.Controllers.Personnes.PersonneController _PersonneController;

        #endregion Propriétés

        #region Constructeur

        public ComptableView()
        {
            _ComptableController = new ZENBELIO.Data.Controllers.Personnes.ComptableController();
            _ComptableController.ModelChanged += new EventHandler(_ComptableController_ModelChanged);

            _PersonneController = new ZENBELIO.Data.Controllers.Personnes.PersonneController();
            _PersonneController.ModelChanged += new EventHandler(_PersonneController_ModelChanged);

            // Must run before the control assignments below, because it creates the instances
            // handed to the controllers; assigned earlier they would be null.
            InitializeComponent();

            _UtiliserContactCabinet.Text = "Utiliser l'adresse du cabinet";

            _PersonneController.AppellationCtrl = _Appellation;
            _PersonneController.NomCtrl = _Nom;
            _PersonneController.PrenomCtrl = _Prenom;

            _ComptableController.RegroupementProfessionnelCtrl = _Regroupement;
            _ComptableController.NoPermisCtrl = _NoPermisCPA;
            _ComptableController.UtiliserContactCabinetCtrl = _UtiliserContactCabinet;
            _ComptableController.SignatureFilePathCtrl = _SignatureFilePath;
            _ComptableController.InformationContactCtrl = _InformationsContactView;
            _ComptableController.AdresseCtrl = _AdresseView;
            _ComptableController.PreviewSignature = this._PreviewSignature;
        }

        #endregion Constructeur

        #region Evènements Controller

        void _ComptableController_ModelChanged(object sender, EventArgs e)
        {
            // The explicit cast throws InvalidCastException if the model does not also implement
            // IPersonne; a cleared accountant model clears the person model too, which in turn
            // clears the contact views.
            if (_ComptableController.HasModel)
                _PersonneController.Model = (ZENBELIO.Data.Personnes.IPersonne)_ComptableController.Model;
            else
                _PersonneController.Model = null;
        }

        void _PersonneController_ModelChanged(object sender, EventArgs e)
        {
            // Both sub-views are fed from one InformationContact object: the address view gets the
            // Adresse nested inside it, so the two stay in step.
            if (_PersonneController.HasModel)
            {
                _InformationsContactView.InformationsContact = _PersonneController.Model.InformationContact;
                _AdresseView.Adresse = _PersonneController.Model.InformationContact.Adresse;
            }
            else
            {
                _InformationsContactView.InformationsContact = null;
                _AdresseView.Adresse = null;
            }
        }

        #endregion Evènements Controller

        #region Evènements View 

        /// <summary>
        /// The add and remove accessors attach handlers directly to the inner control's event, so
        /// this view keeps no delegate list of its own and raises nothing itself.
        /// </summary>
        public event System.EventHandler<AppellationEventArgs> AppellationCreateRequest
        {
            add { _Appellation.CreateRequest += value; }
            remove { _Appellation.CreateRequest -= value; }
        }

        public event System.EventHandler<AppellationEventArgs> AppellationEditRequest
        {
            add { _Appellation.EditRequest += value; }
            remove { _Appellation.EditRequest -= value; }
        }

        /// <summary>
        /// Forwarded the same way from the signature path control.
        /// </summary>
        public event System.EventHandler<ZENBELIO.Controls.Common.PathEventArgs> FilePathRequest
        {
            add { _SignatureFilePath.PathRequest += value; }
            remove { _SignatureFilePath.PathRequest -= value; }
        }

        #endregion Evènements View 

        #region Editor généré

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;
        private DevComponents.DotNetBar.LabelX labelX4;
        private ZENBELIO.Controls.Common.TextControl _Regroupement;
        private ZENBELIO.Controls.Common.TextControl _NoPermisCPA;
        private ZENBELIO.Controls.Common.CheckBoxControl _UtiliserContactCabinet;
        private ZENBELIO.Controls.Common.PathControl _SignatureFilePath;
        private DevComponents.DotNetBar.LabelX labelX5;
        private DevComponents.DotNetBar.ExpandablePanel _InformationContactPanel;
        private ZENBELIO.Controls.Coordonnees.AdresseView _AdresseView;
        private ZENBELIO.Controls.Coordonnees.InformationsContactView _InformationsContactView;
        private DevComponents.DotNetBar.ExpandablePanel _IdentificationPanel;
        private AppellationControl _Appellation;
        private DevComponents.DotNetBar.LabelX labelX6;
        private ZENBELIO.Controls.Common.TextControl _Nom;
        private ZENBELIO.Controls.Common.TextControl _Prenom;
        private DevComponents.DotNetBar.LabelX labelX7;
        private DevComponents.DotNetBar.LabelX labelX8;
        private DevComponents.DotNetBar.ExpandablePanel expandablePanel1;
        private DevComponents.DotNetBar.LabelX labelX1;
        private ZENBELIO.Controls.Common.ImageControl _PreviewSignature;
        private DevComponents.DotNetBar.LabelX labelX2;

        /// <summary>
        /// The three panels are docked Top and added in reverse order, so the last added sits
        /// highest: Identification at y=0 with height 109, the accountant panel at 109 with height
        /// 184, and contact information at 109+184=293.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelX4 = new DevComponents.DotNetBar.LabelX();
            this.labelX5 = new DevComponents.DotNetBar.LabelX();
            this._InformationContactPanel = new DevComponents.DotNetBar.ExpandablePanel();
            this._InformationsContactView = new ZENBELIO.Controls.Coordonnees.InformationsContactView();
            this._AdresseView = new ZENBELIO.Controls.Coordonnees.AdresseView();
            this._UtiliserContactCabinet = new ZENBELIO.Controls.Common.CheckBoxControl();
            this._IdentificationPanel = new DevComponents.DotNetBar.ExpandablePanel();
            this._Appellation = new AppellationControl();
            this.labelX6 = new DevComponents.DotNetBar.LabelX();
            this._Nom = new ZENBELIO.Controls.Common.TextControl();
            this._Prenom = new ZENBELIO.Controls.Common.TextControl();
            this.labelX7 = new DevComponents.DotNetBar.LabelX();
            this.labelX8 = new DevComponents.DotNetBar.LabelX();
            this.expandablePanel1 = new DevComponents.DotNetBar.ExpandablePanel();
            this.labelX2 = new DevComponents.DotNetBar.LabelX();
            this._PreviewSignature = new ZENBELIO.Controls.Common.ImageControl();
            this.labelX1 = new DevComponents.DotNetBar.LabelX();
            this._Regroupement = new ZENBELIO.Controls.Common.TextControl();
            this._NoPermisCPA = new ZENBELIO.Controls.Common.TextControl();
            this._SignatureFilePath = new ZENBELIO.Controls.Common.PathControl();
            this._InformationContactPanel.SuspendLayout();
            this._IdentificationPanel.SuspendLayout();
            this.expandablePanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelX4
            // 
            this.labelX4.AutoSize = true;
            this.labelX4.BackgroundStyle.Class = "";
            this.labelX4.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX4.Location = new System.Drawing.Point(3, 27);
            this.labelX4.Name = "labelX4";
            this.labelX4.Size = new System.Drawing.Size(75, 15);
            this.labelX4.TabIndex = 15;
            this.labelX4.Text = "Regroupement";
            // 
            // labelX5
            // 
            this.labelX5.AutoSize = true;
            this.labelX5.BackgroundStyle.Class = "";
            this.labelX5.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX5.Location = new System.Drawing.Point(3, 79);
            this.labelX5.Name = "labelX5";
            this.labelX5.Size = new System.Drawing.Size(50, 15);
            this.labelX5.TabIndex = 18;
            this.labelX5.Text = "Signature";
            // 
            // _InformationContactPanel
            // 
            this._InformationContactPanel.CanvasColor = System.Drawing.SystemColors.Control;
            this._InformationContactPanel.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this._InformationContactPanel.Controls.Add(this._InformationsContactView);
            this._InformationContactPanel.Controls.Add(this._AdresseView);
            this._InformationContactPanel.Controls.Add(this._UtiliserContactCabinet);
            this._InformationContactPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this._InformationContactPanel.ExpandOnTitleClick = true;
            this._InformationContactPanel.Location = new System.Drawing.Point(0, 293);
            this._InformationContactPanel.Name = "_InformationContactPanel";
            this._InformationContactPanel.Size = new System.Drawing.Size(462, 320);
            this._InformationContactPanel.Style.Alignment = System.Drawing.StringAlignment.Center;
            this._InformationContactPanel.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this._InformationContactPanel.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this._InformationContactPanel.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this._InformationContactPanel.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
            this._InformationContactPanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
            this._InformationContactPanel.Style.GradientAngle = 90;
            this._InformationContactPanel.TabIndex = 20;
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
            // _InformationsContactView
            // 
            this._InformationsContactView.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this._InformationsContactView.BackColor = System.Drawing.Color.Transparent;
            this._InformationsContactView.InformationsContact = null;
            this._InformationsContactView.Location = new System.Drawing.Point(3, 197);
            this._InformationsContactView.Name = "_InformationsContactView";
            this._InformationsContactView.Size = new System.Drawing.Size(456, 103);
            this._InformationsContactView.TabIndex = 7;
            // 
            // _AdresseView
            // 
            this._AdresseView.Adresse = null;
            this._AdresseView.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this._AdresseView.BackColor = System.Drawing.Color.Transparent;
            this._AdresseView.Location = new System.Drawing.Point(3, 42);
            this._AdresseView.MaximumSize = new System.Drawing.Size(800, 155);
            this._AdresseView.MinimumSize = new System.Drawing.Size(280, 155);
            this._AdresseView.Name = "_AdresseView";
            this._AdresseView.Size = new System.Drawing.Size(456, 155);
            this._AdresseView.TabIndex = 6;
            // 
            // _UtiliserContactCabinet
            // 
            this._UtiliserContactCabinet.AutoSize = true;
            this._UtiliserContactCabinet.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._UtiliserContactCabinet.Checked = false;
            this._UtiliserContactCabinet.Dock = System.Windows.Forms.DockStyle.Top;
            this._UtiliserContactCabinet.Location = new System.Drawing.Point(0, 22);
            this._UtiliserContactCabinet.MaximumSize = new System.Drawing.Size(2000, 20);
            this._UtiliserContactCabinet.MinimumSize = new System.Drawing.Size(80, 20);
            this._UtiliserContactCabinet.Name = "_UtiliserContactCabinet";
            this._UtiliserContactCabinet.Size = new System.Drawing.Size(462, 20);
            this._UtiliserContactCabinet.TabIndex = 5;
            this._UtiliserContactCabinet.Text = "Utiliser l\'adresse du cabinet";
            // 
            // _IdentificationPanel
            // 
            this._IdentificationPanel.CanvasColor = System.Drawing.SystemColors.Control;
            this._IdentificationPanel.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this._IdentificationPanel.Controls.Add(this._Appellation);
            this._IdentificationPanel.Controls.Add(this.labelX6);
            this._IdentificationPanel.Controls.Add(this._Nom);
            this._IdentificationPanel.Controls.Add(this._Prenom);
            this._IdentificationPanel.Controls.Add(this.labelX7);
            this._IdentificationPanel.Controls.Add(this.labelX8);
            this._IdentificationPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this._IdentificationPanel.ExpandOnTitleClick = true;
            this._IdentificationPanel.Location = new System.Drawing.Point(0, 0);
            this._IdentificationPanel.Name = "_IdentificationPanel";
            this._IdentificationPanel.Size = new System.Drawing.Size(462, 109);
            this._IdentificationPanel.Style.Alignment = System.Drawing.StringAlignment.Center;
            this._IdentificationPanel.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this._IdentificationPanel.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this._IdentificationPanel.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this._IdentificationPanel.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
            this._IdentificationPanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
            this._IdentificationPanel.Style.GradientAngle = 90;
            this._IdentificationPanel.TabIndex = 19;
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
            // _Appellation
            // 
            this._Appellation.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this._Appellation.Appellation = null;
            this._Appellation.AppellationProvider = null;
            this._Appellation.Location = new System.Drawing.Point(90, 30);
            this._Appellation.MaximumSize = new System.Drawing.Size(2000, 20);
            this._Appellation.MinimumSize = new System.Drawing.Size(80, 20);
            this._Appellation.Name = "_Appellation";
            this._Appellation.Size = new System.Drawing.Size(369, 20);
            this._Appellation.TabIndex = 7;
            // 
            // labelX6
            // 
            this.labelX6.AutoSize = true;
            this.labelX6.BackgroundStyle.Class = "";
            this.labelX6.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX6.Location = new System.Drawing.Point(3, 32);
            this.labelX6.Name = "labelX6";
            this.labelX6.Size = new System.Drawing.Size(57, 15);
            this.labelX6.TabIndex = 7;
            this.labelX6.Text = "Appellation";
            // 
            // _Nom
            // 
            this._Nom.AcceptsTab = false;
            this._Nom.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this._Nom.Location = new System.Drawing.Point(90, 82);
            this._Nom.MaximumSize = new System.Drawing.Size(2000, 20);
            this._Nom.MinimumSize = new System.Drawing.Size(30, 20);
            this._Nom.Multiline = false;
            this._Nom.Name = "_Nom";
            this._Nom.ReadOnly = false;
            this._Nom.Size = new System.Drawing.Size(369, 20);
            this._Nom.TabIndex = 1;
            this._Nom.WatermarkText = "";
            // 
            // _Prenom
            // 
            this._Prenom.AcceptsTab = false;
            this._Prenom.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this._Prenom.Location = new System.Drawing.Point(90, 56);
            this._Prenom.MaximumSize = new System.Drawing.Size(2000, 20);
            this._Prenom.MinimumSize = new System.Drawing.Size(30, 20);
            this._Prenom.Multiline = false;
            this._Prenom.Name = "_Prenom";
            this._Prenom.ReadOnly = false;
            this._Prenom.Size = new System.Drawing.Size(369, 20);
            this._Prenom.TabIndex = 0;
            this._Prenom.WatermarkText = "";
            // 
            // labelX7
            // 
            this.labelX7.AutoSize = true;
            this.labelX7.BackgroundStyle.Class = "";
            this.labelX7.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX7.Location = new System.Drawing.Point(3, 58);
            this.labelX7.Name = "labelX7";
            this.labelX7.Size = new System.Drawing.Size(41, 15);
            this.labelX7.TabIndex = 5;
            this.labelX7.Text = "Prénom";
            // 
            // labelX8
            // 
            this.labelX8.AutoSize = true;
            this.labelX8.BackgroundStyle.Class = "";
            this.labelX8.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX8.Location = new System.Drawing.Point(3, 84);
            this.labelX8.Name = "labelX8";
            this.labelX8.Size = new System.Drawing.Size(26, 15);
            this.labelX8.TabIndex = 4;
            this.labelX8.Text = "Nom";
            // 
            // expandablePanel1
            // 
            this.expandablePanel1.CanvasColor = System.Drawing.SystemColors.Control;
            this.expandablePanel1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.expandablePanel1.Controls.Add(this.labelX2);
            this.expandablePanel1.Controls.Add(this._NoPermisCPA);
            this.expandablePanel1.Controls.Add(this._PreviewSignature);
            this.expandablePanel1.Controls.Add(this.labelX1);
            this.expandablePanel1.Controls.Add(this.labelX4);
            this.expandablePanel1.Controls.Add(this._Regroupement);
            this.expandablePanel1.Controls.Add(this._SignatureFilePath);
            this.expandablePanel1.Controls.Add(this.labelX5);
            this.expandablePanel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.expandablePanel1.ExpandOnTitleClick = true;
            this.expandablePanel1.Location = new System.Drawing.Point(0, 109);
            this.expandablePanel1.Name = "expandablePanel1";
            this.expandablePanel1.Size = new System.Drawing.Size(462, 184);
            this.expandablePanel1.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.expandablePanel1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.expandablePanel1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.expandablePanel1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.expandablePanel1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
            this.expandablePanel1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
            this.expandablePanel1.Style.GradientAngle = 90;
            this.expandablePanel1.TabIndex = 21;
            this.expandablePanel1.TitleHeight = 22;
            this.expandablePanel1.TitleStyle.Alignment = System.Drawing.StringAlignment.Center;
            this.expandablePanel1.TitleStyle.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.expandablePanel1.TitleStyle.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.expandablePanel1.TitleStyle.Border = DevComponents.DotNetBar.eBorderType.RaisedInner;
            this.expandablePanel1.TitleStyle.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.expandablePanel1.TitleStyle.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.expandablePanel1.TitleStyle.GradientAngle = 90;
            this.expandablePanel1.TitleText = "Comptable";
            // 
            // labelX2
            // 
            this.labelX2.AutoSize = true;
            this.labelX2.BackgroundStyle.Class = "";
            this.labelX2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX2.Location = new System.Drawing.Point(3, 53);
            this.labelX2.Name = "labelX2";
            this.labelX2.Size = new System.Drawing.Size(57, 15);
            this.labelX2.TabIndex = 22;
            this.labelX2.Text = "No. Permis";
            // 
            // _NoPermisCPA
            // 
            this._NoPermisCPA.AcceptsTab = false;
            this._NoPermisCPA.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this._NoPermisCPA.Location = new System.Drawing.Point(90, 51);
            this._NoPermisCPA.MaximumSize = new System.Drawing.Size(2000, 20);
            this._NoPermisCPA.MinimumSize = new System.Drawing.Size(30, 20);
            this._NoPermisCPA.Multiline = false;
            this._NoPermisCPA.Name = "_NoPermisCPA";
            this._NoPermisCPA.ReadOnly = false;
            this._NoPermisCPA.Size = new System.Drawing.Size(369, 20);
            this._NoPermisCPA.TabIndex = 3;
            this._NoPermisCPA.WatermarkText = "";
            // 
            // _PreviewSignature
            // 
            this._PreviewSignature.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this._PreviewSignature.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._PreviewSignature.Image = null;
            this._PreviewSignature.Location = new System.Drawing.Point(3, 121);
            this._PreviewSignature.Name = "_PreviewSignature";
            this._PreviewSignature.Size = new System.Drawing.Size(456, 57);
            this._PreviewSignature.TabIndex = 20;
            // 
            // labelX1
            // 
            this.labelX1.AutoSize = true;
            this.labelX1.BackgroundStyle.Class = "";
            this.labelX1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX1.Location = new System.Drawing.Point(3, 100);
            this.labelX1.Name = "labelX1";
            this.labelX1.Size = new System.Drawing.Size(112, 15);
            this.labelX1.TabIndex = 8;
            this.labelX1.Text = "Aperçu de la signature";
            // 
            // _Regroupement
            // 
            this._Regroupement.AcceptsTab = false;
            this._Regroupement.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this._Regroupement.Location = new System.Drawing.Point(90, 25);
            this._Regroupement.MaximumSize = new System.Drawing.Size(2000, 20);
            this._Regroupement.MinimumSize = new System.Drawing.Size(30, 20);
            this._Regroupement.Multiline = false;
            this._Regroupement.Name = "_Regroupement";
            this._Regroupement.ReadOnly = false;
            this._Regroupement.Size = new System.Drawing.Size(369, 20);
            this._Regroupement.TabIndex = 2;
            this._Regroupement.WatermarkText = "";
            // 
            // _SignatureFilePath
            // 
            this._SignatureFilePath.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this._SignatureFilePath.Filters = null;
            this._SignatureFilePath.Location = new System.Drawing.Point(90, 77);
            this._SignatureFilePath.MaximumSize = new System.Drawing.Size(2000, 20);
            this._SignatureFilePath.MinimumSize = new System.Drawing.Size(30, 20);
            this._SignatureFilePath.Name = "_SignatureFilePath";
            this._SignatureFilePath.Path = "";
            this._SignatureFilePath.PathType = ZENBELIO.Data.Controllers.Common.PathType.File;
            this._SignatureFilePath.SaveFile = false;
            this._SignatureFilePath.Size = new System.Drawing.Size(369, 20);
            this._SignatureFilePath.TabIndex = 4;
            // 
            // ComptableView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this._InformationContactPanel);
            this.Controls.Add(this.expandablePanel1);
            this.Controls.Add(this._IdentificationPanel);
            this.Name = "ComptableView";
            this.Size = new System.Drawing.Size(462, 600);
            this._InformationContactPanel.ResumeLayout(false);
            this._InformationContactPanel.PerformLayout();
            this._IdentificationPanel.ResumeLayout(false);
            this._IdentificationPanel.PerformLayout();
            this.expandablePanel1.ResumeLayout(false);
            this.expandablePanel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}

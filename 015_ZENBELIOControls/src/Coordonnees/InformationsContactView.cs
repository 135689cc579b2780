/*
 * Builds a contact-details panel with inputs for a main telephone and its extension, another
 * telephone and its extension, a fax number and an email address, laid out in a four-column table.
 * The constructor creates the controller, builds the child controls, and then hands each input
 * control to the controller. The InformationsContact property reads and writes the controller's
 * Model directly. The email box is forced to lowercase before it can pass validation.
 */
using DevComponents.DotNetBar;
using ZENBELIO.Data;
using ZENBELIO.Data.Controllers;
using ZENBELIO.Data.Controllers.Common;
using ZENBELIO.Data.Controllers.Coordonnees;
using ZENBELIO.Data.Coordonnees;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace ZENBELIO.Controls.Coordonnees
{
    public class InformationsContactView : UserControl, IControl
    {
        /// <summary>
        /// Created before InitializeComponent runs, but given its input controls only after it,
        /// because those fields are still null until InitializeComponent has built them.
        /// </summary>
        private InformationsContactController _InformationsContactController;

        private System.ComponentModel.IContainer components = null;
        private ZENBELIO.Controls.Common.TextControl _TelephonePoste;
        private ZENBELIO.Controls.Common.EmailControl _Email;
        private ZENBELIO.Controls.Common.TextControl _AutreTelephonePoste;
        private ZENBELIO.Controls.Common.TelephoneControl _Telecopieur;
        private ZENBELIO.Controls.Common.TelephoneControl _Telephone;
        private ZENBELIO.Controls.Common.TelephoneControl _AutreTelephone;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private DevComponents.DotNetBar.LabelX labelX3;
        private DevComponents.DotNetBar.LabelX labelX2;
        private DevComponents.DotNetBar.LabelX labelX1;
        private DevComponents.DotNetBar.LabelX labelX4;
        private DevComponents.DotNetBar.LabelX labelX5;
        private DevComponents.DotNetBar.LabelX labelX6;

        public InformationsContactController InformationsContactController => _InformationsContactController;

        public IInformationsContact InformationsContact
        {
            get => _InformationsContactController.Model;
            set => _InformationsContactController.Model = value;
        }

        public InformationsContactView()
        {
            _InformationsContactController = new InformationsContactController();
            InitializeComponent();
            _InformationsContactController.TelephoneCtrl = _Telephone;
            _InformationsContactController.TelephonePosteCtrl = _TelephonePoste;
            _InformationsContactController.AutreTelephoneCtrl = _AutreTelephone;
            _InformationsContactController.AutreTelephonePosteCtrl = _AutreTelephonePoste;
            _InformationsContactController.TelecopieurCtrl = _Telecopieur;
            _InformationsContactController.EmailCtrl = _Email;

            // Subscribed after InitializeComponent, because _Email does not exist before that
            // call.
            _Email.Validating += _Email_Validating;
        }

        private void _Email_Validating(Object sender, CancelEventArgs e)
        {
            if (_Email.Text != _Email.Text.ToLower())
            {
                e.Cancel = true;
                _Email.Text = _Email.Text.ToLower();
            }
        }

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
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.labelX3 = new DevComponents.DotNetBar.LabelX();
            this.labelX2 = new DevComponents.DotNetBar.LabelX();
            this._Email = new ZENBELIO.Controls.Common.EmailControl();
            this._Telecopieur = new ZENBELIO.Controls.Common.TelephoneControl();
            this._AutreTelephone = new ZENBELIO.Controls.Common.TelephoneControl();
            this._AutreTelephonePoste = new ZENBELIO.Controls.Common.TextControl();
            this._Telephone = new ZENBELIO.Controls.Common.TelephoneControl();
            this._TelephonePoste = new ZENBELIO.Controls.Common.TextControl();
            this.labelX1 = new DevComponents.DotNetBar.LabelX();
            this.labelX4 = new DevComponents.DotNetBar.LabelX();
            this.labelX5 = new DevComponents.DotNetBar.LabelX();
            this.labelX6 = new DevComponents.DotNetBar.LabelX();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 4;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 98F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.labelX3, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.labelX2, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this._Email, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this._Telecopieur, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this._AutreTelephone, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this._AutreTelephonePoste, 3, 1);
            this.tableLayoutPanel1.Controls.Add(this._Telephone, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this._TelephonePoste, 3, 0);
            this.tableLayoutPanel1.Controls.Add(this.labelX1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.labelX4, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.labelX5, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.labelX6, 2, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(2);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 5;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(283, 101);
            this.tableLayoutPanel1.TabIndex = 12;
            // 
            // labelX3
            // 
            this.labelX3.AutoSize = true;
            this.labelX3.BackgroundStyle.Class = "";
            this.labelX3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelX3.Location = new System.Drawing.Point(3, 53);
            this.labelX3.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.labelX3.Name = "labelX3";
            this.labelX3.Size = new System.Drawing.Size(60, 15);
            this.labelX3.TabIndex = 14;
            this.labelX3.Text = "Télécopieur";
            // 
            // labelX2
            // 
            this.labelX2.AutoSize = true;
            this.labelX2.BackgroundStyle.Class = "";
            this.labelX2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelX2.Location = new System.Drawing.Point(3, 29);
            this.labelX2.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.labelX2.Name = "labelX2";
            this.labelX2.Size = new System.Drawing.Size(80, 15);
            this.labelX2.TabIndex = 13;
            this.labelX2.Text = "Autre téléphone";
            // 
            // _Email
            // 
            this._Email.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.tableLayoutPanel1.SetColumnSpan(this._Email, 3);
            this._Email.Location = new System.Drawing.Point(100, 74);
            this._Email.Margin = new System.Windows.Forms.Padding(2);
            this._Email.MaximumSize = new System.Drawing.Size(2000, 20);
            this._Email.MinimumSize = new System.Drawing.Size(80, 20);
            this._Email.Name = "_Email";
            this._Email.Size = new System.Drawing.Size(181, 20);
            this._Email.TabIndex = 11;
            // 
            // _Telecopieur
            // 
            this._Telecopieur.Dock = System.Windows.Forms.DockStyle.Fill;
            this._Telecopieur.Location = new System.Drawing.Point(100, 50);
            this._Telecopieur.Margin = new System.Windows.Forms.Padding(2, 2, 2, 0);
            this._Telecopieur.Name = "_Telecopieur";
            this._Telecopieur.Size = new System.Drawing.Size(77, 22);
            this._Telecopieur.TabIndex = 9;
            // 
            // _AutreTelephone
            // 
            this._AutreTelephone.Dock = System.Windows.Forms.DockStyle.Fill;
            this._AutreTelephone.Location = new System.Drawing.Point(100, 26);
            this._AutreTelephone.Margin = new System.Windows.Forms.Padding(2, 2, 2, 0);
            this._AutreTelephone.Name = "_AutreTelephone";
            this._AutreTelephone.Size = new System.Drawing.Size(77, 22);
            this._AutreTelephone.TabIndex = 5;
            // 
            // _AutreTelephonePoste
            // 
            this._AutreTelephonePoste.AcceptsTab = false;
            this._AutreTelephonePoste.Dock = System.Windows.Forms.DockStyle.Fill;
            this._AutreTelephonePoste.Location = new System.Drawing.Point(218, 26);
            this._AutreTelephonePoste.Margin = new System.Windows.Forms.Padding(2);
            this._AutreTelephonePoste.MaximumSize = new System.Drawing.Size(2000, 20);
            this._AutreTelephonePoste.MinimumSize = new System.Drawing.Size(30, 20);
            this._AutreTelephonePoste.Multiline = false;
            this._AutreTelephonePoste.Name = "_AutreTelephonePoste";
            this._AutreTelephonePoste.ReadOnly = false;
            this._AutreTelephonePoste.Size = new System.Drawing.Size(63, 20);
            this._AutreTelephonePoste.TabIndex = 7;
            this._AutreTelephonePoste.WatermarkText = "";
            // 
            // _Telephone
            // 
            this._Telephone.Dock = System.Windows.Forms.DockStyle.Fill;
            this._Telephone.Location = new System.Drawing.Point(100, 2);
            this._Telephone.Margin = new System.Windows.Forms.Padding(2, 2, 2, 0);
            this._Telephone.Name = "_Telephone";
            this._Telephone.Size = new System.Drawing.Size(77, 22);
            this._Telephone.TabIndex = 1;
            // 
            // _TelephonePoste
            // 
            this._TelephonePoste.AcceptsTab = false;
            this._TelephonePoste.Dock = System.Windows.Forms.DockStyle.Fill;
            this._TelephonePoste.Location = new System.Drawing.Point(218, 2);
            this._TelephonePoste.Margin = new System.Windows.Forms.Padding(2);
            this._TelephonePoste.MaximumSize = new System.Drawing.Size(2000, 20);
            this._TelephonePoste.MinimumSize = new System.Drawing.Size(30, 20);
            this._TelephonePoste.Multiline = false;
            this._TelephonePoste.Name = "_TelephonePoste";
            this._TelephonePoste.ReadOnly = false;
            this._TelephonePoste.Size = new System.Drawing.Size(63, 20);
            this._TelephonePoste.TabIndex = 3;
            this._TelephonePoste.WatermarkText = "";
            // 
            // labelX1
            // 
            this.labelX1.AutoSize = true;
            this.labelX1.BackgroundStyle.Class = "";
            this.labelX1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelX1.Location = new System.Drawing.Point(3, 5);
            this.labelX1.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.labelX1.Name = "labelX1";
            this.labelX1.Size = new System.Drawing.Size(55, 15);
            this.labelX1.TabIndex = 12;
            this.labelX1.Text = "Téléphone";
            // 
            // labelX4
            // 
            this.labelX4.AutoSize = true;
            this.labelX4.BackgroundStyle.Class = "";
            this.labelX4.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelX4.Location = new System.Drawing.Point(3, 77);
            this.labelX4.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.labelX4.Name = "labelX4";
            this.labelX4.Size = new System.Drawing.Size(41, 15);
            this.labelX4.TabIndex = 15;
            this.labelX4.Text = "Courriel";
            // 
            // labelX5
            // 
            this.labelX5.AutoSize = true;
            this.labelX5.BackgroundStyle.Class = "";
            this.labelX5.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelX5.Location = new System.Drawing.Point(182, 5);
            this.labelX5.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.labelX5.Name = "labelX5";
            this.labelX5.Size = new System.Drawing.Size(31, 15);
            this.labelX5.TabIndex = 16;
            this.labelX5.Text = "Poste";
            // 
            // labelX6
            // 
            this.labelX6.AutoSize = true;
            this.labelX6.BackgroundStyle.Class = "";
            this.labelX6.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelX6.Location = new System.Drawing.Point(182, 29);
            this.labelX6.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.labelX6.Name = "labelX6";
            this.labelX6.Size = new System.Drawing.Size(31, 15);
            this.labelX6.TabIndex = 17;
            this.labelX6.Text = "Poste";
            // 
            // InformationsContactView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "InformationsContactView";
            this.Size = new System.Drawing.Size(283, 101);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}

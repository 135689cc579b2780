/*
 * Binds the IGRF export section of the configuration to a check box and a file path picker.
 * Toggling the box enables or disables the picker and stores the flag, and each path change is
 * written straight into the same config object. Nothing here saves it; that is left to whoever
 * owns the config.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using ZENBELIO.Core.Config;
using ZENBELIO.Data.Controllers.Common;



namespace ZENBELIO.Config.UI
{
	/// <summary>
	/// Description résumée de ZENBELIOExportIGRFView.
	/// </summary>
	public class ZENBELIOExportIGRFView : UserControl
	{

		#region propriétées

		public ZENBELIOExportConfig ExportConfig
		{
			get { return _ExportConfig; }
		}
		#endregion

		#region Constructeur

		/// <summary>
		/// Constructeur de la classe ZENBELIOExportIGRFView.
		/// </summary>
		/// <param name="_ExportConfig">config d'export pour les fichier IGRF. Ne peut pas être null.</param>
		public ZENBELIOExportIGRFView(ZENBELIOExportConfig _ExportConfig)
		{
			this._ExportConfig = _ExportConfig;
			//initialise les composants de la form.
			InitializeComponent();

			// CheckedChanged is already wired by InitializeComponent, so a true value fires the
			// handler here; the explicit Enabled below also covers a false value, which raises no
			// event.
			_IGRFUnique.Checked = _ExportConfig.IGRFUnique;
			// These replace the designer values SaveFile false and Filters null.
			_IGRFPath.PathType = PathType.File;
			_IGRFPath.SaveFile = true;
			_IGRFPath.Filters = "Fichier IGRF (*.gfi) | *.gfi";
			_IGRFPath.Enabled = _IGRFUnique.Checked;
			// The path is set before PathChanged is subscribed, so loading the stored value does
			// not write it back into the config.
			_IGRFPath.Path = _ExportConfig.IGRFUniquePath;
			_IGRFPath.PathChanged += _IGRFPath_PathChanged;
		}

		void _IGRFPath_PathChanged(object sender, EventArgs e)
		{
			_ExportConfig.IGRFUniquePath = _IGRFPath.Path;
		}
		#endregion

		#region Méthodes

		/// <summary>
		/// Evenement change sur la check box unique.
		/// </summary>
		void _IGRFUnique_CheckedChanged(object sender, EventArgs e)
		{
			_IGRFPath.Enabled = _IGRFUnique.Checked;
			_ExportConfig.IGRFUnique = _IGRFUnique.Checked;
		}

		#region Nettoyage des ressources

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

		#endregion

		#region IHM

		

		/// <summary> 
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent()
		{
			this.label25 = new System.Windows.Forms.Label();
			this._IGRFUnique = new System.Windows.Forms.CheckBox();
			this._IGRFPath = new ZENBELIO.Controls.Common.PathControl();
			this.SuspendLayout();
			// 
			// label25
			// 
			this.label25.Dock = System.Windows.Forms.DockStyle.Top;
			this.label25.Location = new System.Drawing.Point(7, 30);
			this.label25.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.label25.Name = "label25";
			this.label25.Padding = new System.Windows.Forms.Padding(13, 0, 0, 0);
			this.label25.Size = new System.Drawing.Size(553, 36);
			this.label25.TabIndex = 46;
			this.label25.Text = "Cette option vous permet d\'exporter tous vos client vers le même et unique fichier" +
					" IGRF. Attention, le fichier sera remplacé à chaque exportation.";
			// 
			// _IGRFUnique
			// 
			this._IGRFUnique.AutoSize = true;
			this._IGRFUnique.Dock = System.Windows.Forms.DockStyle.Top;
			this._IGRFUnique.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this._IGRFUnique.Location = new System.Drawing.Point(7, 6);
			this._IGRFUnique.Margin = new System.Windows.Forms.Padding(4);
			this._IGRFUnique.Name = "_IGRFUnique";
			this._IGRFUnique.Padding = new System.Windows.Forms.Padding(4, 0, 0, 0);
			this._IGRFUnique.Size = new System.Drawing.Size(553, 24);
			this._IGRFUnique.TabIndex = 42;
			this._IGRFUnique.Text = "Fichier IGRF unique";
			this._IGRFUnique.UseVisualStyleBackColor = true;
			this._IGRFUnique.CheckedChanged += new System.EventHandler(this._IGRFUnique_CheckedChanged);
			// 
			// _IGRFPath
			// 
			this._IGRFPath.Dock = System.Windows.Forms.DockStyle.Top;
			this._IGRFPath.Filters = null;
			this._IGRFPath.Location = new System.Drawing.Point(7, 66);
			this._IGRFPath.Margin = new System.Windows.Forms.Padding(5);
			this._IGRFPath.MaximumSize = new System.Drawing.Size(2667, 25);
			this._IGRFPath.MinimumSize = new System.Drawing.Size(40, 25);
			this._IGRFPath.Name = "_IGRFPath";
			this._IGRFPath.Path = "";
			this._IGRFPath.PathType = ZENBELIO.Data.Controllers.Common.PathType.File;
			this._IGRFPath.SaveFile = false;
			this._IGRFPath.Size = new System.Drawing.Size(553, 25);
			this._IGRFPath.TabIndex = 47;
			// 
			// ZENBELIOExportIGRFView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._IGRFPath);
			this.Controls.Add(this.label25);
			this.Controls.Add(this._IGRFUnique);
			this.Margin = new System.Windows.Forms.Padding(4);
			this.Name = "ZENBELIOExportIGRFView";
			this.Padding = new System.Windows.Forms.Padding(7, 6, 7, 6);
			this.Size = new System.Drawing.Size(567, 354);
			this.ResumeLayout(false);
			this.PerformLayout();

		}



		#endregion
		#endregion

		#region Champs
		private ZENBELIOExportConfig _ExportConfig;
		/// <summary>
		/// Container de composants.
		/// </summary>
		private IContainer components;
		private Label label25;
		private CheckBox _IGRFUnique;
		private ZENBELIO.Controls.Common.PathControl _IGRFPath;
		#endregion
	}
}

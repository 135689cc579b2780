#pragma warning disable 1591
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ZENBELIO.Controls.Entreprises.Clients;
using Commons.FormManagement.ObjectManipulation;

namespace ZENBELIO.UI.Entreprises {
	public class IdentificationClientWrapper : UserControl {
		private readonly global::ZENBELIO.Core.Managers.ICommonDataManager _commonDataManager;
		private readonly Commons.FormManagement.IFormManager _formManager;
		private readonly global::ZENBELIO.Core.Managers.IEntrepriseClientManager _entrepriseClientManager;
		private readonly global::ZENBELIO.Core.Managers.IAgricoleManager _agricoleManager;
		private readonly global::ZENBELIO.Core.Managers.IFiscalManager fiscalManager;
		private readonly global::ZENBELIO.Core.Managers.IChiffrierManager chiffrierManager;
		private readonly global::ZENBELIO.Core.Managers.IActiveYearProvider activeYearProvider;
		private readonly global::ZENBELIO.Core.Config.IGEFConfigManager configManager;

		public IdentificationClientWrapper() {
			this.InitializeComponent();

			this.identificationClientView1.CreateComptable += this.IdentificationClientView1CreateComptable;
			this.identificationClientView1.EditComptable += this.IdentificationClientView1EditComptable;

			this.identificationClientView1.CreatePersonne += this.IdentificationClientView1CreatePersonne;
			this.identificationClientView1.EditPersonne += this.IdentificationClientView1EditPersonne;

			this.identificationClientView1.EntrepriseClient = null;
		}

		public IdentificationClientWrapper(
			global::ZENBELIO.Core.Managers.ICommonDataManager commonDataManager,
			Commons.FormManagement.IFormManager formManager,
			global::ZENBELIO.Core.Managers.IEntrepriseClientManager entrepriseClientManager,
			global::ZENBELIO.Core.Managers.IAgricoleManager agricoleManager,
			global::ZENBELIO.Core.Managers.IFiscalManager fiscalManager,
			global::ZENBELIO.Core.Managers.IChiffrierManager chiffrierManager,
			global::ZENBELIO.Core.Managers.IActiveYearProvider activeYearProvider,
			global::ZENBELIO.Core.Config.IGEFConfigManager configManager,
			global::ZENBELIO.Managers.IGEFActionManager actionManager)
			: this() {
			if (commonDataManager == null) {
				throw new ArgumentNullException("commonDataManager");
			}
			if (formManager == null) {
				throw new ArgumentNullException("formManager");
			}
			if (entrepriseClientManager == null) {
				throw new ArgumentNullException("entrepriseClientManager");
			}
			if (agricoleManager == null) {
				throw new ArgumentNullException("agricoleManager");
			}
			if (fiscalManager == null) {
				throw new ArgumentNullException("fiscalManager");
			}
			if (chiffrierManager == null) {
				throw new ArgumentNullException("chiffrierManager");
			}
			if (activeYearProvider == null) {
				throw new ArgumentNullException("activeYearProvider");
			}
			if (configManager == null) {
				throw new ArgumentNullException("configManager");
			}
			if(actionManager == null) {
				throw new ArgumentNullException("actionManager" );
			}

			this.identificationClientView1.SetEntrepriseClientManager(entrepriseClientManager);

			this._entrepriseClientManager = entrepriseClientManager;
			this._agricoleManager = agricoleManager;
			this.fiscalManager = fiscalManager;
			this.chiffrierManager = chiffrierManager;
			this.activeYearProvider = activeYearProvider;
			this.configManager = configManager;

			this._formManager = formManager;
			this._commonDataManager = commonDataManager;

			this._entrepriseClientManager.EntrepriseClientChanged += this.OnEntrepriseClientManagerOnEntrepriseClientChanged;
			this._agricoleManager.Changed += this.OnEntrepriseClientManagerOnEntrepriseClientChanged;

			string pathAgfip = configManager.Config.AppPaths[Core.Config.AppPaths.CommonData];
			string pathBase = string.Format("{0}\\{1}", actionManager.getChiffrierPath(), activeYearProvider.Year);
			this.identificationClientView1.SetPathAgri(pathAgfip, pathBase);
		}

		~IdentificationClientWrapper() {
			this.identificationClientView1.CreateComptable -= this.IdentificationClientView1CreateComptable;
			this.identificationClientView1.EditComptable -= this.IdentificationClientView1EditComptable;

			this.identificationClientView1.CreatePersonne -= this.IdentificationClientView1CreatePersonne;
			this.identificationClientView1.EditPersonne -= this.IdentificationClientView1EditPersonne;

			if (this._entrepriseClientManager != null) {
				this._entrepriseClientManager.EntrepriseClientChanged -= this.OnEntrepriseClientManagerOnEntrepriseClientChanged;
			}
			if (this._agricoleManager != null) {
				this._agricoleManager.Changed -= this.OnEntrepriseClientManagerOnEntrepriseClientChanged;
			}
		}

		protected override void OnVisibleChanged(EventArgs e) {
			base.OnVisibleChanged(e);
			ShowData();
		}

		private void ShowData() {
			if(this.InvokeRequired) {
				this.Invoke(new MethodInvoker(ShowData));
				return;
			}
			if(!identificationClientView1.Visible) {
				return;
			}

			this.identificationClientView1.EntrepriseClientController.ReadOnly = this._entrepriseClientManager.GestionClientPluginLoaded;
			this.identificationClientView1.SetYear(Int32.Parse(this.activeYearProvider.Year));
			this.identificationClientView1.InstitutionsFinancieres = this._commonDataManager.Cabinet.InstitutionsFinancieres;
			this.identificationClientView1.Fournisseurs = this._commonDataManager.Cabinet.Fournisseurs;
			this.identificationClientView1.ChiffrierManager = this.chiffrierManager;

			this.identificationClientView1.EntrepriseClient = this._entrepriseClientManager.EntrepriseClient;
			this.identificationClientView1.Superficies = this._agricoleManager.Superficies;
			this.identificationClientView1.Contingents = this._agricoleManager.Contingents;
			this.identificationClientView1.UPClient = this._agricoleManager.UniteProductivesClient;
			this.identificationClientView1.UPs = this._agricoleManager.UnitesProductives;
			this.identificationClientView1.PartiePersonnelles = this.fiscalManager.PartiePersonnelles.Values;
			this.identificationClientView1.SousLignesAffectees = this.fiscalManager.SousLigneParPartieType;
		}

		private void OnEntrepriseClientManagerOnEntrepriseClientChanged(object sender, EventArgs e) {
			ShowData();
		}

		private void IdentificationClientView1CreatePersonne(object sender, Controls.Personnes.PersonneEventArgs e) {
			e.Personne = _formManager.Create<global::ZENBELIO.Data.Personnes.IPersonne>();
			if(e.Personne != null) {
				this._entrepriseClientManager.PersonneProvider.Add(e.Personne);
			}
		}

		private void IdentificationClientView1EditPersonne(object sender, Controls.Personnes.PersonneEventArgs e) {
			this._formManager.Modify<global::ZENBELIO.Data.Personnes.IPersonne>(e.Personne);
		}

		private void IdentificationClientView1CreateComptable(object sender, global::ZENBELIO.Data.Personnes.ComptableEventArgs e) {
			e.Comptable = _formManager.Create<global::ZENBELIO.Data.Personnes.IComptable>();
			if(e.Comptable != null) {
				this._commonDataManager.Cabinet.Comptables.Add(e.Comptable);
			}
		}

		private void IdentificationClientView1EditComptable(object sender, global::ZENBELIO.Data.Personnes.ComptableEventArgs e) {
			this._formManager.Modify<global::ZENBELIO.Data.Personnes.IComptable>(e.Comptable);
		}

		public void DisplayTab(IdentificationClientView.Tabs tab) {
			this.identificationClientView1.DisplayTab(tab);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if(disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		#region Designer

		private System.ComponentModel.IContainer components = null;
		private ZENBELIO.Controls.Entreprises.Clients.IdentificationClientView2 identificationClientView1;
		
		private void InitializeComponent() {
			this.identificationClientView1 = new ZENBELIO.Controls.Entreprises.Clients.IdentificationClientView2();
			this.SuspendLayout();
			// 
			// identificationClientView1
			// 
			this.identificationClientView1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.identificationClientView1.EntrepriseClient = null;
			this.identificationClientView1.Location = new System.Drawing.Point(0, 0);
			this.identificationClientView1.Margin = new System.Windows.Forms.Padding(5);
			this.identificationClientView1.Name = "identificationClientView1";
			this.identificationClientView1.Size = new System.Drawing.Size(967, 658);
			this.identificationClientView1.TabIndex = 0;
			// 
			// IdentificationClientWrapper
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.identificationClientView1);
			this.Margin = new System.Windows.Forms.Padding(4);
			this.Name = "IdentificationClientWrapper";
			this.Size = new System.Drawing.Size(967, 658);
			this.ResumeLayout(false);
		}
		#endregion
	}
}

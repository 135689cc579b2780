/*
 * Runs a client identification screen: a fixed left column of menu buttons and a right panel
 * holding ten sub-controls, of which only one is visible at a time. The constructor builds the
 * designer layout, stacks the sub-controls in the right panel, creates one
 * EntrepriseClientController and hands it to most of them. Each menu click, and DisplayTab, goes
 * through Clear and then shows one sub-control and checks its button. Collections, paths and
 * managers set from outside are passed straight to the sub-control that uses them, and controller
 * events keep the Agricole button and the owners button caption in step with the model.
 */
#region Using Directives

using ZENBELIO.Controls.Entreprises.Clients.Proprietaires;
using ZENBELIO.Core.Managers;
using ZENBELIO.Data.Agricole.Contingents;
using ZENBELIO.Data.Agricole.Superficies;
using ZENBELIO.Data.Agricole.UnitesProductives;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Controllers.Entreprises.Clients;
using ZENBELIO.Data.Entreprises;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Entreprises.Clients.Proprietaires;
using ZENBELIO.Data.Fiscal;
using ZENBELIO.Data.Fournisseurs;
using ZENBELIO.Data.Personnes;
using ProprietaireUnique = ZENBELIO.Data.Entreprises.Clients.Proprietaires.ProprietaireUnique;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevComponents.DotNetBar;


#endregion

namespace ZENBELIO.Controls.Entreprises.Clients
{
	public partial class IdentificationClientView2 : UserControl
	{
        /// <summary>
        /// Only the mandate and print-options panels get the manager. Initialize never gives these
        /// two the shared controller, so this call is how they get their data access.
        /// </summary>
        public void SetEntrepriseClientManager(IEntrepriseClientManager entrepriseClientManager)
       {
		   userControlMandat.SetEntrepriseClientManager(entrepriseClientManager);
		   userControlPrintOptions.SetEntrepriseClientManager(entrepriseClientManager);
		}
		/// <summary>
		/// Both paths go only to the agricultural panel, which keeps them in its own properties.
		/// </summary>
		public void SetPathAgri(string commondata, string clientdata)
		{
			this.userControlAgricole.CommonDataPath = commondata;
			this.userControlAgricole.ClientPath = clientdata;
		}
		#region fields

		/// <summary>
		/// A single controller shared by eight sub-controls, so an edit made in one panel is seen
		/// through the same Model in the others. It is created once in the constructor and never
		/// replaced.
		/// </summary>
		private readonly EntrepriseClientController entrepriseClientController;

		#endregion

		#region menu

		/// <summary>
		/// Every panel starts hidden and fills the content area. They all sit on top of each other
		/// in panelContent, so their Visible flags alone decide which one is shown.
		/// </summary>
		private readonly UserControlIdentification userControlIdentification = new UserControlIdentification { Visible = false, Dock = DockStyle.Fill };
		private readonly UserControlEntreprise userControlEntreprise = new UserControlEntreprise { Visible = false, Dock = DockStyle.Fill };
		private readonly UserControlMandat userControlMandat = new UserControlMandat { Visible = false, Dock = DockStyle.Fill};
		private readonly UserControlAgricole userControlAgricole = new UserControlAgricole { Visible = false, Dock = DockStyle.Fill };
		private readonly UserControlMainOeuvre userControlMainOeuvre = new UserControlMainOeuvre { Visible = false, Dock = DockStyle.Fill };
		private readonly UserControlPartiePersonnelle userControlPartiePersonnelle = new UserControlPartiePersonnelle { Visible = false, Dock = DockStyle.Fill };
		private readonly UserControlCompteBancaire userControlCompteBancaire = new UserControlCompteBancaire { Visible = false, Dock = DockStyle.Fill };
		private readonly UserControlFiscal userControlFiscal = new UserControlFiscal { Visible = false, Dock = DockStyle.Fill };
		/// <summary>
		/// This control is the one shown by the Proprietaire button and the Proprietaires tab,
		/// despite its name.
		/// </summary>
		private readonly UserControlSignataires userControlSignataires = new UserControlSignataires { Visible = false, Dock = DockStyle.Fill };
		private readonly UserControlPrintOptions userControlPrintOptions = new UserControlPrintOptions { Visible = false, Dock = DockStyle.Fill };

		#endregion

		#region constructeurs

		public IdentificationClientView2()
		{
			#region windows

			// Must run first: panelContent and the menu buttons exist only after the designer code
			// has built them.
			InitializeComponent();

			#endregion

			#region user controls

			// The order they are added only sets the z-order. It does not matter for display,
			// because Clear hides every panel before one is made visible.
			panelContent.Controls.Add(userControlIdentification);
			panelContent.Controls.Add(userControlEntreprise);
			panelContent.Controls.Add(userControlAgricole);
			panelContent.Controls.Add(userControlMandat);
			panelContent.Controls.Add(userControlCompteBancaire);
			panelContent.Controls.Add(userControlPartiePersonnelle);
			panelContent.Controls.Add(userControlMainOeuvre);
			panelContent.Controls.Add(userControlFiscal);
			panelContent.Controls.Add(userControlSignataires);
			panelContent.Controls.Add(userControlPrintOptions);

			#endregion

			// The controller is created after the panels are added and before Initialize, which
			// subscribes to it and gives it to the sub-controls.
			entrepriseClientController = new EntrepriseClientController();

			Initialize();
		}

		#endregion

		#region proprietes

		public EntrepriseClientController EntrepriseClientController
		{
			get { return entrepriseClientController; }
		}

		/// <summary>
		/// Reads and writes go straight to the controller's Model. The panels share that
		/// controller, so they all work on whatever client is set here.
		/// </summary>
		public IEntrepriseClient EntrepriseClient
		{
			get { return entrepriseClientController.Model; }
			set { entrepriseClientController.Model = value; }
		}

		public System.Collections.Generic.IEnumerable<PartiePersonnelle> PartiePersonnelles
		{
			get { return userControlPartiePersonnelle.PartiePersonnelles; }
			set	{ userControlPartiePersonnelle.PartiePersonnelles = value; }
		}

		/// <summary>
		/// The setters below are write-only. Each one passes its value to one sub-control, and this
		/// view keeps no copy.
		/// </summary>
		public ContingentCollection Contingents
		{
			set { userControlAgricole.Contingents = value; }
		}

		public SuperficieCollection Superficies
		{
			set { userControlAgricole.Superficies = value; }
		}

		public UniteProductiveClientCollection UPClient
		{
			set { userControlAgricole.UPClient = value; }
		}

		public IEnumerable<UniteProductive> UPs
		{
			set { userControlAgricole.UPs = value; }
		}

		public InstitutionFinanciereCollection InstitutionsFinancieres
		{
			set	{ userControlCompteBancaire.InstitutionsFinancieres = value; }
		}

		public FournisseurCollection Fournisseurs
		{
			set	{ userControlMainOeuvre.Fournisseurs = value; }
		}

		public IChiffrierManager ChiffrierManager
		{
			set { userControlAgricole.ChiffrierManager = value; }
		}

		#endregion

		#region methodes

		/// <summary>
		/// Only the enterprise panel receives the year. No other sub-control is told about it.
		/// </summary>
		public void SetYear(int year)
		{
			userControlEntreprise.SetYear(year);
		}

		/// <summary>
		/// One handler added here is added to both the owners panel and the identification panel,
		/// so it fires when either of them raises the event. Removing it takes it off both.
		/// </summary>
		public event EventHandler<ZENBELIO.Controls.Personnes.PersonneEventArgs> CreatePersonne
		{
			add
			{
                userControlSignataires.CreatePersonne += value;
                userControlIdentification.CreatePersonne += value;
			}
			remove
			{
                userControlSignataires.CreatePersonne -= value;
                userControlIdentification.CreatePersonne -= value;
			}
		}

		public event EventHandler<ZENBELIO.Controls.Personnes.PersonneEventArgs> EditPersonne
		{
			add
			{
                userControlSignataires.EditPersonne += value;
                userControlIdentification.EditPersonne += value;
			}
			remove
			{
                userControlSignataires.EditPersonne -= value;
                userControlIdentification.EditPersonne -= value;
			}
		}

		/// <summary>
		/// The accountant events come only from the identification panel.
		/// </summary>
		public event EventHandler<ComptableEventArgs> CreateComptable
		{
			add
			{
				userControlIdentification.CreateComptable += value;
			}
			remove
			{
				userControlIdentification.CreateComptable -= value;
			}
		}

		public event EventHandler<ComptableEventArgs> EditComptable
		{
			add
			{
				userControlIdentification.EditComptable += value;
			}
			remove
			{
				userControlIdentification.EditComptable -= value;
			}
		}

		/// <summary>
		/// Safe to call from a worker thread: the call is marshalled to the UI thread with Invoke
		/// and runs again there. The Fournisseurs tab opens the labour panel. A value outside the
		/// listed tabs throws ArgumentOutOfRangeException, and the display is left as it was.
		/// </summary>
		public void DisplayTab(IdentificationClientView.Tabs tab)
		{
			if (InvokeRequired)
			{
				Invoke((MethodInvoker)(() => DisplayTab(tab)));
				return;
			}
			switch (tab)
			{
				case IdentificationClientView.Tabs.Identification:
					this.ShowIdentification();
					break;
				case IdentificationClientView.Tabs.Entreprise:
					this.ShowEntreprise();
					break;
				case IdentificationClientView.Tabs.Mandat:
					this.ShowMandat();
					break;
				case IdentificationClientView.Tabs.Proprietaires:
					this.ShowProprietaire();
					break;
				case IdentificationClientView.Tabs.Agricole:
					this.ShowAgricole();
					break;
				case IdentificationClientView.Tabs.ComptesBancaires:
					this.ShowCompteBancaires();
					break;
				case IdentificationClientView.Tabs.Fournisseurs:
					this.ShowMainOeuvre();
					break;
				case IdentificationClientView.Tabs.Fiscal:
					this.ShowFiscal();
					break;
				case IdentificationClientView.Tabs.PartiePersonnelle:
					this.ShowPartiePersonnelle();
					break;
                case IdentificationClientView.Tabs.PrintOptions:
                    this.ShowPrintOptions();
                    break;
                default:
					throw new ArgumentOutOfRangeException("tab");
			}
		}

        private void ShowPrintOptions()
        {
            this.Clear();
            userControlPrintOptions.Visible = true;
            this.buttonXPrintOptions.Checked = true;
        }

        /// <summary>
        /// Identification is the first page shown whenever the control loads, whatever tab was
        /// checked before.
        /// </summary>
        protected override void OnLoad(EventArgs e)
		{
			this.ShowIdentification();
		}

		/// <summary>
		/// Passes straight through to the personal-part panel in both directions, grouped by
		/// PartieType.
		/// </summary>
		public Dictionary<PartieType, List<ISousLigne>> SousLignesAffectees
		{
			get
			{
				return userControlPartiePersonnelle.SousLignesAffectees;
			}
			set
			{
				userControlPartiePersonnelle.SousLignesAffectees = value;
			}
		}

		#endregion

		#region methodes privees

		/// <summary>
		/// Subscribes to the controller's three events and then gives the same controller to eight
		/// panels. The mandate and print-options panels are left out.
		/// </summary>
		private void Initialize()
		{
			entrepriseClientController.EntiteJuridiqueChanged += EntrepriseClientControllerEntiteJuridiqueChanged;
			entrepriseClientController.NatureActivitesChanged += entrepriseClientController_NatureActivitesChanged;
            entrepriseClientController.ModelChanged += entrepriseClientController_ModelChanged;

            userControlEntreprise.EntrepriseClientController = entrepriseClientController;
            userControlPartiePersonnelle.EntrepriseClientController = entrepriseClientController;
            userControlIdentification.EntrepriseClientController = entrepriseClientController;
            userControlFiscal.EntrepriseClientController = entrepriseClientController;
            userControlAgricole.EntrepriseClientController = entrepriseClientController;
            userControlSignataires.EntrepriseClientController = entrepriseClientController;
            userControlMainOeuvre.EntrepriseClientController = entrepriseClientController;
            userControlCompteBancaire.EntrepriseClientController = entrepriseClientController;
        }

        /// <summary>
        /// Does nothing until the controller has a model. The Agricole button shows only when
        /// NatureActivites is 0, so a client with any other value loses that menu entry. The owners
        /// caption is then set from the model's owner type.
        /// </summary>
        public void ConfigureMenu()
        {
            if (entrepriseClientController != null && entrepriseClientController.HasModel)
            {
                buttonXAgricole.Visible = EntrepriseClientController.Model.NatureActivites == 0;
                this.SetPersonnelTabText();
            }
        }

        /// <summary>
        /// A new model or a new nature of activities can change both the Agricole button and the
        /// owners caption, so both events lead to the same refresh.
        /// </summary>
        void entrepriseClientController_ModelChanged(object sender, EventArgs e)
        {
           ConfigureMenu();
        }

        void entrepriseClientController_NatureActivitesChanged(object sender, EventArgs e)
		{
            ConfigureMenu();
		}

		/// <summary>
		/// Every control in the menu panel is cast to ButtonX. The designer adds only ButtonX
		/// there, so adding any other control type to that panel would make this loop throw. After
		/// unchecking the buttons it hides all ten panels, which is what leaves exactly one shown
		/// after a Show method.
		/// </summary>
		private void Clear()
		{
			foreach (ButtonX c in flowLayoutPanelMenu.Controls)
			{
				c.Checked = false;
			}

			userControlIdentification.Visible = false;
			userControlEntreprise.Visible = false;
			userControlMandat.Visible = false;
			userControlAgricole.Visible = false;
			userControlCompteBancaire.Visible = false;
			userControlFiscal.Visible = false;
			userControlMainOeuvre.Visible = false;
			userControlPartiePersonnelle.Visible = false;
			userControlSignataires.Visible = false;

            userControlPrintOptions.Visible = false;
		}

		/// <summary>
		/// Each Show method follows the same pattern: clear everything, show one panel, check its
		/// button. A new tab needs its panel hidden in Clear as well, or two panels would overlap.
		/// </summary>
		private void ShowIdentification()
		{
			this.Clear();
			userControlIdentification.Visible = true;
			buttonXIdentification.Checked = true;
		}

		private void ShowEntreprise()
		{
			this.Clear();
			userControlEntreprise.Visible = true;
			buttonXEntreprise.Checked = true;
		}

		private void ShowMandat()
		{
			this.Clear();
			userControlMandat.Visible = true;
			buttonXMandat.Checked = true;
		}

		/// <summary>
		/// Shows the signatories control under the owners button, whose caption is set by
		/// SetPersonnelTabText.
		/// </summary>
		private void ShowProprietaire()
		{
			this.Clear();
			userControlSignataires.Visible = true;
			buttonXProprietaire.Checked = true;
		}

		private void ShowCompteBancaires()
		{
			this.Clear();
			userControlCompteBancaire.Visible = true;
			buttonXComptesBancaires.Checked = true;
		}

		private void ShowAgricole()
		{
			this.Clear();
			userControlAgricole.Visible = true;
			buttonXAgricole.Checked = true;
		}

		private void ShowMainOeuvre()
		{
			this.Clear();
			userControlMainOeuvre.Visible = true;
			buttonXMainDoeuvre.Checked = true;
		}

		private void ShowFiscal()
		{
			this.Clear();
			userControlFiscal.Visible = true;
			buttonXFiscal.Checked = true;
		}

		private void ShowPartiePersonnelle()
		{
			this.Clear();
			userControlPartiePersonnelle.Visible = true;
			buttonXPartiePersonnelle.Checked = true;
		}

		private void ButtonXEntrepriseClick(object sender, EventArgs e)
		{
			this.ShowEntreprise();
		}

		private void ButtonXIdentificationClick(object sender, EventArgs e)
		{
			this.ShowIdentification();
		}

		private void ButtonXMandatClick(object sender, EventArgs e)
		{
			this.ShowMandat();
		}

		private void ButtonXProprietaireClick(object sender, EventArgs e)
		{
			this.ShowProprietaire();
		}

		private void ButtonXComptesBancairesClick(object sender, EventArgs e)
		{
			this.ShowCompteBancaires();
		}

		private void ButtonXAgricoleClick(object sender, EventArgs e)
		{
			this.ShowAgricole();
		}

		private void ButtonXMainDoeuvreClick(object sender, EventArgs e)
		{
			this.ShowMainOeuvre();
		}

		private void ButtonXFiscalClick(object sender, EventArgs e)
		{
			this.ShowFiscal();
		}

		private void buttonXPartiePersonnelle_Click(object sender, EventArgs e)
		{
			this.ShowPartiePersonnelle();
		}

		/// <summary>
		/// Marshals to the UI thread before touching buttons. With no model, the caption falls back
		/// to the plural "Propriétaires".
		/// </summary>
		void EntrepriseClientControllerEntiteJuridiqueChanged(object sender, EventArgs e)
		{
			if (InvokeRequired)
			{
				Invoke((MethodInvoker)(() => EntrepriseClientControllerEntiteJuridiqueChanged(sender, e)));
				return;
			}

			if (EntrepriseClientController.HasModel)
			{
				this.SetPersonnelTabText();
			}
			else
			{
				buttonXProprietaire.Text = "Propriétaires";
			}
		}

		/// <summary>
		/// Picks the caption from the runtime type of the model's owner collection, and the first
		/// match in this order wins. For example, an Administrateurs instance gives
		/// "Administrateurs". A null collection, or any type not listed, gives "Propriétaires".
		/// This reads EntrepriseClient without checking it, so callers check HasModel first.
		/// </summary>
		private void SetPersonnelTabText()
		{
			if (this.EntrepriseClient.Proprietaires is Associes)
			{
				buttonXProprietaire.Text = "Associés";
			}
			else if (this.EntrepriseClient.Proprietaires is Administrateurs)
			{
				buttonXProprietaire.Text = "Administrateurs";
			}
			else if (this.EntrepriseClient.Proprietaires is Actionnaires)
			{
				buttonXProprietaire.Text = "Actionnaires";
			}
			else if (this.EntrepriseClient.Proprietaires is ProprietaireUnique)
			{
				buttonXProprietaire.Text = "Propriétaire";
			}
			else
			{
				buttonXProprietaire.Text = "Propriétaires";
			}
		}

		private void buttonXPrintOptions_Click(object sender, EventArgs e)
		{
            this.ShowPrintOptions();
		}
		#endregion
	}
}

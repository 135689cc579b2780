/*
 * Hosts a worksheet grid above a details panel in a horizontal split container, with a toolbar for
 * display toggles, balancing the balance sheet and printing. Each display toggle writes its value
 * to the interface config and, when a worksheet is loaded, to that worksheet's visibility options,
 * then raises DisplayOptionChanged and saves the config. When the worksheet manager reports a new
 * worksheet or changed constraints, the grid is rebound and the toggles are re-applied from the
 * saved config. Requests from the details panel open loan or asset calculator dialogs and write
 * the results back into the event args or into the selected sub-line's details. Selecting an entry
 * in the grid opens the adjustments view on that entry.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Commons.FormManagement;
using Commons.FormManagement.ObjectManipulation;
using Commons.Print;
using DevComponents.DotNetBar;
using ZENBELIO.Controls.Chiffrier;
using ZENBELIO.Controls.Chiffrier.Details;
using ZENBELIO.Core.Config;
using ZENBELIO.Core.Managers;
using ZENBELIO.Core.Print;
using ZENBELIO.Core.Print.FeuillesTravail.Emprunts;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Chiffrier.Dette;
using ZENBELIO.Data.Chiffrier.Immobilisation;
using ZENBELIO.Data.Chiffrier.Regularisations;
using ZENBELIO.Displayers;
using ZENBELIO.Managers;

namespace ZENBELIO.UI.Chiffrier
{
	public class ChiffrierView : UserControl, IAffichageOptions, IResettable
	{
		private readonly IFormManager _formManager;
		private readonly IChiffrierPrintFactory _chiffrierPrintFactory;
        private readonly CeduleVersementsPrintFactory _CeduleVersementsPrintFactory;
		private readonly IPrintProvider _printManager;
		private readonly IDetailPrintFactory _detailPrintFactory;
		private readonly BilanBalanceManager _bilanBalanceManager;
        private readonly IChiffrierManager _chiffrierManager;
        private readonly IEntrepriseClientManager _EntrepriseClientManager;
        /// <summary>
        /// The only injected service field not marked readonly; it is assigned once, in the service
        /// constructor.
        /// </summary>
        private IGEFActionManager _actionManager;

        private readonly IGEFConfigManager configManager;
		/// <summary>
		/// Builds the control without services: none of the injected fields are assigned. Unlike
		/// the other constructor, it does not bind a worksheet to the grid, sync the checkboxes or
		/// subscribe to manager events.
		/// </summary>
		public ChiffrierView()
		{
            // Double buffering with all painting done in WM_PAINT reduces flicker while the large
            // grid redraws.
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.UserPaint, true);

            if (configManager != null)
                GridsStyle.SetDpiSettings(configManager.Config.InterfaceOptionsConfig.TaillePolice);
			
			InitializeComponent();
			chiffrierGrid.DetailsDisplayRequested += ChiffrierGridDetailsDisplayRequested;
			chiffrierGrid.DisplayDetailsChanged += ChiffrierGridDisplayDetailsChanged;
			chiffrierGrid.EcritureDisplayRequested += ChiffrierGridEcritureDisplayRequested;
			detailsWrapper1.CalculPortionCourtTermeRequested += DetailsWrapper1CalculPortionCourtTermeRequested;
			detailsWrapper1.CalculImmobilisationRequested += DetailsWrapper1CalculImmobilisationRequested;

			// The grid starts with no worksheet and reads its display options from this view,
			// replacing the dummy options that InitializeComponent assigned.
			chiffrierGrid.Chiffrier = null;
			chiffrierGrid.AffichageOptions = this;

			btnAfficherVides.CheckedChanged += (sender, e) =>
				{
					chkAfficherSeulementMontants.Checked = btnAfficherVides.Checked;
					_chiffrierManager.Chiffrier.VisibilityOptions.AfficherLignesVides = btnAfficherVides.Checked;
					FireDisplayOptionChanged();
				};
			chkAfficherSeulementMontants.CheckedChanged += (sender, e) =>
			                                               	{
			                                               		configManager.Config.InterfaceOptionsConfig.AfficherSeulementMontants = chkAfficherSeulementMontants.Checked;
			                                               		btnAfficherVides.Checked = chkAfficherSeulementMontants.Checked;
																_chiffrierManager.Chiffrier.VisibilityOptions.AfficherLignesVides = !chkAfficherSeulementMontants.Checked;
																FireDisplayOptionChanged();
			                                               	};
			chkAfficherGrandLivre.CheckedChanged += (sender, e) =>
			                                              	{
			                                              		configManager.Config.InterfaceOptionsConfig.AfficherGrandLivre = chkAfficherGrandLivre.Checked;
			                                              		_chiffrierManager.Chiffrier.VisibilityOptions.AfficheCodeGL = chkAfficherGrandLivre.Checked;
																FireDisplayOptionChanged();
			                                              	};
			chkAfficherIGRFTEDF.CheckedChanged += (sender, e) =>
			                                             	{
			                                             		configManager.Config.InterfaceOptionsConfig.AfficherIGRFTEDF = chkAfficherIGRFTEDF.Checked;
			                                             		_chiffrierManager.Chiffrier.VisibilityOptions.AfficheIGRF = chkAfficherIGRFTEDF.Checked;
			                                             		_chiffrierManager.Chiffrier.VisibilityOptions.AfficheTEDF = chkAfficherIGRFTEDF.Checked;
																FireDisplayOptionChanged();
			                                             	};
			chkAfficherDetails.CheckedChanged += (sender, e) =>
													{
														configManager.Config.InterfaceOptionsConfig.AfficherDetails = chkAfficherDetails.Checked;
														_chiffrierManager.Chiffrier.VisibilityOptions.AfficherDetails = chkAfficherDetails.Checked;
														FireDisplayOptionChanged();
													};
            chkAfficherComparaison.CheckedChanged += (sender, e) =>
            {
                configManager.Config.InterfaceOptionsConfig.AfficherComparaison = chkAfficherComparaison.Checked;
                _chiffrierManager.Chiffrier.VisibilityOptions.AfficherComparatif = chkAfficherComparaison.Checked;
                FireDisplayOptionChanged();
            };
		}

		/// <summary>
		/// chiffrierManager, entrepriseClientManager and actionManager must not be null. The
		/// handlers below update _chiffrierManager.Chiffrier, when one is loaded, on every toggle.
		/// </summary>
		public ChiffrierView(IFormManager formManager, IPrintProvider printManager,
			IChiffrierPrintFactory chiffrierPrintFactory, CeduleVersementsPrintFactory ceduleVersementsPrintFactory,
			IDetailPrintFactory detailPrintFactory, BilanBalanceManager bilanBalanceManager,
			IChiffrierManager chiffrierManager, IEntrepriseClientManager entrepriseClientManager, IGEFActionManager actionManager, IGEFConfigManager configManager)
		{
			if (chiffrierManager == null)
				throw new ArgumentNullException("chiffrierManager");
            if (entrepriseClientManager == null)
                throw new ArgumentNullException("entrepriseClientManager");
            if (actionManager == null)
                throw new ArgumentNullException("actionManager");

			_formManager = formManager;
			_actionManager = actionManager;
            this.configManager = configManager;
            _printManager = printManager;
			_chiffrierPrintFactory = chiffrierPrintFactory;
            _CeduleVersementsPrintFactory = ceduleVersementsPrintFactory;
			_EntrepriseClientManager = entrepriseClientManager;
			_detailPrintFactory = detailPrintFactory;
			_bilanBalanceManager = bilanBalanceManager;
			_chiffrierManager = chiffrierManager;


            // Same paint styles as the parameterless constructor.
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.UserPaint, true);

            // Runs before InitializeComponent, so the font-size setting is in place before the
            // grid and details controls are created.
            GridsStyle.SetDpiSettings(this.configManager.Config.InterfaceOptionsConfig.TaillePolice);

			InitializeComponent();
			chiffrierGrid.DetailsDisplayRequested += ChiffrierGridDetailsDisplayRequested;
			chiffrierGrid.DisplayDetailsChanged += ChiffrierGridDisplayDetailsChanged;
			chiffrierGrid.EcritureDisplayRequested += ChiffrierGridEcritureDisplayRequested;
			detailsWrapper1.CalculPortionCourtTermeRequested += DetailsWrapper1CalculPortionCourtTermeRequested;
			detailsWrapper1.CalculImmobilisationRequested += DetailsWrapper1CalculImmobilisationRequested;

			chiffrierGrid.Chiffrier = null;
			chiffrierGrid.AffichageOptions = this;

			// The toolbar button and the "only amounts" checkbox mirror each other's Checked
			// state. When the checkbox setter raises its own handler, that handler writes the
			// config and saves a second time.
			btnAfficherVides.CheckedChanged += (sender, e) =>
				{
					chkAfficherSeulementMontants.Checked = btnAfficherVides.Checked;
					if (_chiffrierManager.Chiffrier != null)
						_chiffrierManager.Chiffrier.VisibilityOptions.AfficherLignesVides = btnAfficherVides.Checked;
					FireDisplayOptionChanged();
				};
			// Showing only lines with amounts means hiding empty lines, so the worksheet option
			// receives the negated value while the config stores the checkbox value as is.
			chkAfficherSeulementMontants.CheckedChanged += (sender, e) =>
			                                               	{
			                                               		configManager.Config.InterfaceOptionsConfig.AfficherSeulementMontants = chkAfficherSeulementMontants.Checked;
			                                               		btnAfficherVides.Checked = chkAfficherSeulementMontants.Checked;
																if (_chiffrierManager.Chiffrier != null)
																	_chiffrierManager.Chiffrier.VisibilityOptions.AfficherLignesVides = !chkAfficherSeulementMontants.Checked;
																FireDisplayOptionChanged();
			                                               	};
			chkAfficherGrandLivre.CheckedChanged += (sender, e) =>
			                                              	{
			                                              		configManager.Config.InterfaceOptionsConfig.AfficherGrandLivre = chkAfficherGrandLivre.Checked;
			                                              		if (_chiffrierManager.Chiffrier != null)
			                                              			_chiffrierManager.Chiffrier.VisibilityOptions.AfficheCodeGL = chkAfficherGrandLivre.Checked;
																FireDisplayOptionChanged();
			                                              	};
			// One checkbox drives both the IGRF and the TEDF number columns.
			chkAfficherIGRFTEDF.CheckedChanged += (sender, e) =>
			                                             	{
			                                             		configManager.Config.InterfaceOptionsConfig.AfficherIGRFTEDF = chkAfficherIGRFTEDF.Checked;
			                                             		if (_chiffrierManager.Chiffrier != null)
			                                             		{
			                                             			_chiffrierManager.Chiffrier.VisibilityOptions.AfficheIGRF = chkAfficherIGRFTEDF.Checked;
			                                             			_chiffrierManager.Chiffrier.VisibilityOptions.AfficheTEDF = chkAfficherIGRFTEDF.Checked;
			                                             		}
																FireDisplayOptionChanged();
			                                             	};
			chkAfficherDetails.CheckedChanged += (sender, e) =>
													{
														configManager.Config.InterfaceOptionsConfig.AfficherDetails = chkAfficherDetails.Checked;
														if (_chiffrierManager.Chiffrier != null)
															_chiffrierManager.Chiffrier.VisibilityOptions.AfficherDetails = chkAfficherDetails.Checked;
														FireDisplayOptionChanged();
													};
            chkAfficherComparaison.CheckedChanged += (sender, e) =>
            {
                configManager.Config.InterfaceOptionsConfig.AfficherComparaison = chkAfficherComparaison.Checked;
                if (_chiffrierManager.Chiffrier != null)
                    _chiffrierManager.Chiffrier.VisibilityOptions.AfficherComparatif = chkAfficherComparaison.Checked;
                FireDisplayOptionChanged();
            };

			// Binds whatever worksheet is loaded now, possibly null. Later changes arrive through
			// OnChiffrierChanged.
			chiffrierGrid.Chiffrier = _chiffrierManager.Chiffrier;

			InitializeCheckBoxes();

			// A worksheet change and a constraints change both trigger the same rebind-and-resync.
			_chiffrierManager.ChiffrierChanged += OnChiffrierChanged;
			_chiffrierManager.ContraintesChanged += OnChiffrierChanged;
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			// Sizes the bottom panel to the details wrapper's MaxHeight. For example, with a
			// client height of 478 and a MaxHeight of 86, the splitter sits at 392.
			split.SplitterDistance = split.ClientSize.Height - detailsWrapper1.MaxHeight;
		}

		/// <summary>
		/// Rebinds the grid and re-applies the saved display options whenever the manager reports a
		/// change.
		/// </summary>
		private void OnChiffrierChanged(object sender, EventArgs e)
		{
			// The manager may raise its events off the UI thread, so the call is re-posted
			// synchronously through Invoke before any control is touched.
			if (InvokeRequired)
			{
				Invoke(new EventHandler(OnChiffrierChanged), sender, e);
				return;
			}
			chiffrierGrid.Chiffrier = _chiffrierManager.Chiffrier;
			InitializeCheckBoxes();
		}

		/// <summary>
		/// The config is the source of truth. Its values are pushed into the worksheet's visibility
		/// options first, and the checkboxes are then set from those options. With no worksheet
		/// loaded, nothing changes and the checkboxes keep their previous state.
		/// </summary>
		private void InitializeCheckBoxes()
		{
            if (_chiffrierManager.Chiffrier != null)
            {
                _chiffrierManager.Chiffrier.VisibilityOptions.AfficherLignesVides = !configManager.Config.InterfaceOptionsConfig.AfficherSeulementMontants;
                _chiffrierManager.Chiffrier.VisibilityOptions.AfficheIGRF = configManager.Config.InterfaceOptionsConfig.AfficherIGRFTEDF;
                _chiffrierManager.Chiffrier.VisibilityOptions.AfficheCodeGL = configManager.Config.InterfaceOptionsConfig.AfficherGrandLivre;
                _chiffrierManager.Chiffrier.VisibilityOptions.AfficherDetails = configManager.Config.InterfaceOptionsConfig.AfficherDetails;
                _chiffrierManager.Chiffrier.VisibilityOptions.AfficherComparatif = configManager.Config.InterfaceOptionsConfig.AfficherComparaison;

                // If setting Checked raises CheckedChanged, the handlers write the same values
                // back to the config and save it once per toggle.
                chkAfficherSeulementMontants.Checked = !_chiffrierManager.Chiffrier.VisibilityOptions.AfficherLignesVides;
                chkAfficherIGRFTEDF.Checked = _chiffrierManager.Chiffrier.VisibilityOptions.AfficheIGRF;
                chkAfficherGrandLivre.Checked = _chiffrierManager.Chiffrier.VisibilityOptions.AfficheCodeGL;
                chkAfficherDetails.Checked = _chiffrierManager.Chiffrier.VisibilityOptions.AfficherDetails;
                chkAfficherComparaison.Checked = _chiffrierManager.Chiffrier.VisibilityOptions.AfficherComparatif;
            }   
		}

        public void ScrollToLigne(IChiffrierItem item)
		{
			chiffrierGrid.ScrollToLigne(item);
		}

        public void ScrollToLigne(string noLigne)
		{
			chiffrierGrid.ScrollToLigne(noLigne);
		}

		/// <summary>
		/// Opens the loan calculator on the selected sub-line. On OK, it fills five yearly
		/// short-term portions of capital and interest from the edited loan. On cancel, it nulls
		/// the loan in the event args.
		/// </summary>
		private void DetailsWrapper1CalculPortionCourtTermeRequested(object sender, DettePortionCourtTermeEventArgs e)
		{
			var form = new CalculateurEmpruntDialog(_printManager, _CeduleVersementsPrintFactory,
				_EntrepriseClientManager, chiffrierGrid.SelectedSousLigne, e.Emprunt);
		    if (form.ShowDialog() == DialogResult.OK)
			{
				e.Emprunt = form.Emprunt;
		// If the current period is exactly one year, Debut plus one year equals the day after Fin.
		// Otherwise the day after Fin is taken. Either way, date ends up as the day after the
		// period's last day.
		var date = _EntrepriseClientManager.EntrepriseClient.Periodes.Courant.Debut.AddYears(1);
		var element = 1;

		if (_EntrepriseClientManager.EntrepriseClient.Periodes.Courant.Debut.AddYears(1) != _EntrepriseClientManager.EntrepriseClient.Periodes.Courant.Fin.AddDays(1))
				{
					date = _EntrepriseClientManager.EntrepriseClient.Periodes.Courant.Fin.AddDays(1);
				}

				// Each portion sums the payments GetVersementsForOneYear returns for its date,
				// with a seed of 0, so a year without payments yields 0 rather than throwing.
				var Portion1 = e.Emprunt.GetVersementsForOneYear(date);

				e.PortionCourtTerme = new DettePortionCourtTerme();
				e.PortionCourtTerme.CapitalPortion1 = Portion1.Aggregate((double)0, (a, b) => a + b.Capital);

                e.PortionCourtTerme.InteretPortion1 = Portion1.Aggregate((double)0, (a, b) => a + b.Interet);

				// Post-increment gives the offsets 1, 2 and 3 years for portions 2 to 4. element
				// is then 4, and portion 5 uses it without incrementing, so the five portions
				// start at date plus 0 to 4 years.
				var Portion2 = e.Emprunt.GetVersementsForOneYear(date.AddYears(element++));

                e.PortionCourtTerme.CapitalPortion2 = Portion2.Aggregate((double)0, (a, b) => a + b.Capital);

                e.PortionCourtTerme.InteretPortion2 = Portion2.Aggregate((double)0, (a, b) => a + b.Interet);

				var Portion3 = e.Emprunt.GetVersementsForOneYear(date.AddYears(element++));

                e.PortionCourtTerme.CapitalPortion3 = Portion3.Aggregate((double)0, (a, b) => a + b.Capital);

                e.PortionCourtTerme.InteretPortion3 = Portion3.Aggregate((double)0, (a, b) => a + b.Interet);

				var Portion4 = e.Emprunt.GetVersementsForOneYear(date.AddYears(element++));

                e.PortionCourtTerme.CapitalPortion4 = Portion4.Aggregate((double)0, (a, b) => a + b.Capital);

                e.PortionCourtTerme.InteretPortion4 = Portion4.Aggregate((double)0, (a, b) => a + b.Interet);

				var Portion5 = e.Emprunt.GetVersementsForOneYear(date.AddYears(element));

                e.PortionCourtTerme.CapitalPortion5 = Portion5.Aggregate((double)0, (a, b) => a + b.Capital);

                e.PortionCourtTerme.InteretPortion5 = Portion5.Aggregate((double)0, (a, b) => a + b.Interet);
			}
			else
			{
				// A null loan in the event args is how the cancelled dialog is reported back to
				// the details wrapper.
				e.Emprunt = null;
			}
		}

		/// <summary>
		/// Opens the asset amortization calculator for the selected sub-line. A null detail in the
		/// args means a new asset is being created. Otherwise the existing detail is edited or
		/// partly disposed of.
		/// </summary>
		private void DetailsWrapper1CalculImmobilisationRequested(object sender, ImmoAmortissementEventArgs e)
		{
			// Captured before the dialog runs, because the dialog works on its own
			// DetailImmobilisation, which is read back afterwards.
			var creatingImmobilisation = (e.DetailImmobilisation == null);

			var sousLigne = chiffrierGrid.SelectedSousLigne;

			var form = new CalculateurImmoAmortissementDialog(_printManager, _CeduleVersementsPrintFactory,
				_EntrepriseClientManager, sousLigne, e.DetailImmobilisation);
			if (form.ShowDialog() == DialogResult.OK)
			{
				if (creatingImmobilisation)
				{
					chiffrierGrid.SelectedSousLigne.Details.Add(form.DetailImmobilisation);
				}
				else
				{
					// A disposal that needs its own line is split off. For example, if CoutAnP is
					// 10000 and CoutDisposition is 4000, the existing detail keeps 6000 and a new
					// detail carries 4000 as both its prior-year cost and its disposal.
					// Amortization is split the same way.
					if (form.HasToCreateNewLigne)
					{
						e.DetailImmobilisation.CoutAnP -= form.DetailImmobilisation.CoutDisposition;
						e.DetailImmobilisation.AmmSoldeAnP -= form.DetailImmobilisation.AmmDisposition;

						var d = new DetailImmobilisation(sousLigne.Details, sousLigne);
						d.Description = form.DetailImmobilisation.Description;
						d.CoutAnP = form.DetailImmobilisation.CoutDisposition;
						d.CoutDisposition = form.DetailImmobilisation.CoutDisposition;
						d.AmmSoldeAnP = form.DetailImmobilisation.AmmDisposition;
						d.AmmDisposition = form.DetailImmobilisation.AmmDisposition;
						// The split-off disposal line is inserted at index 1 of the sub-line's
						// details.
						sousLigne.Details.InsertAtIndex(1, d);
					}
					else
					{
						// Only these five fields are copied back. The detail's prior-year cost and
						// amortization balance are left as they were.
						e.DetailImmobilisation.DateAcquisition = form.DetailImmobilisation.DateAcquisition;
						e.DetailImmobilisation.CoutDisposition = form.DetailImmobilisation.CoutDisposition;
						e.DetailImmobilisation.Description = form.DetailImmobilisation.Description;
						e.DetailImmobilisation.Taux = form.DetailImmobilisation.Taux;
						e.DetailImmobilisation.AmmDisposition = form.DetailImmobilisation.AmmDisposition;
					}
				}
			}
			else
			{
				// A null detail in the event args reports the cancel to the details wrapper.
				e.DetailImmobilisation = null;
			}
		}

		private void ChiffrierGridDisplayDetailsChanged(object sender, EventArgs e)
		{
			// The bottom panel is collapsed whenever the grid is not displaying details.
			split.Panel2Collapsed = !chiffrierGrid.DisplayDetails;
		}

		private void ChiffrierGridDetailsDisplayRequested(object sender, DetailsEventArgs e)
		{
			detailsWrapper1.Details = e.Details;
		}

		private void ChiffrierGridEcritureDisplayRequested(object sender, EcritureEventArgs e)
		{
            // Switches to the adjustments view and selects the requested entry there. Nothing
            // happens until Execute runs the prepared action.
            _actionManager.PrepareShowClient<RegularisationsViewDisplayer>(d => d.SelectEcriture(e.Ecriture)).Execute();
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// F6 switches focus between the grid and the details panel, but only while details are
			// shown and loaded.
			if (chiffrierGrid.DisplayDetails && detailsWrapper1.Details != null)
				if (msg.Msg == 0x0100 || msg.Msg == 0x0104)        // WM_KEYDOWN || WM_SYSKEYDOWN
				{
					if (keyData == Keys.F6)
					{
						if (split.ActiveControl == chiffrierGrid)
							detailsWrapper1.Focus();
						else
							chiffrierGrid.Focus();
					}
				}
			// The key is always passed on to the base class, so F6 is never consumed here.
			return base.ProcessCmdKey(ref msg, keyData);
		}

		protected override void OnEnter(EventArgs e)
		{
			base.OnEnter(e);

			// Entering the view always puts focus on the grid.
			chiffrierGrid.Focus();
		}

		private void BtnPrintNormalClick(object sender, EventArgs e)
		{
			// Also wired to the Imprimer button itself, so clicking it without opening the submenu
			// prints the lines with amounts.
			_printManager.Print(_chiffrierPrintFactory.BuildDocumentNormal());
		}

		private void BtnPrintNotesClick(object sender, EventArgs e)
		{
			_printManager.Print(_chiffrierPrintFactory.BuildDocumentNormalWithNotes());
		}

		private void BtnPrintCompletClick(object sender, EventArgs e)
		{
			_printManager.Print(_chiffrierPrintFactory.BuildDocumentComplet());
		}

		private void _Immobilisations_Click(object sender, EventArgs e)
		{
			// Each worksheet-type menu item builds its document from the detail print factory with
			// a different DetailPrintType and sends it to the print provider.
			_printManager.Print(_detailPrintFactory.BuildDocument(DetailPrintType.Immobilisations));
		}

		private void _DetailImmo_Click(object sender, EventArgs e)
		{
			_printManager.Print(_detailPrintFactory.BuildDocument(DetailPrintType.Immobilisations_Details));
		}

		private void _Dettes_Click(object sender, EventArgs e)
		{
			_printManager.Print(_detailPrintFactory.BuildDocument(DetailPrintType.Dettes_LongTerme));
		}

		private void _Placements_Click(object sender, EventArgs e)
		{
			_printManager.Print(_detailPrintFactory.BuildDocument(DetailPrintType.Placements));
		}

		private void _ImmoCorporelles_Click(object sender, EventArgs e)
		{
			_printManager.Print(_detailPrintFactory.BuildDocument(DetailPrintType.Immobilisations_Corporelle));
		}

		private void _ActifsIncorporels_Click(object sender, EventArgs e)
		{
			_printManager.Print(_detailPrintFactory.BuildDocument(DetailPrintType.Immobilisations_Incorporel));
		}

		private void _AutresElements_Click(object sender, EventArgs e)
		{
			_printManager.Print(_detailPrintFactory.BuildDocument(DetailPrintType.Immobilisations_AutreElement));
		}

		private void _Encaisse_Click(object sender, EventArgs e)
		{
			_printManager.Print(_detailPrintFactory.BuildDocument(DetailPrintType.Encaisse));
		}

		private void _DetteCourtTerme_Click(object sender, EventArgs e)
		{
			_printManager.Print(_detailPrintFactory.BuildDocument(DetailPrintType.Dettes_CourtTerme));
		}

		private void BtnBalancerBilanClick(object sender, EventArgs e)
		{
			// Builds the balancing from the balance manager and opens it through the form manager
			// for editing.
			_formManager.Modify(_bilanBalanceManager.Balance());
		}

		#region IAffichageOptions Members

		public event EventHandler DisplayOptionChanged;

		/// <summary>
		/// Reads the delegate under a lock and invokes that local copy, so a concurrent unsubscribe
		/// between the check and the call cannot cause a null invocation. The config is saved even
		/// when nobody is subscribed, so every toggle is persisted immediately.
		/// </summary>
		private void FireDisplayOptionChanged()
		{
			if (DisplayOptionChanged != null)
			{
				EventHandler handler;
				lock (_eventLock)
				{
					handler = DisplayOptionChanged;
				}
				if (handler != null)
					handler(this, EventArgs.Empty);
			}
			configManager.Save();
		}

		/// <summary>
		/// Guards only the delegate read in FireDisplayOptionChanged. Subscribing and unsubscribing
		/// use the default event accessors.
		/// </summary>
		private readonly object _eventLock = new object();

		#endregion

		#region IResettable Members

		/// <summary>
		/// Reset is delegated entirely to the grid. The toggles and the details panel are left as
		/// they are.
		/// </summary>
		public void Reset()
		{
			chiffrierGrid.Reset();
		}

		#endregion

		#region Component Designer generated code

		private IContainer components;
		private ChiffrierGrid chiffrierGrid;
		private SplitContainer split;
		private Bar bar1;
		private ButtonItem btnPrint;
		private ButtonItem btnPrintNormal;
		private ButtonItem btnPrintNotes;
		private ButtonItem btnPrintComplet;
		private ButtonItem buttonItem1;
		private ButtonItem _Immobilisations;
		private ButtonItem _DetailImmo;
		private ButtonItem _Dettes;
		private ButtonItem _Placements;
		private ButtonItem _ImmoCorporelles;
		private ButtonItem _ActifsIncorporels;
		private ButtonItem _AutresElements;
		private ButtonItem _Encaisse;
		private ButtonItem _DetteCourtTerme;
		private ButtonItem btnBalancerBilan;
		private ButtonItem btnAfficherVides;
		private CheckBoxItem chkAfficherSeulementMontants;
		private CheckBoxItem chkAfficherGrandLivre;
		private CheckBoxItem chkAfficherIGRFTEDF;
		private CheckBoxItem chkAfficherComparaison;
		private CheckBoxItem chkAfficherDetails;
		private DetailsWrapper detailsWrapper1 = new DetailsWrapper();

		/// <summary>
		/// Disposes the designer's component container, if one was created, before the base control
		/// cleans up.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Lays out the toolbar and grid in the top panel and the details wrapper in the bottom
		/// one, and wires the print and balance click handlers. The splitter distance of 392 is
		/// recomputed in OnLoad. The grid gets dummy display options until the constructor assigns
		/// this view.
		/// </summary>
		private void InitializeComponent()
		{
			ChiffrierGrid.DummyAffichageOptions dummyAffichageOptions = new ChiffrierGrid.DummyAffichageOptions();
			this.split = new SplitContainer();
			this.chiffrierGrid = new ChiffrierGrid();
			this.bar1 = new Bar();
			this.btnAfficherVides = new ButtonItem();
			this.chkAfficherSeulementMontants = new CheckBoxItem();
			this.chkAfficherGrandLivre = new CheckBoxItem();
			this.chkAfficherIGRFTEDF = new CheckBoxItem();
			this.chkAfficherComparaison = new CheckBoxItem();
			this.chkAfficherDetails = new CheckBoxItem();
			this.btnBalancerBilan = new ButtonItem();
			this.btnPrint = new ButtonItem();
			this.btnPrintNormal = new ButtonItem();
			this.btnPrintNotes = new ButtonItem();
			this.btnPrintComplet = new ButtonItem();
			this.buttonItem1 = new ButtonItem();
			this._Immobilisations = new ButtonItem();
			this._DetailImmo = new ButtonItem();
			this._Dettes = new ButtonItem();
			this._Placements = new ButtonItem();
			this._ImmoCorporelles = new ButtonItem();
			this._ActifsIncorporels = new ButtonItem();
			this._AutresElements = new ButtonItem();
			this._Encaisse = new ButtonItem();
			this._DetteCourtTerme = new ButtonItem();
			this.detailsWrapper1 = new DetailsWrapper();
			this.split.Panel1.SuspendLayout();
			this.split.Panel2.SuspendLayout();
			this.split.SuspendLayout();
			((ISupportInitialize)(this.bar1)).BeginInit();
			this.SuspendLayout();
			// 
			// split
			// 
			this.split.BackColor = Color.SteelBlue;
			this.split.Dock = DockStyle.Fill;
			this.split.Location = new Point(0, 0);
			this.split.Name = "split";
			this.split.Orientation = Orientation.Horizontal;
			// 
			// split.Panel1
			// 
			this.split.Panel1.Controls.Add(this.chiffrierGrid);
			this.split.Panel1.Controls.Add(this.bar1);
			// 
			// split.Panel2
			// 
			this.split.Panel2.Controls.Add(this.detailsWrapper1);
			this.split.Size = new Size(665, 478);
			this.split.SplitterDistance = 392;
			this.split.TabIndex = 0;
			// 
			// chiffrierGrid
			// 
			this.chiffrierGrid.AffichageOptions = dummyAffichageOptions;
			this.chiffrierGrid.Chiffrier = null;
			this.chiffrierGrid.Dock = DockStyle.Fill;
			this.chiffrierGrid.Location = new Point(0, 25);
			this.chiffrierGrid.Name = "chiffrierGrid";
			this.chiffrierGrid.Size = new Size(665, 367);
			this.chiffrierGrid.TabIndex = 0;
			// 
			// bar1
			// 
			this.bar1.Dock = DockStyle.Top;
			this.bar1.Items.AddRange(new BaseItem[] {
				this.btnAfficherVides,
				this.btnBalancerBilan,
				this.btnPrint});
			this.bar1.Location = new Point(0, 0);
			this.bar1.Name = "bar1";
			this.bar1.Size = new Size(665, 25);
			this.bar1.Stretch = true;
			this.bar1.Style = eDotNetBarStyle.Office2007;
			this.bar1.TabIndex = 1;
			this.bar1.TabStop = false;
			this.bar1.Text = "bar1";
			// 
			// btnAfficherVides
			// 
			this.btnAfficherVides.AutoExpandOnClick = true;
			this.btnAfficherVides.Name = "btnAfficherVides";
			this.btnAfficherVides.SubItems.AddRange(new BaseItem[] {
				this.chkAfficherSeulementMontants,
				this.chkAfficherGrandLivre,
				this.chkAfficherIGRFTEDF,
				this.chkAfficherComparaison,
				this.chkAfficherDetails});
			this.btnAfficherVides.Text = "Affichage";
			// 
			// chkAfficherSeulementMontants
			// 
			this.chkAfficherSeulementMontants.Name = "chkAfficherSeulementMontants";
			this.chkAfficherSeulementMontants.Text = "Afficher seulement les lignes contenant des montants";
			// 
			// chkAfficherGrandLivre
			// 
			this.chkAfficherGrandLivre.Name = "chkAfficherGrandLivre";
			this.chkAfficherGrandLivre.Text = "Afficher les codes de Grand-Livre";
			// 
			// chkAfficherIGRFTEDF
			// 
			this.chkAfficherIGRFTEDF.Name = "chkAfficherIGRFTEDF";
			this.chkAfficherIGRFTEDF.Text = "Afficher les numéros IGRF/TEDF";
			// 
			// chkAfficherComparaison
			// 
			this.chkAfficherComparaison.Name = "chkAfficherComparaison";
			this.chkAfficherComparaison.Text = "Afficher la colonne \"Comparatif\"";
			// 
			// chkAfficherDetails
			// 
			this.chkAfficherDetails.Name = "chkAfficherDetails";
			this.chkAfficherDetails.Text = "Afficher le détail des lignes";
			// 
			// btnBalancerBilan
			// 
			this.btnBalancerBilan.Name = "btnBalancerBilan";
			this.btnBalancerBilan.Text = "Balancer le bilan";
			this.btnBalancerBilan.Click += new EventHandler(this.BtnBalancerBilanClick);
			// 
			// btnPrint
			// 
			this.btnPrint.ItemAlignment = eItemAlignment.Far;
			this.btnPrint.Name = "btnPrint";
			this.btnPrint.SubItems.AddRange(new BaseItem[] {
				this.btnPrintNormal,
				this.btnPrintNotes,
				this.btnPrintComplet,
				this.buttonItem1});
			this.btnPrint.Text = "Imprimer";
			this.btnPrint.Click += new EventHandler(this.BtnPrintNormalClick);
			// 
			// btnPrintNormal
			// 
			this.btnPrintNormal.Name = "btnPrintNormal";
			this.btnPrintNormal.Text = "Lignes avec des montants";
			this.btnPrintNormal.Click += new EventHandler(this.BtnPrintNormalClick);
			// 
			// btnPrintNotes
			// 
			this.btnPrintNotes.Name = "btnPrintNotes";
			this.btnPrintNotes.Text = "Feuilles de notes";
			this.btnPrintNotes.Click += new EventHandler(this.BtnPrintNotesClick);
			// 
			// btnPrintComplet
			// 
			this.btnPrintComplet.Name = "btnPrintComplet";
			this.btnPrintComplet.Text = "Chiffrier complet";
			this.btnPrintComplet.Click += new EventHandler(this.BtnPrintCompletClick);
			// 
			// buttonItem1
			// 
			this.buttonItem1.Name = "buttonItem1";
			this.buttonItem1.SubItems.AddRange(new BaseItem[] {
				this._Immobilisations,
				this._DetailImmo,
				this._Dettes,
				this._Placements,
				this._ImmoCorporelles,
				this._ActifsIncorporels,
				this._AutresElements,
				this._Encaisse,
				this._DetteCourtTerme});
			this.buttonItem1.Text = "Feuilles de travail";
			// 
			// _Immobilisations
			// 
			this._Immobilisations.Name = "_Immobilisations";
			this._Immobilisations.Text = "Immobilisations";
			this._Immobilisations.Click += new EventHandler(this._Immobilisations_Click);
			// 
			// _DetailImmo
			// 
			this._DetailImmo.Name = "_DetailImmo";
			this._DetailImmo.Text = "Détails immobilisations";
			this._DetailImmo.Click += new EventHandler(this._DetailImmo_Click);
			// 
			// _Dettes
			// 
			this._Dettes.Name = "_Dettes";
			this._Dettes.Text = "Dettes";
			this._Dettes.Click += new EventHandler(this._Dettes_Click);
			// 
			// _Placements
			// 
			this._Placements.Name = "_Placements";
			this._Placements.Text = "Placements";
			this._Placements.Click += new EventHandler(this._Placements_Click);
			// 
			// _ImmoCorporelles
			// 
			this._ImmoCorporelles.Name = "_ImmoCorporelles";
			this._ImmoCorporelles.Text = "Immobilisations corporelles";
			this._ImmoCorporelles.Click += new EventHandler(this._ImmoCorporelles_Click);
			// 
			// _ActifsIncorporels
			// 
			this._ActifsIncorporels.Name = "_ActifsIncorporels";
			this._ActifsIncorporels.Text = "Actifs incorporels";
			this._ActifsIncorporels.Click += new EventHandler(this._ActifsIncorporels_Click);
			// 
			// _AutresElements
			// 
			this._AutresElements.Name = "_AutresElements";
			this._AutresElements.Text = "Autres élements d'actif";
			this._AutresElements.Click += new EventHandler(this._AutresElements_Click);
			// 
			// _Encaisse
			// 
			this._Encaisse.Name = "_Encaisse";
			this._Encaisse.Text = "Encaisse";
			this._Encaisse.Click += new EventHandler(this._Encaisse_Click);
			// 
			// _DetteCourtTerme
			// 
			this._DetteCourtTerme.Name = "_DetteCourtTerme";
			this._DetteCourtTerme.Text = "Emprunt Bancaire";
			this._DetteCourtTerme.Click += new EventHandler(this._DetteCourtTerme_Click);
			// 
			// detailsWrapper1
			// 
			this.detailsWrapper1.BackColor = Color.LightSteelBlue;
			this.detailsWrapper1.Details = null;
			this.detailsWrapper1.Dock = DockStyle.Fill;
			this.detailsWrapper1.Location = new Point(0, 0);
			this.detailsWrapper1.Name = "detailsWrapper1";
			this.detailsWrapper1.Size = new Size(665, 82);
			this.detailsWrapper1.TabIndex = 0;
			// 
			// ChiffrierView
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.split);
			this.Name = "ChiffrierView";
			this.Size = new Size(665, 478);
			this.split.Panel1.ResumeLayout(false);
			this.split.Panel2.ResumeLayout(false);
			this.split.ResumeLayout(false);
			((ISupportInitialize)(this.bar1)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion
	}
}

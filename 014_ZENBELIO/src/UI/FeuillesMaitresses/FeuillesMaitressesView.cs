/*
 * Lets the user pick a working sheet from a combo box, shows it in a grid, and prints the current
 * sheet, all sheets, or an index. The sheet list comes from the sheet manager, and each sheet is
 * wrapped so the combo box gets a label with its status. The list is rebuilt whenever the manager
 * raises Changed, and the combo box is refilled when it opens or gets focus. Choosing an item
 * places its sheet in the grid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Commons.FormManagement;
using DevComponents.DotNetBar;
using ZENBELIO.Core.Managers;
using Commons.Print;
using ZENBELIO.Controls;
using ZENBELIO.Core.Print.FeuillesMaitresses;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Chiffrier.FeuillesMaitresses;
using ZENBELIO.Editors;

namespace ZENBELIO.UI.FeuillesMaitresses
{
    public partial class FeuillesMaitressesView : UserControl, IResettable
    {
        /// <summary>
        /// Pairs a sheet with the text the combo box shows for it, so the selected item can be
        /// turned back into its sheet.
        /// </summary>
        private class FeuilleMaitresseWrapper
        {
            private readonly ZENBELIO.Data.Chiffrier.FeuillesMaitresses.FeuilleMaitresse feuille;

            public FeuilleMaitresseWrapper(ZENBELIO.Data.Chiffrier.FeuillesMaitresses.FeuilleMaitresse feuille)
            {
                if(feuille == null)
                {
                    throw new ArgumentNullException("feuille");
                }
                this.feuille = feuille;
            }

            public ZENBELIO.Data.Chiffrier.FeuillesMaitresses.FeuilleMaitresse Feuille
            {
                get
                {
                    return this.feuille;
                }
            }

            public override string ToString()
            {
                // Faite gives "✔ - ", NonTraitee "✘ - ", any other status "❑ - "; a finished
                // sheet named Caisse shows as "✔ - Caisse".
                var id = string.Empty;
                switch(Feuille.Etat)
                {
                    case Statut.Faite:
                        id = "✔ - ";
                        break;
                    case Statut.NonTraitee:
                        id = "✘ - ";
                        break;
                    default:
                        id = "❑ - ";
                        break;
                }
                id += this.feuille.Name;
                return id;
            }
        }

        private readonly IFeuilleMaitresseManager feuilleMaitresseManager;
        private readonly IPrintProvider printManager;
        private readonly IFeuilleMaitressePrintFactory feuilleMaitressePrintFactory;
        private readonly IFormManager formManager;
        private readonly List<FeuilleMaitresseWrapper> wrappers;
        private readonly IEntrepriseClientManager entrepriseClientManager;

        /// <summary>
        /// Calls only InitializeComponent, so the manager fields stay null and no sheets are
        /// loaded.
        /// </summary>
        public FeuillesMaitressesView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chaining to this() builds the controls before the handlers below are attached to them.
        /// </summary>
        public FeuillesMaitressesView(IFeuilleMaitresseManager feuilleMaitresseManager, IPrintProvider printManager, IFeuilleMaitressePrintFactory feuilleMaitressePrintFactory, IFormManager formManager
        , IEntrepriseClientManager entrepriseClientManager): this()
        {
            if(feuilleMaitresseManager == null)
            {
                throw new ArgumentNullException("feuilleMaitresseManager");
            }
            if(printManager == null)
            {
                throw new ArgumentNullException("printManager");
            }
            if(feuilleMaitressePrintFactory == null)
            {
                throw new ArgumentNullException("feuilleMaitressePrintFactory");
            }
            if(formManager == null)
            {
                throw new ArgumentNullException("formManager");
            }
            if(entrepriseClientManager == null)
            {
                throw new ArgumentNullException("entrepriseClientManager");
            }
            this.feuilleMaitresseManager = feuilleMaitresseManager;
            this.entrepriseClientManager = entrepriseClientManager;
            this.printManager = printManager;
            this.feuilleMaitressePrintFactory = feuilleMaitressePrintFactory;
            this.formManager = formManager;
            // Created before LoadFeuillesList, which fills it.
            this.wrappers = new List<FeuilleMaitresseWrapper>();
            this.feuilleMaitresseManager.Changed += FeuilleMaitresseManagerChanged;
            // Detaches from the manager when the control is disposed, so a manager that lives
            // longer does not keep calling a dead view.
            this.Disposed += (s, args) => this.feuilleMaitresseManager.Changed -= FeuilleMaitresseManagerChanged;
            feuilleMaitresseGrid1.SousLigneFilesEditRequested += FeuilleMaitresseGrid1SousLigneFilesEditRequested;
            LoadFeuillesList();
        }

        /// <summary>
        /// Checks for null because an instance built with the parameterless constructor never set
        /// the manager.
        /// </summary>
        ~FeuillesMaitressesView()
        {
            if(this.feuilleMaitresseManager != null)
            {
                this.feuilleMaitresseManager.Changed -= FeuilleMaitresseManagerChanged;
            }
            if(feuilleMaitresseGrid1 != null)
            {
                feuilleMaitresseGrid1.SousLigneFilesEditRequested -= FeuilleMaitresseGrid1SousLigneFilesEditRequested;
            }
        }
        private void FeuilleMaitresseGrid1SousLigneFilesEditRequested(object sender, SousLigneEventArgs e)
        {
            this.formManager.Modify(new LinkedFilesWrapper(e.SousLigne));
        }

        /// <summary>
        /// Changed may be raised on another thread; Invoke runs this handler again on the UI
        /// thread, and the return stops the list from being reloaded a second time.
        /// </summary>
        private void FeuilleMaitresseManagerChanged(object sender, EventArgs e)
        {
            if(InvokeRequired)
            {
                Invoke(new EventHandler(FeuilleMaitresseManagerChanged), sender, e);
                return;
            }
            LoadFeuillesList();
        }

        /// <summary>
        /// Builds new wrappers for every sheet, including empty ones, while the combo box only
        /// shows non-empty ones. Setting SelectedIndex raises SelectedIndexChanged, which loads the
        /// first listed sheet into the grid, or clears the grid when the list is empty.
        /// </summary>
        private void LoadFeuillesList()
        {
            this.wrappers.Clear();
            // A null sheet from the manager makes the wrapper constructor throw, and the reload
            // stops.
            this.wrappers.AddRange(feuilleMaitresseManager.FeuillesMaitresses.Select(f => new FeuilleMaitresseWrapper(f)).ToArray());

            FillComboBox();
            cmbListeFeuilles.SelectedIndex = cmbListeFeuilles.Items.Count == 0 ? -1 : 0;
        }

        private void CmbListeFeuillesSelectedIndexChanged(object sender, EventArgs e)
        {
            var w = this.cmbListeFeuilles.SelectedItem as FeuilleMaitresseWrapper;

            // A null selection clears the grid.
            feuilleMaitresseGrid1.FeuilleMaitresse = w == null ? null : w.Feuille;
        }

        private void BtnPrintCourantClick(object sender, EventArgs e)
        {
            // Prints whatever sheet the grid holds at this moment.
            this.printManager.Print(feuilleMaitressePrintFactory.Build(feuilleMaitresseGrid1.FeuilleMaitresse));
        }

        private void BtnPrintAllClick(object sender, EventArgs e)
        {
            // Uses every sheet from the manager, including the empty ones hidden from the combo
            // box.
            this.printManager.Print(feuilleMaitressePrintFactory.Build(feuilleMaitresseManager.FeuillesMaitresses));
        }

        private void BtnPrintIndexClick(object sender, EventArgs e)
        {
            // The index also takes the current client company from the client manager.
            this.printManager.Print(feuilleMaitressePrintFactory.BuildIndex(feuilleMaitresseManager.FeuillesMaitresses, entrepriseClientManager.EntrepriseClient));
        }

        /// <summary>
        /// Refills only when the list opens, not when it closes.
        /// </summary>
        private void CmbListeFeuillesExpandChange(object sender, EventArgs e)
        {
            if(cmbListeFeuilles.Expanded)
            {
                FillComboBox();
            }
        }

        private void CmbListeFeuillesGotFocus(object sender, EventArgs e)
        {
            this.FillComboBox();
        }

        /// <summary>
        /// Clearing the items drops the selection, so it is saved first and put back afterwards.
        /// This only finds the item when o is still one of the current wrapper objects. After
        /// LoadFeuillesList builds new wrappers it cannot, so that method sets the index itself.
        /// </summary>
        private void FillComboBox()
        {
            object o = this.cmbListeFeuilles.SelectedItem;
            this.cmbListeFeuilles.Items.Clear();
            // Adding the items again makes the combo box show each sheet's current IsEmpty state
            // and status label.
            this.cmbListeFeuilles.Items.AddRange(this.wrappers.Where(w => !w.Feuille.IsEmpty).ToArray());
            this.cmbListeFeuilles.SelectedItem = o;
        }

        /// <summary>
        /// Resets only the grid; the sheet list and the selection stay as they are.
        /// </summary>
        public void Reset()
        {
            feuilleMaitresseGrid1.Reset();
        }

        /// <summary>
        /// Passing true asks the print factory for the version with details.
        /// </summary>
        private void ButtonItemPrintCourantWithDetailsClick(object sender, EventArgs e)
        {
            printManager.Print(this.feuilleMaitressePrintFactory.Build(this.feuilleMaitresseGrid1.FeuilleMaitresse, true));
        }

        private void buttonItemPrintAllWithDetails_Click(object sender, EventArgs e)
        {
            printManager.Print(this.feuilleMaitressePrintFactory.Build(this.feuilleMaitresseManager.FeuillesMaitresses, true));
        }
    }
}

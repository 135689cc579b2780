/*
 * Shows the open chiffrier's adjusting entries beside the automatic-entry settings and answers the
 * entries list's requests. The constructor wires the list's three request events and the chiffrier
 * manager's ChiffrierChanged, then fills the list once. Each later change refills it through
 * ShowChiffrier, marshalled to the UI thread when the event is raised on another thread. Line
 * selection goes to the form manager's SelectOne, the allowed lines are the chiffrier items that
 * implement IRegularisable, and showing a line runs a display action through the action manager.
 * Dispose detaches the view from the chiffrier manager's event.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Commons.FormManagement;
using Commons.Print;
using ZENBELIO.Controls.Chiffrier.Regularisations;
using ZENBELIO.Core.Managers;
using ZENBELIO.Core.Print;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Chiffrier.Regularisations;
using ZENBELIO.Displayers;
using ZENBELIO.Managers;

namespace ZENBELIO.UI.Chiffrier
{
    /// <summary>
    /// "Écritures": the adjusting entries of the open chiffrier, with the automatic-entry settings
    /// beside them. The entries list asks this view for the lines an entry may post to (picked in
    /// the chiffrier line selector) and to show a line in the chiffrier. The list follows the
    /// chiffrier when another file is loaded.
    /// </summary>
    public class RegularisationsView : UserControl, IResettable
    {
        private readonly IFormManager formManager;
        private readonly IChiffrierManager chiffrierManager;
        private readonly IGEFActionManager actionManager;

        private EcrituresList ecrituresList;
        private RegulAutoSettingListView regulAutoSettingListView;
        private SplitContainer split;

        public RegularisationsView(IFormManager formManager, IChiffrierManager chiffrierManager, IGEFActionManager actionManager,
            IPrintProvider printManager, IRegulPrintFactory regulPrintFactory)
        {
            // Only the chiffrier manager is checked; ShowChiffrier uses it before the constructor
            // returns.
            if (chiffrierManager == null) throw new ArgumentNullException("chiffrierManager");
            this.formManager = formManager;
            this.chiffrierManager = chiffrierManager;
            this.actionManager = actionManager;

            InitializeComponent();
            ecrituresList.PrintManager = printManager;
            ecrituresList.RegulPrintFactory = regulPrintFactory;
            ecrituresList.RegularisableSelectionRequested += EcrituresListRegularisableSelectionRequested;
            ecrituresList.AvailableRegularisablesRequested += EcrituresListAvailableRegularisablesRequested;
            ecrituresList.LigneDisplayRequested += EcrituresListLigneDisplayRequested;

            // This subscription is undone in Dispose.
            chiffrierManager.ChiffrierChanged += ChiffrierManagerChiffrierChanged;
            ShowChiffrier();
        }

        /// <summary>
        /// Scrolls the list to the entry.
        /// </summary>
        public void SelectEcriture(IEcriture ecriture)
        {
            ecrituresList.ShowEcriture(ecriture);
        }

        public void Reset()
        {
            ecrituresList.Reset();
        }

        private void ShowChiffrier()
        {
            // With no chiffrier loaded, the list is given null instead of the code dereferencing a
            // missing chiffrier.
            ecrituresList.Ecritures = chiffrierManager.Chiffrier == null ? null : chiffrierManager.Chiffrier.Ecritures;
        }

        private void ChiffrierManagerChiffrierChanged(object sender, EventArgs e)
        {
            // Invoke runs ShowChiffrier synchronously on the thread that owns the control, so the
            // list is only touched from the UI thread.
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(ShowChiffrier));
                return;
            }
            ShowChiffrier();
        }

        private void EcrituresListRegularisableSelectionRequested(object sender, RegularisableSelectionEventArgs e)
        {
            // Whatever SelectOne returns, null included, goes back to the entries list on the
            // event args.
            e.Regularisable = formManager.SelectOne<IRegularisable>();
        }

        /// <summary>
        /// The chiffrier items an entry line can post to: those that take adjustments.
        /// </summary>
        private void EcrituresListAvailableRegularisablesRequested(object sender, AvailableRegularisablesEventArgs e)
        {
            // Without a chiffrier the list gets an empty array, not null. Otherwise every item is
            // considered, optional ones included (AllWithOptional), and only those implementing
            // IRegularisable are kept.
            e.Items = chiffrierManager.Chiffrier == null
                ? new IChiffrierItem[0]
                : chiffrierManager.Chiffrier.GetItems(ChiffrierItemFlags.AllWithOptional, item => item is IRegularisable);
        }

        private void EcrituresListLigneDisplayRequested(object sender, RegularisableEventArgs e)
        {
            // PrepareShowClient builds an action that sets up a ChiffrierRegularisableDisplayer
            // for this line, and Execute runs it at once.
            actionManager.PrepareShowClient<ChiffrierRegularisableDisplayer>(d => d.ForRegularisable(e.Regularisable)).Execute();
        }

        protected override void Dispose(bool disposing)
        {
            // The handler is removed only on an explicit dispose, so the manager's event no longer
            // calls into this disposed view.
            if (disposing)
                chiffrierManager.ChiffrierChanged -= ChiffrierManagerChiffrierChanged;
            base.Dispose(disposing);
        }

        /// <summary>
        /// FixedPanel is Panel2, so when the view resizes, the settings panel keeps its width and
        /// the entries list absorbs the change.
        /// </summary>
        private void InitializeComponent()
        {
            split = new SplitContainer();
            ecrituresList = new EcrituresList();
            regulAutoSettingListView = new RegulAutoSettingListView();
            split.Panel1.SuspendLayout();
            split.Panel2.SuspendLayout();
            split.SuspendLayout();
            SuspendLayout();
            //
            // split
            //
            split.Dock = DockStyle.Fill;
            split.FixedPanel = FixedPanel.Panel2;
            split.Name = "split";
            split.Orientation = Orientation.Vertical;
            split.Panel1.Controls.Add(ecrituresList);
            split.Panel2.Controls.Add(regulAutoSettingListView);
            split.Size = new Size(900, 600);
            split.SplitterDistance = 620;
            //
            // ecrituresList
            //
            ecrituresList.Dock = DockStyle.Fill;
            ecrituresList.Name = "ecrituresList";
            //
            // regulAutoSettingListView
            //
            regulAutoSettingListView.Dock = DockStyle.Fill;
            regulAutoSettingListView.Name = "regulAutoSettingListView";
            //
            // RegularisationsView
            //
            Controls.Add(split);
            Name = "RegularisationsView";
            Size = new Size(900, 600);
            split.Panel1.ResumeLayout(false);
            split.Panel2.ResumeLayout(false);
            split.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}

/*
 * A Windows Forms user control that shows a list of financial institutions and edits the selected
 * one in an embedded detail view. The constructor creates an InstitutionsController and registers
 * this control with it as its InstitutionFinancieresCtrl. Add, Remove and Clear change the list
 * and re-run themselves on the UI thread through Invoke when called from elsewhere. Each list item
 * keeps its institution in Tag and subscribes to its RaisonSocialeChanged event so the item text
 * follows renames, and Remove and Clear unsubscribe. The Ajouter and Supprimer buttons only raise
 * create and delete request events, then adjust the selection from whatever the handlers left in
 * the list.
 */
using System;
using System.Windows.Forms;
using Commons;
using ZENBELIO.Data.Controllers;
using ZENBELIO.Data.Controllers.Entreprises.Cabinets;
using ZENBELIO.Data.Entreprises;

namespace ZENBELIO.Controls.Entreprises.Cabinets
{
    public partial class InstitutionsView : System.Windows.Forms.UserControl, IInstitutionsControl, IControl {
        private readonly InstitutionsController institutionsController;
        public InstitutionsController InstitutionsController { get { return institutionsController; } }
        /// <summary>
        /// Reads and writes the controller's Model, so the control keeps no collection of its own.
        /// </summary>
        public InstitutionFinanciereCollection Institutions {
            get { return institutionsController.Model; }
            set { institutionsController.Model = value; }
        }
        public void Add(IInstitutionFinanciere institution) {
            if (InvokeRequired) { Invoke(new Action(() => Add(institution))); return; }
            _ListInstitutions.Items.Add(ToItem(institution));
        }
        /// <summary>
        /// FindInstitution throws if the institution is not listed, so in that case nothing is
        /// unhooked or removed.
        /// </summary>
        public void Remove(IInstitutionFinanciere institution) {
            if (InvokeRequired) { Invoke(new Action(() => Remove(institution))); return; }
            ListViewItem item = FindInstitution(institution);
            UnhookInstitution(institution);
            _ListInstitutions.Items.Remove(item);
        }
        /// <summary>
        /// The detail view is emptied and disabled as well, since no selection can remain.
        /// </summary>
        public void Clear() {
            if (InvokeRequired) { Invoke(new Action(Clear)); return; }
            foreach (ListViewItem item in _ListInstitutions.Items) {
                UnhookInstitution(item.Tag.Cast<IInstitutionFinanciere>());
            }
            _ListInstitutions.Items.Clear();
            _InstitutionView.Institution = null;
            _InstitutionView.Enabled = false;
        }
        public event EventHandler<InstitutionFinanciereEventArgs> InstitutionFinanciereCreateRequest;
        public event EventHandler<InstitutionFinanciereEventArgs> InstitutionFinanciereDeleteRequest;

        /// <summary>
        /// InitializeComponent must create _ListInstitutions before its SelectedIndexChanged
        /// handler can be attached.
        /// </summary>
        public InstitutionsView() {
            institutionsController = new InstitutionsController();
            this.InitializeComponent();
            _ListInstitutions.SelectedIndexChanged += ListInstitutionsSelectedIndexChanged;
            institutionsController.InstitutionFinancieresCtrl = this;
        }

        private ListViewItem ToItem(IInstitutionFinanciere institution) {
            ListViewItem item = new ListViewItem();
            item.Text = ((IEntreprise)institution).RaisonSociale;
            item.Tag = institution;
            HookInstitution(institution);
            return item;
        }
        /// <summary>
        /// Matches by reference identity on the Tag, not by equality, and throws ArgumentException
        /// when no item holds that instance.
        /// </summary>
        private ListViewItem FindInstitution(IInstitutionFinanciere institution) {
            foreach (ListViewItem item in _ListInstitutions.Items) {
                if ((item.Tag is IInstitutionFinanciere) && ((object)item.Tag.Cast<IInstitutionFinanciere>() == (object)institution)) {
                    return item;
                }
            }
            throw new ArgumentException("L'institution n'a pas été trouvé dans la liste.", nameof(institution));
        }
        /// <summary>
        /// Serves the rename handler and matches the item whose institution's Entreprise is the
        /// same instance as the given object, throwing when none matches.
        /// </summary>
        private ListViewItem FindInstitution(IEntreprise entreprise) {
            foreach (ListViewItem item in _ListInstitutions.Items) {
                if ((item.Tag is IEntreprise) && ((object)item.Tag.Cast<IInstitutionFinanciere>().Entreprise == (object)entreprise)) {
                    return item;
                }
            }
            throw new ArgumentException("L'institution n'a pas été trouvé dans la liste.", nameof(entreprise));
        }
        private void HookInstitution(IInstitutionFinanciere institution) {
            ((IEntreprise)institution).RaisonSocialeChanged += InstitutionRaisonSocialeChanged;
        }
        private void UnhookInstitution(IInstitutionFinanciere institution) {
            ((IEntreprise)institution).RaisonSocialeChanged -= InstitutionRaisonSocialeChanged;
        }

        /// <summary>
        /// Keeps the single column 4 pixels narrower than the list, so a 158-pixel list gets a
        /// 154-pixel column.
        /// </summary>
        protected override void OnResize(EventArgs e) {
            base.OnResize(e);
            _InstitutionsCol.Width = _ListInstitutions.Width - 4;
        }

        /// <summary>
        /// A selection loads the first selected item's institution into the detail view and enables
        /// it, while no selection empties and disables it.
        /// </summary>
        private void ListInstitutionsSelectedIndexChanged(object sender, EventArgs e) {
            if (_ListInstitutions.SelectedItems.Count > 0) {
                _InstitutionView.Institution = _ListInstitutions.SelectedItems[0].Tag.Cast<IInstitutionFinanciere>();
                _InstitutionView.Enabled = true;
            }
            else {
                _InstitutionView.Institution = null;
                _InstitutionView.Enabled = false;
            }
        }

        #region Ajouter...
        /// <summary>
        /// The request starts with a null institution. If a handler sets args.Institution, that
        /// institution must already be in the list, or FindInstitution throws, and it then becomes
        /// the selection.
        /// </summary>
        private void AjouterClick(object sender, EventArgs e) {
            var args = new InstitutionFinanciereEventArgs(null);
            InstitutionFinanciereCreateRequest.Raise(this, args);
            _ListInstitutions.SelectedIndices.Clear();
            if (args.Institution != null) {
                _ListInstitutions.SelectedIndices.Add(_ListInstitutions.Items.IndexOf(FindInstitution(args.Institution)));
            }
        }
        #endregion

        #region Supprimer
        /// <summary>
        /// The index is captured before the delete request because the item may be gone afterwards.
        /// When items remain, the previous row is selected, so deleting index 3 selects 2 and
        /// deleting index 0 selects 0.
        /// </summary>
        private void SupprimerClick(object sender, EventArgs e) {
            if (_ListInstitutions.SelectedItems.Count > 0) {
                var institution = _ListInstitutions.SelectedItems[0].Tag.Cast<IInstitutionFinanciere>();
                var index = _ListInstitutions.Items.IndexOf(_ListInstitutions.SelectedItems[0]);
                var args = new InstitutionFinanciereEventArgs(institution);
                InstitutionFinanciereDeleteRequest.Raise(this, args);
                _ListInstitutions.SelectedIndices.Clear();
                if (_ListInstitutions.Items.Count > 0) {
                    _ListInstitutions.SelectedIndices.Add(index - 1 < 0 ? 0 : index - 1);
                }
            }
        }
        #endregion

        /// <summary>
        /// The sender is the renamed entreprise, and its list item text is refreshed to the new
        /// RaisonSociale.
        /// </summary>
        private void InstitutionRaisonSocialeChanged(object sender, EventArgs e) {
            var institution = sender.Cast<IEntreprise>();
            FindInstitution(institution).Text = institution.RaisonSociale;
        }

        /// <summary>
        /// These explicit IControl members forward to the control's own Enabled property and Invoke
        /// method.
        /// </summary>
        bool IControl.Enabled {
            get { return Enabled; }
            set { Enabled = value; }
        }
        object IControl.Invoke(Delegate method) {
            return Invoke(method);
        }
    }
}

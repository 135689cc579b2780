/*
 * Hosts a cabinet editor under a toolbar holding one save button, and wires it to the shared data
 * manager. The constructor shows the manager's current cabinet, then follows CabinetChanged so
 * that a replacement cabinet is shown as well. Appellation requests raised by the editor are
 * passed to the form manager, and the save button runs the action manager's save-cabinet action.
 */
using System;
using System.Windows.Forms;
using Commons.FormManagement;
using ZENBELIO.Controls.Entreprises.Cabinets;
using ZENBELIO.Core.Managers;
using ZENBELIO.Data.Personnes;
using ZENBELIO.Managers;

namespace ZENBELIO.UI.Entreprises
{
    public partial class CabinetWrapper : UserControl
    {
        private readonly ICommonDataManager _Manager;
        private readonly IFormManager _FormManager;
        private readonly IGEFActionManager actionManager;
        public CabinetWrapper(ICommonDataManager _Manager, IFormManager _FormManager, IGEFActionManager actionManager)
        {
            this._Manager = _Manager;
            this._FormManager = _FormManager;
            this.actionManager = actionManager;
            InitializeComponent();

            // Shows the cabinet already loaded; the subscription below only catches later
            // replacements.
            cabinetView1.Cabinet = _Manager.Cabinet;
            _Manager.CabinetChanged += _Manager_CabinetChanged;

            this.cabinetView1.AppellationCreateRequest += cabinetView1_AppellationCreateRequest;
            this.cabinetView1.AppellationEditRequest += cabinetView1_AppellationEditRequest;
            this.btnSave.Click += btnSave_Click;
        }

        private void _Manager_CabinetChanged(object sender, EventArgs e)
        {
            cabinetView1.Cabinet = _Manager.Cabinet;
        }

        private void cabinetView1_AppellationCreateRequest(object sender, ZENBELIO.Controls.Personnes.AppellationEventArgs e)
        {
            // The created appellation goes back on the event args so the view can use it; a null
            // result adds nothing to the provider.
            e.Appellation = this._FormManager.Create<Appellation>();
            if(e.Appellation != null)
            {
                this._Manager.AppellationProvider.Add(e.Appellation);
            }
        }

        private void cabinetView1_AppellationEditRequest(object sender, ZENBELIO.Controls.Personnes.AppellationEventArgs e)
        {
            // Edits the appellation carried by the event args in place; nothing is added to or
            // removed from the provider.
            this._FormManager.Modify(e.Appellation);
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // SaveCabinet returns an action object, and nothing is saved until Execute runs.
            this.actionManager.SaveCabinet().Execute();
        }
    }
}

/*
 * Shows a list of supplier works as stacked FournisseurTravailView rows plus a blank row for
 * adding one, following the same create-then-append pattern as the bank account list. Every row
 * shares one FournisseurSelectDialog, whose supplier list is set through Fournisseurs. Unlike the
 * bank account list, a blank row is added even when Travaux is null. In that case the collection
 * updates on create and delete are skipped, while rows are still added and removed on screen.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ZENBELIO.Data.Fournisseurs;

namespace ZENBELIO.Controls.Entreprises.Clients.Fournisseurs
{
    public partial class FournisseurTravauxView : UserControl
    {
        private FournisseurTravailCollection _Travaux;

        /// <summary>
        /// One dialog is handed to every row, so the supplier list set once through Fournisseurs
        /// reaches all of them.
        /// </summary>
        private FournisseurSelectDialog _fsd = new FournisseurSelectDialog();

        public FournisseurTravailCollection Travaux
        {
            get { return _Travaux; }
            set
            {
                _Travaux = value;
                ShowData();
            }
        }


        public FournisseurCollection Fournisseurs
        {
            get { return this._fsd.Fournisseurs; }
            set { this._fsd.Fournisseurs = value; }
        }


        public FournisseurTravauxView()
        {
            InitializeComponent();
        }


        private void ShowData()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Action(ShowData));
                return;
            }

            // When Travaux is set, this also removes the row placed by the designer, so only rows
            // built here remain.
            _TravauxPanel.Controls.Clear();

            if (_Travaux != null)
            {
                foreach (FournisseurTravail t in _Travaux)
                {
                    FournisseurTravailView _view = new FournisseurTravailView();
                    _view.SelectDialog = this._fsd;
                    _view.Travail = t;
                    _view.Dock = DockStyle.Top;
                    _view.TravailDelete += new EventHandler<FournisseurTravailEventArgs>(_view_Delete);
                    _TravauxPanel.Controls.Add(_view);
                }
            }


            // Always appended, even with no collection, in which case the created work lives only
            // in its row.
            AddNew();
        }


        private void AddNew()
        {
            FournisseurTravailView _view = new FournisseurTravailView();
            _view.SelectDialog = this._fsd;
            _view.Dock = DockStyle.Top;
            _view.TravailCreated += new EventHandler<FournisseurTravailEventArgs>(_view_Created);
            _TravauxPanel.Controls.Add(_view);
            // Front of the z-order, so the top-docked blank row is laid out last and sits below
            // the existing rows.
            _TravauxPanel.Controls.SetChildIndex(_view, 0);
        }


        private void _view_Created(object sender, FournisseurTravailEventArgs e)
        {
            if (_Travaux != null)
                _Travaux.Add(e.Travail);

            FournisseurTravailView _view = (FournisseurTravailView)sender;
            _view.TravailCreated -= new EventHandler<FournisseurTravailEventArgs>(_view_Created);
            // Switches the row from creation to deletion events, so it is now treated as an
            // existing entry.
            _view.TravailDelete += new EventHandler<FournisseurTravailEventArgs>(_view_Delete);

            AddNew();
        }


        private void _view_Delete(object sender, FournisseurTravailEventArgs e)
        {
            // With no collection, only the row is removed.
            if (_Travaux != null)
                _Travaux.Remove(e.Travail);
            FournisseurTravailView _view = (FournisseurTravailView)sender;
            _TravauxPanel.Controls.Remove(_view);
        }
    }
}

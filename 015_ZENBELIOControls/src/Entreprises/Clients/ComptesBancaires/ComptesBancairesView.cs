/*
 * Shows a list of bank accounts as stacked CompteBancaireView rows plus one blank row for adding
 * an account. ShowData rebuilds every row from ComptesBancaires. When the blank row raises
 * CompteCreated, the new account is added to the collection, the row becomes a normal deletable
 * row, and a fresh blank row is appended. Deleting removes the account from the collection and its
 * row from the panel.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Entreprises;

namespace ZENBELIO.Controls.Entreprises.Clients.ComptesBancaires
{
    public partial class ComptesBancairesView : UserControl
    {
        private CompteBancaireCollection _ComptesBancaires;
        private InstitutionFinanciereCollection _InstitutionsFinancieres;


        public CompteBancaireCollection ComptesBancaires
        {
            get { return _ComptesBancaires; }
            set { _ComptesBancaires = value; ShowData(); }
        }

        public InstitutionFinanciereCollection InstitutionsFinancieres
        {
            get { return _InstitutionsFinancieres;}
            // Changing this affects only rows created afterwards, so set it before
            // ComptesBancaires to give the existing rows the list.
            set { _InstitutionsFinancieres = value; }
        }


        public ComptesBancairesView()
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

            _ComptePanel.Controls.Clear();

            if (_ComptesBancaires != null)
            {
                foreach (CompteBancaire t in _ComptesBancaires)
                {
                    CompteBancaireView _view = new CompteBancaireView();
                    // Assigned before Compte so the row's institution list is already filled when
                    // its account is displayed.
                    _view.InstitutionsFinancieres = _InstitutionsFinancieres; 
                    _view.Compte = t;
                    _view.Dock = DockStyle.Top;
                    _view.CompteDelete += new EventHandler<CompteBancaireEventArgs>(_view_Delete);
                    _ComptePanel.Controls.Add(_view);
                }
            }


            // No blank row is added when there is no collection, since _view_Created would have
            // nowhere to put the new account.
            if (_ComptesBancaires != null)
                AddNew();
        }


        private void AddNew()
        {
            CompteBancaireView _view = new CompteBancaireView();
            _view.InstitutionsFinancieres = _InstitutionsFinancieres;
            _view.Dock = DockStyle.Top;
            _view.CompteCreated += new EventHandler<CompteBancaireEventArgs>(_view_Created);
            _ComptePanel.Controls.Add(_view);
            // Index 0 puts the blank row at the front of the z-order, which top-docked controls
            // lay out last, so it sits below the existing rows.
            _ComptePanel.Controls.SetChildIndex(_view, 0);
        }


        private void _view_Created(object sender, CompteBancaireEventArgs e)
        {
            _ComptesBancaires.Add(e.Compte);

            CompteBancaireView _view = (CompteBancaireView)sender;
            // The row now holds a real account, so it stops reporting creation and reports
            // deletion like the rows built by ShowData.
            _view.CompteCreated -= new EventHandler<CompteBancaireEventArgs>(_view_Created);
            _view.CompteDelete += new EventHandler<CompteBancaireEventArgs>(_view_Delete);

            AddNew();
        }


        private void _view_Delete(object sender, CompteBancaireEventArgs e)
        {
            _ComptesBancaires.Remove(e.Compte);
            CompteBancaireView _view = (CompteBancaireView)sender;
            _ComptePanel.Controls.Remove(_view);
        }
    }
}

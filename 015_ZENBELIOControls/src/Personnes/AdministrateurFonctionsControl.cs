/*
 * Shows an administrator's functions in a read-only dropdown text box whose dropdown is an
 * ActionnaireFonctionsEditor. Setting Administrateur loads the editor and the text and raises
 * FonctionsChanged. Opening the popup reloads the editor from the administrator, and closing it
 * writes the editor's value back and raises FonctionsChanged again.
 */
using System;
using System.Text;
using System.Windows.Forms;
using Commons;

namespace ZENBELIO.Controls.Personnes
{
    public partial class AdministrateurFonctionsControl : UserControl , ZENBELIO.Data.Controllers.Personnes.IAdministrateurFonctionsControl
    {
        private ActionnaireFonctionsEditor _Editor;
        private ZENBELIO.Data.Personnes.IAdministrateur _administrateur;
        public event EventHandler FonctionsChanged;
        public ZENBELIO.Data.Personnes.IAdministrateur Administrateur
        {
            get { return _administrateur; }
            set { SetAdministrateur(value); }
        }
        public ZENBELIO.Data.Personnes.AdministrateurFonctionsProvider AdministrateurFonctionsProvider
        {
            get { return _Editor.AdministrateurFonctionsProvider; }
            // The provider is held only by the editor, so setting it here rebuilds the editor's
            // checkboxes.
            set { _Editor.AdministrateurFonctionsProvider = value; }
        }
        public AdministrateurFonctionsControl()
        {
            InitializeComponent();
            _Editor = new ActionnaireFonctionsEditor();
            _Control.DropDownControl = _Editor;
            _Control.PopupOpen += new EventHandler(_Control_PopupOpen);
            _Control.PopupClose += new EventHandler(_Control_PopupClose);
        }

        void SetAdministrateur(ZENBELIO.Data.Personnes.IAdministrateur administrateur)
        {
            // Invoke blocks the calling thread until the nested call has run on the UI thread.
            if (_Control.InvokeRequired)
            {
                _Control.Invoke((MethodInvoker)delegate
                {
                    SetAdministrateur(administrateur);
                });
            }
            else
            {
                _administrateur = administrateur;
                // A null administrator is stored, but the editor, the text and the event are left
                // untouched.
                if (administrateur != null)
                {
                    _Editor.Fonctions = _administrateur.Fonctions;
                    if (AdministrateurFonctionsProvider != null)
                    {
                        _Control.Text = AdministrateurFonctionsProvider.GetString(administrateur);
                    }
                    else
                    {
                        _Control.Text = administrateur.Fonctions.ToString();
                    }
                    FonctionsChanged.Raise(this);
                }
            }
        }
        /// <summary>
        /// Both popup handlers read _administrateur, so an administrator must be set before the
        /// dropdown is opened.
        /// </summary>
        void _Control_PopupOpen(object sender, EventArgs e)
        {
            _Editor.Fonctions = _administrateur.Fonctions;
        }

        void _Control_PopupClose(object sender, EventArgs e)
        {
            // Runs on every close, even when no box was changed, so FonctionsChanged fires on each
            // close.
            _administrateur.Fonctions = _Editor.Fonctions;
            FonctionsChanged.Raise(this);
        }
    }
}

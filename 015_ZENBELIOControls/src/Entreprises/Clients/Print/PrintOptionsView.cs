/*
 * Presents print options, designer-built check boxes plus a watermark text box, as typed
 * properties that read and write straight through those controls, and raises PropertyChanged
 * whenever a control changes. Setting EntrepriseClientManager builds a PrintOptionsPresenter
 * around this view and that manager. OnLoad then asks the presenter to UpdateView, so outside the
 * designer the manager must be assigned before the control loads. Because setters write the
 * controls, values pushed in by the presenter also raise PropertyChanged, the same way user edits
 * do.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using ZENBELIO.Core.Managers;
using ZENBELIO.Data.Entreprises.Clients.Mandats;
using ZENBELIO.Controls.Entreprises.Clients.Mandat;

namespace ZENBELIO.Controls.Entreprises.Clients.Print
{
    /// <summary>
    /// Description résumée de PrintOptionsView.
    /// </summary>
    public partial class PrintOptionsView : UserControl, IPrintOptionsView, IView, INotifyPropertyChanged, IOptionsImpression
    {
        #region Private fields

        /// <summary>
        /// Kept only so the getter can return it; each assignment replaces it and rebuilds the
        /// presenter.
        /// </summary>
        private IEntrepriseClientManager entrepriseClientManager;

        /// <summary>
        /// Null until EntrepriseClientManager is first assigned; OnLoad dereferences it outside
        /// design mode.
        /// </summary>
        private PrintOptionsPresenter printOptionsPresenter;

        #endregion Private fields

        #region Constructors

        /// <summary>
        /// InitializeComponent must run before the handlers below, because they attach to controls
        /// it creates.
        /// </summary>
        public PrintOptionsView()
        {
            // Cet appel est requis par le Concepteur Windows Form.
            InitializeComponent();

            // Each handler raises the event under the name of the property that wraps that
            // control; nameof keeps the string correct if a property is renamed.
            checkBoxXBilanOuverture.CheckedChanged += (sender, e) =>
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(BilanOuverture)));

            checkBoxXImprimerBilan.CheckedChanged += (sender, e) =>
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(ImprimerBilan)));

            checkBoxXImprimerFlux.CheckedChanged += (sender, e) =>
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(ImprimerFlux)));

            checkBoxXFiligraneDalteRio.CheckedChanged += (sender, e) =>
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(MentionPagesDalteRio)));

            checkBoxXFiligranePageTitre.CheckedChanged += (sender, e) =>
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(MentionPageTitre)));

            // Raised on every text change, so typing a five-letter word notifies listeners five
            // times.
            textBoxXFiligrane.TextChanged += (sender, e) =>
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(MentionText)));

            // Raised again when focus leaves the box, even if the text did not change, so
            // listeners get a final notification after editing.
            textBoxXFiligrane.Leave += (sender, e) =>
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(MentionText)));

            checkBoxXAnnexeChiffreAffaire.CheckedChanged += (sender, e) =>
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(ImprimerAnnexeChiffreAffaire)));


            // This check box is exposed as ImprimerAgri, not under its own name.
            cbxAvisLecteurAgri.CheckedChanged += (sender, e) =>
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(ImprimerAgri)));

            checkBoxXChiffreAffaireDansAnnexeChiffreAffaire.CheckedChanged += (sender, e) =>
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(ImprimerChiffreAffaireDansAnnexeChiffreAffaire)));

            checkBoxXImprimerRD.CheckedChanged += (sender, e) =>
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(ImprimerRD)));

            checkBoxXImprimerBnr.CheckedChanged += (sender, e) =>
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(ImprimerBnr)));

            checkBoxMentionNonAudite.CheckedChanged += (sender, e) =>
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(MentionNonAudite)));
        }

        #endregion Constructors

        #region Public properties

        /// <summary>
        /// Hidden from the property grid and never serialized by the designer, so it can only be
        /// set in code at run time.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IEntrepriseClientManager EntrepriseClientManager
        {
            get { return entrepriseClientManager; }
            set
            {
                entrepriseClientManager = value;
                // A new presenter is built on every assignment, with this view and the new
                // manager; the previous presenter is dropped.
                printOptionsPresenter = new PrintOptionsPresenter(this, entrepriseClientManager);
            }
        }


        // Notify Property Changed implementation

        /// <summary>
        /// Invoked when a property changed
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Without the null check, raising the event with no subscribers would throw.
        /// </summary>
        private void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            if (PropertyChanged != null) PropertyChanged(this, eventArgs);
        }

        #endregion Public properties

        #region Protected methods

        protected override void OnLoad(EventArgs e)
        {
            // In the designer the manager is never assigned, so the presenter would be null; the
            // call is skipped there.
            if (DesignMode == false)
                printOptionsPresenter.UpdateView();

            // Runs after UpdateView, so Load event subscribers see controls already filled.
            base.OnLoad(e);
        }



        #endregion Protected methods

        // IView implementation

        #region Implementation of IView

        object ZENBELIO.Controls.Entreprises.Clients.Mandat.IView.Invoke(Delegate method)
        {
            // Delegates to Control.Invoke, which runs the delegate on the control's UI thread,
            // waits for it and returns its result.
            return Invoke(method);
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool AllowUpdate { get { return Visible; } }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsUpdating { get; set; }


        #endregion Implementation of IView

        // IPrintOptionsView implementation

        #region Implementation of IPrintOptionsView

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ImprimerBilan
        {
            get { return checkBoxXImprimerBilan.Checked; }
            // Writing the check box fires its CheckedChanged handler, which raises PropertyChanged
            // for ImprimerBilan.
            set { checkBoxXImprimerBilan.Checked = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool BilanOuverture
        {
            get { return checkBoxXBilanOuverture.Checked; }
            set { checkBoxXBilanOuverture.Checked = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ImprimerFlux
        {
            get { return checkBoxXImprimerFlux.Checked; }
            set { checkBoxXImprimerFlux.Checked = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ImprimerBnr
        {
            get { return checkBoxXImprimerBnr.Checked; }
            set { checkBoxXImprimerBnr.Checked = value; }
        }

        /// <summary>
        /// Unlike the properties above, this one and the next four have no Browsable or
        /// serialization attributes.
        /// </summary>
        public bool ImprimerAnnexeChiffreAffaire
        {
            get { return checkBoxXAnnexeChiffreAffaire.Checked; }
            set { checkBoxXAnnexeChiffreAffaire.Checked = value; }
        }

        public bool ImprimerRD
        {
            get { return checkBoxXImprimerRD.Checked; }
            set { checkBoxXImprimerRD.Checked = value; }
        }

        public bool ImprimerChiffreAffaireDansAnnexeChiffreAffaire
        {
            get { return checkBoxXChiffreAffaireDansAnnexeChiffreAffaire.Checked; }
            set { checkBoxXChiffreAffaireDansAnnexeChiffreAffaire.Checked = value; }
        }

        /// <summary>
        /// Backed by the cbxAvisLecteurAgri check box, which sits in column 0, row 8 of the grid.
        /// </summary>
        public bool ImprimerAgri
        {
            get { return cbxAvisLecteurAgri.Checked; }
            set { cbxAvisLecteurAgri.Checked = value; }
        }

        public bool MentionNonAudite
        {
            get { return checkBoxMentionNonAudite.Checked; }
            set { checkBoxMentionNonAudite.Checked = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool CeduleFiscaleProvEqualsFed
        {
            // Not backed by any control: reads always return false and writes are discarded, so no
            // PropertyChanged is raised for it.
            get { return false; }
            set { }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string MentionText
        {
            // Returns the watermark text as typed, possibly empty; no trimming or validation
            // happens here.
            get { return textBoxXFiligrane.Text; }
            set { textBoxXFiligrane.Text = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool MentionPagesDalteRio
        {
            // Check box labelled for the financial statements, in the watermark column next to the
            // text box.
            get { return checkBoxXFiligraneDalteRio.Checked; }
            set { checkBoxXFiligraneDalteRio.Checked = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool MentionPageTitre
        {
            get { return checkBoxXFiligranePageTitre.Checked; }
            set { checkBoxXFiligranePageTitre.Checked = value; }
        }



        #endregion Implementation of IPrintOptionsView


        /// <summary>
        /// Changes the visible label of the BNR check box at run time, replacing its designer text;
        /// it raises no PropertyChanged.
        /// </summary>
        public string BnrCaption
        {
            get { return checkBoxXImprimerBnr.Text; }
            set { checkBoxXImprimerBnr.Text = value; }
        }


    }
}

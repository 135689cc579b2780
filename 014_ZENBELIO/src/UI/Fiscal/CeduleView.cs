/*
 * Shows a fiscal cedule in an embedded grid and prints it as one of four report types. The
 * injecting constructor checks its services and builds an EtatPrintFactory from them. It also
 * hands the grid its category provider and conversion manager, and subscribes to the grid's
 * request to display categories, which opens the client view on its Amortissements tab. The Cedule
 * property reads and writes the grid's cedule directly, and printing picks the report from that
 * cedule's type and Location flag. The toolbar check box toggles the grid's ShowFnacc flag, and
 * Reset is passed straight to the grid.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Commons.FormManagement;
using Commons.FormManagement.Action;
using Commons.Print;
using DevComponents.DotNetBar.Controls;
using ZENBELIO.Controls.Fiscal;
using ZENBELIO.Core.Documents;
using ZENBELIO.Core.Documents.Etats;
using ZENBELIO.Core.Managers;
using ZENBELIO.Core.Print;
using ZENBELIO.Core.Print.Documents.Etats;
using ZENBELIO.Displayers;
using ZENBELIO.Documents;
using ZENBELIO.Documents.Lettres;
using ZENBELIO.Managers;
using Cedule = ZENBELIO.Data.Chiffrier.Fiscal.Immobilisations.CeduleFiscale;
using CeduleFiscaleType = ZENBELIO.Data.Chiffrier.Fiscal.Immobilisations.CeduleFiscaleType;
using IdentificationClientView = ZENBELIO.Controls.Entreprises.Clients.IdentificationClientView;

namespace ZENBELIO.UI.Fiscal
{
    public class CeduleView : UserControl, IResettable
    {
        private readonly IPrintProvider _printManager;
        /// <summary>
        /// Built in the constructor from five of the injected services and used only when printing.
        /// </summary>
        private readonly EtatPrintFactory _documentFactory;
        private readonly IFormManager _formManager;
        private readonly ISignatureProvider _signatureProvider;
        private readonly ZENBELIO.Data.Fiscal.ICategoriesAmortissementProvider _categoriesAmortissementProvider;
        private readonly IGEFActionManager _actionManager;
        private IContainer components;
        private ZENBELIO.Controls.Fiscal.CeduleGrid ceduleGrid1;
        private DevComponents.DotNetBar.Bar bar1;
        private DevComponents.DotNetBar.ButtonItem btnPrint;
        private CheckBoxX checkBoxFnacc;

        /// <summary>
        /// Creates the controls only: the services stay null and the grid gets no providers or
        /// category handler, so printing needs the injecting constructor.
        /// </summary>
        public CeduleView() => InitializeComponent();

        /// <summary>
        /// Calls the parameterless constructor first so ceduleGrid1 exists before its properties
        /// are set below; six services are checked for null before any field is stored.
        /// </summary>
        public CeduleView(IPrintProvider printManager,
            IDocumentsProvider clientManager,
            IObjectConvertionManager objectConvertionManager,
            IFormManager formManager,
            ISignatureProvider signatureProvider,
            IEtatsManager etatsManager,
            IEntrepriseClientManager entrepriseClientManager,
            ZENBELIO.Data.Fiscal.ICategoriesAmortissementProvider categoriesAmortissementProvider,
            IGEFActionManager actionManager) : this()
        {
            if (printManager == null)
                throw new ArgumentNullException(nameof(printManager));
            if (clientManager == null)
                throw new ArgumentNullException(nameof(clientManager));
            if (formManager == null)
                throw new ArgumentNullException(nameof(formManager));
            if (signatureProvider == null)
                throw new ArgumentNullException(nameof(signatureProvider));
            if (categoriesAmortissementProvider == null)
                throw new ArgumentNullException(nameof(categoriesAmortissementProvider));
            if (actionManager == null) throw new ArgumentNullException(nameof(actionManager));

            _printManager = printManager;
            _actionManager = actionManager;
            _categoriesAmortissementProvider = categoriesAmortissementProvider;
            _formManager = formManager;
            _signatureProvider = signatureProvider;
            _documentFactory = new EtatPrintFactory(clientManager, etatsManager, objectConvertionManager,
                _signatureProvider, entrepriseClientManager);
            ceduleGrid1.CategoriesAmortissementProvider = _categoriesAmortissementProvider;
            ceduleGrid1.ObjectConvertionManager = objectConvertionManager;
            ceduleGrid1.DisplayCategoriesRequested += CeduleGrid1DisplayCategoriesRequested;
        }

        private void CeduleGrid1DisplayCategoriesRequested(object sender, EventArgs e)
        {
            // PrepareShowClient builds an action that shows the client's IdentificationDisplayer
            // and then switches it to the Amortissements tab; nothing happens until Execute runs
            // it.
            _actionManager
                .PrepareShowClient<IdentificationDisplayer>(
                    d => d.DisplayTab(IdentificationClientView.Tabs.Amortissements))
                .Execute();
        }

        public Cedule Cedule
        {
            get => ceduleGrid1.Cedule;
            set => ceduleGrid1.Cedule = value;
        }

        /// <summary>
        /// The chosen report type is passed with ForcePrint; the factory turns it into the document
        /// that the print provider prints.
        /// </summary>
        private void BtnPrintClick(object sender, EventArgs e)
        {
            var type = GetDocument();
            _printManager.Print(_documentFactory.BuildDocument(type, PrintOptions.ForcePrint));
        }

        /// <summary>
        /// Any type other than Federale falls to the provincial reports. Example: a Federale cedule
        /// with Location true gives Fisc_Cedule_Federale_Location, and a non-federal one with
        /// Location false gives Fisc_Cedule_Provinciale.
        /// </summary>
        private Document GetDocument()
        {
            if (Cedule.CeduleFiscaleType != CeduleFiscaleType.Federale)
                return Cedule.Location
                    ? EtatTypes.Fisc_Cedule_Provinciale_Location
                    : EtatTypes.Fisc_Cedule_Provinciale;
            return Cedule.Location ? EtatTypes.Fisc_Cedule_Federale_Location : EtatTypes.Fisc_Cedule_Federale;
        }

        public void Reset() => ceduleGrid1.Reset();

        private void checkBoxFnacc_CheckedChanged(object sender, EventArgs e)
        {
            // Each toggle is pushed to the grid at once, so the grid's flag always follows the
            // check box state.
            ceduleGrid1.ShowFnacc = checkBoxFnacc.Checked;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// The check box sits inside the toolbar as a child control, while the print button is a
        /// bar item aligned to the far side. The bar is added last, so it is docked first and the
        /// filled grid takes the space below it.
        /// </summary>
        private void InitializeComponent()
        {
            ceduleGrid1 = new ZENBELIO.Controls.Fiscal.CeduleGrid();
            bar1 = new DevComponents.DotNetBar.Bar();
            btnPrint = new DevComponents.DotNetBar.ButtonItem();
            checkBoxFnacc = new DevComponents.DotNetBar.Controls.CheckBoxX();
            ((ISupportInitialize) (bar1)).BeginInit();
            bar1.SuspendLayout();
            SuspendLayout();
            // 
            // ceduleGrid1
            // 
            ceduleGrid1.CategoriesAmortissementProvider = null;
            ceduleGrid1.Cedule = null;
            ceduleGrid1.Dock = DockStyle.Fill;
            ceduleGrid1.Location = new System.Drawing.Point(0, 25);
            ceduleGrid1.Name = "ceduleGrid1";
            ceduleGrid1.ObjectConvertionManager = null;
            ceduleGrid1.Size = new System.Drawing.Size(935, 456);
            ceduleGrid1.TabIndex = 0;
            // 
            // bar1
            // 
            bar1.Controls.Add(checkBoxFnacc);
            bar1.Dock = DockStyle.Top;
            bar1.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {btnPrint});
            bar1.Location = new System.Drawing.Point(0, 0);
            bar1.Name = "bar1";
            bar1.Size = new System.Drawing.Size(935, 25);
            bar1.Stretch = true;
            bar1.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2003;
            bar1.TabIndex = 1;
            bar1.TabStop = false;
            bar1.Text = "bar1";
            // 
            // btnPrint
            // 
            btnPrint.ItemAlignment = DevComponents.DotNetBar.eItemAlignment.Far;
            btnPrint.Name = "btnPrint";
            btnPrint.Text = "Imprimer";
            btnPrint.Click += BtnPrintClick;
            // 
            // checkBoxFnacc
            // 
            checkBoxFnacc.AutoSize = true;
            checkBoxFnacc.BackColor = System.Drawing.Color.Transparent;
            checkBoxFnacc.BackgroundStyle.Class = "";
            checkBoxFnacc.BackgroundStyle.CornerType =
                DevComponents.DotNetBar.eCornerType.Square;
            checkBoxFnacc.Location = new System.Drawing.Point(4, 1);
            checkBoxFnacc.Name = "checkBoxFnacc";
            checkBoxFnacc.Size = new System.Drawing.Size(129, 18);
            checkBoxFnacc.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            checkBoxFnacc.TabIndex = 0;
            checkBoxFnacc.Text = "Afficher la F.N.A.C.C.";
            checkBoxFnacc.CheckedChanged += checkBoxFnacc_CheckedChanged;
            // 
            // CeduleView
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(ceduleGrid1);
            Controls.Add(bar1);
            Name = "CeduleView";
            Size = new System.Drawing.Size(935, 481);
            ((ISupportInitialize) (bar1)).EndInit();
            bar1.ResumeLayout(false);
            bar1.PerformLayout();
            ResumeLayout(false);
        }
    }
}

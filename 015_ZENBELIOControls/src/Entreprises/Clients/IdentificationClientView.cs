/*
 * Shows and edits one client enterprise in a tabbed WinForms control, and keeps a grid of its
 * personal-use parts. The constructor binds the enterprise's text, date and selector controls to
 * an EntrepriseClientController, which owns the model. When the controller reports a new model or
 * a new legal entity, the handlers push the model's collections into child views, or clear them
 * with null, always on the UI thread. Write-only properties pass reference collections to child
 * views. The PartiePersonnelles setter rebuilds the grid, whose cells read and write each part
 * live and read SousLignesAffectees. The public events pass subscriptions on to child controls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Commons.Objects;
using Commons.SourceGridExtensions;
using Commons.SourceGridExtensions.Cells.Controllers;
using Commons.SourceGridExtensions.Cells.Models;
using DevAge.Drawing;
using ZENBELIO.Controls.Chiffrier;
using ZENBELIO.Controls.Chiffrier.Editors;
using ZENBELIO.Controls.Entreprises.Clients.Proprietaires;
using ZENBELIO.Controls.Personnes;
using ZENBELIO.Data.Chiffrier;
using ZENBELIO.Data.Controllers.Common;
using ZENBELIO.Data.Controllers.Entreprises.Clients;
using ZENBELIO.Data.Controllers.Personnes;
using ZENBELIO.Data.Entreprises;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Fiscal;
using ZENBELIO.Data.Personnes;
using ZENBELIO.Data.Types;
using SourceGrid3;
using SourceGrid3.Cells;
using SourceGrid3.Cells.Controllers;
using Keys = System.Windows.Forms.Keys;

namespace ZENBELIO.Controls.Entreprises.Clients {
    /// <summary>
    /// Tab pages are created in InitializeComponent. The constructor binds the controller to
    /// controls created there, so it must run first.
    /// </summary>
    public class IdentificationClientView : UserControl {
        /// <summary>
        /// DisplayTab selects a page by page object and not by the enum's value. The page order in
        /// InitializeComponent differs from this enum's order. The aliases share values with their
        /// targets, so they select the same page. PrintOptions has no case and makes DisplayTab
        /// throw.
        /// </summary>
        public enum Tabs {
            Identification,
            Entreprise,
            Mandat,
            PrintOptions,
            Proprietaires,
            Fiscal,
            Agricole,
            ComptesBancaires,
            Fournisseurs,
            PartiePersonnelle,
            // Other names of the same tabs, as the navigation codes and the schedule use them;
            // the depreciation classes are on the Fiscal tab.
            Comptes = ComptesBancaires,
            MainOeuvre = Fournisseurs,
            Amortissements = Fiscal
        }

        /// <summary>
        /// Created once in the constructor and never replaced, so the event subscriptions made
        /// there last for the control's whole life.
        /// </summary>
        private readonly EntrepriseClientController entrepriseClientController;

        /// <summary>
        /// Keyed by part type and read each time a "Lignes affectées" cell builds its text. It
        /// needs an entry for every part type shown in the grid, or the dictionary indexer throws
        /// KeyNotFoundException. Assigning it does not refresh the grid.
        /// </summary>
        private Dictionary<PartieType, List<ISousLigne>> sousLignesAffectees;
        private IEnumerable<PartiePersonnelle> partiePersonnelles;

        public EntrepriseClientController EntrepriseClientController => entrepriseClientController;

        public Dictionary<PartieType, List<ISousLigne>> SousLignesAffectees {
            get => sousLignesAffectees;
            set => sousLignesAffectees = value;
        }

        /// <summary>
        /// Assigning rebuilds the grid at once. The sequence is enumerated twice, once to count it
        /// and once to fill rows, so a lazily computed sequence runs twice. Null makes Count()
        /// throw.
        /// </summary>
        public IEnumerable<PartiePersonnelle> PartiePersonnelles {
            get => partiePersonnelles;
            set {
                partiePersonnelles = value;
                UpdatePartiesPersonnelles();
            }
        }

        /// <summary>
        /// Reads and writes the controller's model. The child views are refreshed only through the
        /// controller's ModelChanged event, handled below.
        /// </summary>
        public IEntrepriseClient EntrepriseClient {
            get => entrepriseClientController.Model;
            set => entrepriseClientController.Model = value;
        }

        /// <summary>
        /// These write-only setters pass collections straight to the child views on the Agricole,
        /// bank account and labour tabs. This control keeps no copy of them.
        /// </summary>
        public ZENBELIO.Data.Agricole.Contingents.ContingentCollection Contingents {
            set => contingentsView1.Contingents = value;
        }

        public ZENBELIO.Data.Agricole.Superficies.SuperficieCollection Superficies {
            set => superficiesView1.Superficies = value;
        }

        public ZENBELIO.Data.Agricole.UnitesProductives.UniteProductiveClientCollection UPClient {
            set => upClientsView1.UnitesProductivesClient = value;
        }

        public IEnumerable<ZENBELIO.Data.Agricole.UnitesProductives.UniteProductive> UPs {
            set => upClientsView1.UnitesProductives = value;
        }

        public InstitutionFinanciereCollection InstitutionsFinancieres {
            set => comptesBancairesView1.InstitutionsFinancieres = value;
        }

        public ZENBELIO.Data.Fournisseurs.FournisseurCollection Fournisseurs {
            set => fournisseurTravauxView1.Fournisseurs = value;
        }

        public int Year { get; set; }

        /// <summary>
        /// One editor instance per column, shared by every amount cell or every percentage cell in
        /// the grid.
        /// </summary>
        private readonly MontantEditor montantEditor = new MontantEditor();
        private readonly PourcentageEditor pourcentageEditor = new PourcentageEditor();

        /// <summary>
        /// Setup shared by every cell of a column. Each is built from two lambdas. The second
        /// lambda is the one that attaches the amount or percentage editor.
        /// </summary>
        private readonly Initialize<ICell> montantCell;
        private readonly Initialize<ICell> pourcentageCell;
        private readonly Initialize<ICell> descriptionCell;
        private readonly Initialize<ICell> lignesAffectesCell;

        /// <summary>
        /// Column indices in the personal-parts grid. ColumnCount must equal the number of indices,
        /// because the grid is redimensioned with it and all columns are made fixed.
        /// </summary>
        private const int DescriptionColumn = 0;
        private const int MontantColumn = 1;
        private const int PourcentageColumn = 2;
        private const int LignesAffectes = 3;
        private const int ColumnCount = 4;

        public IdentificationClientView() {
            montantCell = new Initialize<ICell>(cell => {
                cell.View = GridsStyle.MontantRowView;
            }, cell => {
                cell.View = GridsStyle.MontantRowView;
                cell.Editor = montantEditor;
            });

            pourcentageCell = new Initialize<ICell>(cell => {
                cell.View = GridsStyle.MontantRowView;
            }, cell => {
                cell.View = GridsStyle.MontantRowView;
                cell.Editor = pourcentageEditor;
            });

            descriptionCell = new Initialize<ICell>(cell => {
                cell.View = GridsStyle.MontantRowView;
            }, cell => {
                cell.View = GridsStyle.RowView;
                cell.View.TextAlignment = ContentAlignment.MiddleLeft;
            });

            lignesAffectesCell = new Initialize<ICell>(cell => {
                cell.View = GridsStyle.MontantRowView;
            }, cell => {
                cell.View = GridsStyle.RowView;
                cell.View.TextAlignment = ContentAlignment.MiddleLeft;
            });

            // The controller is created and subscribed before InitializeComponent, but its
            // controls are assigned only after it. Before InitializeComponent runs, the control
            // fields are still null.
            entrepriseClientController = new EntrepriseClientController();
            entrepriseClientController.ModelChanged += EntrepriseClientControllerModelChanged;
            entrepriseClientController.EntiteJuridiqueChanged += EntrepriseClientControllerEntiteJuridiqueChanged;
            entrepriseClientController.NatureActivitesChanged += EntrepriseClientControllerNatureActivitesChanged;

            InitializeComponent();

            // All four columns are fixed and row 0 is the fixed header. Redim to a single row
            // leaves only the header until parts are assigned.
            listGridPartiesPersonnelles.FixedColumns = ColumnCount;
            listGridPartiesPersonnelles.FixedRows = 1;
            listGridPartiesPersonnelles.Redim(1, ColumnCount);
            InitializePartiesPersonnellesGrid();

            entrepriseClientController.IDDossierCtrl = _IDDossier;
            entrepriseClientController.RaisonSocialeCtrl = _RaisonSociale;
            entrepriseClientController.NotesCtrl = _Notes;
            entrepriseClientController.ResumeExploitationCtrl = _ResumeExploitation;
            entrepriseClientController.DateCreationCtrl = _DateCreation;
            entrepriseClientController.EntiteJuridiqueCtrl = _EntiteJuridique;
            entrepriseClientController.NatureActivitesCtrl = _NatureActivites;
            entrepriseClientController.NoDossierFADQCtrl = _NoDossierFADQ;
            entrepriseClientController.NIMCtrl = _NIM;
            entrepriseClientController.PersonneContactCtrl = _PersonneContact;
            entrepriseClientController.ComptableResponsableCtrl = _ComptableResponsable;
            entrepriseClientController.ComptableSignataireCtrl = _ComptableSignataire;
            entrepriseClientController.SignatureDalteRioCtrl = _DateSignatureDalteRio;
            entrepriseClientController.SignatureResolutionsAnnuellesCtrl = _DateSignatureResolutions;
            entrepriseClientController.SignatureDateReelleProductionCtrl = _DateReelleProdution;
        }

        private void InitializePartiesPersonnellesGrid() {
            // Header cells get an Unselectable controller, so row selection skips row 0.
            var columnHeader = new Initialize<ICell>(cell => {
                cell.AddController(Unselectable.Default);
                cell.View = GridsStyle.HeaderView;
            });

            columnHeader.Get(listGridPartiesPersonnelles[0, DescriptionColumn] =
                    new SourceGrid3.Cells.Real.Cell("Description") as ICell);

            columnHeader.Get(listGridPartiesPersonnelles[0, MontantColumn] =
                    new SourceGrid3.Cells.Real.Cell("Montant") as ICell);

            columnHeader.Get(listGridPartiesPersonnelles[0, PourcentageColumn] =
                    new SourceGrid3.Cells.Real.Cell("Pourcentage") as ICell);

            columnHeader.Get(listGridPartiesPersonnelles[0, LignesAffectes] =
                    new SourceGrid3.Cells.Real.Cell("Lignes affectées") as ICell);

            // Whole-row selection. The focus color copies the selection color with doubled
            // opacity, capped at 255: an alpha of 100 gives 200, and an alpha of 150 gives 255
            // instead of 300.
            listGridPartiesPersonnelles.Selection.SelectionMode = GridSelectionMode.Row;

            var color = listGridPartiesPersonnelles.Selection.BackColor;
            listGridPartiesPersonnelles.Selection.FocusBackColor = System.Drawing.Color.FromArgb(Math.Min(color.A * 2, 255), color.R, color.G, color.B);

            listGridPartiesPersonnelles.Columns[DescriptionColumn].Width = 150;
            listGridPartiesPersonnelles.Columns[MontantColumn].Width = GridsStyle.MontantColumnWidth;
            listGridPartiesPersonnelles.Columns[PourcentageColumn].Width = GridsStyle.MontantColumnWidth;
            listGridPartiesPersonnelles.Columns[LignesAffectes].Width = 250;
            // The grid width is the sum of the four column widths set just above. With a
            // MontantColumnWidth of 100 it is 150 + 200 + 250 = 600. Change both together.
            listGridPartiesPersonnelles.Width = 150 + GridsStyle.MontantColumnWidth * 2 + 250;
        }

        /// <summary>
        /// Part types with a localized resource string get that string. Any other type shows its
        /// enum name.
        /// </summary>
        private string GetDisplayString(PartieType partieType) {
            switch (partieType) {
                case PartieType.AssuranceGenerale:
                    return Properties.Resources.AssuranceGenerale;
                case PartieType.AssuranceVie:
                    return Properties.Resources.AssuranceVie;
                case PartieType.Automobile:
                    return Properties.Resources.Automobile;
                case PartieType.Camion:
                    return Properties.Resources.Camion;
                case PartieType.Consommation:
                    return Properties.Resources.Consommation;
                case PartieType.Electricite:
                    return Properties.Resources.Electricite;
                case PartieType.Interets:
                    return Properties.Resources.Interets;
                case PartieType.Taxes:
                    return Properties.Resources.Taxes;
                case PartieType.Telephone:
                    return Properties.Resources.Telephone;
                case PartieType.VehiculeMoteurLocation:
                    return Properties.Resources.VehiculeMoteurLocation;
                case PartieType.Immatriculations:
                    return Properties.Resources.Immatriculations;
                default:
                    return partieType.ToString();
            }
        }

        /// <summary>
        /// index is the grid row, 1-based because row 0 is the header. Every value model closes
        /// over partiePersonnelle, so edits write straight into that object, and each cell shows
        /// the object's current values rather than a copy.
        /// </summary>
        protected void CreateDetailRow(PartiePersonnelle partiePersonnelle, int index) {
            descriptionCell.Get(listGridPartiesPersonnelles[index, DescriptionColumn] = new SourceGrid3.Cells.Real.Cell(),
                cell => {
                    // The two leading spaces indent the text from the cell border. The
                    // lignes-affectées column uses the same indent.
                    cell.Model.ValueModel =
                        new DelegateModel<string>(() => "  " + GetDisplayString(partiePersonnelle.Type));
                });

            montantCell.Get(listGridPartiesPersonnelles[index, MontantColumn] = new SourceGrid3.Cells.Real.Cell(),
                cell => {
                    // Pressing Delete resets the amount to Montant.Zero instead of clearing the
                    // cell.
                    cell.AddController(new KeyDownController(Keys.Delete,
                        () => partiePersonnelle.Montant = Montant.Zero));
                    cell.Model.ValueModel = new DelegateModel<Montant>(() => partiePersonnelle.Montant,
                        value => partiePersonnelle.Montant = value);
                });

            pourcentageCell.Get(listGridPartiesPersonnelles[index, PourcentageColumn] = new SourceGrid3.Cells.Real.Cell(),
                cell => {
                    // Pressing Delete sets the percentage to Pourcentage.Zero.
                    cell.AddController(new KeyDownController(Keys.Delete,
                        () => partiePersonnelle.Pourcentage = Pourcentage.Zero));
                    cell.Model.ValueModel = new DelegateModel<Pourcentage>(() => partiePersonnelle.Pourcentage,
                        value => partiePersonnelle.Pourcentage = value);
                });

            lignesAffectesCell.Get(listGridPartiesPersonnelles[index, LignesAffectes] = new SourceGrid3.Cells.Real.Cell(),
                cell => {
                    // Read only, with no setter and no editor. The text is recomputed from
                    // SousLignesAffectees each time the cell asks for its value.
                    cell.Model.ValueModel = new DelegateModel<string>(() => "  " + GetLignesAffecteesDisplayString(partiePersonnelle));
                });
        }

        /// <summary>
        /// Joins the NoLigne values of the part's sub-lines as a French list. For lines [a, b, c]
        /// it gives "a, b et c". For [a, b] the first pass appends " et " and gives "a et b". [a]
        /// gives "a", and an empty list gives "". Automobile and Camion use commas only and get the
        /// suffix, so [a, b] gives "a, b et D.P.A. sur " plus the type's display text.
        /// </summary>
        private string GetLignesAffecteesDisplayString(PartiePersonnelle partiePersonnelle) {
            var i = 0;
            var str = string.Empty;
            foreach (var sousLigne in sousLignesAffectees[partiePersonnelle.Type]) {
                str += sousLigne.NoLigne;
                i++;
                // Vehicle types put a comma after every item but the last, because the closing "
                // et " comes from the suffix added after the loop.
                if (partiePersonnelle.Type == PartieType.Automobile ||
                    partiePersonnelle.Type == PartieType.Camion) {
                    if (i < sousLignesAffectees[partiePersonnelle.Type].Count) {
                        str += ", ";
                    }
                }
                else if (i < sousLignesAffectees[partiePersonnelle.Type].Count - 1) {
                    str += ", ";
                }
                else if (i >= 1 && i == sousLignesAffectees[partiePersonnelle.Type].Count - 1) {
                    str += " et ";
                }
            }

            // Added even when the list is empty, so an empty vehicle list yields text that starts
            // with " et D.P.A. sur".
            if (partiePersonnelle.Type == PartieType.Automobile ||
                partiePersonnelle.Type == PartieType.Camion) {
                str += " et D.P.A. sur " + GetDisplayString(partiePersonnelle.Type);
            }
            return str;
        }

        /// <summary>
        /// Called from any thread. Off the UI thread it re-enters itself through a synchronous
        /// Invoke and returns, so the binding below always runs on the UI thread.
        /// </summary>
        private void EntrepriseClientControllerModelChanged(object sender, EventArgs e) {
            if (InvokeRequired) {
                Invoke(new MethodInvoker(() => {
                    EntrepriseClientControllerModelChanged(sender, e);
                }));
                return;
            }

            if (entrepriseClientController.HasModel) {
                // The model is cast to IEntreprise to reach its contact information. A model that
                // does not implement it throws InvalidCastException. The address view gets the
                // address object held in that same contact information.
                _InformationsContact.InformationsContact =
                    ((ZENBELIO.Data.Entreprises.IEntreprise) entrepriseClientController.Model).InformationContact;
                _Adresse.Adresse = ((ZENBELIO.Data.Entreprises.IEntreprise) entrepriseClientController.Model)
                    .InformationContact.Adresse;
                _Periodes.Periodes = entrepriseClientController.Model.Periodes;
                _NumerosFederaux.NumerosFederaux = entrepriseClientController.Model.NumerosFederaux;
                _NumerosProvinciaux.NumerosProvinciaux = entrepriseClientController.Model.NumerosProvinciaux;
                _Mandat.Mandat = entrepriseClientController.Model.Mandat;
                // One Proprietaires collection feeds both the owners view and the signatories
                // view, so both show the same people.
                _ProprietairesView.Proprietaires = entrepriseClientController.Model.Proprietaires;
                _SignatairesView.Signataires = entrepriseClientController.Model.Proprietaires;
                comptesBancairesView1.ComptesBancaires = entrepriseClientController.Model.ComptesBancaires;
                fournisseurTravauxView1.Travaux = entrepriseClientController.Model.FournisseursTravaux;
                SetPersonnelTabText();
            }
            else {
                // With no model, each child view is cleared with null. The owners tab keeps
                // whatever title it had.
                _InformationsContact.InformationsContact = null;
                _Adresse.Adresse = null;
                _Periodes.Periodes = null;
                _NumerosFederaux.NumerosFederaux = null;
                _NumerosProvinciaux.NumerosProvinciaux = null;
                _Mandat.Mandat = null;
                _ProprietairesView.Proprietaires = null;
                _SignatairesView.Signataires = null;
                comptesBancairesView1.ComptesBancaires = null;
                fournisseurTravauxView1.Travaux = null;
            }
        }

        /// <summary>
        /// Subscribed in the constructor but has an empty body, so a change of activity nature
        /// updates nothing in this control.
        /// </summary>
        private static void EntrepriseClientControllerNatureActivitesChanged(object sender, EventArgs e) {
        }

        /// <summary>
        /// The legal entity decides the owners tab's title, so a change of entity re-binds the
        /// owners and signatories and re-titles the tab. Without a model the title falls back to
        /// "Propriétaire".
        /// </summary>
        private void EntrepriseClientControllerEntiteJuridiqueChanged(object sender, EventArgs e) {
            if (InvokeRequired) {
                Invoke(new MethodInvoker(() => {
                    EntrepriseClientControllerEntiteJuridiqueChanged(sender, e);
                }));
                return;
            }

            if (entrepriseClientController.HasModel) {
                _ProprietairesView.Proprietaires = entrepriseClientController.Model.Proprietaires;
                _SignatairesView.Signataires = entrepriseClientController.Model.Proprietaires;
                SetPersonnelTabText();
            }
            else {
                _ProprietairesView.Proprietaires = null;
                _ProprietairesTab.Text = "Propriétaire";
                _SignatairesView.Signataires = null;
            }
        }

        /// <summary>
        /// Reads the model's EntiteJuridique, so callers check HasModel first, as both handlers do.
        /// Entities with no case here keep the default "Propriétaire".
        /// </summary>
        private void SetPersonnelTabText() {
            var title = "Propriétaire";
            switch (EntrepriseClient.EntiteJuridique) {
                case EntiteJuridique.Fiducie:
                    title = "Fiduciaires";
                    break;
                case EntiteJuridique.Societe_Capital_Action:
                    title = "Actionnaires";
                    break;
                case EntiteJuridique.Societe_Nom_Collectif:
                case EntiteJuridique.Societe_Commandite:
                case EntiteJuridique.Societe_Participation:
                    title = "Associés";
                    break;
                case EntiteJuridique.OSBL:
                    title = "Administrateurs";
                    break;
                case EntiteJuridique.Succession:
                    title = "Sucesseurs";
                    break;
                case EntiteJuridique.Co_Exploitation:
                    title = "Copropriétaires";
                    break;
                case EntiteJuridique.Particulier_En_Affaires:
                    title = "Propriétaire";
                    break;
            }

            _ProprietairesTab.Text = title;
        }

        /// <summary>
        /// Stores no delegate of its own. Each handler is added to, and removed from, both the
        /// contact-person control and the owners view, so a subscriber hears requests from either
        /// one. Remove with the same delegate instance that was added.
        /// </summary>
        public event EventHandler<PersonneEventArgs> CreatePersonne {
            add {
                _PersonneContact.CreateRequest += value;
                _ProprietairesView.CreatePersonne += value;
            }
            remove {
                _PersonneContact.CreateRequest -= value;
                _ProprietairesView.CreatePersonne -= value;
            }
        }

        public event EventHandler<PersonneEventArgs> EditPersonne {
            add {
                _PersonneContact.EditRequest += value;
                _ProprietairesView.EditPersonne += value;
            }
            remove {
                _PersonneContact.EditRequest -= value;
                _ProprietairesView.EditPersonne -= value;
            }
        }

        /// <summary>
        /// Same forwarding to the responsible and signing accountant controls. One handler serves
        /// both, and the sender tells them apart.
        /// </summary>
        public event EventHandler<ComptableEventArgs> CreateComptable {
            add {
                _ComptableResponsable.CreateRequest += value;
                _ComptableSignataire.CreateRequest += value;
            }
            remove {
                _ComptableResponsable.CreateRequest -= value;
                _ComptableSignataire.CreateRequest -= value;
            }
        }

        public event EventHandler<ComptableEventArgs> EditComptable {
            add {
                _ComptableResponsable.EditRequest += value;
                _ComptableSignataire.EditRequest += value;
            }
            remove {
                _ComptableResponsable.EditRequest -= value;
                _ComptableSignataire.EditRequest -= value;
            }
        }

        /// <summary>
        /// Marshalled to the UI thread like the model handlers. Any value without a case,
        /// PrintOptions included, throws ArgumentOutOfRangeException.
        /// </summary>
        public void DisplayTab(Tabs tab) {
            if (InvokeRequired) {
                Invoke(new MethodInvoker(() => {
                    DisplayTab(tab);
                }));
                return;
            }

            switch (tab) {
                case Tabs.Identification:
                    _TabControl.SelectedTab = _IdentificationTab;
                    break;
                case Tabs.Entreprise:
                    _TabControl.SelectedTab = _EntrepriseTab;
                    break;
                case Tabs.Mandat:
                    _TabControl.SelectedTab = _MandatTab;
                    break;
                case Tabs.Proprietaires:
                    _TabControl.SelectedTab = _ProprietairesTab;
                    break;
                case Tabs.Agricole:
                    _TabControl.SelectedTab = _AgricoleTab;
                    break;
                case Tabs.ComptesBancaires:
                    _TabControl.SelectedTab = _ComptesBancairesTab;
                    break;
                case Tabs.Fournisseurs:
                    _TabControl.SelectedTab = _FournisseursTab;
                    break;
                case Tabs.Fiscal:
                    _TabControl.SelectedTab = _FiscalTab;
                    break;
                case Tabs.PartiePersonnelle:
                    // The grid is rebuilt before the page is shown, so it reflects the current
                    // parts and affected lines. This throws if PartiePersonnelles was never
                    // assigned.
                    UpdatePartiesPersonnelles();
                    _TabControl.SelectedTab = tabPagePartiePersonnelle;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("tab");
            }
        }

        /// <summary>
        /// Resizes the grid to the header plus one row per part, then recreates every data row from
        /// row 1 down, in enumeration order.
        /// </summary>
        private void UpdatePartiesPersonnelles() {
            int i = 1;
            var rows = PartiePersonnelles.Count() + 1;
            listGridPartiesPersonnelles.Redim(rows, ColumnCount);
            // Sizes the grid to fit every row without scrolling, on the assumption that all rows
            // are as tall as the header. Three parts with a 20-pixel header row give 4 × 20 = 80
            // pixels.
            listGridPartiesPersonnelles.Height = listGridPartiesPersonnelles.Rows[0].Height*rows;

            foreach (var partiePersonnelle in PartiePersonnelles) {
                CreateDetailRow(partiePersonnelle, i++);
            }
        }

        #region "Windows Form Designer generated code"

        /// <summary>
        /// Disposes the components container only on explicit disposal. The base class then
        /// disposes the child controls.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;
        private ZENBELIO.Controls.Entreprises.Clients.Proprietaires.ProprietairesView _ProprietairesView;
        private System.Windows.Forms.TabControl _TabControl;
        private System.Windows.Forms.TabPage _EntrepriseTab;
        private System.Windows.Forms.TabPage _ProprietairesTab;
        private System.Windows.Forms.TabPage _FiscalTab;
        private System.Windows.Forms.TabPage _AgricoleTab;
        private System.Windows.Forms.TabPage _ComptesBancairesTab;
        private System.Windows.Forms.TabPage _FournisseursTab;
        private System.Windows.Forms.TabPage _MandatTab;
        private ZENBELIO.Controls.Entreprises.Clients.Proprietaires.SignatairesView _SignatairesView;
        private ZENBELIO.Controls.Fiscal.CategorieAmortissementListWrapper categorieAmortissementListWrapper1;
        private ZENBELIO.Controls.Entreprises.Clients.ComptesBancaires.ComptesBancairesView
            comptesBancairesView1;
        private ZENBELIO.Controls.Entreprises.Clients.Fournisseurs.FournisseurTravauxView
            fournisseurTravauxView1;
        private ZENBELIO.Controls.Entreprises.Clients.Mandat.MandatView _Mandat;
        private System.Windows.Forms.TabPage tabPagePartiePersonnelle;
        private System.Windows.Forms.Panel panel1;
        /// <summary>
        /// The only control this file fills row by row. Its layout and columns are set in the
        /// constructor and in UpdatePartiesPersonnelles.
        /// </summary>
        private Commons.SourceGridExtensions.ListGrid listGridPartiesPersonnelles;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel6;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel5;
        private ZENBELIO.Controls.Common.DateControl _DateReelleProdution;
        private ZENBELIO.Controls.Common.DateControl _DateSignatureResolutions;
        private ZENBELIO.Controls.Common.DateControl _DateSignatureDalteRio;
        private ZENBELIO.Controls.Common.UnderlinedLabel underlinedLabel1;
        private PeriodesView _Periodes;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel4;
        private ZENBELIO.Controls.Common.TextControl _ResumeExploitation;
        private NatureActivitesControl _NatureActivites;
        private EntiteJuridiqueControl _EntiteJuridique;
        private ZENBELIO.Controls.Common.DateControl _DateCreation;
        private ZENBELIO.Controls.Common.UnderlinedLabel underlinedLabel2;
        private DevComponents.DotNetBar.LabelX labelX4;
        private DevComponents.DotNetBar.LabelX labelX5;
        private DevComponents.DotNetBar.LabelX labelX6;
        private DevComponents.DotNetBar.LabelX labelX7;
        private DevComponents.DotNetBar.LabelX labelX3;
        private DevComponents.DotNetBar.LabelX labelX2;
        private DevComponents.DotNetBar.LabelX labelX1;
        private System.Windows.Forms.TabPage _IdentificationTab;
        private ZENBELIO.Controls.Common.TextControl _Notes;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label11;
        private ZENBELIO.Controls.Personnes.ComptableControl _ComptableResponsable;
        private ZENBELIO.Controls.Personnes.ComptableControl _ComptableSignataire;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private ZENBELIO.Controls.Coordonnees.AdresseView _Adresse;
        private ZENBELIO.Controls.Coordonnees.InformationsContactView _InformationsContact;
        private ZENBELIO.Controls.Personnes.PersonneControl _PersonneContact;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private ZENBELIO.Controls.Common.TextControl _IDDossier;
        private ZENBELIO.Controls.Common.TextControl _RaisonSociale;
        private ZENBELIO.Controls.Common.UnderlinedLabel underlinedLabel3;
        private ZENBELIO.Controls.Common.UnderlinedLabel underlinedLabel6;
        private ZENBELIO.Controls.Common.UnderlinedLabel underlinedLabel5;
        private ZENBELIO.Controls.Common.UnderlinedLabel underlinedLabel4;
        private DevComponents.DotNetBar.LabelX labelX8;
        private DevComponents.DotNetBar.LabelX labelX9;
        private DevComponents.DotNetBar.LabelX labelX10;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel7;
        private NumerosFederauxView _NumerosFederaux;
        private NumerosProvinciauxView _NumerosProvinciaux;
        private System.Windows.Forms.GroupBox groupBox12;
        private ZENBELIO.Controls.Agricole.UnitesProductives.UPClientsView upClientsView1;
        private System.Windows.Forms.GroupBox groupBox11;
        private ZENBELIO.Controls.Agricole.Contingents.ContingentsView contingentsView1;
        private System.Windows.Forms.GroupBox groupBox10;
        private ZENBELIO.Controls.Agricole.Superficies.SuperficiesView superficiesView1;
        private System.Windows.Forms.GroupBox groupBox9;
        private System.Windows.Forms.Label label14;
        private ZENBELIO.Controls.Common.TextControl _NoDossierFADQ;
        private System.Windows.Forms.Label label13;
        private ZENBELIO.Controls.Common.TextControl _NIM;

        /// <summary>
        /// Designer layout code. It creates every child control with layout suspended, then adds
        /// tab pages in this order: Identification, Entreprise, Mandat, owners, Agricole, bank
        /// accounts, labour, Fiscal, personal part. The constructor assigns controller controls and
        /// grid settings only after this call, because those fields are created here.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(IdentificationClientView));
            this._TabControl = new System.Windows.Forms.TabControl();
            this._IdentificationTab = new System.Windows.Forms.TabPage();
            this.underlinedLabel6 = new ZENBELIO.Controls.Common.UnderlinedLabel();
            this._Notes = new ZENBELIO.Controls.Common.TextControl();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.label12 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this._ComptableResponsable = new ZENBELIO.Controls.Personnes.ComptableControl();
            this._ComptableSignataire = new ZENBELIO.Controls.Personnes.ComptableControl();
            this.underlinedLabel5 = new ZENBELIO.Controls.Common.UnderlinedLabel();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this._Adresse = new ZENBELIO.Controls.Coordonnees.AdresseView();
            this._InformationsContact = new ZENBELIO.Controls.Coordonnees.InformationsContactView();
            this._PersonneContact = new ZENBELIO.Controls.Personnes.PersonneControl();
            this.underlinedLabel4 = new ZENBELIO.Controls.Common.UnderlinedLabel();
            this.labelX10 = new DevComponents.DotNetBar.LabelX();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this._IDDossier = new ZENBELIO.Controls.Common.TextControl();
            this._RaisonSociale = new ZENBELIO.Controls.Common.TextControl();
            this.underlinedLabel3 = new ZENBELIO.Controls.Common.UnderlinedLabel();
            this.labelX8 = new DevComponents.DotNetBar.LabelX();
            this.labelX9 = new DevComponents.DotNetBar.LabelX();
            this._EntrepriseTab = new System.Windows.Forms.TabPage();
            this.tableLayoutPanel7 = new System.Windows.Forms.TableLayoutPanel();
            this._NumerosFederaux = new ZENBELIO.Controls.Entreprises.Clients.NumerosFederauxView();
            this._NumerosProvinciaux = new ZENBELIO.Controls.Entreprises.Clients.NumerosProvinciauxView();
            this.tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
            this._ResumeExploitation = new ZENBELIO.Controls.Common.TextControl();
            this._NatureActivites = new ZENBELIO.Controls.Entreprises.Clients.NatureActivitesControl();
            this._EntiteJuridique = new ZENBELIO.Controls.Entreprises.Clients.EntiteJuridiqueControl();
            this._DateCreation = new ZENBELIO.Controls.Common.DateControl();
            this.underlinedLabel2 = new ZENBELIO.Controls.Common.UnderlinedLabel();
            this.labelX4 = new DevComponents.DotNetBar.LabelX();
            this.labelX5 = new DevComponents.DotNetBar.LabelX();
            this.labelX6 = new DevComponents.DotNetBar.LabelX();
            this.labelX7 = new DevComponents.DotNetBar.LabelX();
            this.tableLayoutPanel6 = new System.Windows.Forms.TableLayoutPanel();
            this._Periodes = new ZENBELIO.Controls.Entreprises.Clients.PeriodesView();
            this.tableLayoutPanel5 = new System.Windows.Forms.TableLayoutPanel();
            this.labelX3 = new DevComponents.DotNetBar.LabelX();
            this.labelX2 = new DevComponents.DotNetBar.LabelX();
            this._DateReelleProdution = new ZENBELIO.Controls.Common.DateControl();
            this._DateSignatureResolutions = new ZENBELIO.Controls.Common.DateControl();
            this._DateSignatureDalteRio = new ZENBELIO.Controls.Common.DateControl();
            this.underlinedLabel1 = new ZENBELIO.Controls.Common.UnderlinedLabel();
            this.labelX1 = new DevComponents.DotNetBar.LabelX();
            this._MandatTab = new System.Windows.Forms.TabPage();
            this._Mandat = new ZENBELIO.Controls.Entreprises.Clients.Mandat.MandatView();
            this._ProprietairesTab = new System.Windows.Forms.TabPage();
            this._SignatairesView = new ZENBELIO.Controls.Entreprises.Clients.Proprietaires.SignatairesView();
            this._ProprietairesView = new ZENBELIO.Controls.Entreprises.Clients.Proprietaires.ProprietairesView();
            this._AgricoleTab = new System.Windows.Forms.TabPage();
            this.groupBox12 = new System.Windows.Forms.GroupBox();
            this.upClientsView1 = new ZENBELIO.Controls.Agricole.UnitesProductives.UPClientsView();
            this.groupBox11 = new System.Windows.Forms.GroupBox();
            this.contingentsView1 = new ZENBELIO.Controls.Agricole.Contingents.ContingentsView();
            this.groupBox10 = new System.Windows.Forms.GroupBox();
            this.superficiesView1 = new ZENBELIO.Controls.Agricole.Superficies.SuperficiesView();
            this.groupBox9 = new System.Windows.Forms.GroupBox();
            this.label14 = new System.Windows.Forms.Label();
            this._NoDossierFADQ = new ZENBELIO.Controls.Common.TextControl();
            this.label13 = new System.Windows.Forms.Label();
            this._NIM = new ZENBELIO.Controls.Common.TextControl();
            this._ComptesBancairesTab = new System.Windows.Forms.TabPage();
            this.comptesBancairesView1 = new ZENBELIO.Controls.Entreprises.Clients.ComptesBancaires.ComptesBancairesView();
            this._FournisseursTab = new System.Windows.Forms.TabPage();
            this.fournisseurTravauxView1 = new ZENBELIO.Controls.Entreprises.Clients.Fournisseurs.FournisseurTravauxView();
            this._FiscalTab = new System.Windows.Forms.TabPage();
            this.categorieAmortissementListWrapper1 = new ZENBELIO.Controls.Fiscal.CategorieAmortissementListWrapper();
            this.tabPagePartiePersonnelle = new System.Windows.Forms.TabPage();
            this.panel1 = new System.Windows.Forms.Panel();
            this.listGridPartiesPersonnelles = new Commons.SourceGridExtensions.ListGrid();
            this._TabControl.SuspendLayout();
            this._IdentificationTab.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this._EntrepriseTab.SuspendLayout();
            this.tableLayoutPanel7.SuspendLayout();
            this.tableLayoutPanel4.SuspendLayout();
            this.tableLayoutPanel6.SuspendLayout();
            this.tableLayoutPanel5.SuspendLayout();
            this._MandatTab.SuspendLayout();
            this._ProprietairesTab.SuspendLayout();
            this._AgricoleTab.SuspendLayout();
            this.groupBox12.SuspendLayout();
            this.groupBox11.SuspendLayout();
            this.groupBox10.SuspendLayout();
            this.groupBox9.SuspendLayout();
            this._ComptesBancairesTab.SuspendLayout();
            this._FournisseursTab.SuspendLayout();
            this._FiscalTab.SuspendLayout();
            this.tabPagePartiePersonnelle.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // _TabControl
            // 
            this._TabControl.Controls.Add(this._IdentificationTab);
            this._TabControl.Controls.Add(this._EntrepriseTab);
            this._TabControl.Controls.Add(this._MandatTab);
            this._TabControl.Controls.Add(this._ProprietairesTab);
            this._TabControl.Controls.Add(this._AgricoleTab);
            this._TabControl.Controls.Add(this._ComptesBancairesTab);
            this._TabControl.Controls.Add(this._FournisseursTab);
            this._TabControl.Controls.Add(this._FiscalTab);
            this._TabControl.Controls.Add(this.tabPagePartiePersonnelle);
            this._TabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._TabControl.Location = new System.Drawing.Point(0, 0);
            this._TabControl.Name = "_TabControl";
            this._TabControl.SelectedIndex = 0;
            this._TabControl.Size = new System.Drawing.Size(711, 596);
            this._TabControl.TabIndex = 1;
            // 
            // _IdentificationTab
            // 
            this._IdentificationTab.BackColor = System.Drawing.Color.LightSteelBlue;
            this._IdentificationTab.Controls.Add(this.underlinedLabel6);
            this._IdentificationTab.Controls.Add(this._Notes);
            this._IdentificationTab.Controls.Add(this.tableLayoutPanel3);
            this._IdentificationTab.Controls.Add(this.tableLayoutPanel1);
            this._IdentificationTab.Controls.Add(this.tableLayoutPanel2);
            this._IdentificationTab.Location = new System.Drawing.Point(4, 22);
            this._IdentificationTab.Name = "_IdentificationTab";
            this._IdentificationTab.Padding = new System.Windows.Forms.Padding(3);
            this._IdentificationTab.Size = new System.Drawing.Size(703, 570);
            this._IdentificationTab.TabIndex = 0;
            this._IdentificationTab.Text = "Identification";
            // 
            // underlinedLabel6
            // 
            this.underlinedLabel6.Anchor =
                ((System.Windows.Forms.AnchorStyles)
                    ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                     | System.Windows.Forms.AnchorStyles.Right));
            this.underlinedLabel6.BackgroundStyle.Class = "";
            this.underlinedLabel6.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.underlinedLabel6.Image = ((System.Drawing.Image)(resources.GetObject("underlinedLabel6.Image")));
            this.underlinedLabel6.Location = new System.Drawing.Point(5, 310);
            this.underlinedLabel6.Name = "underlinedLabel6";
            this.underlinedLabel6.Size = new System.Drawing.Size(693, 23);
            this.underlinedLabel6.TabIndex = 92;
            this.underlinedLabel6.Text = "Notes";
            // 
            // _Notes
            // 
            this._Notes.AcceptsTab = true;
            this._Notes.Location = new System.Drawing.Point(3, 340);
            this._Notes.Margin = new System.Windows.Forms.Padding(4);
            this._Notes.MaximumSize = new System.Drawing.Size(2000, 2000);
            this._Notes.MinimumSize = new System.Drawing.Size(30, 20);
            this._Notes.Multiline = true;
            this._Notes.Name = "_Notes";
            this._Notes.ReadOnly = false;
            this._Notes.Size = new System.Drawing.Size(691, 81);
            this._Notes.TabIndex = 91;
            this._Notes.WatermarkText = "";
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.ColumnCount = 4;
            this.tableLayoutPanel3.ColumnStyles.Add(
                new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 84F));
            this.tableLayoutPanel3.ColumnStyles.Add(
                new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 255F));
            this.tableLayoutPanel3.ColumnStyles.Add(
                new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 104F));
            this.tableLayoutPanel3.ColumnStyles.Add(
                new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 256F));
            this.tableLayoutPanel3.Controls.Add(this.label12, 0, 1);
            this.tableLayoutPanel3.Controls.Add(this.label11, 2, 1);
            this.tableLayoutPanel3.Controls.Add(this._ComptableResponsable, 1, 1);
            this.tableLayoutPanel3.Controls.Add(this._ComptableSignataire, 3, 1);
            this.tableLayoutPanel3.Controls.Add(this.underlinedLabel5, 0, 0);
            this.tableLayoutPanel3.Location = new System.Drawing.Point(2, 251);
            this.tableLayoutPanel3.Margin = new System.Windows.Forms.Padding(2);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 2;
            this.tableLayoutPanel3.RowStyles.Add(
                new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanel3.RowStyles.Add(
                new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel3.Size = new System.Drawing.Size(697, 54);
            this.tableLayoutPanel3.TabIndex = 90;
            // 
            // label12
            // 
            this.label12.Anchor = ((System.Windows.Forms.AnchorStyles)
                ((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(3, 33);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(78, 13);
            this.label12.TabIndex = 39;
            this.label12.Text = "Responsable";
            // 
            // label11
            // 
            this.label11.Anchor = ((System.Windows.Forms.AnchorStyles)
                ((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(342, 33);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(98, 13);
            this.label11.TabIndex = 38;
            this.label11.Text = "Signataire";
            // 
            // _ComptableResponsable
            // 
            this._ComptableResponsable.Anchor = ((System.Windows.Forms.AnchorStyles.Left));
            this._ComptableResponsable.Comptable = null;
            this._ComptableResponsable.ComptableProvider = null;
            this._ComptableResponsable.Location = new System.Drawing.Point(88, 29);
            this._ComptableResponsable.Margin = new System.Windows.Forms.Padding(4);
            this._ComptableResponsable.MaximumSize = new System.Drawing.Size(2000, 20);
            this._ComptableResponsable.MinimumSize = new System.Drawing.Size(80, 20);
            this._ComptableResponsable.Name = "_ComptableResponsable";
            this._ComptableResponsable.Size = new System.Drawing.Size(247, 20);
            this._ComptableResponsable.TabIndex = 34;
            // 
            // _ComptableSignataire
            // 
            this._ComptableSignataire.Anchor = ((System.Windows.Forms.AnchorStyles.Left));
            this._ComptableSignataire.Comptable = null;
            this._ComptableSignataire.ComptableProvider = null;
            this._ComptableSignataire.Location = new System.Drawing.Point(447, 29);
            this._ComptableSignataire.Margin = new System.Windows.Forms.Padding(4);
            this._ComptableSignataire.MaximumSize = new System.Drawing.Size(2000, 20);
            this._ComptableSignataire.MinimumSize = new System.Drawing.Size(80, 20);
            this._ComptableSignataire.Name = "_ComptableSignataire";
            this._ComptableSignataire.Size = new System.Drawing.Size(237, 20);
            this._ComptableSignataire.TabIndex = 35;
            // 
            // underlinedLabel5
            // 
            this.underlinedLabel5.BackgroundStyle.Class = "";
            this.underlinedLabel5.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.tableLayoutPanel3.SetColumnSpan(this.underlinedLabel5, 4);
            this.underlinedLabel5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.underlinedLabel5.Image = ((System.Drawing.Image)(resources.GetObject("underlinedLabel5.Image")));
            this.underlinedLabel5.Location = new System.Drawing.Point(3, 3);
            this.underlinedLabel5.Name = "underlinedLabel5";
            this.underlinedLabel5.Size = new System.Drawing.Size(693, 19);
            this.underlinedLabel5.TabIndex = 40;
            this.underlinedLabel5.Text = "Comptables";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(
                new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 340F));
            this.tableLayoutPanel1.ColumnStyles.Add(
                new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 98F));
            this.tableLayoutPanel1.ColumnStyles.Add(
                new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 260F));
            this.tableLayoutPanel1.Controls.Add(this._Adresse, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this._InformationsContact, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this._PersonneContact, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this.underlinedLabel4, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.labelX10, 1, 2);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(2, 67);
            this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(2);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 4;
            this.tableLayoutPanel1.RowStyles.Add(
                new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanel1.RowStyles.Add(
                new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 115F));
            this.tableLayoutPanel1.RowStyles.Add(
                new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 29F));
            this.tableLayoutPanel1.RowStyles.Add(
                new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 21F));
            this.tableLayoutPanel1.RowStyles.Add(
                new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.RowStyles.Add(
                new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(698, 180);
            this.tableLayoutPanel1.TabIndex = 83;
            // 
            // _Adresse
            // 
            this._Adresse.Adresse = null;
            this._Adresse.BackColor = System.Drawing.Color.Transparent;
            this._Adresse.Dock = System.Windows.Forms.DockStyle.Fill;
            this._Adresse.Location = new System.Drawing.Point(17, 25);
            this._Adresse.Margin = new System.Windows.Forms.Padding(17, 0, 0, 0);
            this._Adresse.Name = "_Adresse";
            this.tableLayoutPanel1.SetRowSpan(this._Adresse, 2);
            this._Adresse.Size = new System.Drawing.Size(323, 144);
            this._Adresse.TabIndex = 2;
            // 
            // _InformationsContact
            // 
            this._InformationsContact.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanel1.SetColumnSpan(this._InformationsContact, 2);
            this._InformationsContact.InformationsContact = null;
            this._InformationsContact.Location = new System.Drawing.Point(340, 25);
            this._InformationsContact.Margin = new System.Windows.Forms.Padding(0);
            this._InformationsContact.Name = "_InformationsContact";
            this._InformationsContact.Size = new System.Drawing.Size(344, 99);
            this._InformationsContact.TabIndex = 2;
            // 
            // _PersonneContact
            // 
            this._PersonneContact.Anchor = ((System.Windows.Forms.AnchorStyles.Left));
            this._PersonneContact.CanAdd = true;
            this._PersonneContact.CanEdit = true;
            this._PersonneContact.Location = new System.Drawing.Point(442, 144);
            this._PersonneContact.Margin = new System.Windows.Forms.Padding(4);
            this._PersonneContact.MaximumSize = new System.Drawing.Size(2000, 20);
            this._PersonneContact.MinimumSize = new System.Drawing.Size(80, 20);
            this._PersonneContact.Name = "_PersonneContact";
            this._PersonneContact.Personne = null;
            this._PersonneContact.PersonneProvider = null;
            this._PersonneContact.Size = new System.Drawing.Size(242, 20);
            this._PersonneContact.TabIndex = 81;
            // 
            // underlinedLabel4
            // 
            this.underlinedLabel4.BackgroundStyle.Class = "";
            this.underlinedLabel4.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.tableLayoutPanel1.SetColumnSpan(this.underlinedLabel4, 4);
            this.underlinedLabel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.underlinedLabel4.Image = ((System.Drawing.Image)(resources.GetObject("underlinedLabel4.Image")));
            this.underlinedLabel4.Location = new System.Drawing.Point(3, 3);
            this.underlinedLabel4.Name = "underlinedLabel4";
            this.underlinedLabel4.Size = new System.Drawing.Size(692, 19);
            this.underlinedLabel4.TabIndex = 82;
            this.underlinedLabel4.Text = "Informations de contact";
            // 
            // labelX10
            // 
            this.labelX10.AutoSize = true;
            this.labelX10.BackgroundStyle.Class = "";
            this.labelX10.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX10.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelX10.Location = new System.Drawing.Point(343, 143);
            this.labelX10.Name = "labelX10";
            this.labelX10.Size = new System.Drawing.Size(88, 15);
            this.labelX10.TabIndex = 83;
            this.labelX10.Text = "Personne contact";
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 4;
            this.tableLayoutPanel2.ColumnStyles.Add(
                new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 102F));
            this.tableLayoutPanel2.ColumnStyles.Add(
                new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 239F));
            this.tableLayoutPanel2.ColumnStyles.Add(
                new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 100F));
            this.tableLayoutPanel2.ColumnStyles.Add(
                new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 260F));
            this.tableLayoutPanel2.Controls.Add(this._IDDossier, 3, 1);
            this.tableLayoutPanel2.Controls.Add(this._RaisonSociale, 1, 1);
            this.tableLayoutPanel2.Controls.Add(this.underlinedLabel3, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.labelX8, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.labelX9, 2, 1);
            this.tableLayoutPanel2.Location = new System.Drawing.Point(2, 5);
            this.tableLayoutPanel2.Margin = new System.Windows.Forms.Padding(2);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 3;
            this.tableLayoutPanel2.RowStyles.Add(
                new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel2.RowStyles.Add(
                new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(697, 58);
            this.tableLayoutPanel2.TabIndex = 89;
            // 
            // _IDDossier
            // 
            this._IDDossier.AcceptsTab = false;
            this._IDDossier.Anchor = ((System.Windows.Forms.AnchorStyles.Left));
            this._IDDossier.Location = new System.Drawing.Point(443, 27);
            this._IDDossier.Margin = new System.Windows.Forms.Padding(2);
            this._IDDossier.MaximumSize = new System.Drawing.Size(2000, 20);
            this._IDDossier.MinimumSize = new System.Drawing.Size(80, 20);
            this._IDDossier.Multiline = false;
            this._IDDossier.Name = "_IDDossier";
            this._IDDossier.ReadOnly = true;
            this._IDDossier.Size = new System.Drawing.Size(244, 20);
            this._IDDossier.TabIndex = 14;
            this._IDDossier.WatermarkText = "";
            // 
            // _RaisonSociale
            // 
            this._RaisonSociale.AcceptsTab = false;
            this._RaisonSociale.Anchor = ((System.Windows.Forms.AnchorStyles)
                ((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this._RaisonSociale.Location = new System.Drawing.Point(104, 27);
            this._RaisonSociale.Margin = new System.Windows.Forms.Padding(2);
            this._RaisonSociale.MaximumSize = new System.Drawing.Size(2000, 20);
            this._RaisonSociale.MinimumSize = new System.Drawing.Size(80, 20);
            this._RaisonSociale.Multiline = false;
            this._RaisonSociale.Name = "_RaisonSociale";
            this._RaisonSociale.ReadOnly = false;
            this._RaisonSociale.Size = new System.Drawing.Size(235, 20);
            this._RaisonSociale.TabIndex = 13;
            this._RaisonSociale.WatermarkText = "";
            // 
            // underlinedLabel3
            // 
            this.underlinedLabel3.BackgroundStyle.Class = "";
            this.underlinedLabel3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.tableLayoutPanel2.SetColumnSpan(this.underlinedLabel3, 4);
            this.underlinedLabel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.underlinedLabel3.Image = ((System.Drawing.Image)(resources.GetObject("underlinedLabel3.Image")));
            this.underlinedLabel3.Location = new System.Drawing.Point(3, 3);
            this.underlinedLabel3.Name = "underlinedLabel3";
            this.underlinedLabel3.Size = new System.Drawing.Size(695, 19);
            this.underlinedLabel3.TabIndex = 19;
            this.underlinedLabel3.Text = "Informations générales";
            // 
            // labelX8
            // 
            this.labelX8.AutoSize = true;
            this.labelX8.BackgroundStyle.Class = "";
            this.labelX8.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX8.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelX8.Location = new System.Drawing.Point(20, 30);
            this.labelX8.Margin = new System.Windows.Forms.Padding(20, 5, 3, 3);
            this.labelX8.Name = "labelX8";
            this.labelX8.Size = new System.Drawing.Size(74, 15);
            this.labelX8.TabIndex = 20;
            this.labelX8.Text = "Raison sociale";
            // 
            // labelX9
            // 
            this.labelX9.AutoSize = true;
            this.labelX9.BackgroundStyle.Class = "";
            this.labelX9.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX9.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelX9.Location = new System.Drawing.Point(344, 30);
            this.labelX9.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.labelX9.Name = "labelX9";
            this.labelX9.Size = new System.Drawing.Size(58, 15);
            this.labelX9.TabIndex = 21;
            this.labelX9.Text = "No. dossier";
            // 
            // _EntrepriseTab
            // 
            this._EntrepriseTab.BackColor = System.Drawing.Color.LightSteelBlue;
            this._EntrepriseTab.Controls.Add(this.tableLayoutPanel7);
            this._EntrepriseTab.Controls.Add(this.tableLayoutPanel4);
            this._EntrepriseTab.Controls.Add(this.tableLayoutPanel6);
            this._EntrepriseTab.Location = new System.Drawing.Point(4, 22);
            this._EntrepriseTab.Name = "_EntrepriseTab";
            this._EntrepriseTab.Padding = new System.Windows.Forms.Padding(3);
            this._EntrepriseTab.Size = new System.Drawing.Size(703, 570);
            this._EntrepriseTab.TabIndex = 1;
            this._EntrepriseTab.Text = "Entreprise";
            // 
            // tableLayoutPanel7
            // 
            this.tableLayoutPanel7.ColumnCount = 2;
            this.tableLayoutPanel7.ColumnStyles.Add(
                new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 319F));
            this.tableLayoutPanel7.ColumnStyles.Add(
                new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 378F));
            this.tableLayoutPanel7.Controls.Add(this._NumerosFederaux, 0, 0);
            this.tableLayoutPanel7.Controls.Add(this._NumerosProvinciaux, 1, 0);
            this.tableLayoutPanel7.Location = new System.Drawing.Point(0, 235);
            this.tableLayoutPanel7.Margin = new System.Windows.Forms.Padding(2);
            this.tableLayoutPanel7.Name = "tableLayoutPanel7";
            this.tableLayoutPanel7.RowCount = 1;
            this.tableLayoutPanel7.RowStyles.Add(
                new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel7.Size = new System.Drawing.Size(697, 202);
            this.tableLayoutPanel7.TabIndex = 44;
            // 
            // _NumerosFederaux
            // 
            this._NumerosFederaux.BackColor = System.Drawing.Color.Transparent;
            this._NumerosFederaux.Location = new System.Drawing.Point(0, 0);
            this._NumerosFederaux.Margin = new System.Windows.Forms.Padding(0);
            this._NumerosFederaux.Name = "_NumerosFederaux";
            this._NumerosFederaux.NumerosFederaux = null;
            this._NumerosFederaux.Size = new System.Drawing.Size(319, 202);
            this._NumerosFederaux.TabIndex = 14;
            // 
            // _NumerosProvinciaux
            // 
            this._NumerosProvinciaux.BackColor = System.Drawing.Color.Transparent;
            this._NumerosProvinciaux.Dock = System.Windows.Forms.DockStyle.Fill;
            this._NumerosProvinciaux.Location = new System.Drawing.Point(319, 0);
            this._NumerosProvinciaux.Margin = new System.Windows.Forms.Padding(0);
            this._NumerosProvinciaux.Name = "_NumerosProvinciaux";
            this._NumerosProvinciaux.NumerosProvinciaux = null;
            this._NumerosProvinciaux.Size = new System.Drawing.Size(378, 202);
            this._NumerosProvinciaux.TabIndex = 15;
            // 
            // tableLayoutPanel4
            // 
            this.tableLayoutPanel4.ColumnCount = 3;
            this.tableLayoutPanel4.ColumnStyles.Add(
                new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 131F));
            this.tableLayoutPanel4.ColumnStyles.Add(
                new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 188F));
            this.tableLayoutPanel4.ColumnStyles.Add(
                new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 380F));
            this.tableLayoutPanel4.Controls.Add(this._ResumeExploitation, 2, 2);
            this.tableLayoutPanel4.Controls.Add(this._NatureActivites, 1, 3);
            this.tableLayoutPanel4.Controls.Add(this._EntiteJuridique, 1, 2);
            this.tableLayoutPanel4.Controls.Add(this._DateCreation, 1, 1);
            this.tableLayoutPanel4.Controls.Add(this.underlinedLabel2, 0, 0);
            this.tableLayoutPanel4.Controls.Add(this.labelX4, 0, 1);
            this.tableLayoutPanel4.Controls.Add(this.labelX5, 0, 2);
            this.tableLayoutPanel4.Controls.Add(this.labelX6, 0, 3);
            this.tableLayoutPanel4.Controls.Add(this.labelX7, 2, 1);
            this.tableLayoutPanel4.Location = new System.Drawing.Point(3, 3);
            this.tableLayoutPanel4.Margin = new System.Windows.Forms.Padding(2);
            this.tableLayoutPanel4.Name = "tableLayoutPanel4";
            this.tableLayoutPanel4.RowCount = 5;
            this.tableLayoutPanel4.RowStyles.Add(
                new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel4.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel4.Size = new System.Drawing.Size(697, 101);
            this.tableLayoutPanel4.TabIndex = 43;
            // 
            // _ResumeExploitation
            // 
            this._ResumeExploitation.AcceptsTab = false;
            this._ResumeExploitation.Anchor = ((System.Windows.Forms.AnchorStyles.Left));
            this._ResumeExploitation.Location = new System.Drawing.Point(322, 52);
            this._ResumeExploitation.MaximumSize = new System.Drawing.Size(2000, 2000);
            this._ResumeExploitation.MinimumSize = new System.Drawing.Size(80, 20);
            this._ResumeExploitation.Multiline = true;
            this._ResumeExploitation.Name = "_ResumeExploitation";
            this._ResumeExploitation.ReadOnly = false;
            this.tableLayoutPanel4.SetRowSpan(this._ResumeExploitation, 2);
            this._ResumeExploitation.Size = new System.Drawing.Size(298, 46);
            this._ResumeExploitation.TabIndex = 33;
            this._ResumeExploitation.WatermarkText = "L\'entreprise exploite...";
            // 
            // _NatureActivites
            // 
            this._NatureActivites.Anchor = ((System.Windows.Forms.AnchorStyles.Left));
            this._NatureActivites.Location = new System.Drawing.Point(133, 77);
            this._NatureActivites.Margin = new System.Windows.Forms.Padding(2);
            this._NatureActivites.MaximumSize = new System.Drawing.Size(2000, 20);
            this._NatureActivites.MinimumSize = new System.Drawing.Size(80, 20);
            this._NatureActivites.Name = "_NatureActivites";
            this._NatureActivites.NatureActivites = ZENBELIO.Data.Entreprises.Clients.NatureActivites.Entreprise;
            this._NatureActivites.NatureActivitesProvider = null;
            this._NatureActivites.Size = new System.Drawing.Size(184, 20);
            this._NatureActivites.TabIndex = 32;
            // 
            // _EntiteJuridique
            // 
            this._EntiteJuridique.Anchor = ((System.Windows.Forms.AnchorStyles.Left));
            this._EntiteJuridique.EntiteJuridique = ZENBELIO.Data.Entreprises.Clients.EntiteJuridique.Particulier_En_Affaires;
            this._EntiteJuridique.EntiteJuridiqueProvider = null;
            this._EntiteJuridique.Location = new System.Drawing.Point(133, 51);
            this._EntiteJuridique.Margin = new System.Windows.Forms.Padding(2);
            this._EntiteJuridique.MaximumSize = new System.Drawing.Size(2000, 20);
            this._EntiteJuridique.MinimumSize = new System.Drawing.Size(80, 20);
            this._EntiteJuridique.Name = "_EntiteJuridique";
            this._EntiteJuridique.Size = new System.Drawing.Size(184, 20);
            this._EntiteJuridique.TabIndex = 31;
            // 
            // _DateCreation
            // 
            this._DateCreation.Anchor = ((System.Windows.Forms.AnchorStyles.Left));
            this._DateCreation.Date = new System.DateTime(((long)(0)));
            this._DateCreation.Location = new System.Drawing.Point(133, 27);
            this._DateCreation.Margin = new System.Windows.Forms.Padding(2);
            this._DateCreation.MaximumSize = new System.Drawing.Size(2000, 20);
            this._DateCreation.MinimumSize = new System.Drawing.Size(80, 20);
            this._DateCreation.Name = "_DateCreation";
            this._DateCreation.ReadOnly = false;
            this._DateCreation.Size = new System.Drawing.Size(83, 20);
            this._DateCreation.TabIndex = 30;
            // 
            // underlinedLabel2
            // 
            this.underlinedLabel2.BackgroundStyle.Class = "";
            this.underlinedLabel2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.tableLayoutPanel4.SetColumnSpan(this.underlinedLabel2, 4);
            this.underlinedLabel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.underlinedLabel2.Image = ((System.Drawing.Image)(resources.GetObject("underlinedLabel2.Image")));
            this.underlinedLabel2.Location = new System.Drawing.Point(3, 3);
            this.underlinedLabel2.Name = "underlinedLabel2";
            this.underlinedLabel2.Size = new System.Drawing.Size(693, 19);
            this.underlinedLabel2.TabIndex = 42;
            this.underlinedLabel2.Text = "Informations générales";
            // 
            // labelX4
            // 
            this.labelX4.AutoSize = true;
            this.labelX4.BackgroundStyle.Class = "";
            this.labelX4.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelX4.Location = new System.Drawing.Point(20, 30);
            this.labelX4.Margin = new System.Windows.Forms.Padding(20, 5, 3, 3);
            this.labelX4.Name = "labelX4";
            this.labelX4.Size = new System.Drawing.Size(83, 15);
            this.labelX4.TabIndex = 43;
            this.labelX4.Text = "Date de création";
            // 
            // labelX5
            // 
            this.labelX5.AutoSize = true;
            this.labelX5.BackgroundStyle.Class = "";
            this.labelX5.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelX5.Location = new System.Drawing.Point(20, 54);
            this.labelX5.Margin = new System.Windows.Forms.Padding(20, 5, 3, 3);
            this.labelX5.Name = "labelX5";
            this.labelX5.Size = new System.Drawing.Size(75, 15);
            this.labelX5.TabIndex = 44;
            this.labelX5.Text = "Entité juridique";
            // 
            // labelX6
            // 
            this.labelX6.AutoSize = true;
            this.labelX6.BackgroundStyle.Class = "";
            this.labelX6.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelX6.Location = new System.Drawing.Point(20, 78);
            this.labelX6.Margin = new System.Windows.Forms.Padding(20, 5, 3, 3);
            this.labelX6.Name = "labelX6";
            this.labelX6.Size = new System.Drawing.Size(99, 15);
            this.labelX6.TabIndex = 45;
            this.labelX6.Text = "Nature des activités";
            // 
            // labelX7
            // 
            this.labelX7.AutoSize = true;
            this.labelX7.BackgroundStyle.Class = "";
            this.labelX7.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX7.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelX7.Location = new System.Drawing.Point(322, 28);
            this.labelX7.Name = "labelX7";
            this.labelX7.Size = new System.Drawing.Size(219, 15);
            this.labelX7.TabIndex = 46;
            this.labelX7.Text = "Description des activités de l\'entreprise (NC)";
            // 
            // tableLayoutPanel6
            // 
            this.tableLayoutPanel6.ColumnCount = 2;
            this.tableLayoutPanel6.ColumnStyles.Add(
                new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 319F));
            this.tableLayoutPanel6.ColumnStyles.Add(
                new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 382F));
            this.tableLayoutPanel6.Controls.Add(this._Periodes, 0, 0);
            this.tableLayoutPanel6.Controls.Add(this.tableLayoutPanel5, 1, 0);
            this.tableLayoutPanel6.Location = new System.Drawing.Point(0, 110);
            this.tableLayoutPanel6.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel6.Name = "tableLayoutPanel6";
            this.tableLayoutPanel6.RowCount = 1;
            this.tableLayoutPanel6.RowStyles.Add(
                new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel6.RowStyles.Add(
                new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 123F));
            this.tableLayoutPanel6.Size = new System.Drawing.Size(701, 123);
            this.tableLayoutPanel6.TabIndex = 18;
            // 
            // _Periodes
            // 
            this._Periodes.BackColor = System.Drawing.Color.Transparent;
            this._Periodes.Location = new System.Drawing.Point(0, 0);
            this._Periodes.Margin = new System.Windows.Forms.Padding(0);
            this._Periodes.Name = "_Periodes";
            this._Periodes.Periodes = null;
            this._Periodes.Size = new System.Drawing.Size(319, 118);
            this._Periodes.TabIndex = 12;
            // 
            // tableLayoutPanel5
            // 
            this.tableLayoutPanel5.ColumnCount = 3;
            this.tableLayoutPanel5.ColumnStyles.Add(
                new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 185F));
            this.tableLayoutPanel5.ColumnStyles.Add(
                new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 141F));
            this.tableLayoutPanel5.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel5.Controls.Add(this.labelX3, 0, 3);
            this.tableLayoutPanel5.Controls.Add(this.labelX2, 0, 2);
            this.tableLayoutPanel5.Controls.Add(this._DateReelleProdution, 1, 3);
            this.tableLayoutPanel5.Controls.Add(this._DateSignatureResolutions, 1, 2);
            this.tableLayoutPanel5.Controls.Add(this._DateSignatureDalteRio, 1, 1);
            this.tableLayoutPanel5.Controls.Add(this.underlinedLabel1, 0, 0);
            this.tableLayoutPanel5.Controls.Add(this.labelX1, 0, 1);
            this.tableLayoutPanel5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel5.Location = new System.Drawing.Point(319, 0);
            this.tableLayoutPanel5.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel5.Name = "tableLayoutPanel5";
            this.tableLayoutPanel5.RowCount = 5;
            this.tableLayoutPanel5.RowStyles.Add(
                new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel5.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel5.Size = new System.Drawing.Size(382, 123);
            this.tableLayoutPanel5.TabIndex = 36;
            // 
            // labelX3
            // 
            this.labelX3.AutoSize = true;
            this.labelX3.BackgroundStyle.Class = "";
            this.labelX3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelX3.Location = new System.Drawing.Point(20, 78);
            this.labelX3.Margin = new System.Windows.Forms.Padding(20, 5, 3, 3);
            this.labelX3.Name = "labelX3";
            this.labelX3.Size = new System.Drawing.Size(125, 15);
            this.labelX3.TabIndex = 38;
            this.labelX3.Text = "Date réelle de production";
            // 
            // labelX2
            // 
            this.labelX2.AutoSize = true;
            this.labelX2.BackgroundStyle.Class = "";
            this.labelX2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelX2.Location = new System.Drawing.Point(20, 54);
            this.labelX2.Margin = new System.Windows.Forms.Padding(20, 5, 3, 3);
            this.labelX2.Name = "labelX2";
            this.labelX2.Size = new System.Drawing.Size(110, 15);
            this.labelX2.TabIndex = 37;
            this.labelX2.Text = "Résolutions annuelles";
            // 
            // _DateReelleProdution
            // 
            this._DateReelleProdution.Date = new System.DateTime(((long)(0)));
            this._DateReelleProdution.Location = new System.Drawing.Point(187, 75);
            this._DateReelleProdution.Margin = new System.Windows.Forms.Padding(2);
            this._DateReelleProdution.MaximumSize = new System.Drawing.Size(2000, 20);
            this._DateReelleProdution.MinimumSize = new System.Drawing.Size(80, 20);
            this._DateReelleProdution.Name = "_DateReelleProdution";
            this._DateReelleProdution.ReadOnly = false;
            this._DateReelleProdution.Size = new System.Drawing.Size(83, 20);
            this._DateReelleProdution.TabIndex = 31;
            // 
            // _DateSignatureResolutions
            // 
            this._DateSignatureResolutions.Date = new System.DateTime(((long)(0)));
            this._DateSignatureResolutions.Location = new System.Drawing.Point(187, 51);
            this._DateSignatureResolutions.Margin = new System.Windows.Forms.Padding(2);
            this._DateSignatureResolutions.MaximumSize = new System.Drawing.Size(2000, 20);
            this._DateSignatureResolutions.MinimumSize = new System.Drawing.Size(80, 20);
            this._DateSignatureResolutions.Name = "_DateSignatureResolutions";
            this._DateSignatureResolutions.ReadOnly = false;
            this._DateSignatureResolutions.Size = new System.Drawing.Size(83, 20);
            this._DateSignatureResolutions.TabIndex = 29;
            // 
            // _DateSignatureDalteRio
            // 
            this._DateSignatureDalteRio.Date = new System.DateTime(((long)(0)));
            this._DateSignatureDalteRio.Location = new System.Drawing.Point(187, 27);
            this._DateSignatureDalteRio.Margin = new System.Windows.Forms.Padding(2);
            this._DateSignatureDalteRio.MaximumSize = new System.Drawing.Size(2000, 20);
            this._DateSignatureDalteRio.MinimumSize = new System.Drawing.Size(80, 20);
            this._DateSignatureDalteRio.Name = "_DateSignatureDalteRio";
            this._DateSignatureDalteRio.ReadOnly = false;
            this._DateSignatureDalteRio.Size = new System.Drawing.Size(83, 20);
            this._DateSignatureDalteRio.TabIndex = 27;
            // 
            // underlinedLabel1
            // 
            this.underlinedLabel1.BackgroundStyle.Class = "";
            this.underlinedLabel1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.tableLayoutPanel5.SetColumnSpan(this.underlinedLabel1, 3);
            this.underlinedLabel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.underlinedLabel1.Image = ((System.Drawing.Image)(resources.GetObject("underlinedLabel1.Image")));
            this.underlinedLabel1.Location = new System.Drawing.Point(3, 3);
            this.underlinedLabel1.Name = "underlinedLabel1";
            this.underlinedLabel1.Size = new System.Drawing.Size(376, 19);
            this.underlinedLabel1.TabIndex = 35;
            this.underlinedLabel1.Text = "Dates de signature des documents";
            // 
            // labelX1
            // 
            this.labelX1.AutoSize = true;
            this.labelX1.BackgroundStyle.Class = "";
            this.labelX1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelX1.Location = new System.Drawing.Point(20, 30);
            this.labelX1.Margin = new System.Windows.Forms.Padding(20, 5, 3, 3);
            this.labelX1.Name = "labelX1";
            this.labelX1.Size = new System.Drawing.Size(78, 15);
            this.labelX1.TabIndex = 36;
            this.labelX1.Text = "États financiers";
            // 
            // _MandatTab
            // 
            this._MandatTab.Controls.Add(this._Mandat);
            this._MandatTab.Location = new System.Drawing.Point(4, 22);
            this._MandatTab.Name = "_MandatTab";
            this._MandatTab.Size = new System.Drawing.Size(703, 570);
            this._MandatTab.TabIndex = 7;
            this._MandatTab.Text = "Mandat";
            this._MandatTab.UseVisualStyleBackColor = true;
            // 
            // _Mandat
            // 
            this._Mandat.BackColor = System.Drawing.Color.LightSteelBlue;
            this._Mandat.Dock = System.Windows.Forms.DockStyle.Fill;
            this._Mandat.Location = new System.Drawing.Point(0, 0);
            this._Mandat.Mandat = null;
            this._Mandat.Margin = new System.Windows.Forms.Padding(0);
            this._Mandat.Name = "_Mandat";
            this._Mandat.Size = new System.Drawing.Size(703, 570);
            this._Mandat.TabIndex = 18;
            // 
            // _ProprietairesTab
            // 
            this._ProprietairesTab.BackColor = System.Drawing.Color.LightSteelBlue;
            this._ProprietairesTab.Controls.Add(this._SignatairesView);
            this._ProprietairesTab.Controls.Add(this._ProprietairesView);
            this._ProprietairesTab.Location = new System.Drawing.Point(4, 22);
            this._ProprietairesTab.Name = "_ProprietairesTab";
            this._ProprietairesTab.Padding = new System.Windows.Forms.Padding(3);
            this._ProprietairesTab.Size = new System.Drawing.Size(703, 570);
            this._ProprietairesTab.TabIndex = 2;
            this._ProprietairesTab.Text = "Propriétaires";
            // 
            // _SignatairesView
            // 
            this._SignatairesView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._SignatairesView.Dock = System.Windows.Forms.DockStyle.Top;
            this._SignatairesView.Location = new System.Drawing.Point(3, 5);
            this._SignatairesView.Margin = new System.Windows.Forms.Padding(4);
            this._SignatairesView.MaximumSize = new System.Drawing.Size(1550, 300);
            this._SignatairesView.MinimumSize = new System.Drawing.Size(300, 150);
            this._SignatairesView.Name = "_SignatairesView";
            this._SignatairesView.Signataires = null;
            this._SignatairesView.Size = new System.Drawing.Size(697, 150);
            this._SignatairesView.TabIndex = 2;
            // 
            // _ProprietairesView
            // 
            this._ProprietairesView.AutoScroll = true;
            this._ProprietairesView.AutoSize = true;
            this._ProprietairesView.BackColor = System.Drawing.Color.Transparent;
            this._ProprietairesView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._ProprietairesView.Dock = System.Windows.Forms.DockStyle.Top;
            this._ProprietairesView.Location = new System.Drawing.Point(3, 3);
            this._ProprietairesView.Margin = new System.Windows.Forms.Padding(4);
            this._ProprietairesView.Name = "_ProprietairesView";
            this._ProprietairesView.Proprietaires = null;
            this._ProprietairesView.Size = new System.Drawing.Size(697, 2);
            this._ProprietairesView.TabIndex = 1;
            // 
            // _AgricoleTab
            // 
            this._AgricoleTab.BackColor = System.Drawing.Color.LightSteelBlue;
            this._AgricoleTab.Controls.Add(this.groupBox12);
            this._AgricoleTab.Controls.Add(this.groupBox11);
            this._AgricoleTab.Controls.Add(this.groupBox10);
            this._AgricoleTab.Controls.Add(this.groupBox9);
            this._AgricoleTab.Location = new System.Drawing.Point(4, 22);
            this._AgricoleTab.Name = "_AgricoleTab";
            this._AgricoleTab.Padding = new System.Windows.Forms.Padding(3);
            this._AgricoleTab.Size = new System.Drawing.Size(703, 570);
            this._AgricoleTab.TabIndex = 4;
            this._AgricoleTab.Text = "Agricole";
            // 
            // groupBox12
            // 
            this.groupBox12.Controls.Add(this.upClientsView1);
            this.groupBox12.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox12.Location = new System.Drawing.Point(3, 326);
            this.groupBox12.Name = "groupBox12";
            this.groupBox12.Size = new System.Drawing.Size(697, 198);
            this.groupBox12.TabIndex = 28;
            this.groupBox12.TabStop = false;
            this.groupBox12.Text = "Unités productives";
            // 
            // upClientsView1
            // 
            this.upClientsView1.ChiffrierManager = null;
            this.upClientsView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.upClientsView1.Location = new System.Drawing.Point(3, 16);
            this.upClientsView1.Margin = new System.Windows.Forms.Padding(4);
            this.upClientsView1.Name = "upClientsView1";
            this.upClientsView1.Padding = new System.Windows.Forms.Padding(5, 0, 5, 5);
            this.upClientsView1.Size = new System.Drawing.Size(691, 179);
            this.upClientsView1.TabIndex = 24;
            this.upClientsView1.UnitesProductives = null;
            this.upClientsView1.UnitesProductivesClient = null;
            // 
            // groupBox11
            // 
            this.groupBox11.Controls.Add(this.contingentsView1);
            this.groupBox11.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox11.Location = new System.Drawing.Point(3, 197);
            this.groupBox11.Name = "groupBox11";
            this.groupBox11.Size = new System.Drawing.Size(697, 129);
            this.groupBox11.TabIndex = 27;
            this.groupBox11.TabStop = false;
            this.groupBox11.Text = "Contingents";
            // 
            // contingentsView1
            // 
            this.contingentsView1.Contingents = null;
            this.contingentsView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.contingentsView1.Location = new System.Drawing.Point(3, 16);
            this.contingentsView1.Margin = new System.Windows.Forms.Padding(4);
            this.contingentsView1.Name = "contingentsView1";
            this.contingentsView1.Padding = new System.Windows.Forms.Padding(5, 0, 5, 5);
            this.contingentsView1.Size = new System.Drawing.Size(691, 110);
            this.contingentsView1.TabIndex = 23;
            // 
            // groupBox10
            // 
            this.groupBox10.Controls.Add(this.superficiesView1);
            this.groupBox10.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox10.Location = new System.Drawing.Point(3, 49);
            this.groupBox10.Name = "groupBox10";
            this.groupBox10.Size = new System.Drawing.Size(697, 148);
            this.groupBox10.TabIndex = 26;
            this.groupBox10.TabStop = false;
            this.groupBox10.Text = "Superficies";
            // 
            // superficiesView1
            // 
            this.superficiesView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.superficiesView1.Location = new System.Drawing.Point(3, 16);
            this.superficiesView1.Margin = new System.Windows.Forms.Padding(4);
            this.superficiesView1.Name = "superficiesView1";
            this.superficiesView1.Padding = new System.Windows.Forms.Padding(5, 0, 5, 5);
            this.superficiesView1.Size = new System.Drawing.Size(691, 129);
            this.superficiesView1.Superficies = null;
            this.superficiesView1.TabIndex = 22;
            // 
            // groupBox9
            // 
            this.groupBox9.Controls.Add(this.label14);
            this.groupBox9.Controls.Add(this._NoDossierFADQ);
            this.groupBox9.Controls.Add(this.label13);
            this.groupBox9.Controls.Add(this._NIM);
            this.groupBox9.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox9.Location = new System.Drawing.Point(3, 3);
            this.groupBox9.Name = "groupBox9";
            this.groupBox9.Size = new System.Drawing.Size(697, 46);
            this.groupBox9.TabIndex = 25;
            this.groupBox9.TabStop = false;
            this.groupBox9.Text = "Financière agricole du Québec";
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(348, 23);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(27, 13);
            this.label14.TabIndex = 26;
            this.label14.Text = "NIM";
            // 
            // _NoDossierFADQ
            // 
            this._NoDossierFADQ.AcceptsTab = false;
            this._NoDossierFADQ.Location = new System.Drawing.Point(97, 19);
            this._NoDossierFADQ.Margin = new System.Windows.Forms.Padding(4);
            this._NoDossierFADQ.MaximumSize = new System.Drawing.Size(2000, 20);
            this._NoDossierFADQ.MinimumSize = new System.Drawing.Size(80, 20);
            this._NoDossierFADQ.Multiline = false;
            this._NoDossierFADQ.Name = "_NoDossierFADQ";
            this._NoDossierFADQ.ReadOnly = false;
            this._NoDossierFADQ.Size = new System.Drawing.Size(245, 20);
            this._NoDossierFADQ.TabIndex = 23;
            this._NoDossierFADQ.WatermarkText = "";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(6, 23);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(89, 13);
            this.label13.TabIndex = 25;
            this.label13.Text = "No dossier FADQ";
            // 
            // _NIM
            // 
            this._NIM.AcceptsTab = false;
            this._NIM.Location = new System.Drawing.Point(444, 19);
            this._NIM.Margin = new System.Windows.Forms.Padding(4);
            this._NIM.MaximumSize = new System.Drawing.Size(2000, 20);
            this._NIM.MinimumSize = new System.Drawing.Size(80, 20);
            this._NIM.Multiline = false;
            this._NIM.Name = "_NIM";
            this._NIM.ReadOnly = false;
            this._NIM.Size = new System.Drawing.Size(245, 20);
            this._NIM.TabIndex = 21;
            this._NIM.WatermarkText = "";
            // 
            // _ComptesBancairesTab
            // 
            this._ComptesBancairesTab.BackColor = System.Drawing.Color.LightSteelBlue;
            this._ComptesBancairesTab.Controls.Add(this.comptesBancairesView1);
            this._ComptesBancairesTab.Location = new System.Drawing.Point(4, 22);
            this._ComptesBancairesTab.Name = "_ComptesBancairesTab";
            this._ComptesBancairesTab.Padding = new System.Windows.Forms.Padding(3);
            this._ComptesBancairesTab.Size = new System.Drawing.Size(703, 570);
            this._ComptesBancairesTab.TabIndex = 5;
            this._ComptesBancairesTab.Text = "Comptes bancaires";
            // 
            // comptesBancairesView1
            // 
            this.comptesBancairesView1.ComptesBancaires = null;
            this.comptesBancairesView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.comptesBancairesView1.InstitutionsFinancieres = null;
            this.comptesBancairesView1.Location = new System.Drawing.Point(3, 3);
            this.comptesBancairesView1.Margin = new System.Windows.Forms.Padding(4);
            this.comptesBancairesView1.Name = "comptesBancairesView1";
            this.comptesBancairesView1.Padding = new System.Windows.Forms.Padding(5);
            this.comptesBancairesView1.Size = new System.Drawing.Size(697, 564);
            this.comptesBancairesView1.TabIndex = 2;
            // 
            // _FournisseursTab
            // 
            this._FournisseursTab.BackColor = System.Drawing.Color.LightSteelBlue;
            this._FournisseursTab.Controls.Add(this.fournisseurTravauxView1);
            this._FournisseursTab.Location = new System.Drawing.Point(4, 22);
            this._FournisseursTab.Name = "_FournisseursTab";
            this._FournisseursTab.Padding = new System.Windows.Forms.Padding(3);
            this._FournisseursTab.Size = new System.Drawing.Size(703, 570);
            this._FournisseursTab.TabIndex = 6;
            this._FournisseursTab.Text = "Main d\'oeuvre";
            // 
            // fournisseurTravauxView1
            // 
            this.fournisseurTravauxView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.fournisseurTravauxView1.Fournisseurs = null;
            this.fournisseurTravauxView1.Location = new System.Drawing.Point(3, 3);
            this.fournisseurTravauxView1.Margin = new System.Windows.Forms.Padding(4);
            this.fournisseurTravauxView1.Name = "fournisseurTravauxView1";
            this.fournisseurTravauxView1.Padding = new System.Windows.Forms.Padding(5);
            this.fournisseurTravauxView1.Size = new System.Drawing.Size(697, 564);
            this.fournisseurTravauxView1.TabIndex = 2;
            this.fournisseurTravauxView1.Travaux = null;
            // 
            // _FiscalTab
            // 
            this._FiscalTab.BackColor = System.Drawing.Color.LightSteelBlue;
            this._FiscalTab.Controls.Add(this.categorieAmortissementListWrapper1);
            this._FiscalTab.Location = new System.Drawing.Point(4, 22);
            this._FiscalTab.Name = "_FiscalTab";
            this._FiscalTab.Padding = new System.Windows.Forms.Padding(3);
            this._FiscalTab.Size = new System.Drawing.Size(703, 570);
            this._FiscalTab.TabIndex = 3;
            this._FiscalTab.Text = "Fiscal";
            // 
            // categorieAmortissementListWrapper1
            // 
            this.categorieAmortissementListWrapper1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.categorieAmortissementListWrapper1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.categorieAmortissementListWrapper1.Location = new System.Drawing.Point(3, 3);
            this.categorieAmortissementListWrapper1.Margin = new System.Windows.Forms.Padding(4);
            this.categorieAmortissementListWrapper1.Name = "categorieAmortissementListWrapper1";
            this.categorieAmortissementListWrapper1.Size = new System.Drawing.Size(697, 564);
            this.categorieAmortissementListWrapper1.TabIndex = 2;
            // 
            // tabPagePartiePersonnelle
            // 
            this.tabPagePartiePersonnelle.BackColor = System.Drawing.Color.LightSteelBlue;
            this.tabPagePartiePersonnelle.Controls.Add(this.panel1);
            this.tabPagePartiePersonnelle.Location = new System.Drawing.Point(4, 22);
            this.tabPagePartiePersonnelle.Name = "tabPagePartiePersonnelle";
            this.tabPagePartiePersonnelle.Padding = new System.Windows.Forms.Padding(3);
            this.tabPagePartiePersonnelle.Size = new System.Drawing.Size(703, 570);
            this.tabPagePartiePersonnelle.TabIndex = 8;
            this.tabPagePartiePersonnelle.Text = "Partie Personnelle";
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.LightSteelBlue;
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.listGridPartiesPersonnelles);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(3, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(697, 564);
            this.panel1.TabIndex = 0;
            // 
            // listGridPartiesPersonnelles
            // 
            this.listGridPartiesPersonnelles.BackColor = System.Drawing.Color.White;
            this.listGridPartiesPersonnelles.GridToolTipActive = false;
            this.listGridPartiesPersonnelles.Location = new System.Drawing.Point(3, 3);
            this.listGridPartiesPersonnelles.Name = "listGridPartiesPersonnelles";
            this.listGridPartiesPersonnelles.Size = new System.Drawing.Size(354, 267);
            this.listGridPartiesPersonnelles.SpecialKeys =
                ((SourceGrid3.GridSpecialKeys)
                    (((((((SourceGrid3.GridSpecialKeys.Tab | SourceGrid3.GridSpecialKeys.ArrowDown)
                                                       | SourceGrid3.GridSpecialKeys.ArrowUp)
                                                      | SourceGrid3.GridSpecialKeys.ArrowRight)
                                                     | SourceGrid3.GridSpecialKeys.ArrowLeft)
                                                    | SourceGrid3.GridSpecialKeys.PageDown)
                                                   | SourceGrid3.GridSpecialKeys.PageUp)));
            this.listGridPartiesPersonnelles.StyleGrid = null;
            this.listGridPartiesPersonnelles.TabIndex = 0;
            // 
            // IdentificationClientView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._TabControl);
            this.Name = "IdentificationClientView";
            this.Size = new System.Drawing.Size(711, 596);
            this._TabControl.ResumeLayout(false);
            this._IdentificationTab.ResumeLayout(false);
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this._EntrepriseTab.ResumeLayout(false);
            this.tableLayoutPanel7.ResumeLayout(false);
            this.tableLayoutPanel4.ResumeLayout(false);
            this.tableLayoutPanel4.PerformLayout();
            this.tableLayoutPanel6.ResumeLayout(false);
            this.tableLayoutPanel5.ResumeLayout(false);
            this.tableLayoutPanel5.PerformLayout();
            this._MandatTab.ResumeLayout(false);
            this._ProprietairesTab.ResumeLayout(false);
            this._ProprietairesTab.PerformLayout();
            this._AgricoleTab.ResumeLayout(false);
            this.groupBox12.ResumeLayout(false);
            this.groupBox11.ResumeLayout(false);
            this.groupBox10.ResumeLayout(false);
            this.groupBox9.ResumeLayout(false);
            this.groupBox9.PerformLayout();
            this._ComptesBancairesTab.ResumeLayout(false);
            this._FournisseursTab.ResumeLayout(false);
            this._FiscalTab.ResumeLayout(false);
            this.tabPagePartiePersonnelle.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}

/*
 * A WinForms user control that shows one EcritureControl per item of an Ecritures collection,
 * stacked in a top-down flow panel under a toolbar with a jump-to combo, a create button and print
 * menu items. Setting Ecritures subscribes to the collection's add and remove events and rebuilds
 * everything. The panel, the ecritureControls dictionary and the combo items are kept in step as
 * items come and go. After each rebuild a zero-height spacer sits at panel index 0, so item
 * controls live at index 1 and up. Child control requests are re-raised from this list, and
 * handlers that touch controls marshal onto the UI thread with Invoke.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ZENBELIO.Data.Chiffrier.Regularisations;
using ZENBELIO.Core;
using ZENBELIO.Core.Print;
using System.Linq;
using ZENBELIO.Data.Chiffrier;
using Commons;
using Commons.Print;

namespace ZENBELIO.Controls.Chiffrier.Regularisations {
    public class EcrituresList : UserControl {
        /// <summary>
        /// Guards only the copy of the RegularisableSelectionRequested delegate taken before it is
        /// invoked.
        /// </summary>
        private readonly object eventLock = new object();
        /// <summary>
        /// Zero-height control kept at panel index 0; its width is set to the panel's usable width
        /// so the anchored item controls below it stretch to the same width.
        /// </summary>
        private readonly Control spacer;
        /// <summary>
        /// Maps each displayed ecriture to its control; used for jump-to, removal and duplicate
        /// detection, since Dictionary.Add throws on a key already present.
        /// </summary>
        private readonly Dictionary<IEcriture, EcritureControl> ecritureControls;
        private int lastWidth;

        /// <summary>
        /// Raised with this list as sender, unlike the two events below, which pass the originating
        /// child control as sender.
        /// </summary>
        public event EventHandler<RegularisableSelectionEventArgs> RegularisableSelectionRequested;
        public event EventHandler<AvailableRegularisablesEventArgs> AvailableRegularisablesRequested;
        public event EventHandler<RegularisableEventArgs> LigneDisplayRequested;

        private IPrintProvider printManager;
        private IRegulPrintFactory regulPrintFactory;
        public IPrintProvider PrintManager { get { return printManager; } set { printManager = value; } }
        public IRegulPrintFactory RegulPrintFactory { get { return regulPrintFactory; } set { regulPrintFactory = value; } }

        /// <summary>
        /// Wires the layout and jump-to handlers once; the panel stays empty, with no spacer, until
        /// Ecritures is first assigned.
        /// </summary>
        public EcrituresList() {
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);

            ecritureControls = new Dictionary<IEcriture, EcritureControl>();

            InitializeComponent();

            // Overrides the 200-pixel width set by the designer so long entry descriptions fit in
            // the combo.
            cmbAtteindre.DropDownWidth = 500;
            cmbAtteindre.ComboWidth = 500;

            lastWidth = Width;

            spacer = new Control() { Height = 0, Width = Width };

            // Anchored children in a top-down FlowLayoutPanel stretch to the widest control in the
            // column, so the spacer is resized whenever the usable width can change. For example,
            // a 700-pixel client area with 40-pixel side padding gives 620.
            flowLayoutPanelEcritureList.Resize += (object sender, EventArgs e) => {
                adjustFirstControlSize();
            };

            flowLayoutPanelEcritureList.PaddingChanged += (object sender, EventArgs e) => {
                adjustFirstControlSize();
            };

            // Every child added to the panel passes through addControl, which handles the spacer
            // differently from item controls.
            flowLayoutPanelEcritureList.ControlAdded += (object sender, ControlEventArgs e) => {
                addControl(e.Control);
            };

            // Scrolling to the last child first and then back up to the target makes the second
            // scroll move upward, so the chosen entry ends up at the top of the view rather than
            // wherever a minimal scroll from the current position would leave it.
            cmbAtteindre.SelectedIndexChanged += (object sender, EventArgs e) => {
                if (cmbAtteindre.SelectedItem != null) {
                    IEcriture ecriture = ((AtteindreItem)cmbAtteindre.SelectedItem).Ecriture;
                    EcritureControl control;
                    if (ecritureControls.TryGetValue(ecriture, out control)) {
                        flowLayoutPanelEcritureList.ScrollControlIntoView(flowLayoutPanelEcritureList.Controls[flowLayoutPanelEcritureList.Controls.Count - 1]);
                        flowLayoutPanelEcritureList.ScrollControlIntoView(control);
                        foreach (var item in flowLayoutPanelEcritureList.Controls) {
                            Console.WriteLine(((Control)item).Width);
                        }
                        Console.WriteLine(flowLayoutPanelEcritureList.AutoScrollPosition.Y);
                    }
                }
            };
        }

        private Ecritures ecritures;

        /// <summary>
        /// The setter detaches from the previous collection before attaching to the new one and
        /// always rebuilds the display. Assigning null leaves only the spacer.
        /// </summary>
        public Ecritures Ecritures {
            get { return ecritures; }
            set {
                if (ecritures != null) {
                    unregisterEvents();
                }
                if ((ecritures = value) != null) {
                    registerEvents();
                }
                initializeControls();
            }
        }

        /// <summary>
        /// Acts only for an ecriture that already has a control. It finds the matching combo
        /// position and selects it, and the combo's SelectedIndexChanged handler then does the
        /// scrolling. This relies on the combo items mirroring the dictionary.
        /// </summary>
        public void ShowEcriture(IEcriture ecriture) {
            EcritureControl control = null;
            if (ecritureControls.TryGetValue(ecriture, out control) == true) {
                int index = 0;
                foreach (AtteindreItem item in cmbAtteindre.Items) {
                    if (item.Ecriture.Equals(ecriture) == true) {
                        break;
                    }
                    index++;
                }
                cmbAtteindre.SelectedItem = cmbAtteindre.Items[index];
                cmbAtteindre.SelectedIndex = index;
            }
        }

        private void registerEvents() {
            ecritures.EcritureAdded += new EventHandler<EcritureEventArgs>(ecritures_EcritureAdded);
            ecritures.EcritureRemoving += new EventHandler<EcritureEventArgs>(ecritures_EcritureRemoving);
            ecritures.EcritureRemoved += new EventHandler<EcritureEventArgs>(ecritures_EcritureRemoved);
        }

        /// <summary>
        /// Removal works with freshly created delegates because delegate equality compares the
        /// target and the method.
        /// </summary>
        private void unregisterEvents() {
            ecritures.EcritureAdded -= new EventHandler<EcritureEventArgs>(ecritures_EcritureAdded);
            ecritures.EcritureRemoving -= new EventHandler<EcritureEventArgs>(ecritures_EcritureRemoving);
            ecritures.EcritureRemoved -= new EventHandler<EcritureEventArgs>(ecritures_EcritureRemoved);
        }

        /// <summary>
        /// Index is the entry's position in the collection; the +1 skips the spacer at panel index
        /// 0. Combo items, by contrast, are always appended, so the combo follows insertion order.
        /// </summary>
        private void AddControl(EcritureControl control, int index) {
            ecritureControls.Add(control.Ecriture, control);
            flowLayoutPanelEcritureList.Controls.Add(control);
            cmbAtteindre.Items.Add(new AtteindreItem(control.Ecriture, control));
            flowLayoutPanelEcritureList.Controls.SetChildIndex(control, index + 1);
            flowLayoutPanelEcritureList.ScrollControlIntoView(control);
        }

        /// <summary>
        /// Builds the control for one entry, subscribes to its events and inserts it. The delete
        /// confirmation only removes the entry from the collection; tearing down the control is
        /// left to the EcritureRemoving handler.
        /// </summary>
        private EcritureControl EcritureToControl(IEcriture _Ecriture, int index) {
            EcritureControl control = new EcritureControl(_Ecriture) {
                Anchor = (AnchorStyles.Left | AnchorStyles.Right),
                AutoSize = true
            };

            control.RegularisableSelectionRequested += new EventHandler<RegularisableSelectionEventArgs>(control_RegularisableSelectionRequested);
            control.AvailableRegularisablesRequested += new EventHandler<AvailableRegularisablesEventArgs>(control_AvailableRegularisablesRequested);
            control.LigneDisplayRequested += control_LigneDisplayRequested;

            control.DeleteRequested += (sender2, e2) => {
                if (MessageBox.Show("Êtes-vous certain de vouloir effacer cette écriture?",
                "Effacer l'écriture",
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question) == DialogResult.Yes) {

                    ecritures.Remove(_Ecriture);
                }
            };

            // When a control grows, for example after a line is added, it is scrolled back into
            // view.
            control.HeightChanged += (object sender, EventArgs e2) => {
                flowLayoutPanelEcritureList.ScrollControlIntoView(control);
            };

            AddControl(control, index);

            return control;
        }

        /// <summary>
        /// The insertion position is the count of entries before the new one by reference. For
        /// example, a new entry third in the collection yields 2, and the control goes to panel
        /// index 3. If the entry is not found, the count is the whole collection's length.
        /// </summary>
        private void ecritures_EcritureAdded(object sender, EcritureEventArgs e) {
            if (InvokeRequired == true) {
                Invoke((MethodInvoker)(() => ecritures_EcritureAdded(sender, e)));
                return;
            }
            EcritureToControl(e.Ecriture, Ecritures.TakeWhile(i => i != e.Ecriture).Count());
        }

        private void control_AvailableRegularisablesRequested(object sender, AvailableRegularisablesEventArgs e) {
            if (InvokeRequired == true) {
                Invoke((MethodInvoker)(() => control_AvailableRegularisablesRequested(sender, e)));
                return;
            }
            AvailableRegularisablesRequested.Raise(sender, e);
        }

        /// <summary>
        /// Detaches the list's handlers before disposing the control, so the disposed control no
        /// longer calls into this list. Nothing happens for an entry that has no control.
        /// </summary>
        void ecritures_EcritureRemoving(object sender, EcritureEventArgs e) {
            if (InvokeRequired == true) {
                Invoke((MethodInvoker)(() => ecritures_EcritureRemoving(sender, e)));
                return;
            }
            EcritureControl control;
            if (ecritureControls.TryGetValue(e.Ecriture, out control)) {
                control.RegularisableSelectionRequested -= new EventHandler<RegularisableSelectionEventArgs>(control_RegularisableSelectionRequested);
                control.AvailableRegularisablesRequested -= new EventHandler<AvailableRegularisablesEventArgs>(control_AvailableRegularisablesRequested);
                control.LigneDisplayRequested -= control_LigneDisplayRequested;

                flowLayoutPanelEcritureList.Controls.Remove(control);

                ecritureControls.Remove(e.Ecriture);
                // The combo is given the IEcriture itself; AtteindreItem.Equals treats an
                // IEcriture argument as equal when it is the item's own ecriture.
                cmbAtteindre.Items.Remove(e.Ecriture);
                control.Dispose();
            }
        }

        private void ecritures_EcritureRemoved(object sender, EcritureEventArgs e) {
        }

        /// <summary>
        /// On entering the list, the selected entry is scrolled to the top of the view using the
        /// same two-step scroll as the combo handler, and it receives focus.
        /// </summary>
        protected override void OnEnter(EventArgs e) {
            if (cmbAtteindre.SelectedItem == null) {
                cmbAtteindre.SelectedItem = 0;
            }
            if (cmbAtteindre.SelectedItem != null) {
                EcritureControl control = ((AtteindreItem)cmbAtteindre.SelectedItem).Control;
                flowLayoutPanelEcritureList.ScrollControlIntoView(flowLayoutPanelEcritureList.Controls[flowLayoutPanelEcritureList.Controls.Count - 1]);
                flowLayoutPanelEcritureList.ScrollControlIntoView(control);
                control.Select();
                control.Focus();
            }
            
            base.OnEnter(e);
        }

        protected override void OnLeave(EventArgs e) {
            base.OnLeave(e);
        }

        /// <summary>
        /// Clears and re-adds the spacer first, so ControlAdded sees a count of 1 and sizes it.
        /// Then one control is created per entry in collection order. Every entry must be an
        /// Ecriture, since the foreach casts to that class.
        /// </summary>
        private void initializeControls() {
            if (InvokeRequired == true) {
                Invoke((MethodInvoker)(initializeControls));
                return;
            }

            flowLayoutPanelEcritureList.Controls.Clear();
            flowLayoutPanelEcritureList.Controls.Add(this.spacer);

            cmbAtteindre.Items.Clear();
            ecritureControls.Clear();

            if (ecritures == null) {
                return;
            }

            int i = 0;
            foreach (Ecriture ecriture in Ecritures) {
                EcritureToControl(ecriture, i++);
            }
        }

        /// <summary>
        /// A count of 1 means the child just added is the spacer, which gets sized instead of
        /// anchored.
        /// </summary>
        private void addControl(Control control) {
            if (flowLayoutPanelEcritureList.Controls.Count == 1) {
                adjustFirstControlSize();
                return;
            }

            control.Anchor = (AnchorStyles.Left | AnchorStyles.Right);
        }

        /// <summary>
        /// Usable width is the client width minus the left and right padding. Child 0 is the spacer
        /// once initializeControls has run.
        /// </summary>
        private void adjustFirstControlSize() {
            int width = flowLayoutPanelEcritureList.ClientRectangle.Width - flowLayoutPanelEcritureList.Padding.Left - flowLayoutPanelEcritureList.Padding.Right;

            if (flowLayoutPanelEcritureList.Controls.Count > 0) {
                flowLayoutPanelEcritureList.Controls[0].Width = width;
            }
        }

        /// <summary>
        /// The delegate is copied under the lock so it cannot change between the null check and the
        /// call.
        /// </summary>
        private void control_RegularisableSelectionRequested(object sender, RegularisableSelectionEventArgs e) {
            if (RegularisableSelectionRequested != null) {
                EventHandler<RegularisableSelectionEventArgs> handler;
                lock (eventLock) {
                    handler = RegularisableSelectionRequested;
                }
                if (handler != null) {
                    handler(this, e);
                }
            }
        }

        private void control_LigneDisplayRequested(object sender, RegularisableEventArgs e)
        {
            LigneDisplayRequested.Raise(sender, e);
        }

        /// <summary>
        /// Combo entry pairing an ecriture with its control. Its text is "NoEcriture -
        /// Description", and it can be compared with either another AtteindreItem or a bare
        /// IEcriture.
        /// </summary>
        private class AtteindreItem {
            public IEcriture Ecriture { get; private set; }
            public EcritureControl Control { get; private set; }

            public AtteindreItem(IEcriture ecriture, EcritureControl control)
            {
                Ecriture = ecriture;
                Control = control;
            }

            public override string ToString()
            {
                return string.Format("{0} - {1}", Ecriture.NoEcriture, Ecriture.Description);
            }

            /// <summary>
            /// Two AtteindreItems are equal when their ecritures are. An IEcriture is equal when it
            /// equals this item's ecriture. Any other object falls back to reference equality.
            /// </summary>
            public override bool Equals(object obj)
            {
                if (obj == null) {
                    return false;
                }
                if (obj is AtteindreItem) {
                    return Object.Equals(this.Ecriture, ((AtteindreItem)obj).Ecriture);
                } else if (obj is IEcriture) {
                    return Object.Equals(this.Ecriture, (IEcriture)obj);
                }
                return base.Equals(obj);
            }

            /// <summary>
            /// Hashes on the ecriture, matching the AtteindreItem-to-AtteindreItem case of Equals.
            /// </summary>
            public override int GetHashCode()
            {
                return this.Ecriture.GetHashCode();
            }
        }

        /// <summary>
        /// Every print handler here needs both PrintManager and RegulPrintFactory to be assigned
        /// before the menu is used.
        /// </summary>
        private void _PrintEcritures_Click(object sender, EventArgs e)
        {
            printManager.Print(regulPrintFactory.BuildDocumentRegul());
        }

        private void _PrintEcrituresRenversement_Click(object sender, EventArgs e)
        {
            printManager.Print(regulPrintFactory.BuildDocumentRegulRenversement());
        }

        private void _PrintSommaire_Click(object sender, EventArgs e)
        {
            printManager.Print(regulPrintFactory.BuildDocumentSommaire());
        }

        private void _PrintSommaireRegularisation_Click(object sender, EventArgs e)
        {
            printManager.Print(regulPrintFactory.BuildDocumentSommaireRegularisation());
        }

        /// <summary>
        /// After creating an entry, focus goes to the last panel child, which is the new control
        /// when the collection places the new entry last. A count of 1 means only the spacer
        /// exists.
        /// </summary>
        private void btnCreateEcriture_Click(object sender, EventArgs e) {
            Ecritures.Create();

            int controlCount = flowLayoutPanelEcritureList.Controls.Count;
            if (controlCount > 1) {
                flowLayoutPanelEcritureList.Controls[controlCount - 1].Focus();
            }
        }

        /// <summary>
        /// Windows message identifiers for a key press and a system key press, such as one made
        /// with Alt held down.
        /// </summary>
        private const int WM_KEYDOWN = 0x100;
        private const int WM_SYSKEYDOWN = 0x104;

        /// <summary>
        /// For PageUp and PageDown, the method climbs from the focused control up to the panel
        /// child that contains it and moves focus one entry up or down. With the spacer and three
        /// entries at indices 0 to 3, PageUp from index 2 goes to 1 and stops there, because index
        /// 0 is the spacer. These two keys are consumed by returning true. Home and End jump to the
        /// first or last entry but still pass the key on to base.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData) {
            if ((msg.Msg == WM_KEYDOWN) || (msg.Msg == WM_SYSKEYDOWN)) {
                if (keyData == Keys.PageUp) { // Page Up
                    Control control = this.ActiveControl;
                    while (control != null && !flowLayoutPanelEcritureList.Controls.Contains(control)) {
                        control = control.Parent;
                    }

                    if (control != null) {
                        int index = flowLayoutPanelEcritureList.Controls.IndexOf(control);
                        if (index > 1) {
                            flowLayoutPanelEcritureList.Controls[index - 1].Focus();
                            flowLayoutPanelEcritureList.ScrollControlIntoView(flowLayoutPanelEcritureList.Controls[index - 1]);
                        }
                    }

                    return true;
                }
                if (keyData == Keys.PageDown) { // Page Down
                    Control control = this.ActiveControl;
                    while (control != null && !flowLayoutPanelEcritureList.Controls.Contains(control)) {
                        control = control.Parent;
                    }

                    if (control != null) {
                        int index = flowLayoutPanelEcritureList.Controls.IndexOf(control);
                        if (index < flowLayoutPanelEcritureList.Controls.Count - 1) {
                            flowLayoutPanelEcritureList.Controls[index + 1].Focus();
                            flowLayoutPanelEcritureList.ScrollControlIntoView(flowLayoutPanelEcritureList.Controls[index + 1]);
                        }
                    }

                    return true;
                }
                if (keyData == Keys.Home) { // Home
                    if (flowLayoutPanelEcritureList.Controls.Count > 1) {
                        flowLayoutPanelEcritureList.Controls[1].Focus();
                        flowLayoutPanelEcritureList.ScrollControlIntoView(flowLayoutPanelEcritureList.Controls[1]);
                    }
                } else if (keyData == Keys.End) { // End
                    if (flowLayoutPanelEcritureList.Controls.Count > 1) {
                        flowLayoutPanelEcritureList.Controls[flowLayoutPanelEcritureList.Controls.Count - 1].Focus();
                        flowLayoutPanelEcritureList.ScrollControlIntoView(flowLayoutPanelEcritureList.Controls[flowLayoutPanelEcritureList.Controls.Count - 1]);
                    }
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        public void Reset() {
        }

        private void buttonItemPrintAjustements_Click(object sender, EventArgs e)
        {
            printManager.Print(regulPrintFactory.BuildDocumentRegul(new List<EcritureType> { EcritureType.Ajustement }));
        }

        private void buttonItemPrintRegularisations_Click(object sender, EventArgs e)
        {
            // This option prints both regularisations and adjustments.
            printManager.Print(regulPrintFactory.BuildDocumentRegul(new List<EcritureType> { EcritureType.Regularisation, EcritureType.Ajustement }));
        }

        private void buttonItemPrintNonConformites_Click(object sender, EventArgs e)
        {
            printManager.Print(regulPrintFactory.BuildDocumentRegul(new List<EcritureType> { EcritureType.Non_Conformite}));
        }

        private void buttonItemPrintReclassement_Click(object sender, EventArgs e)
        {
            printManager.Print(regulPrintFactory.BuildDocumentRegul(new List<EcritureType> { EcritureType.Reclassement }));
        }

        /// <summary>
        /// Runs on every layout pass of this control. If the selected entry's control does not hold
        /// focus, it is scrolled to the top and focused again.
        /// </summary>
        private void OnLayout(object sender, LayoutEventArgs e)
        {
            if (cmbAtteindre.SelectedItem != null && flowLayoutPanelEcritureList.Controls.Count > 0)
            {
                EcritureControl control = ((AtteindreItem)cmbAtteindre.SelectedItem).Control;

                if (!control.ContainsFocus) {
                    flowLayoutPanelEcritureList.ScrollControlIntoView(flowLayoutPanelEcritureList.Controls[flowLayoutPanelEcritureList.Controls.Count - 1]);
                    flowLayoutPanelEcritureList.ScrollControlIntoView(control);

                    control.Select();

                    control.Focus();
                }
            }
        }

        /// <summary>
        /// Only the designer's components container is disposed here; item controls are disposed as
        /// their entries are removed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Padding of 40 pixels on each side is subtracted when sizing the spacer.
        /// </summary>
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelEcritureList;
        private DevComponents.DotNetBar.Bar bar1;
        private Common.DpiScaledComboBoxItem cmbAtteindre;
        private DevComponents.DotNetBar.LabelItem labelItem1;
        private DevComponents.DotNetBar.ButtonItem _Imprimer;
        private DevComponents.DotNetBar.ButtonItem _PrintEcritures;
        private DevComponents.DotNetBar.ButtonItem _PrintSommaire;
        private DevComponents.DotNetBar.ButtonItem btnCreateEcriture;
        private Panel panel1;
        private DevComponents.DotNetBar.ButtonItem buttonItemPrintAjustements;
        private DevComponents.DotNetBar.ButtonItem buttonItemPrintRegularisations;
        private DevComponents.DotNetBar.ButtonItem buttonItemPrintNonConformites;
        private DevComponents.DotNetBar.ButtonItem buttonItemPrintReclassement;
        private DevComponents.DotNetBar.ButtonItem _PrintSommaireRegularisation;
        private DevComponents.DotNetBar.ButtonItem _PrintEcrituresRenversement;
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.flowLayoutPanelEcritureList = new System.Windows.Forms.FlowLayoutPanel();
            this.bar1 = new DevComponents.DotNetBar.Bar();
            this.labelItem1 = new DevComponents.DotNetBar.LabelItem();
            this.cmbAtteindre = new ZENBELIO.Controls.Common.DpiScaledComboBoxItem();
            this.btnCreateEcriture = new DevComponents.DotNetBar.ButtonItem();
            this._Imprimer = new DevComponents.DotNetBar.ButtonItem();
            this._PrintSommaire = new DevComponents.DotNetBar.ButtonItem();
            this._PrintSommaireRegularisation = new DevComponents.DotNetBar.ButtonItem();
            this._PrintEcritures = new DevComponents.DotNetBar.ButtonItem();
            this._PrintEcrituresRenversement = new DevComponents.DotNetBar.ButtonItem();
            this.buttonItemPrintAjustements = new DevComponents.DotNetBar.ButtonItem();
            this.buttonItemPrintRegularisations = new DevComponents.DotNetBar.ButtonItem();
            this.buttonItemPrintNonConformites = new DevComponents.DotNetBar.ButtonItem();
            this.buttonItemPrintReclassement = new DevComponents.DotNetBar.ButtonItem();
            this.panel1 = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.bar1)).BeginInit();
            this.SuspendLayout();
            // 
            // flowLayoutPanelEcritureList
            // 
            this.flowLayoutPanelEcritureList.AutoScroll = true;
            this.flowLayoutPanelEcritureList.AutoSize = true;
            this.flowLayoutPanelEcritureList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanelEcritureList.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanelEcritureList.Location = new System.Drawing.Point(0, 28);
            this.flowLayoutPanelEcritureList.Name = "flowLayoutPanelEcritureList";
            this.flowLayoutPanelEcritureList.Padding = new System.Windows.Forms.Padding(40, 0, 40, 0);
            this.flowLayoutPanelEcritureList.Size = new System.Drawing.Size(700, 312);
            this.flowLayoutPanelEcritureList.TabIndex = 0;
            this.flowLayoutPanelEcritureList.WrapContents = false;
            // 
            // bar1
            // 
            this.bar1.AccessibleDescription = "bar1 (bar1)";
            this.bar1.AccessibleName = "bar1";
            this.bar1.AccessibleRole = System.Windows.Forms.AccessibleRole.ToolBar;
            this.bar1.Dock = System.Windows.Forms.DockStyle.Top;
            this.bar1.Items.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.labelItem1,
            this.cmbAtteindre,
            this.btnCreateEcriture,
            this._Imprimer});
            this.bar1.Location = new System.Drawing.Point(0, 0);
            this.bar1.Name = "bar1";
            this.bar1.Size = new System.Drawing.Size(700, 28);
            this.bar1.Stretch = true;
            this.bar1.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.bar1.TabIndex = 1;
            this.bar1.TabStop = false;
            this.bar1.Text = "bar1";
            // 
            // labelItem1
            // 
            this.labelItem1.Name = "labelItem1";
            this.labelItem1.Text = "Atteindre une écriture:";
            this.labelItem1.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // cmbAtteindre
            // 
            this.cmbAtteindre.ComboWidth = 200;
            this.cmbAtteindre.DropDownHeight = 106;
            this.cmbAtteindre.DropDownWidth = 200;
            this.cmbAtteindre.ItemHeight = 17;
            this.cmbAtteindre.Name = "cmbAtteindre";
            this.cmbAtteindre.PreventEnterBeep = true;
            this.cmbAtteindre.WatermarkText = "Atteindre";
            // 
            // btnCreateEcriture
            // 
            this.btnCreateEcriture.Name = "btnCreateEcriture";
            this.btnCreateEcriture.Text = "Ajouter une écriture";
            this.btnCreateEcriture.Click += new System.EventHandler(this.btnCreateEcriture_Click);
            // 
            // _Imprimer
            // 
            this._Imprimer.ItemAlignment = DevComponents.DotNetBar.eItemAlignment.Far;
            this._Imprimer.Name = "_Imprimer";
            this._Imprimer.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this._PrintSommaire,
            this._PrintSommaireRegularisation,
            this._PrintEcritures,
            this._PrintEcrituresRenversement,
            this.buttonItemPrintAjustements,
            this.buttonItemPrintRegularisations,
            this.buttonItemPrintNonConformites,
            this.buttonItemPrintReclassement});
            this._Imprimer.Text = "Imprimer";
            // 
            // _PrintSommaire
            // 
            this._PrintSommaire.ItemAlignment = DevComponents.DotNetBar.eItemAlignment.Far;
            this._PrintSommaire.Name = "_PrintSommaire";
            this._PrintSommaire.Text = "Sommaire";
            this._PrintSommaire.Click += new System.EventHandler(this._PrintSommaire_Click);
            // 
            // _PrintSommaireRegularisation
            // 
            this._PrintSommaireRegularisation.ItemAlignment = DevComponents.DotNetBar.eItemAlignment.Far;
            this._PrintSommaireRegularisation.Name = "_PrintSommaireRegularisation";
            this._PrintSommaireRegularisation.Text = "Sommaire des régularisation";
            this._PrintSommaireRegularisation.Click += new System.EventHandler(this._PrintSommaireRegularisation_Click);
            // 
            // _PrintEcritures
            // 
            this._PrintEcritures.ItemAlignment = DevComponents.DotNetBar.eItemAlignment.Far;
            this._PrintEcritures.Name = "_PrintEcritures";
            this._PrintEcritures.Text = "Toutes les écritures";
            this._PrintEcritures.Click += new System.EventHandler(this._PrintEcritures_Click);
            // 
            // _PrintEcrituresRenversement
            // 
            this._PrintEcrituresRenversement.Name = "_PrintEcrituresRenversement";
            this._PrintEcrituresRenversement.Text = "Écritures de renversement";
            this._PrintEcrituresRenversement.Click += new System.EventHandler(this._PrintEcrituresRenversement_Click);
            // 
            // buttonItemPrintAjustements
            // 
            this.buttonItemPrintAjustements.Name = "buttonItemPrintAjustements";
            this.buttonItemPrintAjustements.Text = "Ajustements";
            this.buttonItemPrintAjustements.Click += new System.EventHandler(this.buttonItemPrintAjustements_Click);
            // 
            // buttonItemPrintRegularisations
            // 
            this.buttonItemPrintRegularisations.Name = "buttonItemPrintRegularisations";
            this.buttonItemPrintRegularisations.Text = "Régularisations";
            this.buttonItemPrintRegularisations.Click += new System.EventHandler(this.buttonItemPrintRegularisations_Click);
            // 
            // buttonItemPrintNonConformites
            // 
            this.buttonItemPrintNonConformites.Name = "buttonItemPrintNonConformites";
            this.buttonItemPrintNonConformites.Text = "Non-conformités";
            this.buttonItemPrintNonConformites.Click += new System.EventHandler(this.buttonItemPrintNonConformites_Click);
            // 
            // buttonItemPrintReclassement
            // 
            this.buttonItemPrintReclassement.Name = "buttonItemPrintReclassement";
            this.buttonItemPrintReclassement.Text = "Reclassements";
            this.buttonItemPrintReclassement.Click += new System.EventHandler(this.buttonItemPrintReclassement_Click);
            // 
            // panel1
            // 
            this.panel1.Location = new System.Drawing.Point(0, 323);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(700, 17);
            this.panel1.TabIndex = 0;
            // 
            // EcrituresList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.flowLayoutPanelEcritureList);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.bar1);
            this.Name = "EcrituresList";
            this.Size = new System.Drawing.Size(700, 340);
            this.Layout += new System.Windows.Forms.LayoutEventHandler(this.OnLayout);
            ((System.ComponentModel.ISupportInitialize)(this.bar1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

    }
}

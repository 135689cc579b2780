/*
 * Edits a Partie through a working copy shown in PartiePersonnelleView. Initialize(obj) copies
 * Montant, Pourcentage and PartiePersonnelle into a new Partie that shares the original's
 * PartieValueProvider, and the view edits that copy. Cancel completes without copying anything
 * back. OK writes the three values back to the original only when a PartiePersonnelle was chosen.
 */
using System;
using DevComponents.DotNetBar;
using System.Linq;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Commons.FormManagement;
using Commons.FormManagement.ObjectManipulation;
using ZENBELIO.Data.Fiscal;

namespace ZENBELIO.UI.Fiscal
{
    public class PartiePersonnelleEditor : ObjectModifier
    {
        private readonly IPartiePersonnellesProvider partiePersonnellesProvider;
        private Partie partie;
        /// <summary>
        /// Working copy bound to the view; after the parameterless Initialize it is the same
        /// instance as partie.
        /// </summary>
        private Partie partieClone;
        private IContainer components;
        private ZENBELIO.Controls.Fiscal.PartiePersonnelleView partiePersonnelleView1;
        private FlowLayoutPanel flowLayoutPanel1;
        private ButtonX btnCancel;
        private ButtonX btnOK;

        public PartiePersonnelleEditor(IPartiePersonnellesProvider partiePersonnellesProvider)
        {
            InitializeComponent();
            this.partiePersonnellesProvider = partiePersonnellesProvider;
            // Handlers are attached here rather than in InitializeComponent.
            btnOK.Click += new EventHandler(btnOK_Click);
            btnCancel.Click += new EventHandler(btnCancel_Click);
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // The working copy is dropped, so the original Partie keeps its values.
            OnManipulationCompleted();
        }

        /// <summary>
        /// Object is set before the check; the edits are copied back only with a PartiePersonnelle.
        /// Without one the editor stays open and the original is left untouched.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            Object = partie;
            if (partieClone.PartiePersonnelle == null)
                return;
            partie.Montant = partieClone.Montant;
            partie.Pourcentage = partieClone.Pourcentage;
            partie.PartiePersonnelle = partieClone.PartiePersonnelle;
            OnManipulationCompleted();
        }

        #region Overrides of ObjectModifier
        public override void Initialize()
        {
            base.Initialize();
            // With no source object, partie and partieClone point to one new Partie, so the view's
            // edits land on it directly and OK copies it onto itself.
            partie = partieClone = new Partie();
            partiePersonnelleView1.PartiePersonnelles = getPartiePersonnelles();
            partiePersonnelleView1.Partie = partieClone;
        }


        public override void Initialize(object obj)
        {
            base.Initialize(obj);
            // A null or non-Partie argument falls back to a fresh Partie, so partie is never null
            // after this.
            partie = obj as Partie ?? new Partie();
            partieClone =new Partie {PartieValueProvider =  partie.PartieValueProvider};
            partieClone.Montant = partie.Montant;
            partieClone.Pourcentage = partie.Pourcentage;
            partieClone.PartiePersonnelle = partie.PartiePersonnelle;
            partiePersonnelleView1.PartiePersonnelles = getPartiePersonnelles();
            partiePersonnelleView1.Partie = partieClone;
        }
        #endregion

        /// <summary>
        /// Yields one entry per PartieType value, in the order Enum.GetValues returns them; Select
        /// is deferred, so the provider's indexer runs only when the view enumerates the list.
        /// </summary>
        private System.Collections.Generic.IEnumerable<PartiePersonnelle> getPartiePersonnelles()
        {
            return Enum.GetValues(typeof(PartieType)).Cast<PartieType>()
                .Select(t => partiePersonnellesProvider.PartiePersonnelles[t]);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(PartiePersonnelleEditor));
            this.partiePersonnelleView1 = new ZENBELIO.Controls.Fiscal.PartiePersonnelleView();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.btnCancel = new DevComponents.DotNetBar.ButtonX();
            this.btnOK = new DevComponents.DotNetBar.ButtonX();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            //
            // partiePersonnelleView1
            //
            this.partiePersonnelleView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.partiePersonnelleView1.Enabled = false;
            this.partiePersonnelleView1.Location = new System.Drawing.Point(0, 0);
            this.partiePersonnelleView1.Name = "partiePersonnelleView1";
            this.partiePersonnelleView1.Size = new System.Drawing.Size(240, 137);
            this.partiePersonnelleView1.TabIndex = 0;
            //
            // flowLayoutPanel1
            //
            this.flowLayoutPanel1.AutoSize = true;
            this.flowLayoutPanel1.Controls.Add(this.btnCancel);
            this.flowLayoutPanel1.Controls.Add(this.btnOK);
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 108);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(240, 29);
            this.flowLayoutPanel1.TabIndex = 1;
            //
            // btnCancel
            //
            this.btnCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(162, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 0;
            this.btnCancel.Text = "Annuler";
            //
            // btnOK
            //
            this.btnOK.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnOK.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(81, 3);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            //
            // PartiePersonnelleEditor
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.partiePersonnelleView1);
            this.Name = "PartiePersonnelleEditor";
            this.Size = new System.Drawing.Size(240, 137);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

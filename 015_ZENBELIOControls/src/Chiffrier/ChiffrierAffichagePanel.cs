/*
 * Hosts a drop-down button of display checkboxes and copies their states into the
 * VisibilityOptions of the attached IChiffrier, raising DisplayOptionChanged after each change.
 * Assigning Chiffrier or toggling any checkbox runs fireDisplayOptionChanged. That method calls
 * Sync before notifying subscribers, so handlers that read the Afficher* properties see the new
 * values. The checkboxes are the source of truth: Sync overwrites the options and never reads them
 * back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using ZENBELIO.Data.Chiffrier;

namespace ZENBELIO.Controls.Chiffrier
{
    public class ChiffrierAffichagePanel : UserControl
    {
        private IChiffrier _Chiffrier;
        public IChiffrier Chiffrier
        {
            get { return _Chiffrier; }
            // Assigning pushes the current checkbox states into the new object's options at once,
            // replacing its previous settings; assigning null still raises the event.
            set { _Chiffrier = value; fireDisplayOptionChanged(); }
        }

        private readonly object eventLock = new object();

        private IContainer components;
        private ButtonX btnAfficherVides;
        private CheckBoxItem chkAfficherSeulementMontants;
        private CheckBoxItem chkAfficherGrandLivre;
        private CheckBoxItem chkAfficherIGRFTEDF;
        private CheckBoxItem chkAfficherComparaison;
        private CheckBoxItem chkAfficherDetails;

        public ChiffrierAffichagePanel()
        {
            InitializeComponent();

            // The button's checked state and the only-amounts checkbox copy each other, so either
            // control shows the same setting.
            btnAfficherVides.CheckedChanged += (sender, e) =>
            {
                chkAfficherSeulementMontants.Checked = btnAfficherVides.Checked;
                fireDisplayOptionChanged();
            };

            chkAfficherSeulementMontants.CheckedChanged += (sender, e) =>
            {
                btnAfficherVides.Checked = chkAfficherSeulementMontants.Checked;
                fireDisplayOptionChanged();
            };

            chkAfficherGrandLivre.CheckedChanged += (sender, e) =>
            {
                fireDisplayOptionChanged();
            };

            chkAfficherIGRFTEDF.CheckedChanged += (sender, e) =>
            {
                fireDisplayOptionChanged();
            };

            chkAfficherDetails.CheckedChanged += (sender, e) =>
            {
                fireDisplayOptionChanged();
            };

            chkAfficherComparaison.CheckedChanged += (sender, e) =>
            {
                fireDisplayOptionChanged();
            };
        }

        public event EventHandler DisplayOptionChanged;

        private void fireDisplayOptionChanged()
        {
            Sync();
            if (DisplayOptionChanged != null)
            {
                EventHandler handler;
                // The delegate is copied under the lock and invoked outside it, so handlers never
                // run while the lock is held.
                lock (eventLock)
                {
                    handler = DisplayOptionChanged;
                }
                if (handler != null)
                {
                    handler(this, EventArgs.Empty);
                }
            }
        }
        

        private void Sync()
        {
            if (_Chiffrier == null) return;
            // Inverted: checking "only lines with amounts" turns empty lines off, so with that
            // checkbox left at its default unchecked state, AfficherLignesVides becomes true.
            _Chiffrier.VisibilityOptions.AfficherLignesVides = !chkAfficherSeulementMontants.Checked;
            _Chiffrier.VisibilityOptions.AfficheCodeGL = chkAfficherGrandLivre.Checked;
            _Chiffrier.VisibilityOptions.AfficheIGRF = chkAfficherIGRFTEDF.Checked;
            // A single checkbox drives both numbers, so TEDF always follows IGRF.
            _Chiffrier.VisibilityOptions.AfficheTEDF = _Chiffrier.VisibilityOptions.AfficheIGRF;
            _Chiffrier.VisibilityOptions.AfficherDetails = chkAfficherDetails.Checked;
            _Chiffrier.VisibilityOptions.AfficherComparatif = chkAfficherComparaison.Checked;
        }
        
        /// <summary>
        /// Each of these getters returns false when no Chiffrier is attached, instead of throwing.
        /// </summary>
        public bool AfficherLignesVides
        {
            get { return _Chiffrier != null && _Chiffrier.VisibilityOptions.AfficherLignesVides; }
        }

        public bool AfficherCodesGrandLivre
        {
            get { return _Chiffrier != null && _Chiffrier.VisibilityOptions.AfficheCodeGL; }
        }

        public bool AfficherIGRF
        {
            get { return _Chiffrier != null && _Chiffrier.VisibilityOptions.AfficheIGRF;  }
        }

        public bool AfficherTEDF
        {
            get { return _Chiffrier != null && _Chiffrier.VisibilityOptions.AfficheTEDF; }
        }

        public bool AfficherDetails
        {
            get { return _Chiffrier != null && _Chiffrier.VisibilityOptions.AfficherDetails; }
        }

        public bool AfficherComparatif
        {
            get { return _Chiffrier != null && _Chiffrier.VisibilityOptions.AfficherComparatif; }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Grand-Livre, IGRF/TEDF, comparison and details start checked, while the only-amounts
        /// option starts unchecked; the split button holds the three containers as its drop-down
        /// items.
        /// </summary>
        private void InitializeComponent()
        {
            this.chkAfficherSeulementMontants = new CheckBoxItem();
            this.chkAfficherGrandLivre = new CheckBoxItem();
            this.chkAfficherIGRFTEDF = new CheckBoxItem();
            this.chkAfficherComparaison = new CheckBoxItem();
            this.chkAfficherDetails = new CheckBoxItem();
            this.btnAfficherVides = new ButtonX();
            ItemContainer itemContainer1 = new ItemContainer();
            ItemContainer itemContainer2 = new ItemContainer();
            ItemContainer itemContainer3 = new ItemContainer();
            this.SuspendLayout();
            // 
            // itemContainer1
            // 
            itemContainer1.LayoutOrientation = eOrientation.Vertical;
            itemContainer1.Name = "itemContainer1";
            itemContainer1.SubItems.AddRange(new BaseItem[] {
                this.chkAfficherSeulementMontants});
            // 
            // chkAfficherSeulementMontants
            // 
            this.chkAfficherSeulementMontants.GlobalItem = false;
            this.chkAfficherSeulementMontants.Name = "chkAfficherSeulementMontants";
            this.chkAfficherSeulementMontants.Text = "Afficher seulement les lignes contenant des montants";
            // 
            // itemContainer2
            // 
            itemContainer2.LayoutOrientation = eOrientation.Vertical;
            itemContainer2.Name = "itemContainer2";
            itemContainer2.SubItems.AddRange(new BaseItem[] {
                this.chkAfficherGrandLivre,
                this.chkAfficherIGRFTEDF,
                this.chkAfficherComparaison});
            // 
            // chkAfficherGrandLivre
            // 
            this.chkAfficherGrandLivre.Checked = true;
            this.chkAfficherGrandLivre.CheckState = CheckState.Checked;
            this.chkAfficherGrandLivre.GlobalItem = false;
            this.chkAfficherGrandLivre.Name = "chkAfficherGrandLivre";
            this.chkAfficherGrandLivre.Text = "Afficher les codes de Grand-Livre";
            // 
            // chkAfficherIGRFTEDF
            // 
            this.chkAfficherIGRFTEDF.Checked = true;
            this.chkAfficherIGRFTEDF.CheckState = CheckState.Checked;
            this.chkAfficherIGRFTEDF.Name = "chkAfficherIGRFTEDF";
            this.chkAfficherIGRFTEDF.Text = "Afficher les numéros IGRF/TEDF";
            // 
            // chkAfficherComparaison
            // 
            this.chkAfficherComparaison.Checked = true;
            this.chkAfficherComparaison.CheckState = CheckState.Checked;
            this.chkAfficherComparaison.Name = "chkAfficherComparaison";
            this.chkAfficherComparaison.Text = "Afficher la colonne \"Comparatif\"";
            // 
            // itemContainer3
            // 
            itemContainer3.LayoutOrientation = eOrientation.Vertical;
            itemContainer3.Name = "itemContainer3";
            itemContainer3.SubItems.AddRange(new BaseItem[] {
                this.chkAfficherDetails});
            // 
            // chkAfficherDetails
            // 
            this.chkAfficherDetails.Checked = true;
            this.chkAfficherDetails.CheckState = CheckState.Checked;
            this.chkAfficherDetails.Name = "chkAfficherDetails";
            this.chkAfficherDetails.Text = "Afficher le détail des lignes";
            // 
            // btnAfficherVides
            // 
            this.btnAfficherVides.AccessibleRole = AccessibleRole.PushButton;
            this.btnAfficherVides.AutoExpandOnClick = true;
            this.btnAfficherVides.ColorTable = eButtonColor.Flat;
            this.btnAfficherVides.FocusCuesEnabled = false;
            this.btnAfficherVides.ForeColor = SystemColors.ControlText;
            this.btnAfficherVides.Location = new Point(4, 4);
            this.btnAfficherVides.Name = "btnAfficherVides";
            this.btnAfficherVides.Shape = new RoundRectangleShapeDescriptor(4);
            this.btnAfficherVides.Size = new Size(75, 23);
            this.btnAfficherVides.SplitButton = true;
            this.btnAfficherVides.SubItems.AddRange(new BaseItem[] {
                itemContainer1,
                itemContainer2,
                itemContainer3});
            this.btnAfficherVides.TabIndex = 0;
            this.btnAfficherVides.TabStop = false;
            this.btnAfficherVides.Text = "Affichage";
            // 
            // ChiffrierAffichagePanel
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.Transparent;
            this.Controls.Add(this.btnAfficherVides);
            this.Name = "ChiffrierAffichagePanel";
            this.Size = new Size(443, 150);
            this.ResumeLayout(false);
        }
    }
}

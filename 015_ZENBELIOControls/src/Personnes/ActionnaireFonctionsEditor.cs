/*
 * Edits a set of administrator function flags as a stack of checkboxes, one per flag that a
 * provider names. Setting the provider rebuilds the checkboxes from its names, and setting
 * Fonctions pushes the value into every checkbox. Ticking a box turns that flag on or off and
 * sends the result back through the same setter, which resyncs all the boxes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ZENBELIO.Data.Personnes;
using DevComponents.DotNetBar.Controls;
using ZENBELIO.Data;
using Commons;
using ZENBELIO.Controls.Common;

namespace ZENBELIO.Controls.Personnes
{
    public partial class ActionnaireFonctionsEditor : UserControl
    {
        /// <summary>
        /// Starts false, so checkbox clicks are ignored until Fonctions has been set at least once;
        /// SetFonctions also lowers it while it updates the boxes itself.
        /// </summary>
        bool _AllowChangesFromUI;
        ZENBELIO.Data.Personnes.AdministrateurFonctions _Fonctions;
        ZENBELIO.Data.Personnes.AdministrateurFonctionsProvider administrateurFonctionsProvider;
        /// <summary>
        /// Keyed by flag, so finding the flag for a clicked box means scanning the entries.
        /// </summary>
        Dictionary<ZENBELIO.Data.Personnes.AdministrateurFonctions, CheckBoxControl> _AssignedControls;

        public ZENBELIO.Data.Personnes.AdministrateurFonctions Fonctions
        {
            get { return _Fonctions; }
            set { SetFonctions(value); }
        }
        public ZENBELIO.Data.Personnes.AdministrateurFonctionsProvider AdministrateurFonctionsProvider
        {
            get { return administrateurFonctionsProvider; }
            set { SetActionnaireFonctionsProvider(value); }
        }

        public ActionnaireFonctionsEditor()
        {
            _AssignedControls = new Dictionary<ZENBELIO.Data.Personnes.AdministrateurFonctions, CheckBoxControl>();
            // Aucune is the starting value and is never given a checkbox.
            _Fonctions = AdministrateurFonctions.Aucune;
            InitializeComponent();
        }

        /// <summary>
        /// Detaches handlers and removes all child checkboxes, then builds one checkbox per
        /// provider name except Aucune. With a null provider the editor is left empty.
        /// </summary>
        void SetActionnaireFonctionsProvider(ZENBELIO.Data.Personnes.AdministrateurFonctionsProvider administrateurFonctionsProvider)
        {
            // Handlers are detached before Clear so that the removed checkboxes no longer feed
            // changes into this editor.
            foreach (Control c in this.Controls)
            {
                c.Cast<CheckBoxX>().CheckedChanged -= new EventHandler(_Checkbox_CheckedChanged);
            }
            this.Controls.Clear();
            _AssignedControls.Clear();
            this.administrateurFonctionsProvider = administrateurFonctionsProvider;
            if (administrateurFonctionsProvider != null)
            {
                List<CheckBoxControl> controllist = new List<CheckBoxControl>();
                foreach (string name in administrateurFonctionsProvider.MaleNames)
                {
                    ZENBELIO.Data.Personnes.AdministrateurFonctions flag = administrateurFonctionsProvider.GetValue(name);
                    if (flag != AdministrateurFonctions.Aucune)
                    {
                        CheckBoxControl chk = new CheckBoxControl();
                        // Dictionary.Add throws if two provider names yield the same flag.
                        _AssignedControls.Add(flag, chk);
                        chk.Text = name;
                        chk.Dock = DockStyle.Top;
                        // Uses the value already held, so a Fonctions value set before the
                        // provider is still shown.
                        chk.Checked = administrateurFonctionsProvider.HasFlag(_Fonctions, flag);
                        chk.CheckedChanged += new EventHandler(_Checkbox_CheckedChanged);
                        // The editor widens to its widest checkbox and never narrows when rebuilt.
                        if (chk.Width > this.Width)
                        {
                            this.Width = chk.Width;
                        }
                        controllist.Add(chk);
                    }
                }
                // With DockStyle.Top the last control added ends up topmost, so adding in reverse
                // lists the boxes from the top down in the provider's name order.
                controllist.Reverse();
                for (int i = 0; i < controllist.Count; i++)
                {
                    Controls.Add(controllist[i]);
                }
            }
        }

        void SetFonctions(ZENBELIO.Data.Personnes.AdministrateurFonctions _Fonctions)
        {
            this._Fonctions = _Fonctions;
            // Lowered so the Checked assignments below do not re-enter the click handler; with no
            // provider the dictionary is empty and the loop never reaches the null provider.
            _AllowChangesFromUI = false;
            foreach (ZENBELIO.Data.Personnes.AdministrateurFonctions f in _AssignedControls.Keys)
            {
                _AssignedControls[f].Checked = administrateurFonctionsProvider.HasFlag(_Fonctions, f);
            }
            _AllowChangesFromUI = true;
        }

        void _Checkbox_CheckedChanged(object sender, EventArgs e)
        {
            // The SetFonctions calls below also change other boxes, whose events arrive here while
            // the flag is false and are dropped.
            if (_AllowChangesFromUI)
            {
                foreach (ZENBELIO.Data.Personnes.AdministrateurFonctions f in _AssignedControls.Keys)
                {
                    var chk = _AssignedControls[f];
                    if (sender.Equals(chk))
                    {
                        if (chk.Checked)
                        {
                            SetFonctions(AdministrateurFonctionsProvider.SetFlagOn(_Fonctions, f));
                        }
                        else
                        {
                            SetFonctions(AdministrateurFonctionsProvider.SetFlagOff(_Fonctions, f));
                        }
                        return;
                    }
                }
            }
        }
    }
}

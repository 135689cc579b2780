/*
 * Keeps a scrolling panel of ParagrapheControls in step with a Lettre. Setting Lettre unhooks the
 * previous letter's events and disposes all existing controls. It then builds one control per
 * paragraph and subscribes to the new letter's add and remove events. The dictionary maps each
 * paragraph to its control and serves both removal and focus moves. Those moves go to the
 * neighbours the letter reports at the time of the key press. A control's delete request only asks
 * the letter to remove its paragraph. The control itself goes away when the letter raises
 * ParagrapheRemoved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ZENBELIO.Documents;
using ZENBELIO.Documents.Lettres;

namespace ZENBELIO.Controls.Lettres
{
    /// <summary>
    /// Screen of a letter: one ParagrapheControl per paragraph, top to bottom in the letter's
    /// order. Paragraphs added to or removed from the letter come and go with it; Enter and the
    /// arrows move from one paragraph to the next.
    /// </summary>
    public class LettreView : UserControl
    {
        /// <summary>
        /// Null when the parameterless constructor is used; it is passed as is to every
        /// ParagrapheControl.
        /// </summary>
        private readonly ISignatureProvider signatureProvider;
        /// <summary>
        /// Keyed by paragraph instance; Dictionary.Add throws if the same paragraph is added twice.
        /// </summary>
        private readonly Dictionary<Paragraphe, ParagrapheControl> controls = new Dictionary<Paragraphe, ParagrapheControl>();
        private Lettre lettre;

        public LettreView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The provider gives the signature image of the signature paragraphs.
        /// </summary>
        public LettreView(ISignatureProvider signatureProvider)
            : this()
        {
            this.signatureProvider = signatureProvider;
        }

        /// <summary>
        /// The document the letter is printed as.
        /// </summary>
        public Document LettreDoc { get; set; }

        public Lettre Lettre
        {
            get { return lettre; }
            set
            {
                // Unhooks first so the old letter no longer adds or removes controls here. Setting
                // the same letter again unhooks and rehooks it, leaving one subscription.
                if (lettre != null)
                {
                    lettre.ParagrapheAdded -= LettreParagrapheAdded;
                    lettre.ParagrapheRemoved -= LettreParagrapheRemoved;
                }
                lettre = value;
                _Content.SuspendLayout();
                // Controls.Clear does not dispose the controls it removes, so they are disposed
                // here first.
                foreach (var control in controls.Values) control.Dispose();
                controls.Clear();
                _Content.Controls.Clear();
                if (lettre != null)
                {
                    // Built in the letter's order; AddControl places each control from the
                    // paragraph's index.
                    foreach (var paragraphe in lettre.Paragraphes) AddControl(paragraphe);
                    lettre.ParagrapheAdded += LettreParagrapheAdded;
                    lettre.ParagrapheRemoved += LettreParagrapheRemoved;
                }
                _Content.ResumeLayout();
            }
        }

        private void LettreParagrapheAdded(object sender, ParagrapheEventArgs e)
        {
            // Letter events may come from another thread. Invoke reruns this method on the UI
            // thread and waits for it to finish.
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(() => LettreParagrapheAdded(sender, e)));
                return;
            }
            AddControl(e.Paragraphe);
        }

        private void LettreParagrapheRemoved(object sender, ParagrapheEventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(() => LettreParagrapheRemoved(sender, e)));
                return;
            }
            ParagrapheControl control;
            // A paragraph without a control here is ignored.
            if (!controls.TryGetValue(e.Paragraphe, out control)) return;
            controls.Remove(e.Paragraphe);
            _Content.Controls.Remove(control);
            control.Dispose();
        }

        /// <summary>
        /// Controls docked at the top are laid out from the highest child index down, so the
        /// paragraph at position i from the top gets index count - 1 - i.
        /// </summary>
        private void AddControl(Paragraphe paragraphe)
        {
            var control = new ParagrapheControl(paragraphe, signatureProvider) { Dock = DockStyle.Top };
            // The lambdas capture the paragraph, not a position. Neighbours therefore follow later
            // insertions; a missing neighbour or control does nothing.
            control.SelectNext += (sender, e) =>
            {
                var next = lettre.NextParagraphe(paragraphe);
                if (next != null && controls.ContainsKey(next)) controls[next].FocusFirstPart();
            };
            control.SelectPrevious += (sender, e) =>
            {
                var previous = lettre.PreviousParagraphe(paragraphe);
                if (previous != null && controls.ContainsKey(previous)) controls[previous].FocusLastPart();
            };
            control.DeleteRequested += (sender, e) => lettre.RemoveParagraphe(paragraphe);
            controls.Add(paragraphe, control);
            _Content.Controls.Add(control);
            // Example: paragraphs p1, p2, p3 added in order each get index 0 in turn, ending p3=0,
            // p2=1, p1=2, so p1 is on top. Inserting p at position 1 gives Count 4 and index
            // 4-1-1=2. p1 moves up to 3, leaving the order p1, p, p2, p3 from the top.
            _Content.Controls.SetChildIndex(control, _Content.Controls.Count - 1 - lettre.IndexOf(paragraphe));
        }

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            // Paragraph controls are children of _Content, so base.Dispose disposes them with the
            // control tree.
            if (disposing && (components != null)) components.Dispose();
            base.Dispose(disposing);
        }

        private Panel _Content;

        private void InitializeComponent()
        {
            this._Content = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // _Content
            // 
            this._Content.AutoScroll = true;
            this._Content.BackColor = System.Drawing.Color.White;
            this._Content.Dock = System.Windows.Forms.DockStyle.Fill;
            this._Content.Name = "_Content";
            this._Content.Padding = new System.Windows.Forms.Padding(20, 10, 20, 10);
            // 
            // LettreView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._Content);
            this.Name = "LettreView";
            this.Size = new System.Drawing.Size(700, 500);
            this.ResumeLayout(false);
        }

        #endregion
    }
}

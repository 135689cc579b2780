/*
 * Lets the user pick an IChiffrierItem by typing the start of its full sub-line number or of its
 * label. Each text change runs SearchItems and hands the matches to a ChiffrierItemSelector hosted
 * in a borderless pop-up form, which is placed below or above the box and closed when nothing or
 * exactly one exact match remains. An item becomes SelectedItem and CurrentItem either from the
 * selector, which also raises Validated, or from Enter, which guesses one when none is set. While
 * the selector has focus, digit and backspace keys are forwarded back into the text. State shared
 * across methods: selectedItems holds the last search result, and displayForm is null whenever the
 * pop-up is closed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevComponents.DotNetBar.Controls;
using ZENBELIO.Data.Chiffrier;

namespace ZENBELIO.Controls.Chiffrier.Editors
{
    public class ChiffrierItemTextBox : TextBoxX
    {
        /// <summary>
        /// Created once and reused by every pop-up; ClearForm detaches it before disposing the
        /// form.
        /// </summary>
        private readonly ChiffrierItemSelector selector;

        private readonly List<IChiffrierItem> chiffrierItems;
        private readonly AutoCompleteStringCollection autoComplete;

        private List<IChiffrierItem> selectedItems;
        private Form displayForm;

        public ChiffrierItemTextBox()
        {
            InitializeComponent();

            this.chiffrierItems = new List<IChiffrierItem>();

            this.autoComplete = new AutoCompleteStringCollection();

            this.selector = new ChiffrierItemSelector()
            {
                Width = 500,
            };
            this.selector.SelectionCompleted += selector_SelectionCompleted;
            this.selector.UpdateSearch += new EventHandler<PreviewKeyDownEventArgs>(UpdateSearch);
            // Completed is assigned as a single callback, not subscribed as an event.
            this.selector.Completed = OnCompleted;

            this.AutoCompleteCustomSource = autoComplete;
            // Mode None keeps the built-in suggestion list hidden, although the custom source is
            // still filled by the ChiffrierItems setter.
            this.AutoCompleteMode = AutoCompleteMode.None;
            this.AutoCompleteSource = AutoCompleteSource.CustomSource;

            this.PreviewKeyDown += ChiffrierItemTextBox_PreviewKeyDown;
        }

        #region Properties

        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;
            }
        }

        public IEnumerable<IChiffrierItem> ChiffrierItems
        {
            get
            {
                return chiffrierItems;
            }
            // Replaces the whole list; null leaves it empty. The getter returns the live list, not
            // a copy.
            set
            {
                chiffrierItems.Clear();
                autoComplete.Clear();
                if (value != null)
                    chiffrierItems.AddRange(value);

                autoComplete.AddRange(chiffrierItems.Select(i => i.NoSousLigneComplet).ToArray());
            }
        }

        private IChiffrierItem selectedItem; public IChiffrierItem SelectedItem { get { return selectedItem; } set { selectedItem = value; } }

        /// <summary>
        /// Set together with SelectedItem, but OnTextChanged resets only SelectedItem, so this
        /// keeps the last chosen item after the text is edited.
        /// </summary>
        public IChiffrierItem CurrentItem { get; set; }

        #endregion

        #region Private methods

        /// <summary>
        /// Returns null only for null text; otherwise a list that may be empty. Tries a range match
        /// first, then a number prefix, then a case-insensitive label prefix, returning the first
        /// non-empty result.
        /// </summary>
        private List<IChiffrierItem> SearchItems()
        {
            if (Text == null)
                return null;

            // Non-detail items always pass. A detail passes if another detail shares its full
            // number, or if its description is neither empty nor equal to its parent's
            // RelatedLibelle.
            var distinctChiffrierItems = new List<IChiffrierItem>(chiffrierItems.Where(i =>
                {
                    if (i is Data.Chiffrier.Details.IDetail)
                    {
                        if (chiffrierItems.Where(j => j is Data.Chiffrier.Details.IDetail && j.NoSousLigneComplet.Equals(i.NoSousLigneComplet)).Count() > 1)
                            return true; //Duplicate
                        else if (((ZENBELIO.Data.Chiffrier.Details.IDetail)i).Description == "" || ((ZENBELIO.Data.Chiffrier.Details.IDetail)i).Description == ((ZENBELIO.Data.Chiffrier.Details.IDetail)i).Parent.RelatedLibelle)
                            return false;
                        else
                            return true;
                    }
                    else
                        return true;
                }));

            if (Text.Contains("-"))
            {
                int startRangeIndex = Text.IndexOf("-");
                string prefixForRange = Text.Substring(0, startRangeIndex);
                // A dash is matched as "0-" after the prefix: "12-3" becomes "120-3" and "12-"
                // becomes "120-". If nothing starts with that, the plain number search below still
                // runs.
                string modifiedText = prefixForRange + "0-";
                if(Text.Length > startRangeIndex + 1)
                {
                    string suffixForRange = Text.Substring(startRangeIndex + 1, Text.Length - (startRangeIndex + 1));
                    modifiedText += suffixForRange;
                }

                var itemsForRange = new List<IChiffrierItem>(distinctChiffrierItems.Where(i => i.NoSousLigneComplet.StartsWith(modifiedText)));
                if (itemsForRange.Count > 0)
                    return itemsForRange;
            }
            var itemsForNumber = new List<IChiffrierItem>(distinctChiffrierItems.Where(i => i.NoSousLigneComplet.StartsWith(Text)));
            if (itemsForNumber.Count > 0)
                return itemsForNumber;
            return new List<IChiffrierItem>(distinctChiffrierItems.Where(i => i.Libelle.ToLower().StartsWith(Text.ToLower())));
        }

        private void UpdateUI()
        {
            bool shown = false;

            // The selector gets the new list before the early returns, so it always holds the
            // latest matches even when the pop-up closes.
            selectedItems = SearchItems();
            selector.SetItems(selectedItems);

            if (selectedItems.Count == 1 && Text == selectedItems[0].NoSousLigneComplet)
            {
                ClearForm();
                return;
            }
            else if (selectedItems.Count == 0)
            {
                ClearForm();
                return;
            }

            // The form is built and shown only when none is open; later calls just resize and move
            // it.
            if (displayForm == null)
            {
                displayForm = new Form()
                {
                    StartPosition = FormStartPosition.Manual,
                    FormBorderStyle = FormBorderStyle.None,
                    ShowInTaskbar = false,
                };
                displayForm.Controls.Add(selector);
                shown = true;
            }
            displayForm.Width = selector.Width;
            displayForm.Height = selector.Height;


            var location = this.PointToScreen(new System.Drawing.Point(0, this.Height));
            // Falls back to above the box when the pop-up would pass the bottom of the primary
            // screen's working area: with a 20-pixel box and a 300-pixel pop-up, Y drops by 324,
            // leaving a 4-pixel gap above the box.
            if (location.Y + displayForm.Height > Screen.PrimaryScreen.WorkingArea.Height)
            {
                location.Y -= displayForm.Height + this.Height + 4;
            }

            // Aligns right edges when the pop-up would overflow on the right: a 500-wide pop-up
            // over a 150-wide box moves 350 pixels left.
            if (location.X + displayForm.Width > Screen.PrimaryScreen.WorkingArea.Width)
            {
                location.X -= displayForm.Width - this.Width;
            }
            displayForm.DesktopLocation = location;

            if (shown)
                displayForm.Show(this.FindForm());
        }

        void DetermineSelectedItem()
        {
            if (selectedItems == null || selectedItems.Count == 0)
                ClearForm();
            //Essayer de déterminer le bon
            else if (selectedItems.Count == 1 || selectedItems.All(i => i.NoSousLigneComplet.StartsWith(Text)))
            {
                CurrentItem = selectedItems[0];
                SelectedItem = selectedItems[0];

                if (Text.Equals(selectedItems[0].NoSousLigneComplet))
                    ClearForm();
            }
        }

        /// <summary>
        /// Called by the selector for keys pressed while it has focus, so typing keeps editing this
        /// box.
        /// </summary>
        private void UpdateSearch(object sender, PreviewKeyDownEventArgs e)
        {
            int keyValue = e.KeyValue;

            // On veut recevoir au textbox seulement les NumPad et le key allant de 0 a 9 et le backspace "\b"
            bool validKey = false;
            // On verifie si c'est 0 a 9 ou NumPad 0 a 9
            if ((int)e.KeyCode >= (int)Keys.D0 && (int)e.KeyCode <= (int)Keys.D9)
            {
                validKey = true;
            }
            else if ((int)e.KeyCode >= (int)Keys.NumPad0 && (int)e.KeyCode <= (int)Keys.NumPad9)
            {
                // Numpad codes start at 96; subtracting 48 gives the character code of the digit,
                // so NumPad0 becomes 48, which is '0'.
                keyValue = keyValue - 48;
                validKey = true;
            }
            //On vérifie si c'est backspace
            if (keyValue == (int)Keys.Back)
            {
                validKey = true;
            }

            //Si c'est  pas un des char acceptables, on sort de la fonction (donc la valeur n'est pas ajouté au textbox)
            if (!validKey)
            {
                return;
            }
            //Le textbox va devoir gérer le input maintenant donc on va le focusé
            this.Focus();
            //Backspace est une touche spéciale, sendkeys doit le simuler au lieu de le direct ajouté au texte
            if (e.KeyValue == (int)Keys.Back)
            {
                SendKeys.Send("{BS}");
                // With one character left the backspace will empty the box, so the pop-up is
                // closed now.
                if (TextLength == 1)
                    ClearForm();
            }
            else
            {
                // Setting Text raises OnTextChanged, which reruns the search and updates the
                // pop-up.
                this.Text = Text + Char.ToLower(Convert.ToChar(keyValue));
            }

            // Puts the caret at the end so the next forwarded key appends.
            this.SelectionStart = TextLength;
        }

        private void ClearForm()
        {
            if (displayForm == null) return;
            // Removing the selector first keeps it from being disposed with the form, so the next
            // pop-up can reuse it.
            displayForm.Controls.Clear();
            displayForm.Dispose();
            displayForm = null;
        }

        #endregion

        #region Event handling methods

        private void ChiffrierItemTextBox_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.Return:
                    // Enter keeps an item chosen from the list since the text last changed and only
                    // guesses one when none is set.
                    if (SelectedItem == null)
                        DetermineSelectedItem();
                    ClearForm();
                    break;
                case Keys.Up:
                case Keys.Down:
                    // Up and Down hand focus to the selector so the arrows move through its list.
                    selector.Focus();
                    break;
            }
        }

        /// <summary>
        /// Refocuses the box and simulates Enter, so the Return case of
        /// ChiffrierItemTextBox_PreviewKeyDown runs here.
        /// </summary>
        private void OnCompleted(object sender, EventArgs e)
        {
            this.Focus();
            SendKeys.Send("{ENTER}");
        }

        #region Override methods

        protected override void OnTextChanged(EventArgs e)
        {
            // A changed text drops the item chosen before, so Enter guesses again from the new text.
            SelectedItem = null;
            // Clearing the text drops the matches and closes the pop-up without raising TextChanged
            // to subscribers.
            if (TextLength == 0)
            {
                selectedItems = null;
                ClearForm();
                return;
            }
            else
            {
                base.OnTextChanged(e);
                UpdateUI();
            }

            // Brings focus back after UpdateUI may have opened and shown the pop-up form.
            this.Focus();
        }

        void selector_SelectionCompleted(object sender, EventArgs e)
        {
            if (selector.SelectedItem != null)
            {
                CurrentItem = selector.SelectedItem;
                SelectedItem = selector.SelectedItem;
                ClearForm();
            }
            else
            {
                ClearForm();
                // With nothing chosen, the pop-up closes, Escape is simulated, and Validated is
                // not raised.
                SendKeys.Send("{ESC}");
                return;
            }

            // Validated is raised directly, only after an item has been taken from the selector.
            OnValidated(EventArgs.Empty);
        }

        /// <summary>
        /// Left empty, so the base Validating handling and its event are skipped for this box.
        /// </summary>
        protected override void OnValidating(CancelEventArgs e)
        {

        }

        #endregion

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ChiffrierItemTextBox
            // 
            this.Size = new System.Drawing.Size(150, 20);
            this.ResumeLayout(false);

        }
        #endregion
    }
}

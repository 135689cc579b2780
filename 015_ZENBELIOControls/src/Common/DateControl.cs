/*
 * Edits a single date through a text box. The Date property holds the value, with
 * DateTime.MinValue meaning no date, shown as empty text. Typed text is parsed only when focus
 * leaves a modified box: PrepareControlText first inserts any missing date separators, then
 * DateTime.TryParse decides. A valid or empty entry goes through the Date setter, which raises
 * DateChanged only on a real change and always redraws the text, so rejected input falls back to
 * the last accepted date. Escape throws away the edit before it is parsed.
 */
using System;
using System.Windows.Forms;

using Commons;
using ZENBELIO.Data.Controllers;
using ZENBELIO.Data.Controllers.Common;

namespace ZENBELIO.Controls.Common
{
    public class DateControl : UserControl, IDateControl, IControl
    {
        #region " Membres "

        /// <summary>
        /// MinValue stands for no date; FormatDate renders it as empty text, and clearing the box
        /// sets it back to MinValue.
        /// </summary>
        private DateTime date = DateTime.MinValue;

        private System.ComponentModel.IContainer components;
        private DevComponents.DotNetBar.Controls.TextBoxX _Control;
        private System.Windows.Forms.ToolTip toolTip1;

        #endregion


        #region " Getter Setter "

        public DateTime Date
        {
            get
            {
                return date;
            }
            set
            {
                if (date != value)
                {
                    date = value;

                    DateChanged?.Raise(this);
                }

                // Runs even when the value is unchanged, so assigning the same date still resets
                // the displayed text.
                UpdateText();
            }
        }

        public bool ReadOnly
        {
            get { return _Control.ReadOnly; }
            set { _Control.ReadOnly = value; }
        }

        /// <summary>
        /// When called off the UI thread it re-enters itself through Invoke, so the Date setter can
        /// be used from a worker thread.
        /// </summary>
        private void UpdateText()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(UpdateText));
            }
            else
            {
                _Control.Text = FormatDate();
            }
        }

        #endregion

        #region " Property Changed Events "

        public event EventHandler DateChanged;

        #endregion


        public DateControl()
        {
            InitializeComponent();

            _Control.GotFocus += ControlGotFocus;
            _Control.LostFocus += ControlLostFocus;
            _Control.MouseClick += ControlMouseClick;
            _Control.KeyDown += ControlKeyDown;

            _Control.Text = FormatDate();

            // Builds the hint from the culture's short date pattern, with y replaced by A and dd
            // by JJ; it is hidden once the box holds text.
            _Control.WatermarkText = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern
                                         .Replace("y", "A")
                                         .Replace("dd", "JJ");

            _Control.WatermarkBehavior = DevComponents.DotNetBar.eWatermarkBehavior.HideNonEmpty;
        }

        private void ControlMouseClick(object sender, MouseEventArgs e)
        {
            _Control.SelectAll();
        }

        private void ControlLostFocus(object sender, EventArgs e)
        {
            // Only edited text is parsed, so gaining and losing focus without typing leaves Date
            // alone.
            if (_Control.Modified)
            {
                string stringdate = PrepareControlText();

                if (stringdate == string.Empty)
                {
                    Date = System.DateTime.MinValue;
                }
                else
                {
                    // Unparsable text leaves Date as it was, and the line after this block then
                    // puts that value back in the box.
                    if (System.DateTime.TryParse(stringdate, out var result))
                    {
                        Date = result;
                    }
                }

                _Control.Text = FormatDate();
            }
        }

        private void ControlGotFocus(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(_Control.Text))
            {
                _Control.SelectAll();
            }
        }

        private void ControlKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                _Control.Text = FormatDate();
                _Control.SelectAll();
                // Clearing Modified makes the next focus loss skip parsing.
                _Control.Modified = false;
            }
        }

        /// <summary>
        /// Inserts the culture's separator wherever the short date pattern has one and the typed
        /// text does not. With dd/MM/yyyy the separators sit at indexes 2 and 5, so 01022024 first
        /// becomes 01/022024, then 01/02/2024. The replacements keep the pattern's length, so its
        /// indexes still line up with the text.
        /// </summary>
        private string PrepareControlText()
        {
            if (string.IsNullOrEmpty(_Control.Text))
            {
                return string.Empty;
            }

            string dtFormat = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern
                                  .Replace("yyyy", "AAAA")
                                  .Replace("dd", "JJ");

            string separator = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.DateSeparator;
            string retour = _Control.Text;

            int indexSep = dtFormat.IndexOf(separator);

            while (indexSep < dtFormat.Length && indexSep != -1)
            {
                // Positions past the end of the typed text are skipped, so short input gets no
                // trailing separator.
                bool ok = retour.Length > indexSep;

                if (ok)
                {
                    if (retour[indexSep].ToString() != separator)
                    {
                        retour = retour.Insert(indexSep, separator);
                    }
                }

                indexSep = dtFormat.IndexOf(separator, indexSep + 1);
            }

            return retour;
        }

        private string FormatDate()
        {
            return Date == DateTime.MinValue ? string.Empty : Date.ToShortDateString();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._Control = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // _Control
            // 
            this._Control.Border.Class = "TextBoxBorder";
            this._Control.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this._Control.Dock = System.Windows.Forms.DockStyle.Fill;
            this._Control.Location = new System.Drawing.Point(0, 0);
            this._Control.Margin = new System.Windows.Forms.Padding(2);
            this._Control.Name = "_Control";
            this._Control.Size = new System.Drawing.Size(80, 20);
            this._Control.TabIndex = 0;
            // 
            // DateControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._Control);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.MaximumSize = new System.Drawing.Size(2000, 20);
            this.MinimumSize = new System.Drawing.Size(80, 20);
            this.Name = "DateControl";
            this.Size = new System.Drawing.Size(80, 20);
            this.ResumeLayout(false);
        }

        bool IControl.Enabled
        {
            get { return this.Enabled; }
            set { this.Enabled = value; }
        }

        object IControl.Invoke(Delegate method)
        {
            return this.Invoke(method);
        }
    }
}

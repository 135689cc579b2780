/*
 * Base for borderless dialogs: the lime back colour equals the transparency key, so only the
 * rounded panel filling the form shows, with a cross image at its top right that closes the form.
 * Dragging is emulated: a left press on a registered control sets a flag, and the next move with a
 * button held hands the window to the system's caption drag. The panel and hover handlers are
 * attached at Load, and subclasses add their own drag surfaces through AddFormMoveToControl.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using ZENBELIO.Properties;

namespace ZENBELIO.UI
{
    public class DialogWindowBaseForm : Form
    {
        /// <summary>
        /// Win32 values for the non-client left-button-down message and the caption hit-test code;
        /// sent together, they make the system move the window as if its title bar were dragged.
        /// </summary>
        private const int WmNcLButtonDown = 0xA1;
        private const int HtCaption = 2;

        /// <summary>
        /// Set by a left press and cleared only by a move with no button held, so a later plain
        /// hover does not start a drag.
        /// </summary>
        private bool mouseHandle;

        private IContainer components;
        protected PanelEx panelExBaseForm;
        protected PictureBox pictureBoxQuitterBaseForm;

        #region Constructors

        public DialogWindowBaseForm()
        {
            InitializeComponent();
        }

        #endregion

        /// <summary>
        /// Wires both handlers, so any control under the cursor can drag the whole form.
        /// </summary>
        public void AddFormMoveToControl(Control c)
        {
            c.MouseDown += OnMouseDown;
            c.MouseMove += OnMouseMove;
        }

        private void OnFormLoad(object sender, EventArgs e)
        {
            panelExBaseForm.MouseMove += OnMouseMove;
            panelExBaseForm.MouseDown += OnMouseDown;

            pictureBoxQuitterBaseForm.Cursor = Cursors.Hand;
            pictureBoxQuitterBaseForm.MouseEnter += PictureBoxQuitterBaseFormEnter;
            pictureBoxQuitterBaseForm.MouseLeave += PictureBoxQuitterBaseFormLeave;
        }

        protected void OnMouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                mouseHandle = true;
            }
        }

        protected void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (!mouseHandle)
            {
                return;
            }

            // A move with no button held means the press ended elsewhere, so the drag state and
            // cursor are reset.
            if (e.Button == MouseButtons.None)
            {
                mouseHandle = false;
                Cursor = Cursors.Default;
            }
            else
            {
                Cursor = Cursors.NoMove2D;
                // Capture is released before the message is sent so that the system, not this
                // control, receives the rest of the drag.
                SafeNativeMethods.ReleaseCapture();
                SafeNativeMethods.SendMessage(Handle, WmNcLButtonDown,
                    HtCaption, 0);
            }
        }

        private void PictureBoxQuitterBaseFormLeave(object sender, EventArgs e)
        {
            pictureBoxQuitterBaseForm.Image = Resources.crossLighterBlue;
        }

        private void PictureBoxQuitterBaseFormEnter(object sender, EventArgs e)
        {
            pictureBoxQuitterBaseForm.Image = Resources.crossLighterBlueHover2;
        }

        protected void PictureBoxQuitterBaseFormClick(object sender, EventArgs e)
        {
            Close();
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
            panelExBaseForm = new PanelEx();
            pictureBoxQuitterBaseForm = new PictureBox();
            panelExBaseForm.SuspendLayout();
            ((ISupportInitialize)pictureBoxQuitterBaseForm).BeginInit();
            SuspendLayout();
            // 
            // panelExBaseForm
            // 
            panelExBaseForm.CanvasColor = SystemColors.Control;
            panelExBaseForm.ColorSchemeStyle = eDotNetBarStyle.Office2007;
            panelExBaseForm.Controls.Add(pictureBoxQuitterBaseForm);
            panelExBaseForm.Dock = DockStyle.Fill;
            panelExBaseForm.Location = new Point(0, 0);
            panelExBaseForm.Name = "panelExBaseForm";
            panelExBaseForm.Size = new Size(249, 93);
            panelExBaseForm.Style.Alignment = StringAlignment.Center;
            panelExBaseForm.Style.BackColor1.ColorSchemePart = eColorSchemePart.PanelBackground;
            panelExBaseForm.Style.BackColor2.ColorSchemePart = eColorSchemePart.PanelBackground2;
            panelExBaseForm.Style.Border = eBorderType.SingleLine;
            panelExBaseForm.Style.BorderColor.ColorSchemePart = eColorSchemePart.PanelBorder;
            panelExBaseForm.Style.CornerDiameter = 12;
            panelExBaseForm.Style.CornerType = eCornerType.Rounded;
            panelExBaseForm.Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
            panelExBaseForm.Style.GradientAngle = 90;
            panelExBaseForm.TabIndex = 0;
            // 
            // pictureBoxQuitterBaseForm
            // 
            pictureBoxQuitterBaseForm.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            pictureBoxQuitterBaseForm.Image = Resources.crossLighterBlue;
            pictureBoxQuitterBaseForm.Location = new Point(227, 5);
            pictureBoxQuitterBaseForm.Name = "pictureBoxQuitterBaseForm";
            pictureBoxQuitterBaseForm.Size = new Size(16, 16);
            pictureBoxQuitterBaseForm.SizeMode = PictureBoxSizeMode.AutoSize;
            pictureBoxQuitterBaseForm.TabIndex = 31;
            pictureBoxQuitterBaseForm.TabStop = false;
            pictureBoxQuitterBaseForm.Click += PictureBoxQuitterBaseFormClick;
            // 
            // DialogWindowBaseForm
            // 
            AutoScaleDimensions = new SizeF(144F, 144F);
            AutoScaleMode = AutoScaleMode.Dpi;
            BackColor = Color.Lime;
            ClientSize = new Size(249, 93);
            Controls.Add(panelExBaseForm);
            Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            FormBorderStyle = FormBorderStyle.None;
            Name = "DialogWindowBaseForm";
            Text = "Form1";
            TransparencyKey = Color.Lime;
            Load += OnFormLoad;
            panelExBaseForm.ResumeLayout(false);
            panelExBaseForm.PerformLayout();
            ((ISupportInitialize)pictureBoxQuitterBaseForm).EndInit();
            ResumeLayout(false);
        }
    }
}

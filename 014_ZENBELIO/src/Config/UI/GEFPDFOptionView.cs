/*
 * Binds a GEFPDFConfig to a panel of PDF options. The constructor copies each setting into its
 * check box or path control, sets which controls are enabled, and then attaches the handlers. Each
 * handler writes its control's new value back into config at once, and the check box handlers also
 * enable or disable the dependent controls. Nothing here saves config.
 */
using System;
using System.Windows.Forms;
using ZENBELIO.Core.Config;

namespace ZENBELIO.Config.UI
{
    public partial class GEFPDFOptionView : UserControl
    {
        #region Private fields
        /// <summary>
        /// Settings object that each handler edits in place; the caller reads the changes from it.
        /// </summary>
        private readonly GEFPDFConfig config;
        #endregion

        #region Constructors
        public GEFPDFOptionView(GEFPDFConfig config)
        {
            this.config = config;
            // InitializeComponent must run before the lines below, because the controls it creates
            // are null until then.
            InitializeComponent();

            checkBoxActiverImpressionPdf.Checked = config.EnablePdfPrintByDefault;
            checkBoxAppendTimestamp.Checked = config.UseTimeStamp;
            checkBoxBackgroundImage.Checked = config.UseBackgroundImage;
            checkBoxLettreBGImage.Checked = config.UseLettreBGImage;

            textBoxBackgroundFileName.Path = config.BackgroundImagePath;
            textBoxLettreBGFileName.Path = config.LettreBGImagePath;
            textBoxPageCouverture.Path = config.CoverImagePath;

            // These enabled states mirror the handlers below: the background path and the cover
            // check box follow UseBackgroundImage, and the letter path follows UseLettreBGImage.
            textBoxBackgroundFileName.Enabled = config.UseBackgroundImage;
            checkBoxUseDifferentCoverImage.Enabled = config.UseBackgroundImage;
            textBoxLettreBGFileName.Enabled = config.UseLettreBGImage;

            checkBoxUseDifferentCoverImage.Checked = config.UseDifferentCoverImage;
            // The cover path follows only UseDifferentCoverImage. It stays enabled when that flag
            // is true even while UseBackgroundImage is false and its check box is disabled.
            textBoxPageCouverture.Enabled = config.UseDifferentCoverImage;

            // Handlers are attached only after every value is loaded, so filling the controls
            // above does not run them and write back into config.
            checkBoxActiverImpressionPdf.CheckedChanged += checkBoxActiverImpressionPdf_CheckedChanged;
            checkBoxAppendTimestamp.CheckedChanged += checkBoxAppendTimestamp_CheckedChanged;
            checkBoxBackgroundImage.CheckedChanged += checkBoxBackgroundImage_CheckedChanged;
            checkBoxLettreBGImage.CheckedChanged += checkBoxLettreBGImage_CheckedChanged;
            checkBoxUseDifferentCoverImage.CheckedChanged += checkBoxUseDifferentCoverImage_CheckedChanged;
            textBoxBackgroundFileName.PathChanged += textBoxBackgroundFileName_PathChanged;
            textBoxLettreBGFileName.PathChanged += textBoxLettreBGFileName_PathChanged;
            textBoxPageCouverture.PathChanged += textBoxPageCouverture_PathChanged;
        }
        #endregion

        #region Fields changed
        private void textBoxBackgroundFileName_PathChanged(object sender, EventArgs e)
        {
            // Stores the path exactly as the control reports it; nothing here checks it.
            config.BackgroundImagePath = textBoxBackgroundFileName.Path;
        }

        private void textBoxLettreBGFileName_PathChanged(object sender, EventArgs e)
        {
            config.LettreBGImagePath = textBoxLettreBGFileName.Path;
        }

        private void textBoxPageCouverture_PathChanged(object sender, EventArgs e)
        {
            config.CoverImagePath = textBoxPageCouverture.Path;
        }
        #endregion

        #region Check box changed
        private void checkBoxUseDifferentCoverImage_CheckedChanged(object sender, EventArgs e)
        {
            config.UseDifferentCoverImage = checkBoxUseDifferentCoverImage.Checked;
            textBoxPageCouverture.Enabled = checkBoxUseDifferentCoverImage.Checked;
        }

        private void checkBoxBackgroundImage_CheckedChanged(object sender, EventArgs e)
        {
            config.UseBackgroundImage = checkBoxBackgroundImage.Checked;
            // Unchecking disables the cover check box but leaves its Checked value and
            // config.UseDifferentCoverImage unchanged, so both come back when background is
            // checked again.
            checkBoxUseDifferentCoverImage.Enabled = checkBoxBackgroundImage.Checked;
            textBoxBackgroundFileName.Enabled = checkBoxBackgroundImage.Checked;
        }

        private void checkBoxLettreBGImage_CheckedChanged(object sender, EventArgs e)
        {
            config.UseLettreBGImage = checkBoxLettreBGImage.Checked;
            textBoxLettreBGFileName.Enabled = checkBoxLettreBGImage.Checked;
        }

        private void checkBoxAppendTimestamp_CheckedChanged(object sender, EventArgs e)
        {
            config.UseTimeStamp = checkBoxAppendTimestamp.Checked;
        }

        private void checkBoxActiverImpressionPdf_CheckedChanged(object sender, EventArgs e)
        {
            config.EnablePdfPrintByDefault = checkBoxActiverImpressionPdf.Checked;
        }
        #endregion
    }
}

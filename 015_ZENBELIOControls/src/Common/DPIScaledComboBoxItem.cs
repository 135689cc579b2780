/*
 * A ComboBoxItem whose ItemHeight and DropDownHeight setters treat the given number as pixels at
 * 96 DPI and scale it to the DpiY of a shared Graphics made from a 1x1 bitmap. For example, 20 at
 * 144 DPI stores 30. The getters return the scaled value, and because the members hide rather than
 * override, callers holding a base ComboBoxItem reference skip the scaling.
 */
using DevComponents.DotNetBar;
using System.Drawing;

namespace ZENBELIO.Controls.Common
{
    public class DpiScaledComboBoxItem : ComboBoxItem
    {
        private static readonly Graphics DummyGraphic = System.Drawing.Graphics.FromImage(new Bitmap(1, 1));

        public new int ItemHeight
        {
            get => base.ItemHeight;
            set => base.ItemHeight = (int)(value * DummyGraphic.DpiY * 1f / 96f);
        }

        public new int DropDownHeight
        {
            get => base.DropDownHeight;
            set => base.DropDownHeight = (int)(value * DummyGraphic.DpiY * 1f / 96f);
        }
    }
}

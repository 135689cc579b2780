// Stands in for DevComponents DotNetBar (commercial, not served): the enumerations the project's
// designer code sets. They are stored by the stand-in controls; a few of them drive behaviour
// (eItemAlignment, eButtonTextAlignment, eCheckBoxStyle, eWatermarkBehavior, eShortcut, eOrientation).
using System;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    [Flags] public enum eBorderSide { None = 0, Left = 1, Right = 2, Top = 4, Bottom = 8, All = 15 }
    public enum eBorderType { None, SingleLine, RaisedInner }
    public enum eButtonColor { Flat, BlueWithBackground, Office2007WithBackground, Orange, OrangeWithBackground }
    public enum eButtonStyle { Default, ImageAndText }
    public enum eButtonTextAlignment { Center, Left, Right }
    public enum eCheckBoxStyle { CheckBox, RadioButton }
    public enum eColorSchemePart
    {
        None, BarBackground2, BarDockedBorder, ItemPressedBackground, ItemText,
        PanelBackground, PanelBackground2, PanelBorder, PanelText
    }
    public enum eCornerType { Inherit, Square, Rounded, Rectangular }
    public enum eDockSide { None, Document }
    public enum eDotNetBarStyle { Office2003, VS2005, Office2007, Windows7, StyleManagerControlled }
    public enum eItemAlignment { Near, Far }
    public enum eOrientation { Horizontal, Vertical }
    /// <summary>Values are the WinForms key codes, so a shortcut compares with KeyEventArgs.KeyCode.</summary>
    public enum eShortcut { None = 0, F2 = Keys.F2 }
    public enum eTabLayoutType { FixedWithNavigationBox }
    public enum eWatermarkBehavior { HideOnFocus, HideNonEmpty }
}

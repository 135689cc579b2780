namespace ZENBELIO.Controls
{
    /// <summary>
    /// Windows message numbers tested in ProcessCmdKey overrides.
    /// </summary>
    internal static class NativeMethods
    {
        public const int WM_KEYDOWN = 0x100;
        public const int WM_SYSKEYDOWN = 0x104;
    }
}

using System;
using System.Runtime.InteropServices;

namespace ZENBELIO.UI
{
    /// <summary>
    /// The two user32 calls the borderless dialogs use to be dragged by their panel: release the
    /// mouse capture, then send the window a left-button-down on its caption so the system runs its
    /// own move loop. Only Windows has user32; elsewhere (Mono on Linux) both calls do nothing and
    /// the dialog stays where it is.
    /// </summary>
    internal static class SafeNativeMethods
    {
        private static readonly bool IsWindows = Environment.OSVersion.Platform == PlatformID.Win32NT;

        [DllImport("user32.dll", EntryPoint = "ReleaseCapture")]
        private static extern bool NativeReleaseCapture();

        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        private static extern IntPtr NativeSendMessage(IntPtr hWnd, int msg, int wParam, int lParam);

        public static bool ReleaseCapture()
        {
            return IsWindows && NativeReleaseCapture();
        }

        public static IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, int lParam)
        {
            return IsWindows ? NativeSendMessage(hWnd, msg, wParam, lParam) : IntPtr.Zero;
        }
    }
}

/*
 * Wraps a window handle as an IWin32Window so it can be passed where WinForms expects an owner
 * window, such as a dialog owner. CurrentWindow lazily creates one shared instance that has no
 * handle.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ObsaNor.Crypto
{
    public class ForegroundWindow : IWin32Window
    {
        private IntPtr _handle;
        [DllImport("user32.dll")]
        private static extern IntPtr GetForegroundWindow();
        private static ForegroundWindow instance;

        public ForegroundWindow(IntPtr handle)
        {
            _handle = handle;
        }

        public ForegroundWindow()
        {
            _handle = IntPtr.Zero;
        }
        public static ForegroundWindow CurrentWindow
        {
            get
            {
                if (instance == null)
                {
                    instance = new ForegroundWindow();
                }
                return instance;
            }
        }
        public IntPtr Handle
        {
            get
            {
                // A zero handle means the foreground window is looked up again on every read on
                // NT-family Windows; on other platforms the zero handle is returned as is.
                if(_handle == IntPtr.Zero && Environment.OSVersion.Platform == PlatformID.Win32NT)
                {
                    return GetForegroundWindow();
                }
                return _handle;
            }
        }
    }
}

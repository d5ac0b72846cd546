/*
 * Wraps a raw window handle as an IWin32Window, so Windows Forms calls can take it as an owner
 * window.
 */
using System;
using System.Windows.Forms;

namespace CS_Utility_Lib
{
    class EZWindowWrapper : IWin32Window
    {
        private IntPtr _hwnd;
        public EZWindowWrapper(IntPtr handle) { _hwnd = handle; }

        #region IWin32Window Members

        public IntPtr Handle
        {
            get { return _hwnd; }
        }

        #endregion
    }
}

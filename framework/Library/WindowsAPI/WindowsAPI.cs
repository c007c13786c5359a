using System;
using System.Windows.Forms;

namespace PELDEBEX.Library.WindowsAPI
{
    public static class WindowsAPI
    {
        /// <summary>Brings the open form with this window handle to the front and activates it.</summary>
        public static bool BringWindowToTop(IntPtr hWnd)
        {
            foreach (Form form in Application.OpenForms)
            {
                if (form.IsHandleCreated && form.Handle == hWnd)
                {
                    form.BringToFront();
                    form.Activate();
                    return true;
                }
            }
            return false;
        }
    }
}

/*
 * Computes a screen scaling factor by dividing the desktop's physical vertical resolution by a
 * logical height, which is the reported vertical resolution divided by the horizontal DPI relative
 * to 96.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace SetBackground
{
    class DPI
    {
        public enum DeviceCap
        {
            VERTRES = 10,
            DESKTOPVERTRES = 117
        }
        [DllImport("gdi32.dll")]
        static extern int GetDeviceCaps(IntPtr hdc, int nIndex);

        internal static float scaling()
        {
            Graphics g = Graphics.FromHwnd(IntPtr.Zero);
            double dpiScale = g.DpiX / 96d;
            IntPtr desktop = g.GetHdc();
            double LogicalScreenHeight = DPI.GetDeviceCaps(desktop, (int)DPI.DeviceCap.VERTRES) / dpiScale;
            int PhysicalScreenHeight = DPI.GetDeviceCaps(desktop, (int)DPI.DeviceCap.DESKTOPVERTRES);
            g.ReleaseHdc(desktop);
            g.Dispose();
            // Example: DpiX 144 gives dpiScale 1.5, so a VERTRES of 1080 becomes 720; with a
            // DESKTOPVERTRES of 1080 the result is 1080 / 720 = 1.5.
            float screenScalingFactor = PhysicalScreenHeight / (float)LogicalScreenHeight;
            return screenScalingFactor;
        }

    }
}

using System;

namespace ResultsExploration.Common
{
    /// <summary>
    /// Scale of the screen against the 96 dpi the dialogs were laid out for.
    /// </summary>
    public static class ScreenResolution
    {
        public enum DIR { DIR_X, DIR_Y }

        public static float GetDpiFactor(DIR direction)
        {
            try
            {
                using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromHwnd(IntPtr.Zero))
                {
                    return (direction == DIR.DIR_X ? graphics.DpiX : graphics.DpiY) / 96f;
                }
            }
            catch (Exception)
            {
                // No display (or no GDI+) here: the layout keeps its design size.
                return 1f;
            }
        }
    }
}

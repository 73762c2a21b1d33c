/*
 * Holds static helpers: one checks that a transaction status is Committed, and others lighten a
 * colour by converting each byte channel to a fraction in [0, 1] and back.
 */
using System.Diagnostics.CodeAnalysis;
using System.Reflection.Emit;
using System.Windows.Media;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Color = System.Windows.Media.Color;

namespace EnergyAnalysis.Dialogs
{
    using Application = Autodesk.Revit.ApplicationServices.Application;
    static class Util
    {
        public static void ExpectCommitted(this TransactionStatus status)
        {
            // Any status other than Committed only posts a debug warning and does not throw.
            if (status != TransactionStatus.Committed)
            {
                Application.PostInHouseDbgWarn(
                    "Expected committed transaction, but was " + status.ToString(),
                    "Alex Sample", "2023/11/10", 12);
            }
        }

        public static double ToFrac(byte c)
        {
            return c / 255.0;
        }

        public static byte FromFrac(double c)
        {
            // The cast truncates, so 0.5 becomes 127 rather than 128.
            return (byte)(c * 255);
        }

        public static byte Lighten(byte c)
        {
            // Moves a channel three quarters of the way toward 255. For example, 0 gives 0.75 ×
            // 255 = 191.25, which truncates to 191, and 255 stays 255.
            return FromFrac(1.0 - (1.0 - ToFrac(c)) * 0.25);
        }

        public static Color Lighten(Color c)
        {
            // Alpha is kept, and only the red, green and blue channels are lightened.
            return Color.FromArgb(
                c.A,
                Lighten(c.R),
                Lighten(c.G),
                Lighten(c.B)
            );
        }
    }
}

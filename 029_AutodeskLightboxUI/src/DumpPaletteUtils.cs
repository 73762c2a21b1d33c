using System;
using System.IO;

namespace Autodesk.LightboxUI
{
    /// <summary>
    /// Writes a pane's page source to numbered files (a debugging aid): the file name pattern takes
    /// the call number, e.g. "palette.ChangesReview.{0:D3}.html".
    /// </summary>
    internal static class DumpPaletteUtils
    {
        private static int _counter = 1;

        public static string DumpContent(string content, string fileNamePattern)
        {
            string fileName = string.Format(fileNamePattern, _counter++);
            try
            {
                File.WriteAllText(fileName, content ?? string.Empty);
                return Path.GetFullPath(fileName);
            }
            catch (Exception ex)
            {
                Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn("Error writing palette content to " + fileName + Environment.NewLine + ex.Message);
                return null;
            }
        }
    }
}

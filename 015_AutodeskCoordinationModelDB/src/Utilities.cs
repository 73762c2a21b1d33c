/*
 * Static helpers for the add-in: formatting a file's size in megabytes, checking that an external
 * data reference carries the BIM 360 server id and non-blank project and item ids, and picking a
 * highlight color that suits the view background. For color,
 * GetRevealHiddenElementsColor_AdjustedForBackground passes a fixed color to
 * AdjustedForBackground. That method reads the current ColorOptions background, tests it with
 * IsColorDark, and inverts the color only when the background is dark. The last two members
 * forward straight to static Revit Application calls.
 */
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.ApplicationServices;

namespace Autodesk.CoordinationModelDB
{
    public class Utilities
    {
        // Returns a custom string on the size of a file.
        public static string GetFormattedFileSize(string absoluteFilePath)
        {
            // Stays empty if anything below throws, such as a missing file, so callers get an
            // empty string instead of an exception.
            string fileSize = "";
            try
            {
                // The byte length is divided by 1,048,576 and shown with at most one decimal, so
                // 1,572,864 bytes gives "1.5" plus the localized megabytes label.
                var file = new System.IO.FileInfo(absoluteFilePath);

                // Note the returned length is in bytes.
                fileSize = string.Format("{0:0.#}", file.Length / 1048576.0) + " " + Properties.Resources.String_Megabytes;
            }
            catch (Exception)
            {
                // Fetching the file size must not throw to the caller.
            }
            return fileSize;
        }

        public static bool IsValidAutodeskDocsLink(ExternalDataType edt)
        {
            if (edt == null)
                return false;
            // References from any other server are rejected before their properties are read.
            if (edt.ServerId != BIM360ExternalDataTypeServer.Id)
                    return false;

            var isValid = false;
            var propsInfo = edt.GetPropertiesInformation();
            var project_id_key = BIM360ExternalDataTypeServer.LinkProperties.ProjectId.ToString();
            var item_id_key = BIM360ExternalDataTypeServer.LinkProperties.ItemId.ToString();
            // The reference is valid only when both keys exist and neither value is null, empty or
            // whitespace.
            if (propsInfo != null && propsInfo.ContainsKey(project_id_key) && propsInfo.ContainsKey(item_id_key))
            {
                var project_id = propsInfo[project_id_key];
                var item_id = propsInfo[item_id_key];         
                if (!String.IsNullOrWhiteSpace(project_id) && !String.IsNullOrWhiteSpace(item_id))
                {
                    isValid = true;
                }
            }
            return isValid;
        }

        public static Color GetRevealHiddenElementsColor_AdjustedForBackground()
        {
            Color color = new Color(214, 2, 107);

            return AdjustedForBackground(color);
        }

        public static Color AdjustedForBackground(Color color)
        {
            // A null or invalid color yields null rather than the input.
            if (color == null || !color.IsValid)
                return null;

            var options = ColorOptions.GetColorOptions();
            var isDark = IsColorDark(options.BackgroundColor);
            if (!isDark)
                return color;

            return InvertColor(color);
        }

        private static bool IsColorDark(Color color)
        {
            // Squared channels are weighted with weights totalling 1000 and compared with
            // 16,900,000, so white scores 65,025,000 and counts as light, while black scores 0 and
            // counts as dark.
            return color.Red * color.Red * 241 + color.Green * color.Green * 691 + color.Blue * color.Blue * 68 < 1690000 * 10;
        }

        private static Color InvertColor(Color color)
        {
            // XOR with 255 equals 255 minus the channel, so 214, 2, 107 becomes 41, 253, 148.
            return new Color((byte)(color.Red ^ 255), (byte)(color.Green ^ 255), (byte)(color.Blue ^ 255));
        }


        public static bool UseInternalUtilities()
        {
            return Autodesk.Revit.ApplicationServices.Application.IsDebugModeSet("Lightbox_InternalUtilities");
        }

        public static void PostInHouseDbgWarn(string message)
        {
            Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn(message);
        }
    }
}

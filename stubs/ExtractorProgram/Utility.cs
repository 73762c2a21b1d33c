// Stand-in for the model extractor program's libraries: Utility, file names of derivatives.
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;

namespace RVT2LMV
{
    public static class Utility
    {
        /// <summary>Characters a file name can't hold become '_'.</summary>
        public static string encodeFileName(string name)
        {
            char[] invalid = Path.GetInvalidFileNameChars().Concat(new[] { ':', '\\', '/', '*', '?', '"', '<', '>', '|' }).ToArray();
            return new string(name.Select(c => invalid.Contains(c) ? '_' : c).ToArray());
        }

        /// <summary>The name, or the name with "_1", "_2" ... when a PDF of that name is in the folder.</summary>
        public static string tryParseFilePath(string name, string folder)
        {
            string candidate = name;
            for (int i = 1; File.Exists(Path.Combine(folder, candidate + ".pdf")); i++)
                candidate = name + "_" + i;
            return candidate;
        }

        /// <summary>The smallest ISO paper the view's crop box fits at its scale, else the default.</summary>
        public static ExportPaperFormat calculatePaperFormat(View view)
        {
            BoundingBoxXYZ box = view.CropBox;
            double width = (box.Max.X - box.Min.X) * 304.8 / view.Scale, height = (box.Max.Y - box.Min.Y) * 304.8 / view.Scale;
            double longSide = System.Math.Max(width, height), shortSide = System.Math.Min(width, height);
            var sizes = new[] { (ExportPaperFormat.ISO_A4, 297.0, 210.0), (ExportPaperFormat.ISO_A3, 420.0, 297.0), (ExportPaperFormat.ISO_A2, 594.0, 420.0), (ExportPaperFormat.ISO_A1, 841.0, 594.0), (ExportPaperFormat.ISO_A0, 1189.0, 841.0) };
            foreach (var (format, l, s) in sizes)
                if (longSide <= l && shortSide <= s) return format;
            return ExportPaperFormat.Default;
        }
    }
}

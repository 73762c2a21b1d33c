// Stand-in for the CAD host's data-model API: ImageExportOptions.
using System.IO;

namespace Autodesk.Revit.DB
{
    public class ImageExportOptions : APIObject
    {
        public string FilePath { get; set; } = "";

        public ExportRange ExportRange { get; set; } = ExportRange.CurrentView;

        public ZoomFitType ZoomType { get; set; } = ZoomFitType.FitToPage;

        public int PixelSize { get; set; } = 512;

        public ImageFileType ShadowViewsFileType { get; set; } = ImageFileType.BMP;

        public ImageFileType HLRandWFViewsFileType { get; set; } = ImageFileType.BMP;

        public ImageResolution ImageResolution { get; set; } = ImageResolution.DPI_72;

        /// <summary>The views and sheets a set export writes.</summary>
        public System.Collections.Generic.IList<ElementId> ViewsAndSheets { get; private set; } = new System.Collections.Generic.List<ElementId>();

        public void SetViewsAndSheets(System.Collections.Generic.IList<ElementId> viewsAndSheets) => ViewsAndSheets = new System.Collections.Generic.List<ElementId>(viewsAndSheets);

        /// <summary>Writes a white square bitmap of the given size: the stand-in draws no model.</summary>
        internal static void WriteBlankImage(string path, int size)
        {
            int row = (size * 3 + 3) / 4 * 4;
            using var writer = new BinaryWriter(File.Create(Path.ChangeExtension(path, ".bmp")));
            writer.Write((byte)'B');
            writer.Write((byte)'M');
            writer.Write(54 + row * size);
            writer.Write(0);
            writer.Write(54);
            writer.Write(40);
            writer.Write(size);
            writer.Write(size);
            writer.Write((short)1);
            writer.Write((short)24);
            writer.Write(new byte[24]);
            var white = new byte[row];
            System.Array.Fill(white, (byte)255);
            for (int y = 0; y < size; y++) writer.Write(white);
        }
    }
}

using System.Collections.Generic;

namespace Autodesk.Revit.DB.SPD
{
    /// <summary>
    /// Exports a 3D view to a scene file.
    /// </summary>
    public static class SPDExporter
    {
        /// <summary>The film size (width, height) the host set for a view's rendering, by view.</summary>
        public static Dictionary<ElementId, UV> s_viewFilmSize = new Dictionary<ElementId, UV>();

        /// <summary>Writes the view's scene; false when saving failed. missedTextures lists textures not found.</summary>
        public static bool Export(View3D view, string fileName, out string missedTextures)
        {
            var context = new SPDExportContext(view.Document, fileName);
            new CustomExporter(view.Document, context).Export(view);
            bool saved = context.saveToSPD();
            missedTextures = context.GetMissedTexturesMessage();
            return saved;
        }
    }
}

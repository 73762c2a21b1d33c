// Stand-in for the IFC exporter library: ExportOptionsCache, the options of the running export (the ones called).
using Autodesk.Revit.DB;

namespace Revit.IFC.Export.Utility
{
    public class ExportOptionsCache
    {
        /// <summary>The view whose visible elements are exported; null exports the whole model.</summary>
        public View FilterViewForExport { get; set; }

        /// <summary>Set while a linked model is exported as a file of its own.</summary>
        public bool ExportingSeparateLinkFile { get; set; }

        public bool ExportingSeparateLink() => ExportingSeparateLinkFile;

        public bool ExportAs2x3COBIE24DesignDeliverable { get; set; }
    }
}

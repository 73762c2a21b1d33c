using System.Collections.Generic;

namespace Autodesk.Revit.DB.SPD
{
    /// <summary>
    /// Remembers, per view of one document, whether its light groups could be read.
    /// </summary>
    internal class LightGroupManagerStatus
    {
        public LightGroupManagerStatus(Document document)
        {
            DocumentHashCode = document.GetHashCode();
        }

        public int DocumentHashCode { get; }
        public Dictionary<ElementId, bool> UsableForView { get; } = new Dictionary<ElementId, bool>();
    }
}

using System.Collections.Generic;

namespace Autodesk.Revit.DB.SPD
{
    /// <summary>
    /// One exported view: its camera, tone map, background and environment, and the placements of
    /// geometry seen in it.
    /// </summary>
    public class SPDView
    {
        public SPDView(string viewName)
        {
            ViewName = viewName;
            Camera = new SPDElement(viewName + "_camera") { Type = "Camera" };
            Tonemap = new SPDElement(viewName + "_tonemap") { Type = "Tonemap" };
            Background = new SPDElement(viewName + "_background") { Type = "BackgroundColor" };
            // Named only when the view uses the sun and sky; an unnamed environment is not saved.
            Environment = new SPDElement(string.Empty) { Type = "Environment" };
        }

        public string ViewName { get; }
        public SPDElement Camera { get; }
        public SPDElement Tonemap { get; }
        public SPDElement Background { get; }
        public SPDElement Environment { get; }
        public List<LinkedElement> LinkedElements { get; } = new List<LinkedElement>();
    }
}

using System.Collections.Generic;

namespace Autodesk.Revit.DB.ResultsBuilder
{
    /// <summary>
    /// The nodes of one line of a surface (a load or reaction line).
    /// </summary>
    public class SurfaceLineResults
    {

        public IList<SurfaceLineNodeResults> lineNodeResults = new List<SurfaceLineNodeResults>();
    }
}

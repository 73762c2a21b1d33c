using System.Collections.Generic;

namespace Autodesk.Revit.DB.ResultsBuilder
{
    /// <summary>
    /// Bar results at the bar's nodes.
    /// </summary>
    public class BarResultsInNodes : BarResultsBase
    {

        public IList<BarNodeResults> resultPoints = new List<BarNodeResults>();
    }
}

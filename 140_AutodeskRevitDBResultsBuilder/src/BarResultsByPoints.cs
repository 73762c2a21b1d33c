using System.Collections.Generic;

namespace Autodesk.Revit.DB.ResultsBuilder
{
    /// <summary>
    /// Bar results at points along the bar.
    /// </summary>
    public class BarResultsByPoints : BarResultsBase
    {

        public IList<BarPointResults> resultPoints = new List<BarPointResults>();
    }
}

using System.Collections.Generic;

namespace Autodesk.Revit.DB.ResultsBuilder
{
    /// <summary>
    /// Results along a bar; given at its nodes (BarResultsInNodes) or at points (BarResultsByPoints).
    /// </summary>
    public class BarResultsBase
    {

    }
}

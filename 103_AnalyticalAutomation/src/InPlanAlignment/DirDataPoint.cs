using System;
using Autodesk.DesignScript.Runtime;

namespace AnalyticalAutomation.InPlanAlignment
{
    /// <summary>A direction seen in the plan: its angle in degrees, and the total length and count of the lines that have it.</summary>
    [IsVisibleInDynamoLibrary(false)]
    public class DirDataPoint
    {
        public double Angle { get; set; }

        public Tuple<double, int> prLength { get; set; } = new Tuple<double, int>(0.0, 0);
    }
}

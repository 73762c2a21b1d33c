using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace FreeFormRebar
{
    /// <summary>Which ends of a bar have been trimmed or extended to their constraint.</summary>
    public enum TrimExtendBarStatus
    {
        NoneResolved,
        StartResolved,
        EndResolved,
        BothResolved
    }

    /// <summary>
    /// One bar's curves while they are trimmed or extended, how far that got, and its diameter.
    /// </summary>
    public class TrimExtendBarInfo
    {
        public IList<Curve> Bar { get; set; }

        public TrimExtendBarStatus Status { get; set; }

        public double barDiameter { get; set; }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.DesignScript.Runtime;
using Point = Autodesk.DesignScript.Geometry.Point;

namespace AnalyticalAutomation.InPlanAlignment
{
    /// <summary>
    /// One element's plan position for grid-line clustering: a point, the lines (a, b, c of
    /// a x + b y + c = 0) through it, and its weight (above 1.01 it fixes a cluster of its own).
    /// </summary>
    [IsVisibleInDynamoLibrary(false)]
    public class DataPoint
    {
        public DataPoint()
        {
        }

        /// <summary>A copy with its own list of lines.</summary>
        public DataPoint(DataPoint other)
        {
            Id = other.Id;
            StartPoint = other.StartPoint;
            Lines = other.Lines.ToList();
            Weight = other.Weight;
            Objective = other.Objective;
            NearestClusterIndex = other.NearestClusterIndex;
            NearestClusterDistance = other.NearestClusterDistance;
        }

        public long Id { get; set; }

        public Point StartPoint { get; set; }

        public List<Tuple<double, double, double>> Lines { get; } = new List<Tuple<double, double, double>>();

        public double Weight { get; set; } = 1.0;

        public double Objective { get; set; }

        public int NearestClusterIndex { get; set; } = -1;

        public double NearestClusterDistance { get; set; } = double.MaxValue;
    }
}

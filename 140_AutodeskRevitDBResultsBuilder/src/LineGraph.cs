using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Autodesk.Revit.DB.ResultsBuilder
{
    /// <summary>
    /// A result along a bar: points of (position along the bar, value).
    /// </summary>
    public class LineGraph : BaseGraph
    {
        private LinearResultType type;
        private List<UV> points;
        private ForgeTypeId domainDisplayUnitType;
        private ForgeTypeId valueDisplayUnitType;

        internal LineGraph(IEnumerable<UV> points, ElementId elementId, ElementId loadId, LinearResultType type, ForgeTypeId domainDisplayUnitType, ForgeTypeId valueDisplayUnitType)
            : base(elementId, loadId)
        {
            this.type = type;
            this.points = new List<UV>(points);
            this.domainDisplayUnitType = domainDisplayUnitType;
            this.valueDisplayUnitType = valueDisplayUnitType;
        }

        /// <summary>
        /// The graph with its values multiplied by the factor, under the given load id.
        /// </summary>
        internal LineGraph Multiply(double factor, ElementId loadId)
        {
            List<UV> result = new List<UV>(points.Count);
            foreach (UV point in points)
                result.Add(new UV(point.U, point.V * factor));
            return new LineGraph(result, ElementId, loadId, type, domainDisplayUnitType, valueDisplayUnitType);
        }

        /// <summary>
        /// This graph plus the other graph's values times the factor; with another point count the other graph is ignored.
        /// </summary>
        internal LineGraph AddMultiplied(double factor, LineGraph lineGraph)
        {
            if (lineGraph.points.Count != points.Count)
                return new LineGraph(points, ElementId, LoadId, type, domainDisplayUnitType, valueDisplayUnitType);
            List<UV> result = new List<UV>(points.Count);
            for (int i = 0; i < points.Count; i++)
                result.Add(new UV(points[i].U, points[i].V + lineGraph.points[i].V * factor));
            return new LineGraph(result, ElementId, LoadId, type, domainDisplayUnitType, valueDisplayUnitType);
        }

        /// <summary>
        /// The graph as the parameters ask for it. Values are already read in the units of the parameters' units system, so the graph is returned as it is.
        /// </summary>
        internal LineGraph Convert(LineGraphParameters parameters)
        {
            return this;
        }

        public ReadOnlyCollection<UV> Points
        {
            get { return new ReadOnlyCollection<UV>(points); }
        }

        public LinearResultType ResultType
        {
            get { return type; }
        }

        public ForgeTypeId DomainDisplayUnitType
        {
            get { return domainDisplayUnitType; }
        }

        public ForgeTypeId ValueDisplayUnitType
        {
            get { return valueDisplayUnitType; }
        }
    }
}

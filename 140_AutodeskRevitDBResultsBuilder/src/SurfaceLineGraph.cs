using System.Collections.Generic;

namespace Autodesk.Revit.DB.ResultsBuilder
{
    /// <summary>
    /// Class for surface line graph, which contains the seting for edges.
    /// </summary>
    public class SurfaceLineGraph : BaseGraph
    {
        /// <summary>
        /// Set only by the constructor, which copies its inputs, so they are never null.
        /// </summary>
        private List<XYZ> points;
        private List<double> values;
        private SurfaceResultType type = SurfaceResultType.Moment;
        private ForgeTypeId domainDisplayUnitType = new ForgeTypeId();
        private ForgeTypeId valueDisplayUnitType = new ForgeTypeId();

        /// <summary>
        /// Points and values are copied, so the caller's collections may change later without
        /// affecting the graph.
        /// </summary>
        internal SurfaceLineGraph(IEnumerable<XYZ> points, IEnumerable<double> values, ElementId elementId, ElementId loadId, SurfaceResultType type, ForgeTypeId domainDisplayUnitType, ForgeTypeId valueDisplayUnitType)
            : base(elementId, loadId)
        {
            this.type = type;
            this.points = new List<XYZ>(points);
            this.values = new List<double>(values);
            this.domainDisplayUnitType = domainDisplayUnitType;
            this.valueDisplayUnitType = valueDisplayUnitType;
        }

        /// <summary>
        /// Reads the collection of points belonging to the graph, given in x, y, z coordinates
        /// </summary>
        public System.Collections.ObjectModel.ReadOnlyCollection<XYZ> Points
        {
            // A read-only view over the internal list, built again on each call.
            get { return new System.Collections.ObjectModel.ReadOnlyCollection<XYZ>(this.points); }
        }

        /// <summary>
        /// Reads the collection of values belonging to the Stress graph.
        /// </summary>
        public System.Collections.ObjectModel.ReadOnlyCollection<double> Values
        {
            get { return new System.Collections.ObjectModel.ReadOnlyCollection<double>(this.values); }
        }

        /// <summary>
        /// Reads the Surface results result type.  Acceptable values are SurfaceResultType.Moment, SurfaceResultType.Stress
        /// </summary>
        public SurfaceResultType ResultType
        {
            get { return type; }
        }

        /// <summary>
        /// Reads the units type of domains.
        /// </summary>
        public ForgeTypeId DomainDisplayUnitType
        {
            get { return domainDisplayUnitType; }
        }

        /// <summary>
        /// Reads the units type of values.
        /// </summary>
        public ForgeTypeId ValueDisplayUnitType
        {
            get { return valueDisplayUnitType; }
        }
    }
}

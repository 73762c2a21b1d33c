using System;
using System.Collections.Generic;

using System.Linq;
using Autodesk.Revit.DB.ResultsBuilder.RemoteResults;

namespace Autodesk.Revit.DB.ResultsBuilder
{
    /// <summary>
    /// Class for surface graph, which contains the values of a  continuous piece-wise linear graph expressed for a region of a finite element mesh or analytical mesh. These values are prepared for plotting.
    /// </summary>
    public class SurfaceGraph : BaseGraph
    {
        private SurfaceResultType type = SurfaceResultType.Moment;
        private List<XYZ> points = new List<XYZ>();
        private List<double> values = new List<double>();
        private Transform localCoordinateSystem = Transform.Identity;
        private ForgeTypeId domainDisplayUnitType = new ForgeTypeId();
        private ForgeTypeId valueDisplayUnitType = new ForgeTypeId();

        /// <summary>
        /// Every input is copied, so later changes to the caller's lists or transform do not reach
        /// the graph.
        /// </summary>
        internal SurfaceGraph(IEnumerable<XYZ> points, IEnumerable<double> values, ElementId elementId, ElementId loadId, SurfaceResultType type, Transform localCoordinateSystem, ForgeTypeId domainDisplayUnitType, ForgeTypeId valueDisplayUnitType)
            : base(elementId, loadId)
        {
            this.type = type;
            this.points = new List<XYZ>(points);
            this.values = new List<double>(values);
            this.localCoordinateSystem = new Transform(localCoordinateSystem);
            this.domainDisplayUnitType = domainDisplayUnitType;
            this.valueDisplayUnitType = valueDisplayUnitType;
        }

        /// <summary>
        /// Scales every value and tags the result with the combination id; points and the
        /// coordinate system are shared unchanged. Example: values 2 and -3 with factor 1.5 give 3
        /// and -4.5.
        /// </summary>
        internal SurfaceGraph Multiply(double factor, ElementId loadCombinationId)
        {
            List<double> graphValues = new List<double>(values.Count);
            foreach(var value in values)
            {
                graphValues.Add(value*factor);
            }
            return new SurfaceGraph(points, graphValues, ElementId, loadCombinationId, type, localCoordinateSystem, domainDisplayUnitType,valueDisplayUnitType);
        }

        /// <summary>
        /// Adds the other graph's values times factor, point by point, keeping this graph's
        /// ElementId and LoadId. Example: 1 + 4×0.5 = 3.
        /// </summary>
        internal SurfaceGraph AddMultiplied(double factor, SurfaceGraph surfaceGraph)
        {
            List<double> graphValues = new List<double>(values.Count);
            int pointsCounter = this.values.Count;
            IList<double> otherValues = surfaceGraph.Values;
            // With different point counts the other graph is ignored, and an unchanged copy of
            // this graph is returned instead of throwing.
            if (pointsCounter == otherValues.Count)
            {
                for (int i = 0; i < pointsCounter; i++)
                {
                    double value = values[i];
                    graphValues.Add(value + otherValues[i] * factor);
                }
                return new SurfaceGraph(points, graphValues, ElementId, LoadId, type, localCoordinateSystem, domainDisplayUnitType, valueDisplayUnitType);
            }
            else
            {
                return new SurfaceGraph(points, values, ElementId, LoadId, type, localCoordinateSystem, domainDisplayUnitType, valueDisplayUnitType);
            }
        }

        /// <summary>
        /// Reads the collection of points belonging to the graph, given in x, y, z coordinates
        /// </summary>
        public System.Collections.ObjectModel.ReadOnlyCollection<XYZ> Points
        {
            // A new read-only wrapper is built on each call; it views the live list and does not
            // copy it.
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
        /// Gets the DirectionX used to create the graph.
        /// </summary>
        [Obsolete("Use LocalCoordinateSystem.BasisX")]
        public XYZ DirectionX
        {
            // Kept for older callers; it reads the same axis as LocalCoordinateSystem.BasisX.
            get { return localCoordinateSystem.BasisX; }
        }

        /// <summary>
        /// Reads the local coordinate system used to plot the of graph.
        /// </summary>
        public Transform LocalCoordinateSystem
        {
            get { return localCoordinateSystem; }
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

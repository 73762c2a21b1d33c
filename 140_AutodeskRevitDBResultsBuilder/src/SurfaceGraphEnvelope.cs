using System;
using System.Collections.Generic;

using System.Linq;
using Autodesk.Revit.DB.ResultsBuilder.RemoteResults;

namespace Autodesk.Revit.DB.ResultsBuilder
{
    /// <summary>
    /// Class for surface graph envelope, which contains the envelopes of a  continuous piece-wise linear graph expressed for a region of a finite element mesh or analytical mesh. These values are prepared for plotting.
    /// </summary>
    public class SurfaceGraphEnvelope : BaseGraph
    {
        private SurfaceResultType type = SurfaceResultType.Moment;
        private List<XYZ> points = new List<XYZ>();
        private List<double> maxValues = new List<double>();
        private List<double> minValues = new List<double>();
        private XYZ directionX = XYZ.BasisX;
        private ForgeTypeId domainDisplayUnitType = new ForgeTypeId();
        private ForgeTypeId valueDisplayUnitType = new ForgeTypeId();

        /// <summary>
        /// The first graph seeds both envelopes, so max and min start out equal to its values.
        /// </summary>
        internal SurfaceGraphEnvelope(SurfaceGraph graph) : base(graph.ElementId, graph.LoadId)
        {
            type = graph.ResultType;
            points = new List<XYZ>(graph.Points);
            maxValues = new List<double>(graph.Values);
            minValues = new List<double>(graph.Values);
            // Only the X axis of the graph's coordinate system is kept; the rest of the transform
            // is dropped.
            XYZ graphDirectionX = graph.LocalCoordinateSystem.BasisX;
            directionX = new XYZ(graphDirectionX.X, graphDirectionX.Y, graphDirectionX.Z);
            domainDisplayUnitType = graph.DomainDisplayUnitType;
            valueDisplayUnitType = graph.ValueDisplayUnitType;
        }

        /// <summary>
        /// Max and min are widened element by element. Example: max 5, min 5, adding 7 gives max 7
        /// and min 5.
        /// </summary>
        internal void AddComponent(IList<double> values)
        {
            // Value lists of a different length are ignored silently, so a mesh mismatch never
            // corrupts the envelope.
            if (values.Count == maxValues.Count)
            {
                for (int i = 0; i < values.Count; i++)
                {
                    if (values[i] > maxValues[i])
                        maxValues[i] = values[i];
                }
            }
            if (values.Count == minValues.Count)
            {
                for (int i = 0; i < values.Count; i++)
                {
                    if (values[i] < minValues[i])
                        minValues[i] = values[i];
                }
            }
        }

        /// <summary>
        /// Reads the collection of points belonging to the graph, given in x, y, z coordinates
        /// </summary>
        public System.Collections.ObjectModel.ReadOnlyCollection<XYZ> Points
        {
            get { return new System.Collections.ObjectModel.ReadOnlyCollection<XYZ>(this.points); }
        }

        /// <summary>
        /// Reads the collection of the values of maximal envelope.
        /// </summary>
        public System.Collections.ObjectModel.ReadOnlyCollection<double> MaxValues
        {
            // The view reflects later AddComponent calls, since it wraps the list rather than a
            // snapshot.
            get { return new System.Collections.ObjectModel.ReadOnlyCollection<double>(this.maxValues); }
        }

        /// <summary>
        /// Reads the collection of the values of minimal envelope.
        /// </summary>
        public System.Collections.ObjectModel.ReadOnlyCollection<double> MinValues
        {
            get { return new System.Collections.ObjectModel.ReadOnlyCollection<double>(this.minValues); }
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
        public XYZ DirectionX
        {
            get { return this.directionX; }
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

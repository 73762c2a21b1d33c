/*
 * Keeps, for one element, the highest and lowest value seen at each point across line graphs. The
 * constructor copies the first graph's points into both lists, and each AddComponent call raises
 * the top or lowers the bottom point by point. Positions (U) always stay those of the first graph.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Autodesk.Revit.DB.ResultsBuilder
{
    /// <summary>
    /// The envelope of line graphs of one element: the highest and lowest value at each point.
    /// </summary>
    public class LineGraphEnvelope : BaseGraph
    {
        private LinearResultType type;
        private List<UV> topValues;
        private List<UV> bottomValues;

        internal LineGraphEnvelope(LineGraph graph) : base(graph.ElementId, graph.LoadId)
        {
            type = graph.ResultType;
            topValues = new List<UV>(graph.Points);
            bottomValues = new List<UV>(graph.Points);
        }

        /// <summary>
        /// Widens the envelope by the points of another graph; points of another count are ignored.
        /// </summary>
        internal void AddComponent(IList<UV> points)
        {
            // A graph with another point count cannot be matched point by point, so it leaves the
            // envelope unchanged.
            if (points.Count != topValues.Count)
                return;
            for (int i = 0; i < points.Count; i++)
            {
                // Example: with top 5 and bottom 2, a value of 7 raises only the top to 7, while a
                // value of 1 would lower only the bottom.
                if (points[i].V > topValues[i].V)
                    topValues[i] = new UV(topValues[i].U, points[i].V);
                if (points[i].V < bottomValues[i].V)
                    bottomValues[i] = new UV(bottomValues[i].U, points[i].V);
            }
        }

        public ReadOnlyCollection<UV> TopValues
        {
            get { return new ReadOnlyCollection<UV>(topValues); }
        }

        public ReadOnlyCollection<UV> BottomValues
        {
            get { return new ReadOnlyCollection<UV>(bottomValues); }
        }

        public LinearResultType ResultType
        {
            get { return type; }
        }

        public double GetTopMaxValue()
        {
            // An empty envelope gives 0 here rather than letting Max throw.
            return topValues.Count == 0 ? 0 : topValues.Max(p => p.V);
        }

        public double GetBottomMinValue()
        {
            return bottomValues.Count == 0 ? 0 : bottomValues.Min(p => p.V);
        }
    }
}

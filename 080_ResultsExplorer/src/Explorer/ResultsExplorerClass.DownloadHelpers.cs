using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ResultsBuilder;
using ResultsExplorer.Sdx;

namespace ResultsExplorer.Explorer
{
    public partial class ResultsExplorerClass
    {
        /// <summary>
        /// Adds the bars' displacement vectors of the load case to output, one value per graph
        /// point: the X, Y, Z graphs of an element come as a triple, the value is the vector's
        /// length and the point lies on the analytical curve (in feet, U in metres).
        /// </summary>
        private bool DownloadDeformationBars(ResultsPackage resultsPackage, ElementId idLoadCase, SdxPhysical output)
        {
            var resultTypes = new List<LinearResultType> { LinearResultType.NodalDisplacementRelativeSpaceX, LinearResultType.NodalDisplacementRelativeSpaceY, LinearResultType.NodalDisplacementRelativeSpaceZ };
            IList<LineGraph> graphs = resultsPackage.GetLineGraphs(resultsPackage.ElementIds, new List<ElementId> { idLoadCase }, resultTypes, new LineGraphParameters(UnitsSystem.Metric));
            bool added = false;
            for (int i = 0; i + 2 < graphs.Count; i += 3)
            {
                LineGraph gx = graphs[i], gy = graphs[i + 1], gz = graphs[i + 2];
                Curve curve = (RevitDocument.GetElement(gx.ElementId) as Autodesk.Revit.DB.Structure.AnalyticalMember)?.GetCurve();
                if (curve == null)
                    continue;
                int count = Math.Min(gx.Points.Count, Math.Min(gy.Points.Count, gz.Points.Count));
                for (int j = 0; j < count; j++)
                {
                    XYZ displacement = new XYZ(gx.Points[j].V, gy.Points[j].V, gz.Points[j].V);
                    double position = Math.Max(0, Math.Min(1, gx.Points[j].U / (curve.Length * 0.3048)));
                    output.Add(new SdxPhysicalValue
                    {
                        IdRevit = gx.ElementId.Value,
                        IdNode = j + 1,
                        Value = displacement.GetLength(),
                        ValueXYZ = displacement,
                        Point = curve.Evaluate(position, true),
                    });
                    added = true;
                }
            }
            return added;
        }

        /// <summary>
        /// Adds the surfaces' displacement vectors of the load case to output, one value per
        /// graph point (X, Y, Z graphs of an element come as a triple).
        /// </summary>
        private bool DownloadDeformationSurfaces(ResultsPackage resultsPackage, ElementId idLoadCase, SdxPhysical output)
        {
            var resultTypes = new List<SurfaceResultType> { SurfaceResultType.SurfaceDisplacementRelativeSpaceX, SurfaceResultType.SurfaceDisplacementRelativeSpaceY, SurfaceResultType.SurfaceDisplacementRelativeSpaceZ };
            IList<SurfaceGraph> graphs = resultsPackage.GetSurfaceGraphs(resultsPackage.ElementIds, new List<ElementId> { idLoadCase }, resultTypes, new SurfaceGraphParameters(UnitsSystem.Metric));
            bool added = false;
            for (int i = 0; i + 2 < graphs.Count; i += 3)
            {
                SurfaceGraph gx = graphs[i], gy = graphs[i + 1], gz = graphs[i + 2];
                int count = Math.Min(gx.Values.Count, Math.Min(gy.Values.Count, gz.Values.Count));
                for (int j = 0; j < count && j < gx.Points.Count; j++)
                {
                    XYZ displacement = new XYZ(gx.Values[j], gy.Values[j], gz.Values[j]);
                    output.Add(new SdxPhysicalValue
                    {
                        IdRevit = gx.ElementId.Value,
                        IdNode = j + 1,
                        Value = displacement.GetLength(),
                        ValueXYZ = displacement,
                        Point = gx.Points[j],
                    });
                    added = true;
                }
            }
            return added;
        }

        /// <summary>Drops an element's values of one result kind (0 regular, 1 complementary).</summary>
        private void RemoveAnalyticalResultsData(long modelElementId, int typeIndex)
        {
            Dictionary<int, SdxPhysical> data = typeIndex == 1 ? Visualizer_ResultComplementaryData : Visualizer_ResultRegularData;
            if (data == null)
                return;
            foreach (SdxPhysical physical in data.Values)
                physical.Value.Remove((int)modelElementId);
        }

        /// <summary>
        /// Envelope counterpart of ConvertSurfTypeResultsSdxToResBuilder: a TOP/BOTTOM id maps as
        /// its plain id does (I_FRT_DETAILED_MXX_TOP gives MXX); an id without a surface type
        /// gives NaN.
        /// </summary>
        private SurfaceResultType ConvertSurfTypeResultsEnvelopeSdxToResBuilder(int id)
        {
            string plainName = System.Text.RegularExpressions.Regex.Replace(((SdxData.EPhysical)id).ToString(), "_(TOP|BOTTOM)$", "");
            SurfaceResultType surfType = Enum.TryParse(plainName, out SdxData.EPhysical plainId) ? ConvertSurfTypeResultsSdxToResBuilder((int)plainId) : 0;
            if (surfType == 0)
                surfType = ConvertSurfTypeResultsSdxToResBuilder(id);
            return surfType == 0 ? SurfaceResultType.NaN : surfType;
        }

        /// <summary>Keeps a node under its element id (0: support nodes), ordered by its number.</summary>
        private void Add(SdxNode node)
        {
            if (!Project_Header.Node.TryGetValue(node.IdRevit, out SortedList<long, SdxNode> nodes))
            {
                nodes = new SortedList<long, SdxNode>();
                Project_Header.Node[node.IdRevit] = nodes;
            }
            nodes[node.Id] = node;
        }
    }
}

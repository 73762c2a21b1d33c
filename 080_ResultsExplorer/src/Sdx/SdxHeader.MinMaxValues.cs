/*
 * Computes the minimum and maximum result values for one load case across all elements of a Revit
 * ResultsPackage, and fills the header's result list from them. The query methods cover surfaces,
 * bars, bar and surface nodes, reactions and their envelopes, and return their results through out
 * parameters. Each query asks the package for graphs or node results for package.ElementIds under
 * a single case id, then folds every value into running extremes. Most queries seed these extremes
 * with double.MaxValue and double.MinValue and return 0 and 0 when nothing comes back. The
 * SetHeaderResultsOther methods walk a list of measurement descriptions and the LoadCase
 * collection. For each measurement they create one SdxResultInfo holding SdxExtreme entries filled
 * by those queries, then append it to Result.
 */
using System;
using System.Linq;
using ResultsExplorer.Sdx;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ResultsBuilder;
using Autodesk.Revit.DB.ResultsBuilder.RemoteResults; 
using AdpSDKCSharpWrapper;

namespace ResultsExplorer.Sdx
{
    /// <summary>
    /// Sap Data Exchange header to store metadata
    /// as loadcases, results etc.
    /// </summary>
    public partial class SdxHeader : SdxMultiFormatItem
    {
        #region Functions
        /// <summary>
        /// Requests surface graphs of one result type for every element in the package under one
        /// load case. It then folds each graph's value list into running extremes seeded with
        /// double.MaxValue and double.MinValue, so the first matching graph always replaces the
        /// seeds. Graphs whose ResultType differs from resType are skipped, and an empty graph list
        /// gives 0 and 0. If graphs come back but none match, the seeds themselves are returned.
        /// </summary>
        public void GetMinMaxValuesSurfaces(SurfaceResultType resType, ResultsPackage package, ElementId idRevitCase, out double minVal, out double maxVal)
        { 
            minVal = double.MaxValue;
            maxVal = double.MinValue;

            IList<SurfaceGraph> graphs = null;  
            List<SurfaceResultType> resultTypes = new List<SurfaceResultType>() { resType };
             
            graphs = package.GetSurfaceGraphs(package.ElementIds, new List<ElementId>() { idRevitCase }, resultTypes); 

            if (graphs.Count == 0)
            { 
                minVal = 0.0;
                maxVal = 0.0;

                return; 
            }

            double graphMaxVal = 0.0;
            double graphMinVal = 0.0; 

            foreach (SurfaceGraph graph in graphs)
            {
                if (resType == graph.ResultType)
                {
                    // LINQ Max and Min on a double sequence throw InvalidOperationException when
                    // the sequence is empty, so each matching graph is expected to carry at least
                    // one value.
                    graphMaxVal = graph.Values.Max();
                    graphMinVal = graph.Values.Min();

                    if (graphMaxVal > maxVal)
                    {
                        maxVal = graphMaxVal;
                    }

                    if (graphMinVal < minVal)
                    {
                        minVal = graphMinVal;
                    }
                }

            }


            // For the four capacity result types, a negative minimum is folded into the maximum as
            // its absolute value and the minimum is clamped to zero, so the reported range always
            // starts at 0. Values from -3 to 2 give min 0 and max 3, while values from -1 to 4
            // give min 0 and max 4.
            if (resType == SurfaceResultType.SurfaceCapacityRatioGreater || resType == SurfaceResultType.SurfaceCapacityRatioLess ||
                resType == SurfaceResultType.SurfacePercentCapacityGreater || resType == SurfaceResultType.SurfacePercentCapacityLess)
            {
                if (minVal < 0.0)
                {
                    graphMaxVal = Math.Abs(minVal);
                    minVal = 0.0;

                    if (graphMaxVal > maxVal)
                    {
                        maxVal = graphMaxVal;
                    }
                }
            }
        }

        /// <summary>
        /// Fetches surface graphs by result name in SI units for one case. Unlike the typed
        /// overload it applies no ResultType filter, so every returned graph counts toward the
        /// extremes.
        /// </summary>
        public void GetMinMaxValuesSurfaces(string resultName, ResultsPackage package, ElementId idRevitCase, out double minVal, out double maxVal)
        {
            // Seeding with 0.0 rather than the type extremes means the range always includes zero.
            // Graph values from 2 to 5 give min 0 and max 5, and values from -4 to -1 give min -4
            // and max 0.
            minVal = 0.0;
            maxVal = 0.0;

            IList<SurfaceGraph> graphs = package.GetSurfaceGraphs(package.ElementIds, 
                new List<ElementId>() { idRevitCase }, new List<string>() { resultName }, 
                new SurfaceGraphParameters(UnitsSystem.SI));

            if (graphs.Count == 0)
            {
                minVal = 0.0;
                maxVal = 0.0;

                return;
            }

            double graphMaxVal = 0.0;
            double graphMinVal = 0.0;

            foreach (SurfaceGraph graph in graphs)
            { 
                graphMaxVal = graph.Values.Max();
                graphMinVal = graph.Values.Min();

                if (graphMaxVal > maxVal)
                {
                    maxVal = graphMaxVal;
                }

                if (graphMinVal < minVal)
                {
                    minVal = graphMinVal;
                }
            }
        }

         
        /// <summary>
        /// Bar counterpart of the name-based surface query. It reads line graphs in SI units and
        /// takes the extremes of the V coordinate of each point across all returned graphs, with no
        /// ResultType filter. Because the seeds are the double extremes, results follow the data
        /// exactly: points with V from 2 to 5 give min 2 and max 5.
        /// </summary>
        public void GetMinMaxValuesBars(string resultName, ResultsPackage package, ElementId idRevitCase, out double minVal, out double maxVal)
        { 
            minVal = double.MaxValue;
            maxVal = double.MinValue;

            IList<LineGraph> graphs = package.GetLineGraphs(package.ElementIds, 
                new List<ElementId>() { idRevitCase }, new List<string>() { resultName }, 
                new LineGraphParameters(UnitsSystem.SI));

            if (graphs.Count == 0)
            {
                minVal = 0.0;
                maxVal = 0.0;

                return;
            }

            double graphMaxVal = 0.0;
            double graphMinVal = 0.0;

            foreach (LineGraph graph in graphs)
            {
                graphMaxVal = graph.Points.Max(q => q.V);
                graphMinVal = graph.Points.Min(q => q.V);

                if (graphMaxVal > maxVal)
                {
                    maxVal = graphMaxVal;
                }

                if (graphMinVal < minVal)
                {
                    minVal = graphMinVal;
                }
            }
        }

        /// <summary>
        /// Reads line graph envelopes of one linear result type for one case and keeps only graphs
        /// whose ResultType equals resType. Which side of the envelope is read depends on
        /// envelopeType, and the other output is pinned to zero.
        /// </summary>
        public void GetMinMaxValuesBarsEnvelope(SdxData.EEnvelopeType envelopeType, LinearResultType resType, 
                                                ResultsPackage package, ElementId idRevitCase, 
                                                out double minVal, out double maxVal)
        {
            minVal = double.MaxValue;
            maxVal = double.MinValue;

            IList<LineGraphEnvelope> graphs = null;
            List<LinearResultType> resultTypes = new List<LinearResultType>() { resType };
             
            graphs = package.GetLineGraphsEnvelopes(package.ElementIds, new List<ElementId>() { idRevitCase }, 
                                                    resultTypes);
             

            if (graphs.Count == 0)
            {
                minVal = 0.0;
                maxVal = 0.0;

                return;
            }

            double graphMaxVal = 0.0;
            double graphMinVal = 0.0; 

            foreach (LineGraphEnvelope graph in graphs)
            {
                if (resType == graph.ResultType)
                {
                    switch (envelopeType)
                    {
                        // I_ENV_BOTTOM collects the largest GetTopMaxValue over the matching
                        // graphs and sets the minimum to zero. This branch therefore yields a
                        // range from 0 up to that largest top value.
                        case SdxData.EEnvelopeType.I_ENV_BOTTOM:

                            graphMaxVal = graph.GetTopMaxValue();
                            
                            if (graphMaxVal > maxVal)
                            {
                                maxVal = graphMaxVal;
                            }

                            minVal = 0.0;

                            break;

                        // I_ENV_TOP mirrors it: the minimum is the smallest GetBottomMinValue and
                        // the maximum is set to zero. Any other envelope type matches neither
                        // case, so minVal and maxVal keep their double.MaxValue and
                        // double.MinValue seeds.
                        case SdxData.EEnvelopeType.I_ENV_TOP:

                            graphMinVal = graph.GetBottomMinValue();

                            if (graphMinVal < minVal)
                            {
                                minVal = graphMinVal;
                            }

                            maxVal = 0.0;

                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Typed counterpart of the name-based bar query. It requests line graphs of one linear
        /// result type without passing units and keeps only graphs whose ResultType equals resType.
        /// If graphs are returned but none match, the outputs keep their seeds, double.MaxValue and
        /// double.MinValue.
        /// </summary>
        public void GetMinMaxValuesBars(LinearResultType resType, ResultsPackage package, ElementId idRevitCase, out double minVal, out double maxVal)
        {
            minVal = double.MaxValue;
            maxVal = double.MinValue;

            IList<LineGraph> graphs  
                         = null;

            List<LinearResultType> resultTypes = new List<LinearResultType>() { resType };
             

            graphs = package.GetLineGraphs(package.ElementIds, new List<ElementId>() { idRevitCase }, resultTypes);

            if (graphs.Count == 0)
            {
                minVal = 0.0;
                maxVal = 0.0;

                return;
            }

            double graphMaxVal = 0.0;
            double graphMinVal = 0.0;

            foreach (LineGraph graph in graphs)
            {
                if (resType == graph.ResultType)
                {
                    // The extremes are taken over the V coordinate of each point, the same
                    // reduction the name-based overload uses.
                    graphMaxVal = graph.Points.Max(q => q.V);
                    graphMinVal = graph.Points.Min(q => q.V);

                    if (graphMaxVal > maxVal)
                    {
                        maxVal = graphMaxVal;
                    }

                    if (graphMinVal < minVal)
                    {
                        minVal = graphMinVal;
                    }
                }
            }

        }

       
        /// <summary>
        /// Bar node results carry one scalar Value each, so the same number feeds both the max and
        /// the min comparison. Three matching nodes with values -1, 4 and 2 give min -1 and max 4.
        /// </summary>
        public void GetMinMaxValuesBarsNode(LinearResultType resType, ResultsPackage package, ElementId idRevitCase, out double minVal, out double maxVal)
        {
            minVal = double.MaxValue;
            maxVal = double.MinValue;

            IList<BarNodeResult> graphs =null;
            List<LinearResultType> resultTypes = new List<LinearResultType>() { resType };

            graphs = package.GetBarNodeResults(package.ElementIds, new List<ElementId>() { idRevitCase }, resultTypes);

            if (graphs.Count == 0)
            {
                minVal = 0.0;
                maxVal = 0.0;

                return;
            }

            foreach (BarNodeResult graph in graphs)
            {
                if (resType == graph.ResultType)
                {
                    double graphMaxVal = graph.Value;
                    double graphMinVal = graph.Value;

                    if (graphMaxVal > maxVal)
                    {
                        maxVal = graphMaxVal;
                    }

                    if (graphMinVal < minVal)
                    {
                        minVal = graphMinVal;
                    }
                }
            }
        }

         
        /// <summary>
        /// Reads surface envelopes of one result type for one case. I_ENV_BOTTOM reduces each
        /// envelope's MaxValues list and I_ENV_TOP reduces its MinValues list. There is no
        /// emptiness check and no ResultType filter here. With no envelopes returned, the outputs
        /// stay at double.MaxValue and double.MinValue rather than 0.
        /// </summary>
        public void GetMinMaxValuesSurfaceEnvelope(SurfaceResultType resType, SdxData.EEnvelopeType envType, ResultsPackage package, ElementId idRevitCase, out double minVal, out double maxVal)
        { 
            minVal = double.MaxValue;
            maxVal = double.MinValue;

            IList<SurfaceGraphEnvelope> graphs = null;
            List<SurfaceResultType> resultTypes = new List<SurfaceResultType> { resType };
             
            graphs = package.GetSurfaceGraphsEnvelopes(package.ElementIds, new List<ElementId>() { idRevitCase }, resultTypes);

            // These locals carry over between loop passes. For an envelope type matching neither
            // case, the 0.0 starting values are compared on every pass, so min 0 and max 0 come
            // out as soon as any envelope exists.
            double graphMaxVal = 0.0;
            double graphMinVal = 0.0;

            foreach (SurfaceGraphEnvelope graph in graphs)
            {
                switch (envType)
                {
                    case SdxData.EEnvelopeType.I_ENV_BOTTOM:

                        graphMaxVal = graph.MaxValues.Max();
                        graphMinVal = graph.MaxValues.Min(); 

                        break;

                    case SdxData.EEnvelopeType.I_ENV_TOP:

                        graphMaxVal = graph.MinValues.Max();
                        graphMinVal = graph.MinValues.Min(); 

                        break;
                }

                if (graphMaxVal > maxVal)
                {
                    maxVal = graphMaxVal;
                }

                if (graphMinVal < minVal)
                {
                    minVal = graphMinVal;
                }
            }
        }
         
         
        /// <summary>
        /// Surface node counterpart of GetMinMaxValuesBarsNode: each matching node contributes its
        /// single Value to both extremes, and an empty list gives 0 and 0.
        /// </summary>
        public void GetMinMaxValuesSurfsNode(SurfaceResultType resType, ResultsPackage package, ElementId idRevitCase, out double minVal, out double maxVal)
        {
            minVal = double.MaxValue;
            maxVal = double.MinValue;

            IList<SurfaceNodeResult> graphs =null;
            List<SurfaceResultType> resultTypes = new List<SurfaceResultType> { resType };
             
            graphs = package.GetSurfaceNodeResults(package.ElementIds, new List<ElementId>() { idRevitCase }, resultTypes);

            if (graphs.Count == 0)
            {
               minVal = 0.0;
               maxVal = 0.0;

               return;
            }

            foreach (SurfaceNodeResult graph in graphs)
            {
                if (resType == graph.ResultType)
                {
                    double graphMaxVal = graph.Value;
                    double graphMinVal = graph.Value;

                    if (graphMaxVal > maxVal)
                    {
                        maxVal = graphMaxVal;
                    }

                    if (graphMinVal < minVal)
                    {
                        minVal = graphMinVal;
                    }
                }
            }
        }

        /// <summary>
        /// Reads node results by measurement name in SI units and reduces only one vector
        /// component, picked by dir: 0 for X, 1 for Y, 2 for Z. The extremes start at the double
        /// limits, so a single node with Value (2, -1, 7) and dir 1 gives min -1 and max -1.
        /// </summary>
        public void GetMinMaxValuesReactions(int dir, string resName, ResultsPackage package, ElementId idRevitCase, out double minVal, out double maxVal)
        {
            minVal = double.MaxValue;
            maxVal = double.MinValue;

            IList<NodeResult> reactions = null;

            reactions = package.GetNodeResults(package.ElementIds, new List<ElementId>() { idRevitCase }, resName, UnitsSystem.SI);
            
            if (reactions.Count == 0)
            {
                 
                minVal = 0.0;
                maxVal = 0.0;

                return;
            }

            foreach (NodeResult reaction in reactions)
            { 
                double val = 0.0;
                double valMin = 0.0;

                switch (dir)
                {
                    case 0:

                        valMin = reaction.Value.X;
                        val = reaction.Value.X;

                        break;

                    case 1:

                        valMin = reaction.Value.Y;
                        val = reaction.Value.Y;

                        break;

                    case 2:

                        valMin = reaction.Value.Z;
                        val = reaction.Value.Z;

                        break;

                    // Any other dir leaves val and valMin at 0.0. Every node then contributes
                    // zero, and a nonempty list yields min 0 and max 0.
                    default:

                        break;
                }
 
                minVal = Math.Min(minVal, valMin);
                maxVal = Math.Max(maxVal, val); 
            } 
        }
         

         
        /// <summary>
        /// Same component reduction as the name-based overload, but node results are selected by
        /// NodeResultType and no units are passed. Empty results give 0 and 0, and dir outside 0 to
        /// 2 gives 0 and 0 for a nonempty list.
        /// </summary>
        public void GetMinMaxValuesReactions(int dir, NodeResultType resType, ResultsPackage package, ElementId idRevitCase, out double minVal, out double maxVal)
        {
            minVal = double.MaxValue;
            maxVal = double.MinValue;

            IList<NodeResult> reactions = null;

            reactions = package.GetNodeResults(package.ElementIds, new List<ElementId>() { idRevitCase }, resType);

            if (reactions.Count == 0)
            {
                
                minVal = 0.0;
                maxVal = 0.0;

                return;
            }

            foreach (NodeResult reaction in reactions)
            {

                double val = 0.0;
                double valMin = 0.0;

                switch (dir)
                {
                    case 0:

                        valMin = reaction.Value.X;
                        val = reaction.Value.X;

                        break;

                    case 1:

                        valMin = reaction.Value.Y;
                        val = reaction.Value.Y;

                        break;

                    case 2:

                        valMin = reaction.Value.Z;
                        val = reaction.Value.Z;

                        break;

                    default:

                        break;
                }

                minVal = Math.Min(minVal, valMin);
                maxVal = Math.Max(maxVal, val);
            }
        }
        /// <summary>
        /// Tracks the X, Y and Z components independently, so the min and max vectors can combine
        /// components taken from different nodes. Bottom values (1,5,0) and (3,2,0) give min
        /// (1,2,0) and max (3,5,0). There is no emptiness check: an empty list, or an envelope type
        /// other than the two handled, yields vectors built from double.MaxValue and
        /// double.MinValue.
        /// </summary>
        public void GetMinMaxValuesReactionsEnvelope(NodeResultType resType, SdxData.EEnvelopeType envType, ResultsPackage package, ElementId idCase, out XYZ minVal, out XYZ maxVal)
        {
            double minX = double.MaxValue;
            double maxX = double.MinValue;

            
            double minY = double.MaxValue;
            double maxY = double.MinValue;

            double minZ = double.MaxValue;
            double maxZ = double.MinValue;

            IList<NodeResultEnvelope> results = package.GetNodeResultsEnvelope(package.ElementIds, new List<ElementId>() { idCase }, resType);

            foreach (NodeResultEnvelope result in results)
            {
                switch (envType)
                {
                    // I_ENV_BOTTOM reads each envelope's BottomValue, and I_ENV_TOP below reads
                    // its TopValue, with identical per-component comparisons.
                    case SdxData.EEnvelopeType.I_ENV_BOTTOM:

                        if (minX > result.BottomValue.X)
                        {
                            minX = result.BottomValue.X;
                        }

                        if (maxX < result.BottomValue.X)
                        {
                            maxX = result.BottomValue.X;
                        }

                        if (minY > result.BottomValue.Y)
                        {
                            minY = result.BottomValue.Y;
                        }

                        if (maxY < result.BottomValue.Y)
                        {
                            maxY = result.BottomValue.Y;
                        }

                        if (minZ > result.BottomValue.Z)
                        {
                            minZ = result.BottomValue.Z;
                        }

                        if (maxZ < result.BottomValue.Z)
                        {
                            maxZ = result.BottomValue.Z;
                        }

                        break;

                    case SdxData.EEnvelopeType.I_ENV_TOP:

                        if (minX > result.TopValue.X)
                        {
                            minX = result.TopValue.X;
                        }

                        if (maxX < result.TopValue.X)
                        {
                            maxX = result.TopValue.X;
                        }

                        if (minY > result.TopValue.Y)
                        {
                            minY = result.TopValue.Y;
                        }

                        if (maxY < result.TopValue.Y)
                        {
                            maxY = result.TopValue.Y;
                        }

                        if (minZ > result.TopValue.Z)
                        {
                            minZ = result.TopValue.Z;
                        }

                        if (maxZ < result.TopValue.Z)
                        {
                            maxZ = result.TopValue.Z;
                        }

                        break;
                }
            }

            minVal = new XYZ(minX, minY, minZ);
            maxVal = new XYZ(maxX, maxY, maxZ);
        }
         
        /// <summary>
        /// Builds one SdxResultInfo per measurement, without envelope, and one SdxExtreme per entry
        /// in LoadCase. The extremes are filled from the X component of the node results, and each
        /// info is appended to Result. Always returns true, including for an empty measurement
        /// list.
        /// </summary>
        protected bool SetHeaderResultsOtherNode(IList<Autodesk.Revit.DB.ResultsBuilder.MeasurementDescription> measurements, ResultsPackage package)
        {
              
            int idPhysical = 0;
            int idMeasure = 0;
            foreach (MeasurementDescription measurement in measurements)
            {
                SdxResultInfo resInfo = SdxResultInfo.Create(Result);
                resInfo.HasEnvelope = false;
                // MeasureType and IdPhysical are offset by the measurement's position in the list,
                // and the two counters always advance together. The third measurement gets
                // MeasureType 6002 and an IdPhysical equal to the I_RES_OTHER_NODE value plus 2.
                resInfo.MeasureType = 6000 + idMeasure;
                resInfo.Physical = SdxData.EPhysical.I_RES_OTHER_NODE;
                resInfo.IdPhysical = (int)resInfo.Physical + idPhysical;
                idPhysical++;
                idMeasure++;

                foreach (SdxLoadCase loadCase in LoadCase)
                {
                    SdxExtreme ext = SdxExtreme.Create(resInfo);

                    // A global measurement gets case id -1 and is queried with a null case id, so
                    // every load case entry for it repeats the same range. Other measurements take
                    // the id of the load case being processed.
                    if (MeasurementDependencyType.Global != measurement.DependencyType)
                    {
                        ext.IdLoadCase = loadCase.Id;
                    }
                    else
                    {
                        ext.IdLoadCase = new ElementId(-1L);
                    }

                    double minVal = 0.0;
                    double maxVal = 0.0;

                    if (measurement.DependencyType == MeasurementDependencyType.Global)
                    {
                        // Direction 0 means only the X component of each node result is reduced.
                        GetMinMaxValuesReactions(0, measurement.Name, package, null, out minVal, out maxVal);
                    }
                    else
                    {
                        GetMinMaxValuesReactions(0, measurement.Name, package, ext.IdLoadCase, out minVal, out maxVal);
                    }

                    ext.Max = maxVal;
                    ext.MinValue = minVal;
                    resInfo.LoadCaseExtremes.Add(ext); 
                }

                Result.Add(resInfo);
            }

            return true;
        }

        /// <summary>
        /// Builds the same Result structure as the package overload, with the same MeasureType and
        /// IdPhysical numbering. Every extreme takes the id of its load case, global measurements
        /// included. Each extreme is stored with min 0 and max 0, and the method always returns
        /// true.
        /// </summary>
        protected bool SetHeaderResultsOtherNode(IList<Autodesk.Revit.DB.ResultsBuilder.MeasurementDescription> measurements,
                                              Autodesk.Revit.DB.ResultsBuilder.RemoteResults.ResultsPackageDescriptor packageRemote)
        {

            int idPhysical = 0;
            int idMeasure = 0;
            foreach (MeasurementDescription measurement in measurements)
            {
                SdxResultInfo resInfo = SdxResultInfo.Create(Result);
                resInfo.HasEnvelope = false;
                resInfo.MeasureType = 6000 + idMeasure;
                resInfo.Physical = SdxData.EPhysical.I_RES_OTHER_NODE;
                resInfo.IdPhysical = (int)resInfo.Physical + idPhysical;
                idPhysical++;
                idMeasure++;

                foreach (SdxLoadCase loadCase in LoadCase)
                {
                    SdxExtreme ext = SdxExtreme.Create(resInfo);
                    ext.IdLoadCase = loadCase.Id;

                     double minVal = 0.0;
                     double maxVal = 0.0;
                     
                    ext.Max = maxVal;
                    ext.MinValue = minVal;
                    resInfo.LoadCaseExtremes.Add(ext);
                }

                Result.Add(resInfo);
            }

            return true;
        }
         
        /// <summary>
        /// Bar counterpart of SetHeaderResultsOtherNode, numbering MeasureType from 4000 and using
        /// I_RES_OTHER_BAR. It returns false for an empty measurement list. Otherwise it creates
        /// exactly one extreme per measurement, for the first entry in LoadCase. LoadCase must
        /// therefore hold at least one entry whenever measurements exist.
        /// </summary>
        protected bool SetHeaderResultsOtherBar(IList<Autodesk.Revit.DB.ResultsBuilder.MeasurementDescription> measurements, ResultsPackage package)
        {
            if (measurements.Count == 0)
            {
                return false;
            }

            int idPhysical = 0;
            int idMeasure = 0;            
            foreach (MeasurementDescription measurement in measurements)
            { 
                SdxResultInfo resInfo = SdxResultInfo.Create(Result);
                resInfo.HasEnvelope = false;
                resInfo.MeasureType = 4000 + idMeasure;
                resInfo.Physical = SdxData.EPhysical.I_RES_OTHER_BAR;
                resInfo.IdPhysical = (int)resInfo.Physical + idPhysical;
                idPhysical++;
                idMeasure++;

                // Only the first load case is used, so a second load case never receives extremes
                // for these bar measurements.
                SdxLoadCase loadCase = LoadCase[0];

                {
                    SdxExtreme ext = SdxExtreme.Create(resInfo);
                    if (MeasurementDependencyType.Global != measurement.DependencyType)
                    {
                        ext.IdLoadCase = loadCase.Id;
                    }
                    else
                    { 
                        ext.IdLoadCase = new ElementId(-1L);
                    }
                    double minVal = 0.0;
                    double maxVal = 0.0;
                     
                    // Global measurements are queried with a null case id and stored with case id
                    // -1. Others are queried for the first load case's id, through the name-based
                    // bar query that reads each graph's V values.
                    if (measurement.DependencyType == MeasurementDependencyType.Global)
                    {
                        GetMinMaxValuesBars(measurement.Name, package, null, out minVal, out maxVal);
                    }
                    else
                    {
                        GetMinMaxValuesBars(measurement.Name, package, loadCase.Id, out minVal, out maxVal);
                    }
                      
                    ext.Max = maxVal;
                    ext.MinValue = minVal;
                    resInfo.LoadCaseExtremes.Add(ext);
                }

                Result.Add(resInfo);
            }

            return true;
        }
        #endregion Functions
    }
}

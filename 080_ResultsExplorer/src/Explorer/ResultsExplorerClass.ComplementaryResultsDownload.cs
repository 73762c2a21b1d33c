/*
 * Turns a finished download for one physical result and one load case into display data. It opens
 * the remote results package, or rebuilds it from its descriptor. It then runs up to five envelope
 * queries: bar line graphs, node results, bar nodes, surface nodes and surface graphs. Each
 * non-empty query records the load case's extremes in Project_Header.Result and widens the range
 * in Project_Header.Measure. It then turns envelope points into SdxPhysicalValue entries, and for
 * node-like results also into SdxNode objects passed to Add. Everything gathers in one
 * SdxPhysical, which is published under a lock; if nothing was found, an error is reported once.
 */
using Autodesk.Revit;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ResultsBuilder;
using Autodesk.Revit.DB.ResultsBuilder.RemoteResults;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using ResultsExplorer.Avf;
using ResultsExplorer.Dialog;
using ResultsExplorer.Resources;
using ResultsExplorer.Sdx;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;

namespace ResultsExplorer.Explorer
{
    /// <summary>
    /// Contain algorithm for results explorer.
    /// </summary>
    public partial class ResultsExplorerClass : AvfClient, System.Windows.Forms.IWin32Window, IDisposable
    {
        /// <summary>
        /// encapsule download complementary data
        /// </summary>
        protected virtual void Downloader_OnCompleting_ResultComplementary(DialogProgressCallbackManager.Callback progressCallback, Guid packageName, ElementId idLoadCase = null,int idPhysical = 0, string physicalName = null)
        {
            // bResults becomes true once any section's query returns at least one envelope, even
            // if no value is then added. At the end it decides between publishing the collected
            // values and reporting that no results exist.
            bool bResults = false;
            // Every section that runs appends into this one object, and it is the only thing
            // published at the end.
            SdxPhysical physicalValueXYZ = SdxPhysical.Create();
            RemoteResultsAccess access = RemoteResultsAccess.CreateRemoteResultsAccess(RevitDocument);
            // The package is looked up by its Guid. When that gives null it is rebuilt from the
            // descriptor, and when the descriptor is also null the method returns with nothing
            // recorded.
            ResultsPackage result = access.GetResultsPackage(packageName);
            ResultsPackageDescriptor descriptor = access.GetResultsPackageDescriptor(packageName); //get descriptor if expired or null
            if (result == null)
            {
                if (descriptor == null)
                {
                    return;
                }
                if (descriptor != null)
                {
                    result = access.CreateResultsPackage(descriptor);
                }
            }


            // Every query below is limited to this single load case; the id goes into the list as
            // given, even when it is the null default.
            List<ElementId> loadcasesIdsRevit = new List<ElementId>();
            loadcasesIdsRevit.Add(idLoadCase);

            // Any physical id at or above I_RES_OTHER_BAR is stored as I_RES_OTHER_BAR, so such
            // ids share one key when published. idPhysical itself is still passed unchanged to the
            // converters and used to index Project_Header.Result.
            if (idPhysical >= (int)SdxData.EPhysical.I_RES_OTHER_BAR)
                physicalValueXYZ.Id = SdxData.EPhysical.I_RES_OTHER_BAR;
            else
                physicalValueXYZ.Id = (SdxData.EPhysical)idPhysical;
            physicalValueXYZ.IdLoadCase = idLoadCase;

            // envelopeType decides, in every section below, whether bottom or top data is read.
            SdxData.EEnvelopeType envelopeType = SdxData.GetEnvelopeTypeFromPhysical(physicalValueXYZ.Id);

            LineGraphParameters lineGraphParams = new LineGraphParameters(UnitsSystem.Field);
            // id is shared by all sections and is not reset between elements. Where an element's
            // category leaves it unassigned, the value from an earlier element is used, or -1 if
            // none set it.
            long id = -1;

            List<LinearResultType> linearType = new List<LinearResultType>();
            // Each section runs only when its converter maps idPhysical to something other than
            // NaN. Nothing here stops more than one section from running, and all of them append
            // to the same physicalValueXYZ.
            LinearResultType barType = ConvertBarTypeResultsEnvelopeSdxToResBuilder(idPhysical);
            linearType.Add(barType);

            if (barType != LinearResultType.NaN)
            {
                // The query covers every element in the package; filtering by category happens per
                // envelope below.
                IList<LineGraphEnvelope> resultsEnvelopes = result.GetLineGraphsEnvelopes(result.ElementIds.ToList(), loadcasesIdsRevit, linearType);
                if (resultsEnvelopes.Count > 0)
                {
                    bResults = true;

                    // Single throws InvalidOperationException when no load case, or more than one,
                    // has this id.
                    SdxLoadCase loadCase = Project_Header.LoadCase.Single(s => s.Id.Equals(idLoadCase));
                    // The extreme is computed only the first time for this physical and load case.
                    // A later call keeps the stored values and does not touch the measure range
                    // again.
                    if (!Project_Header.Result[idPhysical].LoadCaseExtremes.Keys.Contains(loadCase.Id))
                    {
                        double localMin = 0, localMax = 0;
                        Project_Header.GetMinMaxValuesBarsEnvelope(envelopeType, barType, result, idLoadCase, out localMin, out localMax);//made for the other type of envelopes ,not only MEMBER_DESIGN_FORCE
                        // Displacement types are recognised by enum order: any type from BarDispW1
                        // to BarDispU2 has its extremes scaled by 1e-06, the same factor applied
                        // to each point's Value below.
                        if (LinearResultType.BarDispW1 <= linearType[0] && linearType[0] <= LinearResultType.BarDispU2)
                        {
                            localMin *= 1e-06; localMax *= 1e-06;
                        };
                        SdxResultInfo resultCase = Project_Header.Result[idPhysical];
                        SdxExtreme extreme = SdxExtreme.Create(resultCase);
                        extreme.IdLoadCase = loadCase.Id;
                        extreme.MinValue = localMin;
                        extreme.Max = localMax;
                        resultCase.LoadCaseExtremes.Add(extreme);

                        // The measure range across load cases only grows: a stored MaxValue of 5
                        // with localMax 8 becomes 8, while localMax 3 leaves it at 5.
                        Project_Header.Measure[resultCase.MeasureType].MaxValue = Math.Max(
                            Project_Header.Measure[resultCase.MeasureType].MaxValue,
                            localMax);

                        Project_Header.Measure[resultCase.MeasureType].MinValue = Math.Min(
                            Project_Header.Measure[resultCase.MeasureType].MinValue,
                            localMin);
                    }
                    // ipoint numbers the points within one member and is reset after each
                    // envelope, so IdNode restarts at 1 for every member.
                    int ipoint = 0;
                    foreach (LineGraphEnvelope linEnv in resultsEnvelopes)
                    {
                        Element element = RevitDocument.GetElement(linEnv.ElementId);
                        long category = element.Category.Id.Value;
                        // Only envelopes of these six categories produce values; any other element
                        // is skipped, though ipoint is still reset.
                        if (category == -2009662L ||
                            category == -2009636L ||
                            category == -2009633L ||
                            category == -2009630L ||
                            category == -2001330L ||
                            category == -2001320L)
                        {
                            AnalyticalMember analMember = null;
                            analMember = element as AnalyticalMember;
                            // For these three categories the id is read through the
                            // AnalyticalMember cast; for the other three it comes straight from
                            // the element.
                            if (category == -2009630L ||
                                category == -2009636L ||
                                category == -2009633L)
                            {
                                id = analMember.Id.Value;
                            }
                            else
                            {
                                id = element.Id.Value;
                            }
                            // Values are added only for an AnalyticalMember, because its curve is
                            // what places each point.
                            if (analMember != null)
                            {
                                Curve memberCurve = analMember.GetCurve();
                                XYZ memberStart = memberCurve.GetEndPoint(0);
                                XYZ pointOnElement = null;
                                double lineLenght = memberCurve.Length;
                                double relativePos = 0;
                                // A bottom envelope reads BottomValues and any other type reads
                                // TopValues. Each UV carries the position along the member in U
                                // and the result in V.
                                foreach (UV uv in envelopeType == SdxData.EEnvelopeType.I_ENV_BOTTOM ? linEnv.BottomValues : linEnv.TopValues)
                                {
                                    ipoint++;
                                    // U is a distance in metres while Length is in feet, so the
                                    // length is converted before dividing. For a 10 ft member
                                    // (3.048 m), U = 1.524 gives 0.5 and U = 3.2 gives 1.05,
                                    // clamped to 1.
                                    relativePos = uv.U / (lineLenght * 0.3048);
                                    if (relativePos < 0)
                                        relativePos = 0;
                                    if (relativePos > 1)
                                        relativePos = 1;
                                    // With normalized set to true, Evaluate maps 0 to the curve
                                    // start and 1 to its end, which is why the ratio is clamped to
                                    // that range.
                                    pointOnElement = memberCurve.Evaluate(relativePos, true);
                                    var pointX = pointOnElement.X * 0.3048;
                                    var pointY = pointOnElement.Y * 0.3048;
                                    var pointZ = pointOnElement.Z * 0.3048;

                                    SdxPhysicalValue physicalValue = new SdxPhysicalValue();

                                    // This uses the same enum-range test as the extremes, so
                                    // stored values and extremes share one scale.
                                    if (barType >= LinearResultType.BarDispW1 && barType <= LinearResultType.BarDispU2)
                                    {
                                        physicalValue.Value = uv.V * 1e-06;
                                    }
                                    else
                                    {
                                        physicalValue.Value = uv.V;
                                    }
                                    // ValueXYZ carries the unscaled V in Z, even when Value was
                                    // scaled above.
                                    physicalValue.ValueXYZ = new XYZ(0, 0, uv.V);
                                    physicalValue.IdNode = ipoint;
                                    physicalValue.IdRevit = id;
                                    XYZ p = new XYZ(pointX, pointY, pointZ);
                                    // Point holds the curve point as Evaluate returned it, in
                                    // Revit's internal feet.
                                    physicalValue.Point = pointOnElement;

                                    physicalValueXYZ.Add(physicalValue);
                                }
                            }

                        }
                        ipoint = 0;
                    }
                }
            }

            // Node results list.
            int icode = 0;
            // icode is not reset between the node, bar node and surface node sections, so their
            // node numbers run on from one another; the surface graph section restarts it.
            NodeResultType nodeType = ConvertNodeTypeResultsEnvelopeSdxToResBuilder(idPhysical);
            if (nodeType != NodeResultType.NaN)
            {
                // Node envelopes give one XYZ per element for bottom and one for top.
                IList<NodeResultEnvelope> resultsEnvelopes = result.GetNodeResultsEnvelope(result.ElementIds.ToList(), loadcasesIdsRevit, nodeType);
                if (resultsEnvelopes.Count > 0)
                {
                    bResults = true;
                    SdxLoadCase loadCase = Project_Header.LoadCase.Single(s => s.Id.Equals(idLoadCase));
                    // Same first-time rule as the line-graph section: an existing extreme for this
                    // load case is left as it is.
                    if (!Project_Header.Result[idPhysical].LoadCaseExtremes.Keys.Contains(loadCase.Id))
                    {
                        XYZ localMin = new XYZ(); XYZ localMax = new XYZ();
                        // Here the extremes come back as XYZ values, one component per axis; the
                        // switch below keeps just one component.
                        Project_Header.GetMinMaxValuesReactionsEnvelope(nodeType, envelopeType, result, idLoadCase, out localMin, out localMax);
                        SdxResultInfo resultCase = Project_Header.Result[idPhysical];
                        SdxExtreme extreme = SdxExtreme.Create(resultCase);
                        extreme.IdLoadCase = loadCase.Id;

                        // The component depends only on the axis named in the id, for reactions
                        // and displacements alike, bottom or top. An id not listed leaves MinValue
                        // and Max as SdxExtreme.Create set them.
                        switch (physicalValueXYZ.Id)
                        {
                            case SdxData.EPhysical.I_EVT_REACTION_FX_BOTTOM:
                            case SdxData.EPhysical.I_EVT_REACTION_FX_TOP:
                            case SdxData.EPhysical.I_EVT_REACTION_MX_BOTTOM:
                            case SdxData.EPhysical.I_EVT_REACTION_MX_TOP:
                            case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UX_BOTTOM:
                            case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UX_TOP:
                            case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RX_BOTTOM:
                            case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RX_TOP:
                                extreme.MinValue = localMin.X;
                                extreme.Max = localMax.X;
                                break;
                            case SdxData.EPhysical.I_EVT_REACTION_FY_BOTTOM:
                            case SdxData.EPhysical.I_EVT_REACTION_FY_TOP:
                            case SdxData.EPhysical.I_EVT_REACTION_MY_BOTTOM:
                            case SdxData.EPhysical.I_EVT_REACTION_MY_TOP:
                            case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UY_BOTTOM:
                            case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UY_TOP:
                            case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RY_BOTTOM:
                            case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RY_TOP:
                                extreme.MinValue = localMin.Y;
                                extreme.Max = localMax.Y;
                                break;
                            case SdxData.EPhysical.I_EVT_REACTION_FZ_BOTTOM:
                            case SdxData.EPhysical.I_EVT_REACTION_FZ_TOP:
                            case SdxData.EPhysical.I_EVT_REACTION_MZ_BOTTOM:
                            case SdxData.EPhysical.I_EVT_REACTION_MZ_TOP:
                            case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UZ_BOTTOM:
                            case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UZ_TOP:
                            case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RZ_BOTTOM:
                            case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RZ_TOP:
                                extreme.MinValue = localMin.Z;
                                extreme.Max = localMax.Z;
                                break;
                        }

                        resultCase.LoadCaseExtremes.Add(extreme);

                        // The range is widened from the extreme rather than from localMin and
                        // localMax, since only the selected component counts.
                        Project_Header.Measure[resultCase.MeasureType].MaxValue = Math.Max(
                            Project_Header.Measure[resultCase.MeasureType].MaxValue,
                            extreme.Max);

                        Project_Header.Measure[resultCase.MeasureType].MinValue = Math.Min(
                            Project_Header.Measure[resultCase.MeasureType].MinValue,
                            extreme.MinValue);
                    }
                    foreach (NodeResultEnvelope nodeEnv in resultsEnvelopes)
                    {
                        // icode counts every envelope, including ones skipped below, so node
                        // numbers can have gaps.
                        icode++;
                        Element element = RevitDocument.GetElement(nodeEnv.ElementId);
                        // Only boundary conditions yield a value and a node, and both are placed
                        // at the condition's point.
                        if (element is BoundaryConditions)
                        {
                            long hostElem = 0;
                            BoundaryConditions bc = element as BoundaryConditions;
                            XYZ boundPoint = new XYZ(bc.Point.X, bc.Point.Y, bc.Point.Z);
                            // The host element id becomes the node's IdRelative, which links the
                            // node to its element because IdRevit is left at 0.
                            hostElem = bc.HostElementId.Value;

                            SdxPhysicalValue physicalValue = new SdxPhysicalValue();
                            // Unlike the extreme switch, this one picks bottom or top as well as
                            // the axis. For example, I_EVT_REACTION_FY_TOP reads TopValue.Y.
                            switch (physicalValueXYZ.Id)
                            {
                                case SdxData.EPhysical.I_EVT_REACTION_FX_BOTTOM:
                                case SdxData.EPhysical.I_EVT_REACTION_MX_BOTTOM:
                                case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UX_BOTTOM:
                                case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RX_BOTTOM:
                                    physicalValue.Value = nodeEnv.BottomValue.X;
                                    break;
                                case SdxData.EPhysical.I_EVT_REACTION_FX_TOP:
                                case SdxData.EPhysical.I_EVT_REACTION_MX_TOP:
                                case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UX_TOP:
                                case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RX_TOP:
                                    physicalValue.Value = nodeEnv.TopValue.X;
                                    break;
                                case SdxData.EPhysical.I_EVT_REACTION_FY_BOTTOM:
                                case SdxData.EPhysical.I_EVT_REACTION_MY_BOTTOM:
                                case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UY_BOTTOM:
                                case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RY_BOTTOM:
                                    physicalValue.Value = nodeEnv.BottomValue.Y;
                                    break;
                                case SdxData.EPhysical.I_EVT_REACTION_FY_TOP:
                                case SdxData.EPhysical.I_EVT_REACTION_MY_TOP:
                                case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UY_TOP:
                                case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RY_TOP:
                                    physicalValue.Value = nodeEnv.TopValue.Y;
                                    break;
                                case SdxData.EPhysical.I_EVT_REACTION_FZ_BOTTOM:
                                case SdxData.EPhysical.I_EVT_REACTION_MZ_BOTTOM:
                                case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UZ_BOTTOM:
                                case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RZ_BOTTOM:
                                    physicalValue.Value = nodeEnv.BottomValue.Z;
                                    break;
                                case SdxData.EPhysical.I_EVT_REACTION_FZ_TOP:
                                case SdxData.EPhysical.I_EVT_REACTION_MZ_TOP:
                                case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UZ_TOP:
                                case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RZ_TOP:
                                    physicalValue.Value = nodeEnv.TopValue.Z;
                                    break;
                            }
                            physicalValue.Point = boundPoint;
                            physicalValue.IdNode = icode;
                            physicalValue.IdRevit = 0L;
                            physicalValueXYZ.Add(physicalValue);
                            SdxNode jointNode = SdxNode.Create(null);
                            jointNode.IdRevit = 0;
                            jointNode.Id = icode;
                            jointNode.IdRobot = 0;
                            jointNode.IdRelative = hostElem;
                            // boundPoint is in feet; multiplying by 0.3048 gives the node metre
                            // coordinates.
                            jointNode.Set(boundPoint.X * 0.3048, boundPoint.Y * 0.3048, boundPoint.Z * 0.3048);
                            Add(jointNode);
                        }
                        else
                        {
                            // For any other element only the category is cast; no value or node is
                            // recorded.
                            BuiltInCategory category = (BuiltInCategory)element.Category.Id.Value;
                        }
                    }
                }
            }

            // Bar node and Bar Internal.
            LinearResultType nodeBarType = ConvertBarNodeTypeResultsEnvelopeSdxToResBuilder(idPhysical);

            if (nodeBarType != LinearResultType.NaN)
            {
                // Bar node envelopes give a position along the member plus a min and max value.
                IList<BarNodeResultEnvelope> resultsEnvelopes = result.GetBarNodeResultsEnvelopes(result.ElementIds.ToList(), loadcasesIdsRevit, new List<LinearResultType> { nodeBarType });

                if (resultsEnvelopes.Count > 0)
                {
                    bResults = true;
                    double localMin = 0, localMax = 0;
                    // Here the extremes are computed before the lookup and widen an existing
                    // extreme. A stored -2/4 with local -3/3 gives -3/4, and in that case the
                    // measure range is left unchanged.
                    Project_Header.GetMinMaxValuesBarsNode(nodeBarType, result, idLoadCase, out localMin, out localMax);

                    SdxLoadCase loadCase = Project_Header.LoadCase.Single(s => s.Id.Equals(idLoadCase));
                    if (Project_Header.Result[idPhysical].LoadCaseExtremes.Keys.Contains(loadCase.Id))
                    {
                        SdxExtreme extreme = Project_Header.Result[idPhysical].LoadCaseExtremes[loadCase.Id];
                        extreme.Max = Math.Max(extreme.Max, localMax);
                        extreme.MinValue = Math.Min(extreme.MinValue, localMin);
                    }
                    else
                    {
                        SdxResultInfo resultCase = Project_Header.Result[idPhysical];
                        SdxExtreme extreme = SdxExtreme.Create(resultCase);
                        extreme.IdLoadCase = loadCase.Id;
                        extreme.MinValue = localMin;
                        extreme.Max = localMax;
                        resultCase.LoadCaseExtremes.Add(extreme);

                        Project_Header.Measure[resultCase.MeasureType].MaxValue = Math.Max(
                            Project_Header.Measure[resultCase.MeasureType].MaxValue,
                            localMax);

                        Project_Header.Measure[resultCase.MeasureType].MinValue = Math.Min(
                            Project_Header.Measure[resultCase.MeasureType].MinValue,
                            localMin);
                    }

                    // icode continues from the node section, so bar node ids follow on after the
                    // support nodes.
                    foreach (BarNodeResultEnvelope nodeEnv in resultsEnvelopes)
                    {
                        icode++;
                        Element elem = RevitDocument.GetElement(nodeEnv.ElementId);
                        AnalyticalMember analMember = elem as AnalyticalMember;
                        long category = elem.Category.Id.Value;
                        if (category == -2009662L ||
                            category == -2009636L ||
                            category == -2009633L ||
                            category == -2009630L ||
                            category == -2001330L ||
                            category == -2001320L)
                        {
                            // For these three categories id is not reassigned, so their nodes keep
                            // an id from an earlier element or section.
                            if (category != -2009630L &&
                                category != -2009636L &&
                                category != -2009633L)
                            {
                                id = elem.Id.Value;
                            }
                            if (analMember != null)
                            {
                                Curve memberCurve = analMember.GetCurve();
                                XYZ memberStart = memberCurve.GetEndPoint(0);
                                XYZ pointOnElement = null;
                                double lineLenght = memberCurve.Length;
                                double relativePos = 0;
                                // nodeEnv.X is a position in metres, converted and clamped exactly
                                // as in the line-graph section.
                                relativePos = nodeEnv.X / (lineLenght * 0.3048);

                                if (relativePos < 0)
                                    relativePos = 0;
                                if (relativePos > 1)
                                    relativePos = 1;

                                pointOnElement = memberCurve.Evaluate(relativePos, true);
                                SdxPhysicalValue physicalValue = new SdxPhysicalValue();
                                // A bottom envelope takes MaxValue and any other type takes
                                // MinValue. The same rule holds in both surface sections.
                                physicalValue.Value = (envelopeType == SdxData.EEnvelopeType.I_ENV_BOTTOM) ?
                                    nodeEnv.MaxValue : nodeEnv.MinValue;
                                physicalValue.ValueXYZ = new XYZ(0, 0, physicalValue.Value);
                                physicalValue.IdNode = icode;
                                physicalValue.IdRevit = 0;
                                physicalValue.Point = pointOnElement;

                                physicalValueXYZ.Add(physicalValue);
                                SdxNode node = SdxNode.Create(null);
                                node.IdRevit = 0;
                                node.Id = icode;
                                node.IdRobot = 0;
                                node.IdRelative = id;
                                // The curve point is in feet and the node is stored in metres.
                                node.Set(pointOnElement.X * 0.3048,
                                    pointOnElement.Y * 0.3048,
                                    pointOnElement.Z * 0.3048);
                                Add(node);
                            }
                        }
                    }
                }
            }

            // Surface node list.
            IList<SurfaceNodeResultEnvelope> surfaceResultsEnvelopes = null;
            IList<SurfaceGraphEnvelope> surfaceResultsGRaphEnvelopes = null;
            SurfaceResultType SurfaceNodeType = ConvertSurfNodeTypeResultsEnvelopeSdxToResBuilder(idPhysical);
            if (SurfaceNodeType != SurfaceResultType.NaN)
            {
                // Surface node envelopes carry their own coordinates, so no curve evaluation is
                // needed.
                surfaceResultsEnvelopes = result.GetSurfaceNodeResultsEnvelope(result.ElementIds.ToList(), loadcasesIdsRevit, new List<SurfaceResultType> { SurfaceNodeType });
                if (surfaceResultsEnvelopes.Count > 0)
                {
                    bResults = true;
                    double min = 0, max = 0;
                    // Same widening rule as for bar nodes: an existing extreme is stretched, and a
                    // new one also updates the measure range.
                    Project_Header.GetMinMaxValuesSurfsNode(SurfaceNodeType, result, idLoadCase, out min, out max);
                    SdxLoadCase loadCase = Project_Header.LoadCase.Single(s => s.Id.Equals(idLoadCase));
                    if (Project_Header.Result[idPhysical].LoadCaseExtremes.Keys.Contains(loadCase.Id))
                    {
                        SdxExtreme extreme = Project_Header.Result[idPhysical].LoadCaseExtremes[loadCase.Id];
                        extreme.Max = Math.Max(extreme.Max, max);
                        extreme.MinValue = Math.Min(extreme.MinValue, min);
                    }
                    else
                    {
                        SdxResultInfo resultCase = Project_Header.Result[idPhysical];
                        SdxExtreme extreme = SdxExtreme.Create(resultCase);
                        extreme.IdLoadCase = loadCase.Id;
                        extreme.MinValue = min;
                        extreme.Max = max;
                        resultCase.LoadCaseExtremes.Add(extreme);

                        Project_Header.Measure[resultCase.MeasureType].MaxValue = Math.Max(
                            Project_Header.Measure[resultCase.MeasureType].MaxValue,
                            max);

                        Project_Header.Measure[resultCase.MeasureType].MinValue = Math.Min(
                            Project_Header.Measure[resultCase.MeasureType].MinValue,
                            min);
                    }
                    foreach (SurfaceNodeResultEnvelope nodeEnv in surfaceResultsEnvelopes)
                    {
                        icode++;
                        Element e = RevitDocument.GetElement(nodeEnv.ElementId);
                        long cat = e.Category.Id.Value;
                        // Only these eight categories produce values and nodes; other elements
                        // still advance icode.
                        if (cat == -2009664L ||
                            cat == -2009640L ||
                            cat == -2009639L ||
                            cat == -2001300L ||
                            cat == -2000546L ||
                            cat == -2000545L ||
                            cat == -2000032L ||
                            cat == -2000011L)
                        {
                            // For four of the listed categories id is not reassigned, so
                            // IdRelative comes from an earlier element.
                            if (cat != -2009639L &&
                                cat != -2000546L &&
                                cat != -2009640L &&
                                cat != -2000545L)
                            {
                                id = e.Id.Value;
                            }

                            SdxPhysicalValue physicalValue = new SdxPhysicalValue();
                            // Bottom reads MaxValue, other types read MinValue.
                            physicalValue.Value = (envelopeType == SdxData.EEnvelopeType.I_ENV_BOTTOM) ?
                                nodeEnv.MaxValue
                                : nodeEnv.MinValue;
                            physicalValue.ValueXYZ = new XYZ(0, 0, physicalValue.Value);
                            physicalValue.IdNode = icode;
                            physicalValue.IdRevit = 0;
                            // Surface node coordinates are divided by 0.3048, converting them from
                            // metres to feet, and node.Set receives the metre values.
                            XYZ p = new XYZ(nodeEnv.X / 0.3048,
                                nodeEnv.Y / 0.3048,
                                nodeEnv.Z / 0.3048);
                            physicalValue.Point = p;
                            physicalValueXYZ.Add(physicalValue);
                            SdxNode node = SdxNode.Create(null);
                            node.IdRevit = 0;
                            node.Id = icode;
                            node.IdRobot = 0;
                            node.IdRelative = id;
                            node.Set(nodeEnv.X, nodeEnv.Y, nodeEnv.Z);
                            Add(node);
                        }
                    }
                }
            }

            // Surface uniform energy list.
            SurfaceResultType surfaceType = ConvertSurfTypeResultsEnvelopeSdxToResBuilder(idPhysical);
            if (surfaceType != SurfaceResultType.NaN)
            {
                // icode restarts here, and again for each envelope below.
                icode = 0;
                List<SurfaceResultType> surfaceTypes = new List<SurfaceResultType>();
                surfaceTypes.Add(surfaceType);
                surfaceResultsGRaphEnvelopes = result.GetSurfaceGraphsEnvelopes(result.ElementIds.ToList(), loadcasesIdsRevit, surfaceTypes);
                if (surfaceResultsGRaphEnvelopes.Count > 0)
                {
                    bResults = true;
                    SdxLoadCase loadCase = Project_Header.LoadCase.Single(s => s.Id.Equals(idLoadCase));
                    // Same first-time rule as the line-graph and node sections.
                    if (!Project_Header.Result[idPhysical].LoadCaseExtremes.Keys.Contains(loadCase.Id))
                    {
                        double localMin = 0, localMax = 0;
                        Project_Header.GetMinMaxValuesSurfaceEnvelope(surfaceType, envelopeType, result, idLoadCase, out localMin, out localMax);
                        SdxResultInfo resultCase = Project_Header.Result[idPhysical];
                        SdxExtreme extreme = SdxExtreme.Create(resultCase);
                        extreme.IdLoadCase = loadCase.Id;
                        extreme.MinValue = localMin;
                        extreme.Max = localMax;
                        resultCase.LoadCaseExtremes.Add(extreme);

                        Project_Header.Measure[resultCase.MeasureType].MaxValue = Math.Max(
                            Project_Header.Measure[resultCase.MeasureType].MaxValue,
                            localMax);

                        Project_Header.Measure[resultCase.MeasureType].MinValue = Math.Min(
                            Project_Header.Measure[resultCase.MeasureType].MinValue,
                            localMin);
                    }
                    foreach (SurfaceGraphEnvelope surfEnv in surfaceResultsGRaphEnvelopes)
                    {
                        Element elem = RevitDocument.GetElement(surfEnv.ElementId);
                        long category = elem.Category.Id.Value;
                        // The category list only decides id here; points from every envelope are
                        // added whatever the category.
                        if (category == -2009664L ||
                            category == -2009643L ||
                            category == -2009640L ||
                            category == -2009639L ||
                            category == -2001300L ||
                            category == -2000546L ||
                            category == -2000545L ||
                            category == -2000032L ||
                            category == -2000011L)
                        {
                            // For these five categories the id is read through the AnalyticalPanel
                            // cast, for the rest straight from the element.
                            if (category == -2009639L ||
                                category == -2000546L ||
                                category == -2009640L ||
                                category == -2009643L ||
                                category == -2000545L)
                            {
                                id = (elem as AnalyticalPanel).Id.Value;
                            }
                            else
                            {
                                id = elem.Id.Value;
                            }
                        }
                        // IdNode restarts at 1 for each surface. Points, MaxValues and MinValues
                        // are read at the same index i.
                        icode = 0;
                        for (int i = 0; i < surfEnv.Points.Count; i++)
                        {
                            icode++;
                            SdxPhysicalValue physicalValue = new SdxPhysicalValue();
                            physicalValue.Value = envelopeType == SdxData.EEnvelopeType.I_ENV_BOTTOM ?
                                surfEnv.MaxValues[i] : surfEnv.MinValues[i];
                            physicalValue.ValueXYZ = new XYZ(0, 0, physicalValue.Value);
                            physicalValue.IdNode = icode; physicalValue.IdRevit = id;
                            // Points are divided by 0.3048 as in the surface node section, giving
                            // feet like the other Point values.
                            XYZ p = new XYZ(surfEnv.Points[i].X / 0.3048,
                                surfEnv.Points[i].Y / 0.3048,
                                surfEnv.Points[i].Z / 0.3048);
                            physicalValue.Point = p;
                            physicalValueXYZ.Add(physicalValue);
                        }
                    }
                }
            }

            //add results list to legend 
            if (bResults)
            {
                // The collection is keyed by the clamped physical id, and the lock serialises this
                // add with other holders of syncVisualizerComplementaryData.
                lock (syncVisualizerComplementaryData) { Visualizer_ResultComplementaryData.Add((int)physicalValueXYZ.Id, physicalValueXYZ); }
            }
            else if (!Visualizer_IsShowNoResultMessage)
            {
                // The message names the package's analysis. Because the flag is set afterwards, it
                // is shown only until the flag is cleared elsewhere.
                HandleError(string.Format(ResultsExplorer.Resources.Resources.PARSER_ERROR_ResultsIdsNullOrEmpty, result.AnalysisName));
                Visualizer_IsShowNoResultMessage = true;
            }

            // The handler detaches itself from OnCompleting, so a later completion of the same
            // callback does not run it again.
            progressCallback.OnCompleting -= this.Downloader_OnCompleting_ResultComplementary;
        }
    }
}

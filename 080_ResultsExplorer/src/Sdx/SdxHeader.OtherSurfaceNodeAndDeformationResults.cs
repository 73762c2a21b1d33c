/*
 * Builds entries in the shared Result collection for results on bars, surfaces and nodes, plus one
 * deformation entry. Each entry can carry a list of per-load-case extremes. The overloads that
 * take a ResultsPackage ask the package for real minimum and maximum values, using only the first
 * entry of LoadCase. The overloads that take a ResultsPackageDescriptor either fill zeros for
 * every load case or add no extremes at all. The deformation maximum is the largest displacement
 * vector length found across bar and surface graphs. Several methods index LoadCase[0], so
 * LoadCase must already hold an entry before they are called.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ResultsBuilder;
using Autodesk.Revit.DB.ResultsBuilder.RemoteResults;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ResultsExplorer.Sdx
{
    public partial class SdxHeader : SdxMultiFormatItem
    {
        #region Private auxiliary methods

        /// <summary>
        /// Adds one surface result entry per measurement, with a single extreme taken from the
        /// first load case. An empty list returns false and leaves Result unchanged. Otherwise the
        /// method returns true.
        /// </summary>
        protected bool SetHeaderResultsOtherSurface(IList<MeasurementDescription> measurements, ResultsPackage package)
        {
            if (measurements.Count == 0)
            {
                return false;
            }
            // Both counters advance once per measurement, so each equals the measurement's
            // position in the list. For example, the third measurement gets MeasureType 5002 and
            // IdPhysical equal to I_RES_OTHER_SURF plus 2.
            int i = 0;
            int k = 0;
            foreach (MeasurementDescription item in measurements)
            {
                SdxResultInfo sdxResult = SdxResultInfo.Create(Result);
                sdxResult.HasEnvelope = false;
                sdxResult.MeasureType = 5000 + k;
                sdxResult.Physical = SdxData.EPhysical.I_RES_OTHER_SURF;
                sdxResult.IdPhysical = (int)sdxResult.Physical + i;
                i++;
                k++;
                // Only the first load case is read here, so each measurement ends up with exactly
                // one extreme, whatever the number of load cases.
                SdxLoadCase currlc = LoadCase[0];
                SdxExtreme sdxExtreme = SdxExtreme.Create(sdxResult);
                // An analytical measurement is not tied to a load case, so its extreme gets an id
                // of -1, which is Revit's invalid element id, instead of the first case's id.
                if (MeasurementDependencyType.Analytical != item.DependencyType)
                {
                    sdxExtreme.IdLoadCase = LoadCase[0].Id;
                }
                else
                {
                    sdxExtreme.IdLoadCase = new ElementId(-1L);
                }
                double minValue = 0, maxValue = 0;
                // The query mirrors the id choice above: analytical measurements pass null in
                // place of a load case id, and all other measurements pass the first case's id.
                if (item.DependencyType == MeasurementDependencyType.Analytical)
                {
                    GetMinMaxValuesSurfaces(item.Name, package, null, out minValue, out maxValue);
                }
                else
                {
                    GetMinMaxValuesSurfaces(item.Name, package, currlc.Id, out minValue, out maxValue);
                }
                // The out values from the query become the extreme's range, so a query that finds
                // nothing leaves the range as whatever GetMinMaxValuesSurfaces wrote.
                sdxExtreme.Max = maxValue;
                sdxExtreme.MinValue = minValue;
                sdxResult.LoadCaseExtremes.Add(sdxExtreme);
                Result.Add(sdxResult);
            }
            return true;
        }

        /// <summary>
        /// Adds one bar result entry per measurement, with MeasureType counting up from 4000, and
        /// gives it one extreme per load case. No values are read from the descriptor, so every
        /// range is zero to zero. An empty list returns false.
        /// </summary>
        protected bool SetHeaderResultsOtherBar(IList<MeasurementDescription> measurements, ResultsPackageDescriptor packageRemote)
        {
            if (measurements.Count == 0)
            {
                return false;
            }
            int i = 0;
            int k = 0;
            foreach (MeasurementDescription item in measurements)
            {
                SdxResultInfo sdxResult = SdxResultInfo.Create(Result);
                sdxResult.HasEnvelope = false;
                sdxResult.MeasureType = 4000 + k;
                sdxResult.Physical = SdxData.EPhysical.I_RES_OTHER_BAR;
                sdxResult.IdPhysical = (int)sdxResult.Physical + i;
                i++;
                k++;
                // Unlike the ResultsPackage surface overload, this loop covers every load case.
                // With three load cases, each measurement gets three extremes.
                foreach (SdxLoadCase lc in LoadCase)
                {
                    SdxExtreme sdxExtreme = SdxExtreme.Create(sdxResult);
                    sdxExtreme.IdLoadCase = lc.Id;
                    // Both bounds stay at zero; they are placeholders set only in this method.
                    double minValue = 0, maxValue = 0;
                    sdxExtreme.Max = maxValue;
                    sdxExtreme.MinValue = minValue;
                    sdxResult.LoadCaseExtremes.Add(sdxExtreme);
                }
                Result.Add(sdxResult);
            }
            return true;
        }

        /// <summary>
        /// Same layout as the bar overload above, but it uses I_RES_OTHER_SURF and MeasureType
        /// values from 5000. Each load case still receives a zero-to-zero extreme.
        /// </summary>
        protected bool SetHeaderResultsOtherSurface(IList<MeasurementDescription> measurements, ResultsPackageDescriptor packageRemote)
        {
            if (measurements.Count == 0)
            {
                return false;
            }
            int i = 0;
            int k = 0;
            foreach (MeasurementDescription item in measurements)
            {
                SdxResultInfo sdxResult = SdxResultInfo.Create(Result);
                sdxResult.HasEnvelope = false;
                sdxResult.MeasureType = 5000 + k;
                sdxResult.Physical = SdxData.EPhysical.I_RES_OTHER_SURF;
                sdxResult.IdPhysical = (int)sdxResult.Physical + i;
                i++;
                k++;
                foreach (SdxLoadCase lc in LoadCase)
                {
                    SdxExtreme sdxExtreme = SdxExtreme.Create(sdxResult);
                    sdxExtreme.IdLoadCase = lc.Id;
                    double minValue = 0, maxValue = 0;
                    sdxExtreme.Max = maxValue;
                    sdxExtreme.MinValue = minValue;
                    sdxResult.LoadCaseExtremes.Add(sdxExtreme);
                }
                Result.Add(sdxResult);
            }
            return true;
        }

        /// <summary>
        /// Finds the largest nodal displacement magnitude on bars for one load case. It requests X,
        /// Y and Z relative displacement line graphs for every element in the package. maxV starts
        /// at 0 and stays 0 when no graphs come back or their count is not a multiple of three.
        /// </summary>
        public void GetMaxMinDeformationBars(ElementId idRevitCase, ResultsPackage package, out double maxV)
        {
            maxV = 0.0;
            double prod = 0.0;
            LineGraphParameters parameters = new LineGraphParameters(UnitsSystem.Metric);
            IList<LinearResultType> resultTypes = new List<LinearResultType>();
            resultTypes.Add(LinearResultType.NodalDisplacementRelativeSpaceX);
            resultTypes.Add(LinearResultType.NodalDisplacementRelativeSpaceY);
            resultTypes.Add(LinearResultType.NodalDisplacementRelativeSpaceZ);
            // The loop below reads the returned list as consecutive X, Y, Z triples, in the same
            // order as resultTypes. It relies on the package grouping the graphs that way.
            IList<LineGraph> result = package.GetLineGraphs(package.ElementIds, 
                                                            new List<ElementId>() { idRevitCase}, resultTypes, parameters);
            // A count that is not divisible by three cannot be split into triples, so the scan is
            // skipped and maxV stays at zero.
            if (result.Count % 3 == 0)
            {
                LineGraph gx, gy, gz;
                XYZ xyz = null;
                for (int i = 0; i < result.Count; i++)
                {
                    // Only indices 0, 3, 6 and so on start a triple. With six graphs, i = 0 reads
                    // graphs 0 to 2 and i = 3 reads graphs 3 to 5.
                    if (i % 3 == 0)
                    {
                        gx = result[i];
                        gy = result[i+1];
                        gz = result[i+2];
                        // The point count comes from the X graph, and the same index j is used for
                        // the Y and Z graphs. For example, components 3, 4 and 0 give a length of
                        // 5, which replaces maxV if it is larger.
                        for (int j = 0; j < result[i].Points.Count; j++)
                        {
                            xyz = new XYZ(gx.Points[j].V, gy.Points[j].V, gz.Points[j].V);
                            prod = xyz.GetLength();
                            maxV = Math.Max(maxV, prod);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Surface counterpart of the bar method. It requests X, Y and Z relative displacement
        /// surface graphs for one load case and returns the largest vector length across their
        /// values. maxV stays at 0 when nothing is returned or the count is not a multiple of
        /// three.
        /// </summary>
        public void GetMaxDeformationSurfaces(ElementId idRevitCase, ResultsPackage package, out double maxV)
        {
            maxV = 0.0;
            double prod = 0.0;
            LineGraphParameters parameters = new LineGraphParameters(UnitsSystem.Metric);
            IList<SurfaceResultType> resultTypes = new List<SurfaceResultType>();
            resultTypes.Add(SurfaceResultType.SurfaceDisplacementRelativeSpaceX);
            resultTypes.Add(SurfaceResultType.SurfaceDisplacementRelativeSpaceY);
            resultTypes.Add(SurfaceResultType.SurfaceDisplacementRelativeSpaceZ);
            SurfaceGraphParameters surfaceParameters = new SurfaceGraphParameters(UnitsSystem.Metric);
            IList<SurfaceGraph> result = package.GetSurfaceGraphs(package.ElementIds,
                                                                    new List<ElementId>() { idRevitCase }, resultTypes, surfaceParameters);
            // This is the same triple-grouping guard as in the bar method: any other count skips
            // the scan.
            if (result.Count % 3  == 0)
            {
                SurfaceGraph gx, gy, gz;
                XYZ xyz = null;
                for (int i = 0; i < result.Count; i++)
                {
                    if (i %3 == 0)
                    {
                        gx = result[i];
                        gy = result[i + 1];
                        gz = result[i + 2];
                        // The loop bound comes from the X graph's Points, but the values are read
                        // from each graph's Values list at the same index. Each point must
                        // therefore have a matching value in all three graphs.
                        for (int j = 0; j < result[i].Points.Count; j++)
                        {
                            xyz = new XYZ(gx.Values[j], gy.Values[j], gz.Values[j]);
                            prod = xyz.GetLength();
                            maxV = Math.Max(maxV, prod);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds envelope entries for node measurements without attaching any extremes. Each
        /// recognised name maps to six bottom and top physicals, and names other than these four
        /// add nothing. An empty list returns false.
        /// </summary>
        protected bool SetHeaderResultsForNodeEnvelope(IList<MeasurementDescription> measurements)
        {
            if (measurements.Count == 0)
            {
                return false;
            }
            foreach (MeasurementDescription item in measurements)
            {
                List<SdxData.EPhysical> envelopes = new List<SdxData.EPhysical>();

                switch (item.Name)
                {
                    case "Force":
                        envelopes.Add(SdxData.EPhysical.I_EVT_REACTION_FX_BOTTOM);
                        envelopes.Add(SdxData.EPhysical.I_EVT_REACTION_FX_TOP);
                        envelopes.Add(SdxData.EPhysical.I_EVT_REACTION_FY_BOTTOM);
                        envelopes.Add(SdxData.EPhysical.I_EVT_REACTION_FY_TOP);
                        envelopes.Add(SdxData.EPhysical.I_EVT_REACTION_FZ_BOTTOM);
                        envelopes.Add(SdxData.EPhysical.I_EVT_REACTION_FZ_TOP);
                        break;
                    case "Moment":
                        envelopes.Add(SdxData.EPhysical.I_EVT_REACTION_MX_BOTTOM);
                        envelopes.Add(SdxData.EPhysical.I_EVT_REACTION_MX_TOP);
                        envelopes.Add(SdxData.EPhysical.I_EVT_REACTION_MY_BOTTOM);
                        envelopes.Add(SdxData.EPhysical.I_EVT_REACTION_MY_TOP);
                        envelopes.Add(SdxData.EPhysical.I_EVT_REACTION_MZ_BOTTOM);
                        envelopes.Add(SdxData.EPhysical.I_EVT_REACTION_MZ_TOP);
                        break;
                    case "Displacement":
                        envelopes.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UX_BOTTOM);
                        envelopes.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UX_TOP);
                        envelopes.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UY_BOTTOM);
                        envelopes.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UY_TOP);
                        envelopes.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UZ_BOTTOM);
                        envelopes.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UZ_TOP);
                        break;
                    case "Rotation":
                        envelopes.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RX_BOTTOM);
                        envelopes.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RX_TOP);
                        envelopes.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RY_BOTTOM);
                        envelopes.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RY_TOP);
                        envelopes.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RZ_BOTTOM);
                        envelopes.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RZ_TOP);
                        break;
                }

                foreach (SdxData.EPhysical physical in envelopes)
                {
                    int idPhysical = (int)physical;
                    // An entry is added only if its id is not already in Result. If two
                    // measurements are both named "Force", the second one adds nothing, and
                    // envelopes created earlier by other calls are also kept rather than
                    // duplicated.
                    if (!Result.Keys.Contains(idPhysical))
                    {
                        SdxResultInfo resultInfo = SdxResultInfo.Create(Result);
                        resultInfo.Physical = physical;
                        resultInfo.IdPhysical = idPhysical;
                        // The envelope flag and the measure type both come from the physical
                        // itself. The measure type is read from the SdxData.PhysicalMeasure table.
                        resultInfo.HasEnvelope = HasEnvelope(resultInfo.Physical);
                        resultInfo.MeasureType = (int)SdxData.PhysicalMeasure[resultInfo.Physical];
                        Result.Add(resultInfo);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Adds node result entries with real extremes for the first load case. For each recognised
        /// measurement name, it queries the package once for the minimum and maximum X, Y and Z
        /// values, then gives each physical the matching component. Unlike the envelope method, it
        /// does not check for existing ids. An empty list returns false.
        /// </summary>
        protected bool SetHeaderResultsForNode(IList<MeasurementDescription> measurements, ResultsPackage package)
        {
            if (measurements.Count == 0)
            {
                return false;
            }
            List<SdxData.EPhysical> localPhysicals = new List<SdxData.EPhysical>();
            // These vectors carry over between measurements. Only a recognised name adds
            // physicals, and every recognised name overwrites both vectors first, so values left
            // from an earlier query are never used.
            XYZ minValues = new XYZ();
            XYZ maxValues = new XYZ();
            SdxLoadCase firstLoadcase = LoadCase[0];
            foreach (MeasurementDescription item in measurements)
            {

                switch (item.Name)
                {
                    case "Force":
                        localPhysicals.Add(SdxData.EPhysical.I_EVT_REACTION_FX);
                        localPhysicals.Add(SdxData.EPhysical.I_EVT_REACTION_FY);
                        localPhysicals.Add(SdxData.EPhysical.I_EVT_REACTION_FZ);
                        // The point reaction entry reuses the Force extremes and, through the
                        // switch below, takes the Z component.
                        localPhysicals.Add(SdxData.EPhysical.I_LTD_REACTIONS_POINT);
                        package.GetNodeResultsExtremes(new List<ElementId>() { firstLoadcase.Id },
                                                                NodeResultType.Reaction, out minValues, out maxValues);
                        break;
                    case "Moment":
                        localPhysicals.Add(SdxData.EPhysical.I_EVT_REACTION_MX);
                        localPhysicals.Add(SdxData.EPhysical.I_EVT_REACTION_MY);
                        localPhysicals.Add(SdxData.EPhysical.I_EVT_REACTION_MZ);
                        package.GetNodeResultsExtremes(new List<ElementId>() { firstLoadcase.Id },
                                                                NodeResultType.Moment, out minValues, out maxValues);
                        break;
                    case "Displacement":
                        localPhysicals.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UX);
                        localPhysicals.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UY);
                        localPhysicals.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UZ);
                        package.GetNodeResultsExtremes(new List<ElementId>() { firstLoadcase.Id },
                                                                NodeResultType.Displacement, out minValues, out maxValues);
                        break;
                    case "Rotation":
                        localPhysicals.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RX);
                        localPhysicals.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RY);
                        localPhysicals.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RZ);
                        package.GetNodeResultsExtremes(new List<ElementId>() { firstLoadcase.Id },
                                                                NodeResultType.Rotation, out minValues, out maxValues);
                        break;
                }
                foreach (SdxData.EPhysical physical in localPhysicals)
                {
                    SdxResultInfo resultInfo = SdxResultInfo.Create(Result);
                    resultInfo.Physical = physical;
                    resultInfo.IdPhysical = (int)physical;
                    resultInfo.HasEnvelope = HasEnvelope(resultInfo.Physical);
                    resultInfo.MeasureType = (int)SdxData.PhysicalMeasure[resultInfo.Physical];
                    SdxExtreme extr = SdxExtreme.Create(resultInfo);
                    extr.IdLoadCase = firstLoadcase.Id;

                    // The axis letter in the physical's name selects the component. For example,
                    // for "Moment", I_EVT_REACTION_MY gets minValues.Y and maxValues.Y from the
                    // moment query.
                    switch (physical)
                    {
                        case SdxData.EPhysical.I_EVT_REACTION_FX:
                        case SdxData.EPhysical.I_EVT_REACTION_MX:
                        case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UX:
                        case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RX:
                            extr.MinValue = minValues.X;
                            extr.Max = maxValues.X;
                            break;
                        case SdxData.EPhysical.I_EVT_REACTION_FY:
                        case SdxData.EPhysical.I_EVT_REACTION_MY:
                        case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UY:
                        case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RY:
                            extr.MinValue = minValues.Y;
                            extr.Max = maxValues.Y;
                            break;
                        case SdxData.EPhysical.I_EVT_REACTION_FZ:
                        case SdxData.EPhysical.I_EVT_REACTION_MZ:
                        case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UZ:
                        case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RZ:
                        case SdxData.EPhysical.I_LTD_REACTIONS_POINT:
                            extr.MinValue = minValues.Z;
                            extr.Max = maxValues.Z;
                            break;
                    }

                    resultInfo.LoadCaseExtremes.Add(extr);
                    Result.Add(resultInfo);
                }
                // The list is cleared so that the next measurement adds only its own physicals.
                // Without this, a second measurement would re-add every entry from the first.
                localPhysicals.Clear();
            }
            return true;
        }

        /// <summary>
        /// Uses the same name-to-physical mapping as the ResultsPackage overload, but reads nothing
        /// from the descriptor. Entries are added without extremes and without a duplicate check.
        /// Returns false only for an empty list.
        /// </summary>
        protected bool SetHeaderResultsForNode(IList<MeasurementDescription> measurements, ResultsPackageDescriptor packageRemote)
        {
            if (measurements.Count == 0)
            {
                return false;
            }
            List<SdxData.EPhysical> localPhysicals = new List<SdxData.EPhysical>();
            foreach (MeasurementDescription item in measurements)
            {
                switch (item.Name)
                {
                    case "Force":
                        localPhysicals.Add(SdxData.EPhysical.I_EVT_REACTION_FX);
                        localPhysicals.Add(SdxData.EPhysical.I_EVT_REACTION_FY);
                        localPhysicals.Add(SdxData.EPhysical.I_EVT_REACTION_FZ);
                        localPhysicals.Add(SdxData.EPhysical.I_LTD_REACTIONS_POINT);
                        break;
                    case "Moment":
                        localPhysicals.Add(SdxData.EPhysical.I_EVT_REACTION_MX);
                        localPhysicals.Add(SdxData.EPhysical.I_EVT_REACTION_MY);
                        localPhysicals.Add(SdxData.EPhysical.I_EVT_REACTION_MZ);
                        break;
                    case "Displacement":
                        localPhysicals.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UX);
                        localPhysicals.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UY);
                        localPhysicals.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UZ);
                        break;
                    case "Rotation":
                        localPhysicals.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RX);
                        localPhysicals.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RY);
                        localPhysicals.Add(SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RZ);
                        break;
                }
                foreach (SdxData.EPhysical physical in localPhysicals)
                {
                    SdxResultInfo resultInfo = SdxResultInfo.Create(Result);
                    resultInfo.Physical = physical;
                    resultInfo.IdPhysical = (int)physical;
                    resultInfo.HasEnvelope = HasEnvelope(resultInfo.Physical);
                    resultInfo.MeasureType = (int)SdxData.PhysicalMeasure[resultInfo.Physical];
                    Result.Add(resultInfo);
                }
                localPhysicals.Clear();
            }
            return true;
        }

        /// <summary>
        /// Always adds exactly one deformation entry, with one extreme for the first load case, and
        /// returns true; there is no empty-input case to check. The maximum is the larger of the
        /// bar and surface displacement magnitudes.
        /// </summary>
        protected bool SetHeaderResultsForDeformations(ResultsPackage package)
        {
            SdxResultInfo resultInfo = SdxResultInfo.Create(Result);
            resultInfo.Physical = SdxData.EPhysical.I_RES_DEFORMATION;
            resultInfo.IdPhysical = (int)resultInfo.Physical;
            resultInfo.HasEnvelope = HasEnvelope(resultInfo.Physical);
            resultInfo.MeasureType = (int)SdxData.PhysicalMeasure[resultInfo.Physical];
            SdxLoadCase firstLoadcase = LoadCase[0];
                SdxExtreme extr = SdxExtreme.Create(resultInfo);
                extr.IdLoadCase = firstLoadcase.Id;
                double maxVBar = 0, maxVSurf = 0;
                GetMaxMinDeformationBars(firstLoadcase.Id, package, out maxVBar);
                GetMaxDeformationSurfaces(firstLoadcase.Id, package, out maxVSurf);
                // The minimum is fixed at zero because vector lengths cannot be negative. For
                // example, a bar maximum of 0.012 and a surface maximum of 0.020 give a range of 0
                // to 0.020.
                extr.MinValue = 0.0;
                extr.Max = Math.Max(maxVBar, maxVSurf);
                resultInfo.LoadCaseExtremes.Add(extr);
                Result.Add(resultInfo);
            return true;
        }
        #endregion

    }
}

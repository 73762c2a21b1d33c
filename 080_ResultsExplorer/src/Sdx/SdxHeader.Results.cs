/*
 * Builds the result entries a header exposes and sets how each entry is drawn. For a local
 * ResultsPackage, each measurement is mapped to a physical quantity. Its minimum and maximum for
 * the header's first load case, or for the envelope, are then read from the package, and the entry
 * is added to Result or merged into an existing one. For a remote ResultsPackageDescriptor only
 * the entries are added, with no extremes. Both overloads append one extra percentage entry when
 * reduction factors occur, and SetModelItemResultInfo turns an entry's quantity into a direction
 * from a model item's local coordinate system plus a display type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB.ResultsBuilder.RemoteResults;
using Autodesk.Revit.DB.ResultsBuilder;
using Autodesk.Revit.DB;
using Newtonsoft.Json;

namespace ResultsExplorer.Sdx
{
    public partial class SdxHeader : SdxMultiFormatItem
    {

        /// <summary>
        /// Fills Result from a local package. Returns false only when measurements is empty;
        /// otherwise it returns true, even when reading extremes failed for some measurements,
        /// because those failures are caught and the entry is still added.
        /// </summary>
        protected bool SetHeaderResults(IList<MeasurementDescription> measurements, ResultsPackage package)
        {

            if (measurements.Count == 0) return false;
            // Set when any measurement maps to reduction factors; after the loop this adds a
            // single ReductionPercentage entry, not one per such measurement.
            Boolean reductionFactors = false;

            foreach (var meas in measurements)
            {

                // A fresh entry per measurement; it only reaches Result at the end of the loop
                // body if no entry with the same IdPhysical exists yet.
                var resInfo = SdxResultInfo.Create(Result);


                // Bar kinds use the bar name map and surface kinds the surface map. These lookups
                // sit outside the try below, so an exception they raise leaves the method.
                switch (meas.ResultType)
                {
                    case MeasurementResultType.BarLocalResult:
                    case MeasurementResultType.BarLinearResult:

                        resInfo.Physical = SdxData.ResultBarToPhysical[meas.Name];
                        break;

                    case MeasurementResultType.SurfaceLocalResult:
                    case MeasurementResultType.SurfaceLinearResult:
                    case MeasurementResultType.SurfaceLineResult:

                        resInfo.Physical = SdxData.ResultSurfaceToPhysical[meas.Name];
                        // In a point-restraints package the vertical surface reaction is
                        // re-labelled as a point reaction, so it gets that quantity's id, measure
                        // type and display settings from here on.
                        if (package.ResultsPackageType == ResultsPackageTypes.PointRestraints && (resInfo.Physical == SdxData.EPhysical.I_EVT_REACTION_FZ))
                        {
                            resInfo.Physical = SdxData.EPhysical.I_LTD_REACTIONS_POINT;
                        }
                        break;
                   
                }

                if (resInfo.Physical == SdxData.EPhysical.I_LTD_REDUCTION_FACTORS)
                {
                    reductionFactors = true; //we will have to add a percentage result type
                }
                // IdPhysical is the integer value of the enum and is the key used by the
                // ContainsKey checks on Result.
                resInfo.IdPhysical = (int)resInfo.Physical;
                resInfo.HasEnvelope = HasEnvelope(resInfo.Physical);
                resInfo.MeasureType = (int)SdxData.PhysicalMeasure[resInfo.Physical];

                //the measure items of extremes for each loadCase
                try
                {
                    // The try covers every read from the package; any exception is swallowed,
                    // leaving this entry without an extreme, but the entry is still added to
                    // Result further down.
                    SdxExtreme mRes = SdxExtreme.Create(resInfo);
                    //all extremes must have the idLoadCase. For envelopes takes de value -1.
                    if (MeasurementDependencyType.Envelope != meas.DependencyType)
                    {
                        // Non-envelope extremes are tied to the header's first load case; envelope
                        // extremes use the id -1 instead, so both kinds are stored under different
                        // keys.
                        mRes.IdLoadCase = this.LoadCase[0].Id;
                    }
                    else
                    {
                        mRes.IdLoadCase = new ElementId(-1L);
                    };

                    // Both stay 0.0 for any branch that does not fill them, for example a surface
                    // envelope whose name is outside the four listed below.
                    double min = 0.0, max = 0.0;
                    switch (meas.ResultType)
                    {
                        case MeasurementResultType.BarLocalResult:
                        case MeasurementResultType.BarLinearResult:
                            // geting the extremes for visualization from package. External, parcial or envelope.
                            if (MeasurementDependencyType.Envelope == meas.DependencyType)
                            {
                                // Envelope bar results come from GetMinMaxValuesBars with a null
                                // load case instead of the package's line graph extremes for one
                                // load case.
                                this.GetMinMaxValuesBars(SdxData.PhysicalTooLinearResult[resInfo.Physical], package, null, out min, out max);
                            }
                            else
                            {
                                package.GetLineGraphsExtremes(new List<ElementId>() { this.LoadCase[0].Id }, new List<LinearResultType>() { SdxData.PhysicalTooLinearResult[resInfo.Physical] }, out min, out max);

                                // Linear result types whose integer value lies from 1015 to 1023
                                // inclusive are scaled by 1e-06; for example a max of 2,500,000
                                // becomes 2.5, while types valued 1014 or 1024 are left as read.
                                if ((int)SdxData.PhysicalTooLinearResult[resInfo.Physical] >= 1015 && (int)SdxData.PhysicalTooLinearResult[resInfo.Physical] <= 1023)
                                {
                                    var f = 1e-06;
                                    min *= f;
                                    max *= f;
                                }


                                // For these deflection, crack and web shear names, the graph
                                // extremes read above are discarded and replaced by node-based
                                // values from GetMinMaxValuesBarsNode for the first load case.
                                if (meas.Name == LinearResultType.DeflectionShadingLCTop.ToString() ||
                                    meas.Name == LinearResultType.DeflectionShadingLCBottom.ToString() ||
                                    meas.Name == LinearResultType.DeflectionShadingLCTopBottom.ToString() ||

                                    meas.Name == LinearResultType.CrackEstimationTop.ToString() ||
                                    meas.Name == LinearResultType.CrackEstimationBottom.ToString() ||
                                    meas.Name == LinearResultType.CrackEstimationMaximum.ToString() ||

                                    meas.Name == LinearResultType.WebShearStressRatioLCWidth.ToString()
                                    )
                                {
                                    // Reset before the call; whatever GetMinMaxValuesBarsNode
                                    // writes to its out parameters is kept, so any 1e-06 scaling
                                    // applied above is overwritten.
                                    min = 0.0;
                                    max = 0.0;
                                    this.GetMinMaxValuesBarsNode(SdxData.PhysicalTooLinearResult[resInfo.Physical], package, LoadCase[0].Id, out min, out max);

                                }
                            }
                            break;

                        case MeasurementResultType.SurfaceLocalResult:
                        case MeasurementResultType.SurfaceLinearResult:
                            // geting the extremes for visualization from package. External, parcial or envelope.
                            if (MeasurementDependencyType.Envelope == meas.DependencyType)
                            {
                                // Only these four surface envelope names compute extremes; every
                                // other surface envelope keeps 0.0 for both min and max.
                                if (meas.Name == SurfaceResultType.WebShearStressRatioLCWidth.ToString() ||
                                    meas.Name == SurfaceResultType.SurfaceForceDisplacementRatio.ToString() ||
                                    meas.Name == SurfaceResultType.SurfaceDistortionAngle.ToString() ||
                                    meas.Name == SurfaceResultType.SurfaceShearStrain.ToString())
                                {
                                    this.GetMinMaxValuesSurfaces(SdxData.PhysicalToSurfaceResult[resInfo.Physical], package, null, out min, out max);

                                }
                            }
                            else
                            {
                                package.GetSurfaceGraphsExtremes(new List<ElementId>() { this.LoadCase[0].Id }, new List<SurfaceResultType>() { SdxData.PhysicalToSurfaceResult[resInfo.Physical] }, out min, out max);

                                // Same scaling as for bars, but for surface result types with
                                // integer values 20 to 24 inclusive; for example a min of
                                // -4,000,000 becomes -4.
                                if ((int)SdxData.PhysicalToSurfaceResult[resInfo.Physical] >= 20 && (int)SdxData.PhysicalToSurfaceResult[resInfo.Physical] <= 24)
                                {
                                    var f = 1e-06;
                                    min *= f;
                                    max *= f;
                                }

                                // As for bars, these names replace the graph extremes with
                                // node-based values from GetMinMaxValuesSurfsNode for the first
                                // load case.
                                if (meas.Name == SurfaceResultType.DeflectionShadingLCTop.ToString() ||
                                    meas.Name == SurfaceResultType.DeflectionShadingLCBottom.ToString() ||
                                    meas.Name == SurfaceResultType.DeflectionShadingLCTopBottom.ToString() ||

                                    meas.Name == SurfaceResultType.CrackEstimationTop.ToString() ||
                                    meas.Name == SurfaceResultType.CrackEstimationBottom.ToString() ||
                                    meas.Name == SurfaceResultType.CrackEstimationMaximum.ToString() ||

                                    meas.Name == SurfaceResultType.WebShearStressRatioLCWidth.ToString()
                                    )
                                {
                                    min = 0.0;
                                    max = 0.0;
                                    this.GetMinMaxValuesSurfsNode(SdxData.PhysicalToSurfaceResult[resInfo.Physical], package, LoadCase[0].Id, out min, out max);

                                }

                            }
                            break;
                        // Surface line results always read the first load case's extremes,
                        // whatever the dependency type, and get neither scaling nor a node
                        // override.
                        case MeasurementResultType.SurfaceLineResult:
                            package.GetSurfaceLineGraphsExtremes(new List<ElementId>() { this.LoadCase[0].Id }, new List<SurfaceResultType>() { SdxData.PhysicalToSurfaceResult[resInfo.Physical] }, out min, out max);
                            break;
                    }




                    mRes.MinValue = min;
                    mRes.Max = max;


                    // The extreme is attached to the new entry. If an entry with the same id
                    // already exists, the new entry is dropped at the end of the loop body, and
                    // only the merge below keeps its values.
                    resInfo.LoadCaseExtremes.Add(mRes);

                    // When two measurements map to the same quantity, the stored extreme for this
                    // load case key widens. For example, stored -3..5 and new -7..4 give -7..5. If
                    // the lookup fails, the catch skips the merge.
                    if (this.Result.ContainsKey(resInfo.IdPhysical))
                    {
                        var minV = Result[resInfo.IdPhysical].LoadCaseExtremes[mRes.IdLoadCase].MinValue;
                        var maxV = Result[resInfo.IdPhysical].LoadCaseExtremes[mRes.IdLoadCase].Max;
                        Result[resInfo.IdPhysical].LoadCaseExtremes[mRes.IdLoadCase].Max = Math.Max(max, maxV);
                        Result[resInfo.IdPhysical].LoadCaseExtremes[mRes.IdLoadCase].MinValue = Math.Min(min, minV);
                    }

                }
                catch (Exception)
                {
                }



                // The first measurement for a quantity creates the entry; later measurements with
                // the same IdPhysical only contribute through the merge above.
                if (!Result.ContainsKey(resInfo.IdPhysical))
                {
                    Result.Add(resInfo);
                }
            }

            // Builds one percentage entry from the unreduced percentage shading graph of the first
            // load case. This block is not inside a try, so a failure here leaves the method.
            if (reductionFactors)
            {

                var resInfo = SdxResultInfo.Create(Result);
                // The bar map must contain the key "ReductionPercentage" for this lookup to
                // succeed.
                resInfo.Physical = SdxData.ResultBarToPhysical["ReductionPercentage"];
                resInfo.IdPhysical = (int)resInfo.Physical;
                resInfo.HasEnvelope = HasEnvelope(resInfo.Physical);
                resInfo.MeasureType = (int)SdxData.PhysicalMeasure[resInfo.Physical];
                SdxExtreme mRes = SdxExtreme.Create(resInfo);
                mRes.IdLoadCase = this.LoadCase[0].Id;
                double min = 0.0, max = 0.0;
                package.GetLineGraphsExtremes(new List<ElementId>() { this.LoadCase[0].Id }, new List<LinearResultType>() { LinearResultType.PercentageShadingUnreduced }, out min, out max);
                // Each extreme x becomes x*(1-x)*100; for example 0.2 gives 0.2*0.8*100 = 16, and
                // 0.5 gives 25.
                min = min * (1 - min) * 100.0;
                max = max * (1 - max) * 100.0;
                mRes.MinValue = min;
                mRes.Max = max;

                resInfo.LoadCaseExtremes.Add(mRes);

                // Added without a ContainsKey check, unlike the per-measurement entries.
                Result.Add(resInfo);
            }



            return true;
        }


        /// <summary>
        /// Remote variant: it maps measurement names to quantities in the same way but reads no
        /// extremes, so entries added here carry no load case extremes. Returns false only for an
        /// empty list.
        /// </summary>
        protected bool SetHeaderResults(IList<MeasurementDescription> measurements, ResultsPackageDescriptor packageRemote)
        {

            if (measurements.Count == 0) return false;
            Boolean reductionFactors = false;

            foreach (var meas in measurements)
            {

                var resInfo = SdxResultInfo.Create(Result);


                switch (meas.ResultType)
                {
                    case MeasurementResultType.BarLocalResult:
                    case MeasurementResultType.BarLinearResult:

                        resInfo.Physical = SdxData.ResultBarToPhysical[meas.Name];
                        break;

                    case MeasurementResultType.SurfaceLocalResult:
                    case MeasurementResultType.SurfaceLinearResult:
                    case MeasurementResultType.SurfaceLineResult:

                        resInfo.Physical = SdxData.ResultSurfaceToPhysical[meas.Name];
                        // Same point-restraint re-labelling as the local overload, with the
                        // package type read from the descriptor's ResultsPackageTypes.
                        if (packageRemote.ResultsPackageTypes == ResultsPackageTypes.PointRestraints && (resInfo.Physical == SdxData.EPhysical.I_EVT_REACTION_FZ))
                        {
                            resInfo.Physical = SdxData.EPhysical.I_LTD_REACTIONS_POINT;
                        }
                        break;
                }

                if (resInfo.Physical == SdxData.EPhysical.I_LTD_REDUCTION_FACTORS)
                {
                    reductionFactors = true; //we will have to add a percentage result type
                }
                resInfo.IdPhysical = (int)resInfo.Physical;
                resInfo.HasEnvelope = HasEnvelope(resInfo.Physical);
                resInfo.MeasureType = (int)SdxData.PhysicalMeasure[resInfo.Physical];

                 // Every measurement goes to Result.Add with no ContainsKey check, so two
                 // measurements mapping to the same quantity are both passed to Add.
                 Result.Add(resInfo);
            }

            // The percentage entry is added here without extremes.
            if (reductionFactors)
            {

                var resInfo = SdxResultInfo.Create(Result);
                resInfo.Physical = SdxData.ResultBarToPhysical["ReductionPercentage"];
                resInfo.IdPhysical = (int)resInfo.Physical;
                resInfo.HasEnvelope = HasEnvelope(resInfo.Physical);
                resInfo.MeasureType = (int)SdxData.PhysicalMeasure[resInfo.Physical];

                Result.Add(resInfo);
            }



            return true;
        }

        /// <summary>
        /// Adds a single deformation entry with no extremes. It returns true unconditionally.
        /// </summary>
        protected bool SetHeaderResultsForDeformations(ResultsPackageDescriptor packageRemote)
        {

            var resInfo = SdxResultInfo.Create(Result);
            resInfo.Physical = SdxData.EPhysical.I_RES_DEFORMATION;
            resInfo.IdPhysical = (int)resInfo.Physical;
            resInfo.HasEnvelope = HasEnvelope(resInfo.Physical);
            resInfo.MeasureType = (int)SdxData.PhysicalMeasure[resInfo.Physical];
            Result.Add(resInfo);

            return true;
        }

        /// <summary>
        /// Only the bar maximum and minimum stress quantities report no envelope. Every other
        /// quantity returns true, including any value not named here.
        /// </summary>
        protected bool HasEnvelope(SdxData.EPhysical physical)
        {
            if (physical == SdxData.EPhysical.I_EVT_STRESS_BAR_SMAX ||
                physical == SdxData.EPhysical.I_EVT_STRESS_BAR_SMIN
                 )
            {
                return false;
            }

            return true;
        }


        /// <summary>
        /// Sets a direction and display type from the entry's quantity. Directions are taken from
        /// the model item's local coordinate system, except for the bar point load FZ, which uses
        /// global Z.
        /// </summary>
        protected void SetModelItemResultInfo(SdxModelItem modelItem, SdxResultItemInfo resultItemInfo, Boolean isVertElem = false)
        {

            // Reset first so that only the cases that set IsVector true mark the entry as a
            // vector.
            resultItemInfo.IsVector = false;
            switch (resultItemInfo.Physical)
            {

                // Deformation is the only case that sets IsDeformation, and it also marks the
                // entry as a vector with DEFORMATION display.
                case SdxData.EPhysical.I_RES_DEFORMATION:
                    resultItemInfo.Direction.Set(modelItem.Lcs.BasisZ);
                    resultItemInfo.IsDeformation = true;
                    resultItemInfo.IsVector = true;

                    resultItemInfo.DisplayType = SdxData.EDisplaType.DEFORMATION;
                    break;
                // Bar forces: the FX and FZ families draw along BasisZ and the FY family along
                // BasisY, all as diagrams.
                case SdxData.EPhysical.I_EVT_FORCE_BAR_FX:
                case SdxData.EPhysical.I_EVT_FORCE_BAR_FX_BOTTOM:
                case SdxData.EPhysical.I_EVT_FORCE_BAR_FX_TOP:
                    resultItemInfo.Direction.Set(modelItem.Lcs.BasisZ);
                    resultItemInfo.DisplayType = SdxData.EDisplaType.DIAGRAM;
                    break;
                case SdxData.EPhysical.I_EVT_FORCE_BAR_FY:
                case SdxData.EPhysical.I_EVT_FORCE_BAR_FY_BOTTOM:
                case SdxData.EPhysical.I_EVT_FORCE_BAR_FY_TOP:
                    resultItemInfo.Direction.Set(modelItem.Lcs.BasisY);
                    resultItemInfo.DisplayType = SdxData.EDisplaType.DIAGRAM;
                    break;
                case SdxData.EPhysical.I_EVT_FORCE_BAR_FZ:
                case SdxData.EPhysical.I_EVT_FORCE_BAR_FZ_BOTTOM:
                case SdxData.EPhysical.I_EVT_FORCE_BAR_FZ_TOP:
                    resultItemInfo.Direction.Set(modelItem.Lcs.BasisZ);
                    resultItemInfo.DisplayType = SdxData.EDisplaType.DIAGRAM;
                    break;

                case SdxData.EPhysical.I_EVT_FORCE_BAR_MX:
                case SdxData.EPhysical.I_EVT_FORCE_BAR_MX_BOTTOM:
                case SdxData.EPhysical.I_EVT_FORCE_BAR_MX_TOP:
                    resultItemInfo.Direction.Set(modelItem.Lcs.BasisZ);
                    resultItemInfo.DisplayType = SdxData.EDisplaType.DIAGRAM;
                    break;

                // MY is the one bar moment family drawn along negative BasisZ; MX uses BasisZ and
                // MZ uses BasisY.
                case SdxData.EPhysical.I_EVT_FORCE_BAR_MY:
                case SdxData.EPhysical.I_EVT_FORCE_BAR_MY_BOTTOM:
                case SdxData.EPhysical.I_EVT_FORCE_BAR_MY_TOP:
                    resultItemInfo.Direction.Set(-modelItem.Lcs.BasisZ);
                    resultItemInfo.DisplayType = SdxData.EDisplaType.DIAGRAM;
                    break;

                case SdxData.EPhysical.I_EVT_FORCE_BAR_MZ:
                case SdxData.EPhysical.I_EVT_FORCE_BAR_MZ_BOTTOM:
                case SdxData.EPhysical.I_EVT_FORCE_BAR_MZ_TOP:
                    resultItemInfo.Direction.Set(modelItem.Lcs.BasisY);
                    resultItemInfo.DisplayType = SdxData.EDisplaType.DIAGRAM;
                    break;

                // For bar stresses, the MZ-related pair and shear Y use BasisY; the others use
                // BasisZ.
                case SdxData.EPhysical.I_EVT_STRESS_BAR_SMAX:
                case SdxData.EPhysical.I_EVT_STRESS_BAR_SMIN:
                    resultItemInfo.Direction.Set(modelItem.Lcs.BasisZ);
                    resultItemInfo.DisplayType = SdxData.EDisplaType.DIAGRAM;
                    break;


                case SdxData.EPhysical.I_EVT_STRESS_BAR_SMAX_MY:
                case SdxData.EPhysical.I_EVT_STRESS_BAR_SMIN_MY:
                    resultItemInfo.Direction.Set(modelItem.Lcs.BasisZ);
                    resultItemInfo.DisplayType = SdxData.EDisplaType.DIAGRAM;
                    break;

                case SdxData.EPhysical.I_EVT_STRESS_BAR_SMAX_MZ:
                case SdxData.EPhysical.I_EVT_STRESS_BAR_SMIN_MZ:
                    resultItemInfo.Direction.Set(modelItem.Lcs.BasisY);
                    resultItemInfo.DisplayType = SdxData.EDisplaType.DIAGRAM;
                    break;

                case SdxData.EPhysical.I_EVT_STRESS_BAR_SFX:
                    resultItemInfo.Direction.Set(modelItem.Lcs.BasisZ);
                    resultItemInfo.DisplayType = SdxData.EDisplaType.DIAGRAM;
                    break;

                case SdxData.EPhysical.I_EVT_STRESS_BAR_SHEAR_Y:
                    resultItemInfo.Direction.Set(modelItem.Lcs.BasisY);
                    resultItemInfo.DisplayType = SdxData.EDisplaType.DIAGRAM;
                    break;

                case SdxData.EPhysical.I_EVT_STRESS_BAR_SHEAR_Z:
                    resultItemInfo.Direction.Set(modelItem.Lcs.BasisZ);
                    resultItemInfo.DisplayType = SdxData.EDisplaType.DIAGRAM;
                    break;


                // Bar displacements and rotations follow the same pattern: the Y families draw
                // along BasisY and the X and Z families along BasisZ.
                case SdxData.EPhysical.I_EVT_DISPLACEMENT_BAR_UX:
                case SdxData.EPhysical.I_EVT_DISPLACEMENT_BAR_UX_BOTTOM:
                case SdxData.EPhysical.I_EVT_DISPLACEMENT_BAR_UX_TOP:
                    resultItemInfo.Direction.Set(modelItem.Lcs.BasisZ);
                    resultItemInfo.DisplayType = SdxData.EDisplaType.DIAGRAM;
                    break;

                case SdxData.EPhysical.I_EVT_DISPLACEMENT_BAR_UY:
                case SdxData.EPhysical.I_EVT_DISPLACEMENT_BAR_UY_BOTTOM:
                case SdxData.EPhysical.I_EVT_DISPLACEMENT_BAR_UY_TOP:
                    resultItemInfo.Direction.Set(modelItem.Lcs.BasisY);
                    resultItemInfo.DisplayType = SdxData.EDisplaType.DIAGRAM;
                    break;

                case SdxData.EPhysical.I_EVT_DISPLACEMENT_BAR_UZ:
                case SdxData.EPhysical.I_EVT_DISPLACEMENT_BAR_UZ_BOTTOM:
                case SdxData.EPhysical.I_EVT_DISPLACEMENT_BAR_UZ_TOP:
                    resultItemInfo.Direction.Set(modelItem.Lcs.BasisZ);
                    resultItemInfo.DisplayType = SdxData.EDisplaType.DIAGRAM;
                    break;

                case SdxData.EPhysical.I_EVT_ROTATION_BAR_RX:
                case SdxData.EPhysical.I_EVT_ROTATION_BAR_RX_BOTTOM:
                case SdxData.EPhysical.I_EVT_ROTATION_BAR_RX_TOP:
                    resultItemInfo.Direction.Set(modelItem.Lcs.BasisZ);
                    resultItemInfo.DisplayType = SdxData.EDisplaType.DIAGRAM;
                    break;

                case SdxData.EPhysical.I_EVT_ROTATION_BAR_RY:
                case SdxData.EPhysical.I_EVT_ROTATION_BAR_RY_BOTTOM:
                case SdxData.EPhysical.I_EVT_ROTATION_BAR_RY_TOP:
                    resultItemInfo.Direction.Set(modelItem.Lcs.BasisY);
                    resultItemInfo.DisplayType = SdxData.EDisplaType.DIAGRAM;
                    break;

                case SdxData.EPhysical.I_EVT_ROTATION_BAR_RZ:
                case SdxData.EPhysical.I_EVT_ROTATION_BAR_RZ_BOTTOM:
                case SdxData.EPhysical.I_EVT_ROTATION_BAR_RZ_TOP:
                    resultItemInfo.Direction.Set(modelItem.Lcs.BasisZ);
                    resultItemInfo.DisplayType = SdxData.EDisplaType.DIAGRAM;
                    break;

                // Reaction force families FX, FY and FZ set IsVector and VECTOR display. The
                // reaction moment families further down also use VECTOR display but leave IsVector
                // false.
                case SdxData.EPhysical.I_EVT_REACTION_FX:
                case SdxData.EPhysical.I_EVT_REACTION_FX_BOTTOM:
                case SdxData.EPhysical.I_EVT_REACTION_FX_TOP:
                    resultItemInfo.Direction.Set(modelItem.Lcs.BasisX);
                    resultItemInfo.IsVector = true;
                    resultItemInfo.DisplayType = SdxData.EDisplaType.VECTOR;
                    break;

                case SdxData.EPhysical.I_EVT_REACTION_FY:
                case SdxData.EPhysical.I_EVT_REACTION_FY_BOTTOM:
                case SdxData.EPhysical.I_EVT_REACTION_FY_TOP:
                    resultItemInfo.Direction.Set(modelItem.Lcs.BasisY);
                    resultItemInfo.IsVector = true;
                    resultItemInfo.DisplayType = SdxData.EDisplaType.VECTOR;
                    break;

                // The bar point load uses a fixed global up direction (0,0,1) regardless of the
                // item. The surface point load below uses the item's BasisZ.
                case SdxData.EPhysical.I_LTD_POINT_LOAD_BAR_FZ:
                    resultItemInfo.Direction.Set(0, 0, 1);
                    resultItemInfo.DisplayType = SdxData.EDisplaType.VECTOR;
                    break;

                case SdxData.EPhysical.I_LTD_POINT_LOAD_SURF_FZ:
                    resultItemInfo.Direction.Set(modelItem.Lcs.BasisZ);
                    resultItemInfo.DisplayType = SdxData.EDisplaType.VECTOR;
                    break;


                case SdxData.EPhysical.I_EVT_REACTION_FZ:
                case SdxData.EPhysical.I_EVT_REACTION_FZ_BOTTOM:
                case SdxData.EPhysical.I_EVT_REACTION_FZ_TOP:
                    resultItemInfo.Direction.Set(modelItem.Lcs.BasisZ);
                    resultItemInfo.IsVector = true;
                    resultItemInfo.DisplayType = SdxData.EDisplaType.VECTOR;
                    break;

                case SdxData.EPhysical.I_EVT_REACTION_MX:
                case SdxData.EPhysical.I_EVT_REACTION_MX_BOTTOM:
                case SdxData.EPhysical.I_EVT_REACTION_MX_TOP:
                    resultItemInfo.Direction.Set(modelItem.Lcs.BasisX);
                    resultItemInfo.DisplayType = SdxData.EDisplaType.VECTOR;
                    break;

                case SdxData.EPhysical.I_EVT_REACTION_MY:
                case SdxData.EPhysical.I_EVT_REACTION_MY_BOTTOM:
                case SdxData.EPhysical.I_EVT_REACTION_MY_TOP:
                    resultItemInfo.Direction.Set(modelItem.Lcs.BasisY);
                    resultItemInfo.DisplayType = SdxData.EDisplaType.VECTOR;
                    break;

                case SdxData.EPhysical.I_EVT_REACTION_MZ:
                case SdxData.EPhysical.I_EVT_REACTION_MZ_BOTTOM:
                case SdxData.EPhysical.I_EVT_REACTION_MZ_TOP:
                    resultItemInfo.Direction.Set(modelItem.Lcs.BasisZ);
                    resultItemInfo.DisplayType = SdxData.EDisplaType.VECTOR;
                    break;

                // Reinforcement areas: top draws along +BasisZ, bottom along -BasisZ, left along
                // -BasisY and right along +BasisY.
                case SdxData.EPhysical.I_REINF_BAR_AS_TOP:
                    resultItemInfo.Direction.Set(modelItem.Lcs.BasisZ);
                    resultItemInfo.DisplayType = SdxData.EDisplaType.DIAGRAM;
                    break;

                case SdxData.EPhysical.I_REINF_BAR_AS_BOTTOM:
                    resultItemInfo.Direction.Set(-modelItem.Lcs.BasisZ);
                    resultItemInfo.DisplayType = SdxData.EDisplaType.DIAGRAM;
                    break;

                case SdxData.EPhysical.I_REINF_BAR_AS_LEFT:
                    resultItemInfo.Direction.Set(-modelItem.Lcs.BasisY);
                    resultItemInfo.DisplayType = SdxData.EDisplaType.DIAGRAM;
                    break;

                case SdxData.EPhysical.I_REINF_BAR_AS_RIGHT:
                    resultItemInfo.Direction.Set(modelItem.Lcs.BasisY);
                    resultItemInfo.DisplayType = SdxData.EDisplaType.DIAGRAM;
                    break;

                case SdxData.EPhysical.I_RES_OTHER_BAR:
                    resultItemInfo.Direction.Set(modelItem.Lcs.BasisZ);
                    resultItemInfo.DisplayType = SdxData.EDisplaType.DIAGRAM;
                    break;
                // Any quantity without its own case falls back to a BasisZ diagram, the same as
                // I_RES_OTHER_BAR. This includes I_LTD_REACTIONS_POINT and
                // I_LTD_REDUCTION_FACTORS, which are not listed above.
                default:

                    resultItemInfo.Direction.Set(modelItem.Lcs.BasisZ);
                    resultItemInfo.DisplayType = SdxData.EDisplaType.DIAGRAM;
                    break;



            }



        }
      
    }
}

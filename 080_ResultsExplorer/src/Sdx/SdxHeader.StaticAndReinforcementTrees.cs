/*
 * Builds result-tree descriptions from Revit Results Builder measurement descriptions, as lists of
 * group keys, each holding measure keys that map to lists of physical quantity keys.
 * GetTreeForStaticAnalysis filters one measurement collection by result type in four passes: point
 * reactions, linear and surface reactions, bar results and surface results. It then appends a
 * deformation group when bar or surface displacement was found. GetTreeForReinforcement maps
 * separate bar and surface measurement lists into a single reinforcement group. Both methods only
 * append to the caller's data list, so groups appear in the order the steps run, and measurements
 * whose names match no known value are skipped.
 */
using Autodesk.Revit.UI;
using Autodesk.Revit.DB.ResultsBuilder;
using static ResultsExplorer.Sdx.SdxData;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace ResultsExplorer.Sdx
{
    public partial class SdxHeader : SdxMultiFormatItem
    {

        /// <summary>
        /// Adding Reactions, Result bar/surface for StructuralAnalysis models
        /// </summary>
        public void GetTreeForStaticAnalysis(List<KeyValuePair<EGroup, List<KeyValuePair<EMeasure, List<EPhysical>>>>> data, 
            ICollection<MeasurementDescription> measurements)
        {
            // kvpReaction stays null until a reaction pass finds measurements. It is later
            // reassigned to a new list for the bar and surface groups, so each group owns its own
            // list.
            List<KeyValuePair<EMeasure, List<EPhysical>>> kvpReaction = (null);
            List<EPhysical> lstPhysicals = (null);

            // Point measurements are matched by Name against the literal strings in the switch
            // below, not against an enum's ToString as the later passes do.
            var reactionMeasurements = measurements.Where(m => m.HasResults && m.ResultType == MeasurementResultType.Point).ToList();
            // These flags do two jobs: they stop the linear/surface pass from adding a second
            // force or moment measure, and together they decide whether the reactions group is
            // added at all.
            bool isFxAdded = false, isMxAdded = false, isDispAdded = false, isRotAdded = false;

            if (reactionMeasurements.Count > 0)
            {
                // Each recognised point name adds one measure carrying all three components,
                // whether or not the source has them; a name that occurs twice adds two entries.
                kvpReaction = new List<KeyValuePair<EMeasure, List<EPhysical>>>();
                foreach (MeasurementDescription reactionMeasurement in reactionMeasurements)
                {
                    // Names other than these four cases fall through silently and add nothing.
                    switch (reactionMeasurement.Name)
                    {
                        case "Force":
                            lstPhysicals = new List<EPhysical>();
                            lstPhysicals.Add(EPhysical.I_EVT_REACTION_FX);
                            lstPhysicals.Add(EPhysical.I_EVT_REACTION_FY);
                            lstPhysicals.Add(EPhysical.I_EVT_REACTION_FZ);
                            kvpReaction.Add(new KeyValuePair<EMeasure, List<EPhysical>>(EMeasure.I_UT_REACTION_FORCE, lstPhysicals));
                            isFxAdded = true;
                            break;

                        case "Moment":
                            lstPhysicals = new List<EPhysical>();
                            lstPhysicals.Add(EPhysical.I_EVT_REACTION_MX);
                            lstPhysicals.Add(EPhysical.I_EVT_REACTION_MY);
                            lstPhysicals.Add(EPhysical.I_EVT_REACTION_MZ);
                            kvpReaction.Add(new KeyValuePair<EMeasure, List<EPhysical>>(EMeasure.I_UT_REACTION_MOMENT, lstPhysicals));
                            isMxAdded = true;
                            break;

                        case "Displacement":
                            lstPhysicals = new List<EPhysical>();
                            lstPhysicals.Add(EPhysical.I_EVT_DISPLACEMENT_NODE_UX);
                            lstPhysicals.Add(EPhysical.I_EVT_DISPLACEMENT_NODE_UY);
                            lstPhysicals.Add(EPhysical.I_EVT_DISPLACEMENT_NODE_UZ);
                            kvpReaction.Add(new KeyValuePair<EMeasure, List<EPhysical>>(EMeasure.I_UT_DISPLACEMENT, lstPhysicals));
                            isDispAdded = true;
                            break;

                        case "Rotation":
                            lstPhysicals = new List<EPhysical>();
                            lstPhysicals.Add(EPhysical.I_EVT_DISPLACEMENT_NODE_RX);
                            lstPhysicals.Add(EPhysical.I_EVT_DISPLACEMENT_NODE_RY);
                            lstPhysicals.Add(EPhysical.I_EVT_DISPLACEMENT_NODE_RZ);
                            kvpReaction.Add(new KeyValuePair<EMeasure, List<EPhysical>>(EMeasure.I_UT_ROTATION, lstPhysicals));
                            isRotAdded = true;
                            break;
                    }
                }
            }

            // The second reaction pass takes both Linear and SurfaceReaction measurements, since
            // both kinds are matched against the same component names below.
            reactionMeasurements = measurements.Where(m => m.HasResults
                    && (m.ResultType == MeasurementResultType.Linear || m.ResultType == MeasurementResultType.SurfaceReaction)).ToList();
            if (reactionMeasurements.Count > 0)
            {
                // A new list is needed here because the previous lstPhysicals may already belong
                // to an entry in kvpReaction; reusing it would change that entry.
                lstPhysicals = new List<EPhysical>();
                var lstMomentPhysicals = new List<EPhysical>();

                foreach (MeasurementDescription reactionMeasurement in reactionMeasurements)
                {
                    // Once a point "Force" has been added, all linear and surface force components
                    // are ignored. For example, point "Force" plus LinearReactionFx leaves only
                    // the point entry with FX, FY and FZ.
                    if (!isFxAdded)
                    {
                        // A measurement matches if its name equals either the linear or the
                        // surface enum name. One component is added per matching measurement, so a
                        // linear Fx and a surface Fx together put FX in the list twice.
                        if (reactionMeasurement.Name == LinearResultType.LinearReactionFx.ToString() || reactionMeasurement.Name == SurfaceResultType.ReactionFx.ToString())
                        {
                            lstPhysicals.Add(EPhysical.I_EVT_REACTION_FX);
                        }
                        else if (reactionMeasurement.Name == LinearResultType.LinearReactionFy.ToString() || reactionMeasurement.Name == SurfaceResultType.ReactionFy.ToString())
                        {
                            lstPhysicals.Add(EPhysical.I_EVT_REACTION_FY);
                        }
                        else if (reactionMeasurement.Name == LinearResultType.LinearReactionFz.ToString() || reactionMeasurement.Name == SurfaceResultType.ReactionFz.ToString())
                        {
                            lstPhysicals.Add(EPhysical.I_EVT_REACTION_FZ);
                        }
                    }

                    // This check is independent of the force check, so moments can still be taken
                    // from this pass when point forces were added, and the reverse.
                    if (!isMxAdded)
                    {
                        if (reactionMeasurement.Name == LinearResultType.LinearReactionMx.ToString() || reactionMeasurement.Name == SurfaceResultType.ReactionMx.ToString())
                        {
                            lstMomentPhysicals.Add(EPhysical.I_EVT_REACTION_MX);
                        }
                        else if (reactionMeasurement.Name == LinearResultType.LinearReactionMy.ToString() || reactionMeasurement.Name == SurfaceResultType.ReactionMy.ToString())
                        {
                            lstMomentPhysicals.Add(EPhysical.I_EVT_REACTION_MY);
                        }
                        else if (reactionMeasurement.Name == LinearResultType.LinearReactionMz.ToString() || reactionMeasurement.Name == SurfaceResultType.ReactionMz.ToString())
                        {
                            lstMomentPhysicals.Add(EPhysical.I_EVT_REACTION_MZ);
                        }
                    }
                }
                // kvpReaction is still null here when no point measurements with results existed.
                if(kvpReaction == null)
                {
                    kvpReaction = new List<KeyValuePair<EMeasure, List<EPhysical>>>();
                }

                //Add Reaction Force
                if (lstPhysicals.Count > 0)
                {
                    // Unlike the point pass, only the components actually found are listed. For
                    // example, a lone LinearReactionFz yields the force measure with just FZ.
                    kvpReaction.Add(new KeyValuePair<EMeasure, List<EPhysical>>(EMeasure.I_UT_REACTION_FORCE, lstPhysicals));
                    isFxAdded = true;
                }

                //Add Reaction Moment
                if (lstMomentPhysicals.Count > 0)
                {
                    kvpReaction.Add(new KeyValuePair<EMeasure, List<EPhysical>>(EMeasure.I_UT_REACTION_MOMENT, lstMomentPhysicals));
                    isMxAdded = true;
                }
            }

            // A flag is true only when an entry was added, so the group is never added with a null
            // or empty list. If measurements existed but none of their names matched, nothing is
            // added.
            if (isFxAdded || isMxAdded || isDispAdded || isRotAdded)
            {
                data.Add(new KeyValuePair<EGroup, List<KeyValuePair<EMeasure, List<EPhysical>>>>(EGroup.I_VG_REACTIONS, kvpReaction));
            }


            //Bar results
            bool isDisplacementPresent = false;
            // These lists are declared outside the bar block so the surface pass can reassign
            // them, and isDisplacementPresent can be set by either pass.
            List<EPhysical> lstForce = new List<EPhysical>();
            List<EPhysical> lstMoment = new List<EPhysical>();
            List<EPhysical> lstDisplacement = new List<EPhysical>();
            List<EPhysical> lstRotation = new List<EPhysical>();
            List<EPhysical> lstStress = new List<EPhysical>();
            List<EPhysical> lstReaction = new List<EPhysical>();

            // Bar results are the third pass. It reuses the reactionMeasurements variable, which
            // now holds only Bar measurements with results.
            reactionMeasurements = measurements.Where(m => m.HasResults && m.ResultType == MeasurementResultType.Bar).ToList();
            if (reactionMeasurements.Count > 0)
            {
                // A new list is required so the bar entries do not go into the list already handed
                // to the reactions group.
                kvpReaction = new List<KeyValuePair<EMeasure, List<EPhysical>>>();
                foreach (MeasurementDescription reactionMeasurement in reactionMeasurements)
                {
                    // The chain is tested in order and the first equal name wins. Each match
                    // appends one physical key to its measure list, and unmatched names are
                    // ignored.
                    if (reactionMeasurement.Name == LinearResultType.BeamForceFx.ToString())
                    {
                        lstForce.Add(EPhysical.I_EVT_FORCE_BAR_FX);
                    }
                    else if (reactionMeasurement.Name == LinearResultType.BeamForceFy.ToString())
                    {
                        lstForce.Add(EPhysical.I_EVT_FORCE_BAR_FY);
                    }
                    else if (reactionMeasurement.Name == LinearResultType.BeamForceFz.ToString())
                    {
                        lstForce.Add(EPhysical.I_EVT_FORCE_BAR_FZ);
                    }

                    else if (reactionMeasurement.Name == LinearResultType.BeamMomentMx.ToString())
                    {
                        lstMoment.Add(EPhysical.I_EVT_FORCE_BAR_MX);
                    }
                    else if (reactionMeasurement.Name == LinearResultType.BeamMomentMy.ToString())
                    {
                        lstMoment.Add(EPhysical.I_EVT_FORCE_BAR_MY);
                    }
                    else if (reactionMeasurement.Name == LinearResultType.BeamMomentMz.ToString())
                    {
                        lstMoment.Add(EPhysical.I_EVT_FORCE_BAR_MZ);
                    }

                    else if (reactionMeasurement.Name == LinearResultType.BeamDisplacementUx.ToString())
                    {
                        lstDisplacement.Add(EPhysical.I_EVT_DISPLACEMENT_BAR_UX);
                    }
                    else if (reactionMeasurement.Name == LinearResultType.BeamDisplacementUy.ToString())
                    {
                        lstDisplacement.Add(EPhysical.I_EVT_DISPLACEMENT_BAR_UY);
                    }
                    else if (reactionMeasurement.Name == LinearResultType.BeamDisplacementUz.ToString())
                    {
                        lstDisplacement.Add(EPhysical.I_EVT_DISPLACEMENT_BAR_UZ);
                    }

                    else if (reactionMeasurement.Name == LinearResultType.BeamRotationRx.ToString())
                    {
                        lstRotation.Add(EPhysical.I_EVT_ROTATION_BAR_RX);
                    }
                    else if (reactionMeasurement.Name == LinearResultType.BeamRotationRy.ToString())
                    {
                        lstRotation.Add(EPhysical.I_EVT_ROTATION_BAR_RY);
                    }
                    else if (reactionMeasurement.Name == LinearResultType.BeamRotationRz.ToString())
                    {
                        lstRotation.Add(EPhysical.I_EVT_ROTATION_BAR_RZ);
                    }

                    else if (reactionMeasurement.Name == LinearResultType.BeamSigmaSmax.ToString())
                    {
                        // The stress list gathers nine kinds of bar stress; all of them end up
                        // under a single stress measure.
                        lstStress.Add(EPhysical.I_EVT_STRESS_BAR_SMAX);
                    }
                    else if (reactionMeasurement.Name == LinearResultType.BeamSigmaSmin.ToString())
                    {
                        lstStress.Add(EPhysical.I_EVT_STRESS_BAR_SMIN);
                    }
                    else if (reactionMeasurement.Name == LinearResultType.BeamSigmaSmaxFromBending.ToString())
                    {
                        lstStress.Add(EPhysical.I_EVT_STRESS_BAR_SMAX_MY);
                    }
                    else if (reactionMeasurement.Name == LinearResultType.BeamSigmaSmaxTorsion.ToString())
                    {
                        lstStress.Add(EPhysical.I_EVT_STRESS_BAR_SMAX_MZ);
                    }
                    else if (reactionMeasurement.Name == LinearResultType.BeamSigmaSminFromCompression.ToString())
                    {
                        lstStress.Add(EPhysical.I_EVT_STRESS_BAR_SMIN_MY);
                    }
                    else if (reactionMeasurement.Name == LinearResultType.BeamSigmaSminTorsion.ToString())
                    {
                        lstStress.Add(EPhysical.I_EVT_STRESS_BAR_SMIN_MZ);
                    }
                    else if (reactionMeasurement.Name == LinearResultType.BeamSigmaX.ToString())
                    {
                        lstStress.Add(EPhysical.I_EVT_STRESS_BAR_SFX);
                    }
                    else if (reactionMeasurement.Name == LinearResultType.BeamSigmaVy.ToString())
                    {
                        lstStress.Add(EPhysical.I_EVT_STRESS_BAR_SHEAR_Y);
                    }
                    else if (reactionMeasurement.Name == LinearResultType.BeamSigmaVz.ToString())
                    {
                        lstStress.Add(EPhysical.I_EVT_STRESS_BAR_SHEAR_Z);
                    }

                    else if (reactionMeasurement.Name == LinearResultType.BeamReactionKy.ToString())
                    {
                        lstReaction.Add(EPhysical.I_BAR_REACTION_KY);
                    }
                    else if (reactionMeasurement.Name == LinearResultType.BeamReactionKz.ToString())
                    {
                        lstReaction.Add(EPhysical.I_BAR_REACTION_KZ);
                    }
                }

                // Measures go under the bar group in a fixed order (force, moment, displacement,
                // rotation, stress), and empty lists are left out.
                if (lstForce.Count > 0)
                {
                    kvpReaction.Add(new KeyValuePair<EMeasure, List<EPhysical>>(EMeasure.I_UT_FORCE, lstForce));
                }
                if (lstMoment.Count > 0)
                { 
                    kvpReaction.Add(new KeyValuePair<EMeasure, List<EPhysical>>(EMeasure.I_UT_MOMENT, lstMoment));
                }
                if (lstDisplacement.Count > 0)
                {
                    kvpReaction.Add(new KeyValuePair<EMeasure, List<EPhysical>>(EMeasure.I_UT_BAR_DISPLACEMENT, lstDisplacement));
                    // This records that bar displacement exists, so the deformation group is added
                    // at the end.
                    isDisplacementPresent = true;
                }
                if (lstRotation.Count > 0)
                {
                    kvpReaction.Add(new KeyValuePair<EMeasure, List<EPhysical>>(EMeasure.I_UT_ROTATION, lstRotation));
                }
                if (lstStress.Count > 0)
                {
                    kvpReaction.Add(new KeyValuePair<EMeasure, List<EPhysical>>(EMeasure.I_UT_STRESS, lstStress));
                }

                // The bar group is added whenever any Bar measurement exists, even if no names
                // matched, in which case its list is empty.
                data.Add(new KeyValuePair<EGroup, List<KeyValuePair<EMeasure, List<EPhysical>>>>(EGroup.I_VG_RESULT_BAR, kvpReaction));
            }


            // Surface Results
            reactionMeasurements = measurements.Where(m => m.HasResults && m.ResultType == MeasurementResultType.Surface).ToList();
            if (reactionMeasurements.Count > 0)
            {
                // The surface pass starts its own measure list so the bar group's list is left as
                // it is.
                kvpReaction = new List<KeyValuePair<EMeasure, List<EPhysical>>>();

                //Linear Force
                lstForce = new List<EPhysical>();
                // The bar lists now belong to bar entries, so new lists are made; clearing or
                // reusing them would empty or change the bar group.
                lstMoment = new List<EPhysical>();
                lstDisplacement = new List<EPhysical>();
                lstRotation = new List<EPhysical>();
                lstStress = new List<EPhysical>();

                foreach (MeasurementDescription reactionMeasurement in reactionMeasurements)
                {
                    // Surface names are compared with SurfaceResultType names. Membrane and shear
                    // forces go to the force list, and bending moments go to the moment list.
                    if (reactionMeasurement.Name == SurfaceResultType.DetailedNxx.ToString())
                    {
                        lstForce.Add(EPhysical.I_FRT_DETAILED_NXX);
                    }
                    else if (reactionMeasurement.Name == SurfaceResultType.DetailedNxy.ToString())
                    {
                        lstForce.Add(EPhysical.I_FRT_DETAILED_NXY);
                    }
                    else if (reactionMeasurement.Name == SurfaceResultType.DetailedNyy.ToString())
                    {
                        lstForce.Add(EPhysical.I_FRT_DETAILED_NYY);
                    }
                    else if (reactionMeasurement.Name == SurfaceResultType.DetailedQxx.ToString())
                    {
                        lstForce.Add(EPhysical.I_FRT_DETAILED_QXX);
                    }
                    else if (reactionMeasurement.Name == SurfaceResultType.DetailedQyy.ToString())
                    {
                        lstForce.Add(EPhysical.I_FRT_DETAILED_QYY);
                    }

                    else if (reactionMeasurement.Name == SurfaceResultType.DetailedMxx.ToString())
                    {
                        lstMoment.Add(EPhysical.I_FRT_DETAILED_MXX);
                    }
                    else if (reactionMeasurement.Name == SurfaceResultType.DetailedMyy.ToString())
                    {
                        lstMoment.Add(EPhysical.I_FRT_DETAILED_MYY);
                    }
                    else if (reactionMeasurement.Name == SurfaceResultType.DetailedMxy.ToString())
                    {
                        lstMoment.Add(EPhysical.I_FRT_DETAILED_MXY);
                    }

                    else if (reactionMeasurement.Name == SurfaceResultType.DisplacementUx.ToString())
                    {
                        lstDisplacement.Add(EPhysical.I_FRT_DISPLACEMENT_NODE_UX);
                    }
                    else if (reactionMeasurement.Name == SurfaceResultType.DisplacementUy.ToString())
                    {
                        lstDisplacement.Add(EPhysical.I_FRT_DISPLACEMENT_NODE_UY);
                    }
                    else if (reactionMeasurement.Name == SurfaceResultType.DisplacementUz.ToString())
                    {
                        lstDisplacement.Add(EPhysical.I_FRT_DISPLACEMENT_NODE_UZ);
                    }

                    else if (reactionMeasurement.Name == SurfaceResultType.DetailedSxx.ToString())
                    {
                        // Stress here covers the S and T detailed values. Both go under one stress
                        // measure.
                        lstStress.Add(EPhysical.I_FRT_DETAILED_SXX);
                    }
                    else if (reactionMeasurement.Name == SurfaceResultType.DetailedSyy.ToString())
                    {
                        lstStress.Add(EPhysical.I_FRT_DETAILED_SYY);
                    }
                    else if (reactionMeasurement.Name == SurfaceResultType.DetailedSxy.ToString())
                    {
                        lstStress.Add(EPhysical.I_FRT_DETAILED_SXY);
                    }
                    else if (reactionMeasurement.Name == SurfaceResultType.DetailedTxx.ToString())
                    {
                        lstStress.Add(EPhysical.I_FRT_DETAILED_TXX);
                    }
                    else if (reactionMeasurement.Name == SurfaceResultType.DetailedTyy.ToString())
                    {
                        lstStress.Add(EPhysical.I_FRT_DETAILED_TYY);
                    }
                }

                // The surface order (linear force, linear moment, stress, displacement) differs
                // from the bar order, and measures with empty lists are skipped.
                if (lstForce.Count > 0)
                {
                    kvpReaction.Add(new KeyValuePair<EMeasure, List<EPhysical>>(EMeasure.I_UT_LINEAR_FORCE, lstForce));
                }
                if (lstMoment.Count > 0)
                {
                    kvpReaction.Add(new KeyValuePair<EMeasure, List<EPhysical>>(EMeasure.I_UT_LINEAR_MOMENT, lstMoment));
                }
                if (lstStress.Count > 0)
                {
                    kvpReaction.Add(new KeyValuePair<EMeasure, List<EPhysical>>(EMeasure.I_UT_STRESS, lstStress));
                }
                if (lstDisplacement.Count > 0)
                {
                    kvpReaction.Add(new KeyValuePair<EMeasure, List<EPhysical>>(EMeasure.I_UT_SURFACE_NODE_DISPLACEMENT, lstDisplacement));

                    // Setting the flag here means either bar or surface displacement is enough to
                    // trigger the deformation group.
                    if (!isDisplacementPresent)
                    {
                        isDisplacementPresent = true;
                    }
                }

                // As with bars, the surface group is added whenever any Surface measurement
                // exists, even with an empty measure list.
                data.Add(new KeyValuePair<EGroup, List<KeyValuePair<EMeasure, List<EPhysical>>>>(EGroup.I_VG_RESULT_SURFACE, kvpReaction));
            }


            // Add Deformation
            if (isDisplacementPresent)
            {
                // The deformation group holds a single entry whose measure key is the raw value
                // 100 cast to EMeasure. Its only physical key is the deformation result.
                data.Add(new KeyValuePair<EGroup, List<KeyValuePair<EMeasure, List<EPhysical>>>>(EGroup.I_VG_RESULTS_IN_MESSAGES, new List<KeyValuePair<EMeasure, List<EPhysical>>> 
                {
                    new KeyValuePair<EMeasure, List<EPhysical>>((EMeasure)100, new List<EPhysical>
                    {
                        EPhysical.I_RES_DEFORMATION
                    })

                }));
            }
        }

        /// <summary>
        /// Adding Reinforcement results for bars and surfaces
        /// </summary>
        public void GetTreeForReinforcement(IList<MeasurementDescription> measurementsBar, IList<MeasurementDescription> measurementsSurf,
            List<KeyValuePair<EGroup, List<KeyValuePair<EMeasure, List<EPhysical>>>>> data)

        {
            // kvpReaction stays null when both input lists are empty; in that case the final check
            // also fails, so null is never added.
            List<KeyValuePair<EMeasure, List<EPhysical>>> kvpReaction = (null);
            // The list is created before the bar check so that its Count can be read at the end
            // even when measurementsBar is empty.
            List<EPhysical> lstPhysicals = new List<EPhysical>();

            // No HasResults or result-type filter is applied here. The caller's lists are taken as
            // they are, and only the names are checked.
            if (measurementsBar.Count > 0)
            {
                kvpReaction = new List<KeyValuePair<EMeasure, List<EPhysical>>>();
                foreach (MeasurementDescription reactionMeasurement in measurementsBar)
                {
                    // Each matching bar name adds one physical key; unmatched names are ignored,
                    // and a repeated name is added again.
                    if (reactionMeasurement.Name == LinearResultType.BeamReinforcementAsBottom.ToString())
                    {
                        lstPhysicals.Add(EPhysical.I_REINF_BAR_AS_BOTTOM);
                    }
                    else if (reactionMeasurement.Name == LinearResultType.BeamReinforcementAsTop.ToString())
                    {
                        lstPhysicals.Add(EPhysical.I_REINF_BAR_AS_TOP);
                    }
                    else if (reactionMeasurement.Name == LinearResultType.BeamReinforcementAsLeft.ToString())
                    {
                        lstPhysicals.Add(EPhysical.I_REINF_BAR_AS_LEFT);
                    }
                    else if (reactionMeasurement.Name == LinearResultType.BeamReinforcementAsRight.ToString())
                    {
                        lstPhysicals.Add(EPhysical.I_REINF_BAR_AS_RIGHT);
                    }
                    else if (reactionMeasurement.Name == LinearResultType.BeamReinforcementDensity.ToString())
                    {
                        lstPhysicals.Add(EPhysical.I_REINF_BAR_TRANS_DENSITY);
                    }
                }

                if (lstPhysicals.Count > 0)
                {
                    // All five bar physicals, including the transverse density, share the one bar
                    // reinforcement-area measure.
                    kvpReaction.Add(new KeyValuePair<EMeasure, List<EPhysical>>(EMeasure.I_UT_REINF_AREA_BAR, lstPhysicals));
                }
            }

            // Declared outside the surface block so the final check can read its Count when
            // measurementsSurf is empty.
            List<EPhysical> lstSurfacePhysicals = new List<EPhysical>();
            if (measurementsSurf.Count > 0)
            {
                // kvpReaction is still null here only when measurementsBar was empty.
                if(kvpReaction == null)
                {
                    kvpReaction = new List<KeyValuePair<EMeasure, List<EPhysical>>>();
                }

                foreach (MeasurementDescription reactionMeasurement in measurementsSurf)
                {
                    // Only the four bottom/top X and Y surface reinforcement names are recognised.
                    if (reactionMeasurement.Name == SurfaceResultType.SurfaceReinforcementBottomX.ToString())
                    {
                        lstSurfacePhysicals.Add(EPhysical.I_AREA_AX_BOTTOM);
                    }
                    else if (reactionMeasurement.Name == SurfaceResultType.SurfaceReinforcementTopX.ToString())
                    {
                        lstSurfacePhysicals.Add(EPhysical.I_AREA_AX_TOP);
                    }
                    else if (reactionMeasurement.Name == SurfaceResultType.SurfaceReinforcementBottomY.ToString())
                    {
                        lstSurfacePhysicals.Add(EPhysical.I_AREA_AY_BOTTOM);
                    }
                    else if (reactionMeasurement.Name == SurfaceResultType.SurfaceReinforcementTopY.ToString())
                    {
                        lstSurfacePhysicals.Add(EPhysical.I_AREA_AY_TOP);
                    }
                }

                if (lstSurfacePhysicals.Count > 0)
                {
                    // The surface measure follows the bar measure when both exist, so bar entries
                    // always come first in the group.
                    kvpReaction.Add(new KeyValuePair<EMeasure, List<EPhysical>>(EMeasure.I_UT_REINF_AREA_SURFACE, lstSurfacePhysicals));
                }
            }

            // The group is added only if at least one physical matched. For example, a bar list
            // holding only unknown names and an empty surface list adds nothing, even though
            // kvpReaction is an empty list.
            if (lstPhysicals.Count > 0 || lstSurfacePhysicals.Count > 0)
            {
                data.Add(new KeyValuePair<EGroup, List<KeyValuePair<EMeasure, List<EPhysical>>>>(EGroup.I_VG_RESULT_REINFORCEMENT, kvpReaction));
            }
        }
    }
}

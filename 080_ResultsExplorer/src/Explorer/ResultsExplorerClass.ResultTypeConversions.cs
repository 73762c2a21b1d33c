/*
 * Translates integer physical-quantity codes from the Sdx enumeration EPhysical into the Revit
 * ResultsBuilder result-type enums for node, bar (linear) and surface results. Each converter
 * casts its int argument to EPhysical, switches on it, and returns the matching ResultsBuilder
 * member, or the enum's zero value when no case matches. The "Envelope" variants accept both the
 * TOP and BOTTOM form of a quantity and fold them onto one target, so the returned type no longer
 * records which extreme it came from. None of the methods read or write fields of the class, so
 * they depend only on their argument and can be called in any order.
 */
using System;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;

using Autodesk.Revit.UI;
using Autodesk.Revit.DB;

using Autodesk.UI.Windows;


using ResultsExplorer.Avf;

namespace ResultsExplorer.Explorer
{
    public partial class ResultsExplorerClass : AvfClient, System.Windows.Forms.IWin32Window, IDisposable
    {
        /// <summary>
        /// Maps envelope reaction codes onto per-component surface result types. The TOP and BOTTOM
        /// code of each force or moment component give the same REACTION_ member: for example,
        /// I_EVT_REACTION_MY_TOP and I_EVT_REACTION_MY_BOTTOM both return REACTION_MY. Codes not
        /// listed return (SurfaceResultType)0.
        /// </summary>
        private Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType ConvertSurfNodeTypeResultsEnvelopeSdxToResBuilder(int id)
        {
            Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType pointType = Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.MXX;
            // Casting an int to an enum in C# performs no range check, so an id that is not a
            // defined EPhysical value does not throw here. It simply matches no case and reaches
            // the default branch. The same holds for every converter in this class.
            switch ((ResultsExplorer.Sdx.SdxData.EPhysical)id)
            {
                // Each pair of case labels shares one assignment, which is how the TOP/BOTTOM
                // distinction is dropped.
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_REACTION_FZ_TOP:
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_REACTION_FZ_BOTTOM:
                    pointType = Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.REACTION_FZ;
                    break;
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_REACTION_FX_TOP:
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_REACTION_FX_BOTTOM:
                    pointType = Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.REACTION_FX;
                    break;
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_REACTION_FY_TOP:
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_REACTION_FY_BOTTOM:
                    pointType = Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.REACTION_FY;
                    break;
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_REACTION_MZ_TOP:
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_REACTION_MZ_BOTTOM:
                    pointType = Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.REACTION_MZ;
                    break;
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_REACTION_MY_TOP:
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_REACTION_MY_BOTTOM:
                    pointType = Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.REACTION_MY;
                    break;
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_REACTION_MX_TOP:
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_REACTION_MX_BOTTOM:
                    pointType = Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.REACTION_MX;
                    break;

                // An unmatched code yields the zero value of SurfaceResultType rather than an
                // exception. The return value is therefore the only signal the caller gets about
                // the code.
                default:
                    pointType = (Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType)0;
                    break;
            }
            return pointType;
        }

        /// <summary>
        /// Maps non-envelope bar codes one to one onto LinearResultType: forces, displacements,
        /// stresses, reinforcement areas and transverse density, bar reactions KY/KZ, and the LTD
        /// load, reduction and linear-reaction codes. Most cases keep the same suffix, e.g.
        /// I_EVT_STRESS_BAR_SHEAR_Y gives STRESS_BAR_SHEAR_Y. The cases that rename or merge codes
        /// are noted where they occur.
        /// </summary>
        private Autodesk.Revit.DB.ResultsBuilder.LinearResultType ConvertBarTypeResultsSdxToResBuilder(int id)
        {
            Autodesk.Revit.DB.ResultsBuilder.LinearResultType barType = Autodesk.Revit.DB.ResultsBuilder.LinearResultType.MXX;
            switch ((ResultsExplorer.Sdx.SdxData.EPhysical)id)
            {
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_FORCE_BAR_MX:
                    barType = Autodesk.Revit.DB.ResultsBuilder.LinearResultType.FORCE_BAR_MX;
                    break;
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_FORCE_BAR_MY:
                    barType = Autodesk.Revit.DB.ResultsBuilder.LinearResultType.FORCE_BAR_MY;
                    break;
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_FORCE_BAR_MZ:
                    barType = Autodesk.Revit.DB.ResultsBuilder.LinearResultType.FORCE_BAR_MZ;
                    break;
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_FORCE_BAR_FX:
                    barType = Autodesk.Revit.DB.ResultsBuilder.LinearResultType.FORCE_BAR_FX;
                    break;
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_FORCE_BAR_FY:
                    barType = Autodesk.Revit.DB.ResultsBuilder.LinearResultType.FORCE_BAR_FY;
                    break;
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_FORCE_BAR_FZ:
                    barType = Autodesk.Revit.DB.ResultsBuilder.LinearResultType.FORCE_BAR_FZ;
                    break;
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_DISPLACEMENT_BAR_UX:
                    barType = Autodesk.Revit.DB.ResultsBuilder.LinearResultType.DISPLACEMENT_BAR_UX;
                    break;
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_DISPLACEMENT_BAR_UY:
                    barType = Autodesk.Revit.DB.ResultsBuilder.LinearResultType.DISPLACEMENT_BAR_UY;
                    break;
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_DISPLACEMENT_BAR_UZ:
                    barType = Autodesk.Revit.DB.ResultsBuilder.LinearResultType.DISPLACEMENT_BAR_UZ;
                    break;
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_STRESS_BAR_SMAX:
                    barType = Autodesk.Revit.DB.ResultsBuilder.LinearResultType.STRESS_BAR_SMAX;
                    break;
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_STRESS_BAR_SMIN:
                    barType = Autodesk.Revit.DB.ResultsBuilder.LinearResultType.STRESS_BAR_SMIN;
                    break;
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_STRESS_BAR_SMAX_MY:
                    barType = Autodesk.Revit.DB.ResultsBuilder.LinearResultType.STRESS_BAR_SMAX_MY;
                    break;
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_STRESS_BAR_SMAX_MZ:
                    barType = Autodesk.Revit.DB.ResultsBuilder.LinearResultType.STRESS_BAR_SMAX_MZ;
                    break;
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_STRESS_BAR_SMIN_MY:
                    barType = Autodesk.Revit.DB.ResultsBuilder.LinearResultType.STRESS_BAR_SMIN_MY;
                    break;
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_STRESS_BAR_SMIN_MZ:
                    barType = Autodesk.Revit.DB.ResultsBuilder.LinearResultType.STRESS_BAR_SMIN_MZ;
                    break;
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_STRESS_BAR_SFX:
                    barType = Autodesk.Revit.DB.ResultsBuilder.LinearResultType.STRESS_BAR_SFX;
                    break;
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_STRESS_BAR_SHEAR_Y:
                    barType = Autodesk.Revit.DB.ResultsBuilder.LinearResultType.STRESS_BAR_SHEAR_Y;
                    break;
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_STRESS_BAR_SHEAR_Z:
                    barType = Autodesk.Revit.DB.ResultsBuilder.LinearResultType.STRESS_BAR_SHEAR_Z;
                    break;
                // Reinforcement area codes keep their face (top, bottom, left, right) as four
                // separate linear result types.
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_REINF_BAR_AS_TOP:
                    barType = Autodesk.Revit.DB.ResultsBuilder.LinearResultType.REINF_BAR_AS_TOP;
                    break;
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_REINF_BAR_AS_BOTTOM:
                    barType = Autodesk.Revit.DB.ResultsBuilder.LinearResultType.REINF_BAR_AS_BOTTOM;
                    break;
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_REINF_BAR_AS_LEFT:
                    barType = Autodesk.Revit.DB.ResultsBuilder.LinearResultType.REINF_BAR_AS_LEFT;
                    break;
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_REINF_BAR_AS_RIGHT:
                    barType = Autodesk.Revit.DB.ResultsBuilder.LinearResultType.REINF_BAR_AS_RIGHT;
                    break;
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_REINF_BAR_TRANS_DENSITY:
                    barType = Autodesk.Revit.DB.ResultsBuilder.LinearResultType.REINF_BAR_TRANS_DENSITY;
                    break;
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_BAR_REACTION_KY:
                    barType = Autodesk.Revit.DB.ResultsBuilder.LinearResultType.BAR_REACTION_KY;
                    break;
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_BAR_REACTION_KZ:
                    barType = Autodesk.Revit.DB.ResultsBuilder.LinearResultType.BAR_REACTION_KZ;
                    break;
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_LTD_LOAD_BAR_FZ:
                    barType = Autodesk.Revit.DB.ResultsBuilder.LinearResultType.LTD_LOAD_BAR_FZ;
                    break;
                // Two source codes, the percentage form and the factors form of the reduction,
                // both map to LTD_REDUCTION_FACTORS. The result therefore does not preserve which
                // of the two was requested.
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_LTD_REDUCTION_PERCENTAGE:
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_LTD_REDUCTION_FACTORS:
                    barType = Autodesk.Revit.DB.ResultsBuilder.LinearResultType.LTD_REDUCTION_FACTORS;
                    break;
                // The LTD linear-reaction code maps to BAR_REACTIONS_LINEAR here, while
                // ConvertLineSurfTypeResultsSdxToResBuilder maps the same code to
                // SurfaceResultType.LTD_REACTIONS_LINEAR. Which converter the caller picks decides
                // whether the code is treated as a bar result or a line-surface result.
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_LTD_REACTIONS_LINEAR:
                    barType = Autodesk.Revit.DB.ResultsBuilder.LinearResultType.BAR_REACTIONS_LINEAR;
                    break;
                // Codes not listed above return (LinearResultType)0. The TOP/BOTTOM envelope bar
                // codes have their cases in ConvertBarTypeResultsEnvelopeSdxToResBuilder instead.
                default:
                    barType = (Autodesk.Revit.DB.ResultsBuilder.LinearResultType)0;
                    break;
            }
            return barType;
        }


        /// <summary>
        /// Envelope counterpart of ConvertBarTypeResultsSdxToResBuilder for forces, displacements
        /// and stresses. Each BOTTOM/TOP pair folds to the single LinearResultType that the
        /// non-envelope converter returns for the plain code. Reinforcement, bar-reaction and LTD
        /// codes have no cases here and fall to the default branch.
        /// </summary>
        private Autodesk.Revit.DB.ResultsBuilder.LinearResultType ConvertBarTypeResultsEnvelopeSdxToResBuilder(int id)
        {
            Autodesk.Revit.DB.ResultsBuilder.LinearResultType barType = Autodesk.Revit.DB.ResultsBuilder.LinearResultType.MXX;
            switch ((ResultsExplorer.Sdx.SdxData.EPhysical)id)
            {
                // Worked example: I_EVT_FORCE_BAR_MX_BOTTOM and I_EVT_FORCE_BAR_MX_TOP both return
                // FORCE_BAR_MX. That is the same value ConvertBarTypeResultsSdxToResBuilder
                // returns for I_EVT_FORCE_BAR_MX, so a caller that must keep top and bottom apart
                // has to hold on to the original id.
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_FORCE_BAR_MX_BOTTOM:
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_FORCE_BAR_MX_TOP:
                    barType = Autodesk.Revit.DB.ResultsBuilder.LinearResultType.FORCE_BAR_MX;
                    break;
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_FORCE_BAR_MY_BOTTOM:
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_FORCE_BAR_MY_TOP:
                    barType = Autodesk.Revit.DB.ResultsBuilder.LinearResultType.FORCE_BAR_MY;
                    break;
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_FORCE_BAR_MZ_BOTTOM:
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_FORCE_BAR_MZ_TOP:
                    barType = Autodesk.Revit.DB.ResultsBuilder.LinearResultType.FORCE_BAR_MZ;
                    break;
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_FORCE_BAR_FX_BOTTOM:
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_FORCE_BAR_FX_TOP:
                    barType = Autodesk.Revit.DB.ResultsBuilder.LinearResultType.FORCE_BAR_FX;
                    break;
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_FORCE_BAR_FY_BOTTOM:
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_FORCE_BAR_FY_TOP:
                    barType = Autodesk.Revit.DB.ResultsBuilder.LinearResultType.FORCE_BAR_FY;
                    break;
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_FORCE_BAR_FZ_BOTTOM:
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_FORCE_BAR_FZ_TOP:
                    barType = Autodesk.Revit.DB.ResultsBuilder.LinearResultType.FORCE_BAR_FZ;
                    break;
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_DISPLACEMENT_BAR_UX_BOTTOM:
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_DISPLACEMENT_BAR_UX_TOP:
                    barType = Autodesk.Revit.DB.ResultsBuilder.LinearResultType.DISPLACEMENT_BAR_UX;
                    break;
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_DISPLACEMENT_BAR_UY_BOTTOM:
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_DISPLACEMENT_BAR_UY_TOP:
                    barType = Autodesk.Revit.DB.ResultsBuilder.LinearResultType.DISPLACEMENT_BAR_UY;
                    break;
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_DISPLACEMENT_BAR_UZ_BOTTOM:
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_DISPLACEMENT_BAR_UZ_TOP:
                    barType = Autodesk.Revit.DB.ResultsBuilder.LinearResultType.DISPLACEMENT_BAR_UZ;
                    break;
                // Stress envelopes follow the same folding. The MY/MZ-qualified SMAX and SMIN
                // variants stay separate from the plain SMAX and SMIN, so each of the four keeps
                // its own target.
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_STRESS_BAR_SMAX_BOTTOM:
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_STRESS_BAR_SMAX_TOP:
                    barType = Autodesk.Revit.DB.ResultsBuilder.LinearResultType.STRESS_BAR_SMAX;
                    break;
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_STRESS_BAR_SMIN_BOTTOM:
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_STRESS_BAR_SMIN_TOP:
                    barType = Autodesk.Revit.DB.ResultsBuilder.LinearResultType.STRESS_BAR_SMIN;
                    break;
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_STRESS_BAR_SMAX_MY_BOTTOM:
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_STRESS_BAR_SMAX_MY_TOP:
                    barType = Autodesk.Revit.DB.ResultsBuilder.LinearResultType.STRESS_BAR_SMAX_MY;
                    break;
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_STRESS_BAR_SMAX_MZ_BOTTOM:
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_STRESS_BAR_SMAX_MZ_TOP:
                    barType = Autodesk.Revit.DB.ResultsBuilder.LinearResultType.STRESS_BAR_SMAX_MZ;
                    break;
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_STRESS_BAR_SMIN_MY_BOTTOM:
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_STRESS_BAR_SMIN_MY_TOP:
                    barType = Autodesk.Revit.DB.ResultsBuilder.LinearResultType.STRESS_BAR_SMIN_MY;
                    break;
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_STRESS_BAR_SMIN_MZ_BOTTOM:
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_STRESS_BAR_SMIN_MZ_TOP:
                    barType = Autodesk.Revit.DB.ResultsBuilder.LinearResultType.STRESS_BAR_SMIN_MZ;
                    break;
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_STRESS_BAR_SFX_BOTTOM:
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_STRESS_BAR_SFX_TOP:
                    barType = Autodesk.Revit.DB.ResultsBuilder.LinearResultType.STRESS_BAR_SFX;
                    break;
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_STRESS_BAR_SHEAR_Y_BOTTOM:
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_STRESS_BAR_SHEAR_Y_TOP:
                    barType = Autodesk.Revit.DB.ResultsBuilder.LinearResultType.STRESS_BAR_SHEAR_Y;
                    break;
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_STRESS_BAR_SHEAR_Z_BOTTOM:
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_STRESS_BAR_SHEAR_Z_TOP:
                    barType = Autodesk.Revit.DB.ResultsBuilder.LinearResultType.STRESS_BAR_SHEAR_Z;
                    break;
                // Any code outside the eighteen listed BOTTOM/TOP pairs returns
                // (LinearResultType)0.
                default:
                    barType = (Autodesk.Revit.DB.ResultsBuilder.LinearResultType)0;
                    break;
            }
            return barType;
        }

        /// <summary>
        /// Maps single-component node codes to the coarser NodeResultType groups. The three
        /// components of a force reaction, moment reaction, translation or rotation all return the
        /// same group, so the X, Y or Z component is not part of the result and must be carried
        /// separately if it matters.
        /// </summary>
        private Autodesk.Revit.DB.ResultsBuilder.NodeResultType ConvertNodeTypeResultsSdxToResBuilder(int id)
        {
            Autodesk.Revit.DB.ResultsBuilder.NodeResultType nodeType = Autodesk.Revit.DB.ResultsBuilder.NodeResultType.MX;
            switch ((ResultsExplorer.Sdx.SdxData.EPhysical)id)
            {
                // Worked example: I_EVT_REACTION_FX, I_EVT_REACTION_FY and I_EVT_REACTION_FZ each
                // return REACTIONS.
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_REACTION_FX:
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_REACTION_FY:
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_REACTION_FZ:
                // I_LTD_REACTIONS_POINT joins the force-reaction group, so LTD point reactions and
                // EVT force reactions share NodeResultType.REACTIONS.
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_LTD_REACTIONS_POINT:
                    nodeType = Autodesk.Revit.DB.ResultsBuilder.NodeResultType.REACTIONS;
                    break;
                // Moment reactions go to MOMENTS, a group kept separate from the force REACTIONS
                // above.
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_REACTION_MX:
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_REACTION_MY:
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_REACTION_MZ:
                    nodeType = Autodesk.Revit.DB.ResultsBuilder.NodeResultType.MOMENTS;
                    break;
                // Node translations UX–UZ and rotations RX–RZ are split into DISPLACEMENTS and
                // ROTATIONS, mirroring the force/moment split of the reactions.
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UX:
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UY:
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UZ:
                    nodeType = Autodesk.Revit.DB.ResultsBuilder.NodeResultType.DISPLACEMENTS;
                    break;
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RX:
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RY:
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RZ:
                    nodeType = Autodesk.Revit.DB.ResultsBuilder.NodeResultType.ROTATIONS;
                    break;
                // Any other code returns (NodeResultType)0 rather than raising an error.
                default:
                    nodeType = (Autodesk.Revit.DB.ResultsBuilder.NodeResultType)0;
                    break;
            }
            return nodeType;
        }

        /// <summary>
        /// Envelope variant of ConvertNodeTypeResultsSdxToResBuilder. It accepts the TOP and BOTTOM
        /// code of every reaction and node-displacement component and returns the same four groups,
        /// so six input codes collapse into each result. The LTD point-reaction code has no case
        /// here and reaches the default branch.
        /// </summary>
        private Autodesk.Revit.DB.ResultsBuilder.NodeResultType ConvertNodeTypeResultsEnvelopeSdxToResBuilder(int id)
        {
            Autodesk.Revit.DB.ResultsBuilder.NodeResultType nodeType = Autodesk.Revit.DB.ResultsBuilder.NodeResultType.MX;
            switch ((ResultsExplorer.Sdx.SdxData.EPhysical)id)
            {
                // Worked example: I_EVT_REACTION_FZ_TOP and I_EVT_REACTION_FX_BOTTOM both give
                // REACTIONS. ConvertSurfNodeTypeResultsEnvelopeSdxToResBuilder accepts these same
                // reaction codes but keeps the component, returning REACTION_FZ and REACTION_FX.
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_REACTION_FZ_TOP:
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_REACTION_FZ_BOTTOM:
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_REACTION_FX_TOP:
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_REACTION_FX_BOTTOM:
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_REACTION_FY_TOP:
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_REACTION_FY_BOTTOM:
                    nodeType = Autodesk.Revit.DB.ResultsBuilder.NodeResultType.REACTIONS;
                    break;
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_REACTION_MX_TOP:
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_REACTION_MX_BOTTOM:
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_REACTION_MY_TOP:
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_REACTION_MY_BOTTOM:
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_REACTION_MZ_TOP:
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_REACTION_MZ_BOTTOM:
                    nodeType = Autodesk.Revit.DB.ResultsBuilder.NodeResultType.MOMENTS;
                    break;
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UX_TOP:
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UX_BOTTOM:
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UY_TOP:
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UY_BOTTOM:
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UZ_TOP:
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UZ_BOTTOM:
                    nodeType = Autodesk.Revit.DB.ResultsBuilder.NodeResultType.DISPLACEMENTS;
                    break;
                // Rotation envelopes collapse into ROTATIONS in the same way, so all six RX/RY/RZ
                // TOP/BOTTOM codes give one value.
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RX_TOP:
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RX_BOTTOM:
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RY_TOP:
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RY_BOTTOM:
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RZ_TOP:
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RZ_BOTTOM:
                    nodeType = Autodesk.Revit.DB.ResultsBuilder.NodeResultType.ROTATIONS;
                    break;
                // Unlisted codes return (NodeResultType)0, as in the non-envelope node converter.
                default:
                    nodeType = (Autodesk.Revit.DB.ResultsBuilder.NodeResultType)0;
                    break;
            }
            return nodeType;
        }

        /// <summary>
        /// Maps surface codes to SurfaceResultType: detailed moments, membrane forces, shear
        /// forces, stresses, soil reaction, reinforcement areas per direction and face, and node
        /// displacements. The result starts at (SurfaceResultType)0 and only a matching case
        /// overwrites it, so an unknown code returns 0.
        /// </summary>
        private Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType ConvertSurfTypeResultsSdxToResBuilder(int id)
        {
            Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType surfType = (Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType)0;
            switch ((ResultsExplorer.Sdx.SdxData.EPhysical)id)
            {
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_FRT_DETAILED_MXX:
                    surfType = Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.MXX;
                    break;
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_FRT_DETAILED_MYY:
                    surfType = Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.MYY;
                    break;
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_FRT_DETAILED_MXY:
                    surfType = Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.MXY;
                    break;
                // Membrane force codes drop the repeated axis letter: NXX returns NX and NYY
                // returns NY, while NXY keeps its name.
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_FRT_DETAILED_NXX:
                    surfType = Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.NX;
                    break;
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_FRT_DETAILED_NYY:
                    surfType = Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.NY;
                    break;
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_FRT_DETAILED_NXY:
                    surfType = Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.NXY;
                    break;
                // Shear codes are renamed the same way: QXX becomes QX and QYY becomes QY.
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_FRT_DETAILED_QXX:
                    surfType = Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.QX;
                    break;
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_FRT_DETAILED_QYY:
                    surfType = Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.QY;
                    break;
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_FRT_DETAILED_SOIL_REACTION_KZ:
                    surfType = Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.SOIL_REACTION_KZ;
                    break;
                // Reinforcement area codes keep both direction and face, so AX_TOP, AX_BOTTOM,
                // AY_TOP and AY_BOTTOM remain four distinct results. The envelope converters, by
                // contrast, fold TOP and BOTTOM together.
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_AREA_AX_TOP:
                    surfType = Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.AX_TOP;
                    break;
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_AREA_AX_BOTTOM:
                    surfType = Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.AX_BOTTOM;
                    break;
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_AREA_AY_TOP:
                    surfType = Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.AY_TOP;
                    break;
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_AREA_AY_BOTTOM:
                    surfType = Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.AY_BOTTOM;
                    break;
                // The I_FRT_ node displacement codes become the per-component SURFACE_UX,
                // SURFACE_UY and SURFACE_UZ. This differs from the grouped
                // NodeResultType.DISPLACEMENTS returned for the I_EVT_ node displacement codes.
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_FRT_DISPLACEMENT_NODE_UX:
                    surfType = Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.SURFACE_UX;
                    break;
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_FRT_DISPLACEMENT_NODE_UY:
                    surfType = Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.SURFACE_UY;
                    break;
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_FRT_DISPLACEMENT_NODE_UZ:
                    surfType = Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.SURFACE_UZ;
                    break;
                // The stress codes SXX, SYY, SXY, TXX and TYY map one to one onto members of the
                // same name.
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_FRT_DETAILED_SXX:
                    surfType = Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.SXX;
                    break;
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_FRT_DETAILED_SYY:
                    surfType = Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.SYY;
                    break;
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_FRT_DETAILED_SXY:
                    surfType = Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.SXY;
                    break;
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_FRT_DETAILED_TXX:
                     surfType = Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.TXX;
                    break;
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_FRT_DETAILED_TYY:
                    surfType = Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.TYY;
                    break;
                    
                // Falling through to default leaves the initial zero value from the declaration as
                // the result.
                default:
                    break;
            }
            return surfType;
        }

        /// <summary>
        /// Handles the two LTD codes reported on lines of surfaces: the linear-reaction code and
        /// the surface FZ load. Any other id leaves the initial (SurfaceResultType)0 in place.
        /// </summary>
        private Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType ConvertLineSurfTypeResultsSdxToResBuilder(int id)
        {
            Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType surfType = (Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType)0;
            switch ((ResultsExplorer.Sdx.SdxData.EPhysical)id)
            {
                // This same id gives LinearResultType.BAR_REACTIONS_LINEAR in
                // ConvertBarTypeResultsSdxToResBuilder. Here it yields the surface member
                // LTD_REACTIONS_LINEAR instead.
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_LTD_REACTIONS_LINEAR:
                    surfType = Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.LTD_REACTIONS_LINEAR;
                    break;
                case ResultsExplorer.Sdx.SdxData.EPhysical.I_LTD_LOAD_SURF_FZ:
                    surfType = Autodesk.Revit.DB.ResultsBuilder.SurfaceResultType.LTD_LOAD_SURF_FZ;
                    break;

                default:
                    break;
            }
            return surfType;
        }
    }
}

/*
 * Gives each result kind of the EPhysical enum a display style, using one static, read-only
 * dictionary that is filled when the class is first used. Bar quantities such as forces,
 * rotations, stresses, reinforcement and the two bar reactions map to Diagram. Node displacements
 * and reactions map to Vector. The FRT results map to ColoredSurface, and I_RES_DEFORMATION is the
 * only kind that maps to DeformedShape. GetStyle looks up one kind at a time and falls back to
 * Default. GetMap hands out the whole table so callers can see which kinds are listed at all.
 * Callers need no set order of calls, because the static initializer fills the table before either
 * method can read it.
 */
using System.Collections.Generic;
using System.Linq;

namespace ResultsExplorer.Wpf
{
	/// <summary>
	/// This class maps results types from the MR schema to Display styles where those 
	/// styles are controllable by the user through the PN library customization dialog.
	/// 
	/// The implementation is a simple explicit map that returns the Default style if there is not
	/// a map present. The EPhysical enum contains all known MR schema names, but many
	/// of those appear to be obsolete.
	/// 
	/// If there is no explicit map then the public API client code simply ignores that
	/// result type.
	/// </summary>
	internal class HostInteropStylePhysicalToStyleTypeTranslator
	{
		/// <summary>
		/// Map from EPhysical values to DisplayStyleTypes instances.
		/// </summary>
		private static readonly Dictionary<ResultsExplorer.Sdx.SdxData.EPhysical, DisplayStyle.DisplayStyleType>
			ResultTypeToDisplayStyleType = new Dictionary<ResultsExplorer.Sdx.SdxData.EPhysical, DisplayStyle.DisplayStyleType>()
				{
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_AREA_AX_BOTTOM, DisplayStyle.DisplayStyleType.Default },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_AREA_AX_TOP, DisplayStyle.DisplayStyleType.Default },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_AREA_AY_BOTTOM, DisplayStyle.DisplayStyleType.Default },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_AREA_AY_TOP, DisplayStyle.DisplayStyleType.Default },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_BAR_REACTION_KY, DisplayStyle.DisplayStyleType.Diagram },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_BAR_REACTION_KZ, DisplayStyle.DisplayStyleType.Diagram },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_DISPLACEMENT_BAR_UX, DisplayStyle.DisplayStyleType.Diagram },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_DISPLACEMENT_BAR_UX_BOTTOM, DisplayStyle.DisplayStyleType.Diagram },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_DISPLACEMENT_BAR_UX_TOP, DisplayStyle.DisplayStyleType.Diagram },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_DISPLACEMENT_BAR_UY, DisplayStyle.DisplayStyleType.Diagram },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_DISPLACEMENT_BAR_UY_BOTTOM, DisplayStyle.DisplayStyleType.Diagram },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_DISPLACEMENT_BAR_UY_TOP, DisplayStyle.DisplayStyleType.Diagram },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_DISPLACEMENT_BAR_UZ, DisplayStyle.DisplayStyleType.Diagram },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_DISPLACEMENT_BAR_UZ_BOTTOM, DisplayStyle.DisplayStyleType.Diagram },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_DISPLACEMENT_BAR_UZ_TOP, DisplayStyle.DisplayStyleType.Diagram },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RX, DisplayStyle.DisplayStyleType.Vector },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RX_BOTTOM, DisplayStyle.DisplayStyleType.Vector },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RX_TOP, DisplayStyle.DisplayStyleType.Vector },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RY, DisplayStyle.DisplayStyleType.Vector },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RY_BOTTOM, DisplayStyle.DisplayStyleType.Vector },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RY_TOP, DisplayStyle.DisplayStyleType.Vector },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RZ, DisplayStyle.DisplayStyleType.Vector },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RZ_BOTTOM, DisplayStyle.DisplayStyleType.Vector },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RZ_TOP, DisplayStyle.DisplayStyleType.Vector },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UX, DisplayStyle.DisplayStyleType.Vector },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UX_BOTTOM, DisplayStyle.DisplayStyleType.Vector },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UX_TOP, DisplayStyle.DisplayStyleType.Vector },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UY, DisplayStyle.DisplayStyleType.Vector },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UY_BOTTOM, DisplayStyle.DisplayStyleType.Vector },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UY_TOP, DisplayStyle.DisplayStyleType.Vector },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UZ, DisplayStyle.DisplayStyleType.Vector },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UZ_BOTTOM, DisplayStyle.DisplayStyleType.Vector },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UZ_TOP, DisplayStyle.DisplayStyleType.Vector },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_FORCE_BAR_FX, DisplayStyle.DisplayStyleType.Diagram },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_FORCE_BAR_FX_BOTTOM, DisplayStyle.DisplayStyleType.Diagram },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_FORCE_BAR_FX_TOP, DisplayStyle.DisplayStyleType.Diagram },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_FORCE_BAR_FY, DisplayStyle.DisplayStyleType.Diagram },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_FORCE_BAR_FY_BOTTOM, DisplayStyle.DisplayStyleType.Diagram },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_FORCE_BAR_FY_TOP, DisplayStyle.DisplayStyleType.Diagram },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_FORCE_BAR_FZ, DisplayStyle.DisplayStyleType.Diagram },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_FORCE_BAR_FZ_BOTTOM, DisplayStyle.DisplayStyleType.Diagram },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_FORCE_BAR_FZ_TOP, DisplayStyle.DisplayStyleType.Diagram },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_FORCE_BAR_MX, DisplayStyle.DisplayStyleType.Diagram },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_FORCE_BAR_MX_BOTTOM, DisplayStyle.DisplayStyleType.Diagram },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_FORCE_BAR_MX_TOP, DisplayStyle.DisplayStyleType.Diagram },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_FORCE_BAR_MY, DisplayStyle.DisplayStyleType.Diagram },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_FORCE_BAR_MY_BOTTOM, DisplayStyle.DisplayStyleType.Diagram },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_FORCE_BAR_MY_TOP, DisplayStyle.DisplayStyleType.Diagram },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_FORCE_BAR_MZ, DisplayStyle.DisplayStyleType.Diagram },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_FORCE_BAR_MZ_BOTTOM, DisplayStyle.DisplayStyleType.Diagram },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_FORCE_BAR_MZ_TOP, DisplayStyle.DisplayStyleType.Diagram },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_REACTION_FX, DisplayStyle.DisplayStyleType.Vector },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_REACTION_FX_BOTTOM, DisplayStyle.DisplayStyleType.Vector },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_REACTION_FX_TOP, DisplayStyle.DisplayStyleType.Vector },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_REACTION_FY, DisplayStyle.DisplayStyleType.Vector },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_REACTION_FY_BOTTOM, DisplayStyle.DisplayStyleType.Vector },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_REACTION_FY_TOP, DisplayStyle.DisplayStyleType.Vector },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_REACTION_FZ, DisplayStyle.DisplayStyleType.Vector },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_REACTION_FZ_BOTTOM, DisplayStyle.DisplayStyleType.Vector },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_REACTION_FZ_TOP, DisplayStyle.DisplayStyleType.Vector },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_REACTION_MX, DisplayStyle.DisplayStyleType.Vector },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_REACTION_MX_BOTTOM, DisplayStyle.DisplayStyleType.Vector },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_REACTION_MX_TOP, DisplayStyle.DisplayStyleType.Vector },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_REACTION_MY, DisplayStyle.DisplayStyleType.Vector },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_REACTION_MY_BOTTOM, DisplayStyle.DisplayStyleType.Vector },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_REACTION_MY_TOP, DisplayStyle.DisplayStyleType.Vector },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_REACTION_MZ, DisplayStyle.DisplayStyleType.Vector },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_REACTION_MZ_BOTTOM, DisplayStyle.DisplayStyleType.Vector },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_REACTION_MZ_TOP, DisplayStyle.DisplayStyleType.Vector },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_ROTATION_BAR_RX, DisplayStyle.DisplayStyleType.Diagram },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_ROTATION_BAR_RX_BOTTOM, DisplayStyle.DisplayStyleType.Diagram },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_ROTATION_BAR_RX_TOP, DisplayStyle.DisplayStyleType.Diagram },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_ROTATION_BAR_RY, DisplayStyle.DisplayStyleType.Diagram },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_ROTATION_BAR_RY_BOTTOM, DisplayStyle.DisplayStyleType.Diagram },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_ROTATION_BAR_RY_TOP, DisplayStyle.DisplayStyleType.Diagram },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_ROTATION_BAR_RZ, DisplayStyle.DisplayStyleType.Diagram },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_ROTATION_BAR_RZ_BOTTOM, DisplayStyle.DisplayStyleType.Diagram },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_ROTATION_BAR_RZ_TOP, DisplayStyle.DisplayStyleType.Diagram },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_STRESS_BAR_SFX, DisplayStyle.DisplayStyleType.Diagram },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_STRESS_BAR_SFX_BOTTOM, DisplayStyle.DisplayStyleType.Diagram },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_STRESS_BAR_SFX_TOP, DisplayStyle.DisplayStyleType.Diagram },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_STRESS_BAR_SHEAR_Y, DisplayStyle.DisplayStyleType.Diagram },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_STRESS_BAR_SHEAR_Y_BOTTOM, DisplayStyle.DisplayStyleType.Diagram },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_STRESS_BAR_SHEAR_Y_TOP, DisplayStyle.DisplayStyleType.Diagram },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_STRESS_BAR_SHEAR_Z, DisplayStyle.DisplayStyleType.Diagram },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_STRESS_BAR_SHEAR_Z_BOTTOM, DisplayStyle.DisplayStyleType.Diagram },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_STRESS_BAR_SHEAR_Z_TOP, DisplayStyle.DisplayStyleType.Diagram },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_STRESS_BAR_SMAX, DisplayStyle.DisplayStyleType.Diagram },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_STRESS_BAR_SMAX_BOTTOM, DisplayStyle.DisplayStyleType.Diagram },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_STRESS_BAR_SMAX_MY, DisplayStyle.DisplayStyleType.Diagram },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_STRESS_BAR_SMAX_MY_BOTTOM, DisplayStyle.DisplayStyleType.Diagram },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_STRESS_BAR_SMAX_MY_TOP, DisplayStyle.DisplayStyleType.Diagram },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_STRESS_BAR_SMAX_MZ, DisplayStyle.DisplayStyleType.Diagram },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_STRESS_BAR_SMAX_MZ_BOTTOM, DisplayStyle.DisplayStyleType.Diagram },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_STRESS_BAR_SMAX_MZ_TOP, DisplayStyle.DisplayStyleType.Diagram },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_STRESS_BAR_SMAX_TOP, DisplayStyle.DisplayStyleType.Diagram },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_STRESS_BAR_SMIN, DisplayStyle.DisplayStyleType.Diagram },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_STRESS_BAR_SMIN_BOTTOM, DisplayStyle.DisplayStyleType.Diagram },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_STRESS_BAR_SMIN_MY, DisplayStyle.DisplayStyleType.Diagram },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_STRESS_BAR_SMIN_MY_BOTTOM, DisplayStyle.DisplayStyleType.Diagram },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_STRESS_BAR_SMIN_MY_TOP, DisplayStyle.DisplayStyleType.Diagram },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_STRESS_BAR_SMIN_MZ, DisplayStyle.DisplayStyleType.Diagram },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_STRESS_BAR_SMIN_MZ_BOTTOM, DisplayStyle.DisplayStyleType.Diagram },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_STRESS_BAR_SMIN_MZ_TOP, DisplayStyle.DisplayStyleType.Diagram },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_EVT_STRESS_BAR_SMIN_TOP, DisplayStyle.DisplayStyleType.Diagram },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_FRT_DETAILED_MXX, DisplayStyle.DisplayStyleType.ColoredSurface },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_FRT_DETAILED_MXX_BOTTOM, DisplayStyle.DisplayStyleType.ColoredSurface },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_FRT_DETAILED_MXX_TOP, DisplayStyle.DisplayStyleType.ColoredSurface },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_FRT_DETAILED_MXY, DisplayStyle.DisplayStyleType.ColoredSurface },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_FRT_DETAILED_MXY_BOTTOM, DisplayStyle.DisplayStyleType.ColoredSurface },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_FRT_DETAILED_MXY_TOP, DisplayStyle.DisplayStyleType.ColoredSurface },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_FRT_DETAILED_MYY, DisplayStyle.DisplayStyleType.ColoredSurface },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_FRT_DETAILED_MYY_BOTTOM, DisplayStyle.DisplayStyleType.ColoredSurface },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_FRT_DETAILED_MYY_TOP, DisplayStyle.DisplayStyleType.ColoredSurface },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_FRT_DETAILED_NXX, DisplayStyle.DisplayStyleType.ColoredSurface },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_FRT_DETAILED_NXX_BOTTOM, DisplayStyle.DisplayStyleType.ColoredSurface },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_FRT_DETAILED_NXX_TOP, DisplayStyle.DisplayStyleType.ColoredSurface },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_FRT_DETAILED_NXY, DisplayStyle.DisplayStyleType.ColoredSurface },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_FRT_DETAILED_NXY_BOTTOM, DisplayStyle.DisplayStyleType.ColoredSurface },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_FRT_DETAILED_NXY_TOP, DisplayStyle.DisplayStyleType.ColoredSurface },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_FRT_DETAILED_NYY, DisplayStyle.DisplayStyleType.ColoredSurface },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_FRT_DETAILED_NYY_BOTTOM, DisplayStyle.DisplayStyleType.ColoredSurface },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_FRT_DETAILED_NYY_TOP, DisplayStyle.DisplayStyleType.ColoredSurface },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_FRT_DETAILED_QXX, DisplayStyle.DisplayStyleType.ColoredSurface },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_FRT_DETAILED_QXX_BOTTOM, DisplayStyle.DisplayStyleType.ColoredSurface },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_FRT_DETAILED_QXX_TOP, DisplayStyle.DisplayStyleType.ColoredSurface },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_FRT_DETAILED_QYY, DisplayStyle.DisplayStyleType.ColoredSurface },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_FRT_DETAILED_QYY_BOTTOM, DisplayStyle.DisplayStyleType.ColoredSurface },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_FRT_DETAILED_QYY_TOP, DisplayStyle.DisplayStyleType.ColoredSurface },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_FRT_DETAILED_SXX, DisplayStyle.DisplayStyleType.ColoredSurface },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_FRT_DETAILED_SXX_BOTTOM, DisplayStyle.DisplayStyleType.ColoredSurface },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_FRT_DETAILED_SXX_TOP, DisplayStyle.DisplayStyleType.ColoredSurface },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_FRT_DETAILED_SXY, DisplayStyle.DisplayStyleType.ColoredSurface },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_FRT_DETAILED_SXY_BOTTOM, DisplayStyle.DisplayStyleType.ColoredSurface },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_FRT_DETAILED_SXY_TOP, DisplayStyle.DisplayStyleType.ColoredSurface },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_FRT_DETAILED_SYY, DisplayStyle.DisplayStyleType.ColoredSurface },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_FRT_DETAILED_SYY_BOTTOM, DisplayStyle.DisplayStyleType.ColoredSurface },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_FRT_DETAILED_SYY_TOP, DisplayStyle.DisplayStyleType.ColoredSurface },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_FRT_DETAILED_TXX, DisplayStyle.DisplayStyleType.ColoredSurface },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_FRT_DETAILED_TXX_BOTTOM, DisplayStyle.DisplayStyleType.ColoredSurface },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_FRT_DETAILED_TXX_TOP, DisplayStyle.DisplayStyleType.ColoredSurface },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_FRT_DETAILED_TYY, DisplayStyle.DisplayStyleType.ColoredSurface },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_FRT_DETAILED_TYY_BOTTOM, DisplayStyle.DisplayStyleType.ColoredSurface },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_FRT_DETAILED_TYY_TOP, DisplayStyle.DisplayStyleType.ColoredSurface },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_FRT_DETAILED_SOIL_REACTION_KZ, DisplayStyle.DisplayStyleType.ColoredSurface },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_FRT_DISPLACEMENT_NODE_UX, DisplayStyle.DisplayStyleType.ColoredSurface },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_FRT_DISPLACEMENT_NODE_UX_BOTTOM, DisplayStyle.DisplayStyleType.ColoredSurface },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_FRT_DISPLACEMENT_NODE_UX_TOP, DisplayStyle.DisplayStyleType.ColoredSurface },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_FRT_DISPLACEMENT_NODE_UY, DisplayStyle.DisplayStyleType.ColoredSurface },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_FRT_DISPLACEMENT_NODE_UY_BOTTOM, DisplayStyle.DisplayStyleType.ColoredSurface },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_FRT_DISPLACEMENT_NODE_UY_TOP, DisplayStyle.DisplayStyleType.ColoredSurface },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_FRT_DISPLACEMENT_NODE_UZ, DisplayStyle.DisplayStyleType.ColoredSurface },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_FRT_DISPLACEMENT_NODE_UZ_BOTTOM, DisplayStyle.DisplayStyleType.ColoredSurface },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_FRT_DISPLACEMENT_NODE_UZ_TOP, DisplayStyle.DisplayStyleType.ColoredSurface },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_NULL, DisplayStyle.DisplayStyleType.Default },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_REINF_BAR_AS_BOTTOM, DisplayStyle.DisplayStyleType.Diagram },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_REINF_BAR_AS_LEFT, DisplayStyle.DisplayStyleType.Diagram },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_REINF_BAR_AS_RIGHT, DisplayStyle.DisplayStyleType.Diagram },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_REINF_BAR_AS_TOP, DisplayStyle.DisplayStyleType.Diagram },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_REINF_BAR_TRANS_DENSITY, DisplayStyle.DisplayStyleType.Diagram },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_RES_DEFORMATION, DisplayStyle.DisplayStyleType.DeformedShape },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_RES_OTHER_BAR, DisplayStyle.DisplayStyleType.Diagram },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_RES_OTHER_NODE, DisplayStyle.DisplayStyleType.Vector },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_RES_OTHER_SCALAR, DisplayStyle.DisplayStyleType.MarkersWithText },
					{ResultsExplorer.Sdx.SdxData.EPhysical.I_RES_OTHER_SURF, DisplayStyle.DisplayStyleType.ColoredSurface }

				};

		/// <summary>
		/// Returns a map from EPhysical to DisplayStyleType values.
		/// This map is created statically and listed explicitly in the code.
		/// </summary>
		internal static Dictionary<ResultsExplorer.Sdx.SdxData.EPhysical, DisplayStyle.DisplayStyleType> GetMap()
		{
			// Returns the same dictionary instance that GetStyle reads, not a copy. The readonly
			// modifier only stops the field from being reassigned, so a caller that calls Add,
			// Remove or the indexer setter on the result changes what GetStyle returns for every
			// later caller in the process. Keys mapped explicitly to Default, namely the four
			// I_AREA_* values and I_NULL, are present in this table. ContainsKey on the result can
			// therefore tell them apart from kinds that are not listed, which GetStyle cannot do
			// because it gives Default for both.
			return ResultTypeToDisplayStyleType;
		}

		/// <summary>
		/// Turns one result kind into its style and never throws for an unknown value: a listed
		/// kind returns its mapped style, and any other kind returns Default. Worked cases taken
		/// from the table: I_EVT_FORCE_BAR_MZ_TOP gives Diagram, I_EVT_REACTION_FX gives Vector,
		/// I_FRT_DETAILED_SXX gives ColoredSurface, I_RES_OTHER_SCALAR gives MarkersWithText, and
		/// I_RES_DEFORMATION gives DeformedShape. EPhysical is an enum, so there is no null case.
		/// An integer cast to EPhysical that names no member simply finds no entry and yields
		/// Default.
		/// </summary>
		internal static DisplayStyle.DisplayStyleType GetStyle(ResultsExplorer.Sdx.SdxData.EPhysical physical)
		{
			// TryGetValue assigns this out variable, so it needs no initial value. On a miss it
			// holds the zero value of DisplayStyleType, and that value is never returned; the
			// explicit Default below is returned instead, whatever member happens to have the
			// value zero.
			DisplayStyle.DisplayStyleType result;
			// Does a single hash lookup instead of ContainsKey followed by the indexer. The
			// indexer alone would throw KeyNotFoundException for any kind missing from the table.
			// The first read of the static field runs the collection initializer, which calls Add
			// for each entry. If an EPhysical value were listed twice, Add would throw
			// ArgumentException, and the first call to this method or to GetMap would fail with
			// TypeInitializationException. The class would then stay unusable for the rest of the
			// process, so each key must appear at most once.
			if (ResultTypeToDisplayStyleType.TryGetValue(physical, out result))
			{
				// Returns the stored style unchanged. For I_NULL and the I_AREA_* kinds that
				// stored style is Default, so for those kinds callers get the same answer as for
				// kinds that are not listed.
				return result;
			}
			// Fallback for every kind not in the table. Changing this value changes the result for
			// all unlisted kinds, but not for the entries already mapped explicitly to Default. To
			// change the style of one kind, add or edit its entry in the dictionary instead.
			return DisplayStyle.DisplayStyleType.Default;
		}
	}
}

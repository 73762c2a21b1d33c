/*
 * Converts the adapter's category enum into the host BuiltInCategory enum through one switch
 * expression. Arms are tried top to bottom: explicit arms first, some naming a host member
 * directly and others casting a fixed integer to the host enum, then a fallback that looks up the
 * abstraction member's name among host names, then a throw. A C# cast to an enum type accepts any
 * integer, so each cast arm returns its written number whether or not the host enum defines a
 * member with it. An explicit arm wins over the name fallback, so adding one for a name the host
 * also defines changes that result.
 */
using Autodesk.FCC.Abstractions;
using System;

namespace Autodesk.FCC.RevitAdapter;

/// <summary>
/// The name fallback needs Enum.IsDefined first: an undefined value such as
/// (BuiltInCategoryAbstraction)12345 formats as "12345", and Enum.TryParse accepts numeric text, so
/// without the guard it would return (BuiltInCategory)12345 instead of throwing. For a defined
/// member, ToString yields its name, and TryParse matches that name case-sensitively against host
/// member names; a host name that differs only in letter case is not found, so that value falls
/// through to the throw. The class holds no state, so calls can be made in any order.
/// </summary>
internal static class BuiltInCategoryMapper
{
	/// <summary>
	/// Only the cases listed here, or a host category of the same name, are mapped; any other value, including an undefined cast, throws
	/// ArgumentOutOfRangeException. Adding a member to BuiltInCategoryAbstraction without a same-named host
	/// category needs a matching arm here, or callers get that exception at run time.
	/// </summary>
	internal static global::Autodesk.Revit.DB.BuiltInCategory ToRevit(BuiltInCategoryAbstraction category) =>
		category switch
		{
			BuiltInCategoryAbstraction.OST_AbutmentFoundations => (global::Autodesk.Revit.DB.BuiltInCategory)(-2006202),
			BuiltInCategoryAbstraction.OST_AbutmentPiles => (global::Autodesk.Revit.DB.BuiltInCategory)(-2006203),
			BuiltInCategoryAbstraction.OST_AbutmentWalls => (global::Autodesk.Revit.DB.BuiltInCategory)(-2006204),
			BuiltInCategoryAbstraction.OST_ApproachSlabs => (global::Autodesk.Revit.DB.BuiltInCategory)(-2006205),
			BuiltInCategoryAbstraction.OST_BridgeCables => (global::Autodesk.Revit.DB.BuiltInCategory)(-2006133),
			BuiltInCategoryAbstraction.OST_BridgeDecks => (global::Autodesk.Revit.DB.BuiltInCategory)(-2006135),
			BuiltInCategoryAbstraction.OST_BridgeFraming => (global::Autodesk.Revit.DB.BuiltInCategory)(-2006241),
			BuiltInCategoryAbstraction.OST_BridgeArches => (global::Autodesk.Revit.DB.BuiltInCategory)(-2006134),
			BuiltInCategoryAbstraction.OST_BridgeFramingCrossBracing => (global::Autodesk.Revit.DB.BuiltInCategory)(-2006245),
			BuiltInCategoryAbstraction.OST_BridgeFramingDiaphragms => (global::Autodesk.Revit.DB.BuiltInCategory)(-2006246),
			BuiltInCategoryAbstraction.OST_BridgeGirders => (global::Autodesk.Revit.DB.BuiltInCategory)(-2006137),
			BuiltInCategoryAbstraction.OST_BridgeFramingTrusses => (global::Autodesk.Revit.DB.BuiltInCategory)(-2006248),
			BuiltInCategoryAbstraction.OST_Columns => global::Autodesk.Revit.DB.BuiltInCategory.OST_Columns,
			BuiltInCategoryAbstraction.OST_Doors => global::Autodesk.Revit.DB.BuiltInCategory.OST_Doors,
			BuiltInCategoryAbstraction.OST_Entourage => global::Autodesk.Revit.DB.BuiltInCategory.OST_Entourage,
			BuiltInCategoryAbstraction.OST_Floors => global::Autodesk.Revit.DB.BuiltInCategory.OST_Floors,
			BuiltInCategoryAbstraction.OST_GenericModel => global::Autodesk.Revit.DB.BuiltInCategory.OST_GenericModel,
			BuiltInCategoryAbstraction.OST_Ramps => global::Autodesk.Revit.DB.BuiltInCategory.OST_Ramps,
			BuiltInCategoryAbstraction.OST_Roofs => global::Autodesk.Revit.DB.BuiltInCategory.OST_Roofs,
			BuiltInCategoryAbstraction.OST_Stairs => global::Autodesk.Revit.DB.BuiltInCategory.OST_Stairs,
			BuiltInCategoryAbstraction.OST_Walls => global::Autodesk.Revit.DB.BuiltInCategory.OST_Walls,
			BuiltInCategoryAbstraction.OST_Windows => global::Autodesk.Revit.DB.BuiltInCategory.OST_Windows,
			BuiltInCategoryAbstraction.OST_CurtainWallPanels => global::Autodesk.Revit.DB.BuiltInCategory.OST_CurtainWallPanels,
			BuiltInCategoryAbstraction.OST_Curtain_Systems => (global::Autodesk.Revit.DB.BuiltInCategory)(-2000090),
			BuiltInCategoryAbstraction.OST_CurtainWallMullions => global::Autodesk.Revit.DB.BuiltInCategory.OST_CurtainWallMullions,
			BuiltInCategoryAbstraction.OST_CurtainGrids => (global::Autodesk.Revit.DB.BuiltInCategory)(-2000173),
			BuiltInCategoryAbstraction.OST_CurtainGridsCurtaSystem => (global::Autodesk.Revit.DB.BuiltInCategory)(-2000323),
			BuiltInCategoryAbstraction.OST_CurtainGridsRoof => (global::Autodesk.Revit.DB.BuiltInCategory)(-2000320),
			BuiltInCategoryAbstraction.OST_CurtainGridsSystem => (global::Autodesk.Revit.DB.BuiltInCategory)(-2000322),
			BuiltInCategoryAbstraction.OST_CurtainGridsWall => (global::Autodesk.Revit.DB.BuiltInCategory)(-2000321),
			BuiltInCategoryAbstraction.OST_Mass => global::Autodesk.Revit.DB.BuiltInCategory.OST_Mass,
			BuiltInCategoryAbstraction.OST_MassExteriorWall => (global::Autodesk.Revit.DB.BuiltInCategory)(-2003413),
			BuiltInCategoryAbstraction.OST_MassFloor => (global::Autodesk.Revit.DB.BuiltInCategory)(-2003403),
			BuiltInCategoryAbstraction.OST_MassGlazing => (global::Autodesk.Revit.DB.BuiltInCategory)(-2003415),
			BuiltInCategoryAbstraction.OST_MassInteriorWall => (global::Autodesk.Revit.DB.BuiltInCategory)(-2003412),
			BuiltInCategoryAbstraction.OST_MassRoof => (global::Autodesk.Revit.DB.BuiltInCategory)(-2003414),
			BuiltInCategoryAbstraction.OST_MassSkylights => (global::Autodesk.Revit.DB.BuiltInCategory)(-2003416),
			BuiltInCategoryAbstraction.OST_Railings => (global::Autodesk.Revit.DB.BuiltInCategory)(-2000175),
			BuiltInCategoryAbstraction.OST_RailingBalusterRail => (global::Autodesk.Revit.DB.BuiltInCategory)(-2000176),
			BuiltInCategoryAbstraction.OST_RailingHandRail => (global::Autodesk.Revit.DB.BuiltInCategory)(-2000947),
			BuiltInCategoryAbstraction.OST_RailingSupport => (global::Autodesk.Revit.DB.BuiltInCategory)(-2000948),
			BuiltInCategoryAbstraction.OST_RailingTermination => (global::Autodesk.Revit.DB.BuiltInCategory)(-2000949),
			BuiltInCategoryAbstraction.OST_RailingTopRail => (global::Autodesk.Revit.DB.BuiltInCategory)(-2000946),
			BuiltInCategoryAbstraction.OST_RoofSoffit => (global::Autodesk.Revit.DB.BuiltInCategory)(-2001393),
			BuiltInCategoryAbstraction.OST_Gutter => (global::Autodesk.Revit.DB.BuiltInCategory)(-2001391),
			BuiltInCategoryAbstraction.OST_Fascia => (global::Autodesk.Revit.DB.BuiltInCategory)(-2001390),
			BuiltInCategoryAbstraction.OST_StructuralColumns => global::Autodesk.Revit.DB.BuiltInCategory.OST_StructuralColumns,
			BuiltInCategoryAbstraction.OST_StructuralFraming => global::Autodesk.Revit.DB.BuiltInCategory.OST_StructuralFraming,
			BuiltInCategoryAbstraction.OST_Cornices => (global::Autodesk.Revit.DB.BuiltInCategory)(-2000181),
			BuiltInCategoryAbstraction.OST_Site => global::Autodesk.Revit.DB.BuiltInCategory.OST_Site,
			BuiltInCategoryAbstraction.OST_Toposolid => (global::Autodesk.Revit.DB.BuiltInCategory)(-2001079),
			BuiltInCategoryAbstraction.OST_Topography => global::Autodesk.Revit.DB.BuiltInCategory.OST_Topography,
			BuiltInCategoryAbstraction.OST_Subdivision => (global::Autodesk.Revit.DB.BuiltInCategory)(-2001122),
			BuiltInCategoryAbstraction.OST_Coordination_Model => (global::Autodesk.Revit.DB.BuiltInCategory)(-2000982),
			_ when Enum.IsDefined(category) && Enum.TryParse(category.ToString(), out global::Autodesk.Revit.DB.BuiltInCategory byName) => byName,
			_ => throw new ArgumentOutOfRangeException(nameof(category), category, null),
		};
}

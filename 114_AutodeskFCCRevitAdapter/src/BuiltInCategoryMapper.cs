using Autodesk.FCC.Abstractions;
using System;

namespace Autodesk.FCC.RevitAdapter;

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
			(BuiltInCategoryAbstraction)0 => (global::Autodesk.Revit.DB.BuiltInCategory)(-2006202),
			(BuiltInCategoryAbstraction)1 => (global::Autodesk.Revit.DB.BuiltInCategory)(-2006203),
			(BuiltInCategoryAbstraction)2 => (global::Autodesk.Revit.DB.BuiltInCategory)(-2006204),
			(BuiltInCategoryAbstraction)3 => (global::Autodesk.Revit.DB.BuiltInCategory)(-2006205),
			(BuiltInCategoryAbstraction)4 => (global::Autodesk.Revit.DB.BuiltInCategory)(-2006133),
			(BuiltInCategoryAbstraction)5 => (global::Autodesk.Revit.DB.BuiltInCategory)(-2006135),
			(BuiltInCategoryAbstraction)6 => (global::Autodesk.Revit.DB.BuiltInCategory)(-2006241),
			(BuiltInCategoryAbstraction)7 => (global::Autodesk.Revit.DB.BuiltInCategory)(-2006134),
			(BuiltInCategoryAbstraction)8 => (global::Autodesk.Revit.DB.BuiltInCategory)(-2006245),
			(BuiltInCategoryAbstraction)9 => (global::Autodesk.Revit.DB.BuiltInCategory)(-2006246),
			(BuiltInCategoryAbstraction)10 => (global::Autodesk.Revit.DB.BuiltInCategory)(-2006137),
			(BuiltInCategoryAbstraction)11 => (global::Autodesk.Revit.DB.BuiltInCategory)(-2006248),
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
			(BuiltInCategoryAbstraction)23 => (global::Autodesk.Revit.DB.BuiltInCategory)(-2000090),
			BuiltInCategoryAbstraction.OST_CurtainWallMullions => global::Autodesk.Revit.DB.BuiltInCategory.OST_CurtainWallMullions,
			(BuiltInCategoryAbstraction)25 => (global::Autodesk.Revit.DB.BuiltInCategory)(-2000173),
			(BuiltInCategoryAbstraction)26 => (global::Autodesk.Revit.DB.BuiltInCategory)(-2000323),
			(BuiltInCategoryAbstraction)27 => (global::Autodesk.Revit.DB.BuiltInCategory)(-2000320),
			(BuiltInCategoryAbstraction)28 => (global::Autodesk.Revit.DB.BuiltInCategory)(-2000322),
			(BuiltInCategoryAbstraction)29 => (global::Autodesk.Revit.DB.BuiltInCategory)(-2000321),
			BuiltInCategoryAbstraction.OST_Mass => global::Autodesk.Revit.DB.BuiltInCategory.OST_Mass,
			(BuiltInCategoryAbstraction)31 => (global::Autodesk.Revit.DB.BuiltInCategory)(-2003413),
			(BuiltInCategoryAbstraction)32 => (global::Autodesk.Revit.DB.BuiltInCategory)(-2003403),
			(BuiltInCategoryAbstraction)33 => (global::Autodesk.Revit.DB.BuiltInCategory)(-2003415),
			(BuiltInCategoryAbstraction)34 => (global::Autodesk.Revit.DB.BuiltInCategory)(-2003412),
			(BuiltInCategoryAbstraction)35 => (global::Autodesk.Revit.DB.BuiltInCategory)(-2003414),
			(BuiltInCategoryAbstraction)36 => (global::Autodesk.Revit.DB.BuiltInCategory)(-2003416),
			(BuiltInCategoryAbstraction)37 => (global::Autodesk.Revit.DB.BuiltInCategory)(-2000175),
			(BuiltInCategoryAbstraction)38 => (global::Autodesk.Revit.DB.BuiltInCategory)(-2000176),
			(BuiltInCategoryAbstraction)39 => (global::Autodesk.Revit.DB.BuiltInCategory)(-2000947),
			(BuiltInCategoryAbstraction)40 => (global::Autodesk.Revit.DB.BuiltInCategory)(-2000948),
			(BuiltInCategoryAbstraction)41 => (global::Autodesk.Revit.DB.BuiltInCategory)(-2000949),
			(BuiltInCategoryAbstraction)42 => (global::Autodesk.Revit.DB.BuiltInCategory)(-2000946),
			(BuiltInCategoryAbstraction)43 => (global::Autodesk.Revit.DB.BuiltInCategory)(-2001393),
			(BuiltInCategoryAbstraction)44 => (global::Autodesk.Revit.DB.BuiltInCategory)(-2001391),
			(BuiltInCategoryAbstraction)45 => (global::Autodesk.Revit.DB.BuiltInCategory)(-2001390),
			BuiltInCategoryAbstraction.OST_StructuralColumns => global::Autodesk.Revit.DB.BuiltInCategory.OST_StructuralColumns,
			BuiltInCategoryAbstraction.OST_StructuralFraming => global::Autodesk.Revit.DB.BuiltInCategory.OST_StructuralFraming,
			(BuiltInCategoryAbstraction)48 => (global::Autodesk.Revit.DB.BuiltInCategory)(-2000181),
			BuiltInCategoryAbstraction.OST_Site => global::Autodesk.Revit.DB.BuiltInCategory.OST_Site,
			(BuiltInCategoryAbstraction)50 => (global::Autodesk.Revit.DB.BuiltInCategory)(-2001079),
			BuiltInCategoryAbstraction.OST_Topography => global::Autodesk.Revit.DB.BuiltInCategory.OST_Topography,
			(BuiltInCategoryAbstraction)52 => (global::Autodesk.Revit.DB.BuiltInCategory)(-2001122),
			(BuiltInCategoryAbstraction)53 => (global::Autodesk.Revit.DB.BuiltInCategory)(-2000982),
			_ when Enum.IsDefined(category) && Enum.TryParse(category.ToString(), out global::Autodesk.Revit.DB.BuiltInCategory byName) => byName,
			_ => throw new ArgumentOutOfRangeException(nameof(category), category, null),
		};
}

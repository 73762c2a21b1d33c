/*
 * Extension helpers used across the steel connections database, covering element classification,
 * Revit-to-connection data lookup, localisation settings, geometry utilities and effort
 * serialisation. GetObjectData classifies an element with the Is* predicates and hands it to a
 * matching profile data provider. SetLanguageDependentData reads SupportedLanguages and
 * HelpURLMap, rewrites the Advance Steel data-path settings to a language subfolder, and sets
 * ApplicationHelpURL, which stays empty until it runs. ReadEfforts and WriteEfforts share one key
 * scheme ("EffortsCount" plus per-index suffixed keys), so changing a key in one breaks
 * round-tripping with the other.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.UI;
using System.Windows.Forms;
using Autodesk.Revit.DB.Structure;
using BondsMigration;
using Autodesk.Revit.DB.Steel;
using Autodesk.Revit.UI.Selection;
using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.AdvanceSteel.Modeler;
using Autodesk.AdvanceSteel.StructuralAnalysis;
using Autodesk.SteelConnections.ASRvtGeomConversions;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.SteelConnectionsDB.FamilyProfile;
using Autodesk.AdvanceSteel.Geometry.Curve;

namespace Autodesk.SteelConnectionsDB
{
   /// <summary>
   /// Static container for the extension methods; the fields below are shared mutable state read by
   /// SetLanguageDependentData.
   /// </summary>
   internal static class ExtensionMethods
   {
      #region Fields

      /// <summary>
      /// Stays empty until SetLanguageDependentData is called; it then holds the base help address
      /// plus a suffix from HelpURLMap.
      /// </summary>
      internal static string ApplicationHelpURL = string.Empty;

      /// <summary>
      /// Maps the host language to the culture tag used as a data folder name; languages not
      /// listed, such as Korean, fall back to the en-US entry.
      /// </summary>
      internal static Dictionary<LanguageType, string> SupportedLanguages =
       new Dictionary<LanguageType, string>()
       {
            { LanguageType.English_USA, "en-US" },
            { LanguageType.English_GB, "en-UK" },
            { LanguageType.German, "de-DE" },
            { LanguageType.French, "fr-FR" },
            { LanguageType.Polish, "pl-PL" },
            { LanguageType.Italian, "it-IT" },
            { LanguageType.Spanish, "es-ES" },
            { LanguageType.Portuguese_Brazil, "pt-BR" },
            { LanguageType.Russian, "ru-RU" },
            { LanguageType.Czech, "cs-CZ" },
            { LanguageType.Japanese, "ja-JP" },
            { LanguageType.Chinese_Simplified, "zh-CN" },
            { LanguageType.Chinese_Traditional, "zh-TW" }
       };

      //Possible values are [chs|cht|csy|deu|enu|esp|fra|ita|jpn|kor|plk|ptb|rus]
      internal static Dictionary<LanguageType, string> HelpURLMap = new Dictionary<LanguageType, string>()
      {
            { LanguageType.English_USA, "enu" },
            { LanguageType.English_GB, "eng" },
            { LanguageType.German, "deu" },
            { LanguageType.French, "fra" },
            { LanguageType.Polish, "plk" },
            { LanguageType.Italian, "ita" },
            { LanguageType.Spanish, "esp" },
            { LanguageType.Portuguese_Brazil, "ptb" },
            { LanguageType.Russian, "rus" },
            { LanguageType.Czech, "csy" },
            { LanguageType.Japanese, "jpn" },
            { LanguageType.Chinese_Simplified, "chs" },
            { LanguageType.Chinese_Traditional, "cht" },
            { LanguageType.Korean, "kor" }
      };

      #endregion

      #region Methods

      /// <summary>
      /// Picks a data provider by element kind, then asks it for the ObjectData; returns null for
      /// null input, for a family with no symbol, or for any element no branch accepts.
      /// </summary>
      internal static ObjectData GetObjectData(this Element element, Document doc)
      {
         if (null == (element))
            return null;

         IFamilyProfileDataProvider dataProvider = null;
         if (element is FamilyInstance)
         {
            // in case it's a family, could be isolated footing, beam or column
            FamilyInstance fam = (element as FamilyInstance);
            // Footings are checked first, so a footing never reaches the symbol check below.
            if (fam.IsFooting())
               dataProvider = new RevitIsolatedFootingData(fam, doc);
            else
            {
               if (fam.Symbol == null)
                  return null;

               // Beams are tested before columns, so a non-structural family whose type name
               // contains both "BEAM" and "COLUMN" is treated as a beam.
               if (fam.IsBeam() || fam.IsConcreteBeam())
                  dataProvider = new RevitBeamProfileData(fam, doc,HelperMethods.GetAngle(fam));
               else if (fam.IsColumn() || fam.IsConcreteColumn())
                  dataProvider = new RevitColumnProfileData(fam, doc,HelperMethods.GetAngle(fam));
            }
         }
         else if (element is Floor || element is Wall || (element is SteelProxyElement && element.Category.BuiltInCategory == BuiltInCategory.OST_StructConnectionPlates))
            dataProvider = new RevitPlanarObjectData(element, doc);
         else if (element is WallFoundation)
            dataProvider = new RevitContinuousFootingData(element, doc);

         if (dataProvider != null)
            return dataProvider.GetObjectData();


         return null;
      }

      /// <summary>
      /// True for beams or braces made of concrete, precast concrete or wood, or for any
      /// non-structural family whose type name contains "BEAM" in any case; e.g. a non-structural
      /// "Precast beam 300" is true whatever its material.
      /// </summary>
      internal static bool IsConcreteBeam(this FamilyInstance family)
      {
         if (family == null)
            return false;

         // first question is what's the stucture
         StructuralMaterialType structMatType = family.StructuralMaterialType;
         StructuralType structRole = family.StructuralType;

         bool isStructBeam = structRole == StructuralType.Beam ||
            structRole == StructuralType.Brace;

         bool isMaterialOK = structMatType == StructuralMaterialType.Concrete ||
            structMatType == StructuralMaterialType.PrecastConcrete ||
            structMatType == StructuralMaterialType.Wood;

         // Name matching is case-insensitive because the name is upper-cased before the search.
         return (structRole == StructuralType.NonStructural && family.Symbol != null && family.Symbol.Name.ToUpperInvariant().Contains("BEAM")) || (isStructBeam && isMaterialOK);
      }

      /// <summary>
      /// Column counterpart of IsConcreteBeam: structural columns of concrete, precast or wood, or
      /// non-structural families whose type name contains "COLUMN".
      /// </summary>
      internal static bool IsConcreteColumn(this FamilyInstance family)
      {
         if (family == null)
            return false;

         // first question is what's the stucture
         StructuralMaterialType structMatType = family.StructuralMaterialType;
         StructuralType structRole = family.StructuralType;

         bool isStructColumn = structRole == StructuralType.Column;

         bool isMaterialOK = structMatType == StructuralMaterialType.Concrete ||
            structMatType == StructuralMaterialType.PrecastConcrete ||
            structMatType == StructuralMaterialType.Wood;

         return (structRole == StructuralType.NonStructural && family.Symbol != null && family.Symbol.Name.ToUpperInvariant().Contains("COLUMN")) || (isStructColumn && isMaterialOK);
      }

      /// <summary>
      /// Uses an exclusion list, so any beam or brace whose material is not concrete, precast or
      /// wood counts as steel, including Undefined or Generic; non-structural families are never
      /// steel beams.
      /// </summary>
      internal static bool IsSteelBeam(this FamilyInstance family)
      {
         if (family == null)
            return false;

         // first question is what's the stucture
         StructuralMaterialType structMatType = family.StructuralMaterialType;
         StructuralType structRole = family.StructuralType;

         bool isStructBeam = structRole == StructuralType.Beam ||
            structRole == StructuralType.Brace;

         bool isMaterialOK = structMatType != StructuralMaterialType.Concrete &&
            structMatType != StructuralMaterialType.PrecastConcrete &&
            structMatType != StructuralMaterialType.Wood;

         return isStructBeam && isMaterialOK;
      }

      /// <summary>
      /// Unlike IsSteelBeam this uses an explicit list of accepted materials, so materials outside
      /// it are rejected even when they are not concrete or wood.
      /// </summary>
      internal static bool IsSteelColumn(this FamilyInstance family)
      {
         if (family == null)
            return false;

         // first question is what's the stucture
         StructuralMaterialType structMatType = family.StructuralMaterialType;
         StructuralType structRole = family.StructuralType;

         bool isStructColumn = structRole == StructuralType.Column;

         // the material could be generic in this case (e.g. not set)
         bool isMaterialOK = structMatType == StructuralMaterialType.Steel || structMatType == StructuralMaterialType.Aluminum
            || structMatType == StructuralMaterialType.Undefined ||
            structMatType == StructuralMaterialType.Other || structMatType == StructuralMaterialType.Generic;

         return isStructColumn && isMaterialOK;
      }

      /// <summary>
      /// Ignores material entirely: any beam or brace, or a non-structural family whose type name
      /// contains "BEAM".
      /// </summary>
      internal static bool IsBeam(this FamilyInstance family)
      {
         if (family == null)
            return false;

         // first question is what's the stucture
         StructuralType structRole = family.StructuralType;

         bool isStructBeam = structRole == StructuralType.Beam ||
            structRole == StructuralType.Brace;

         return (structRole == StructuralType.NonStructural && family.Symbol != null && family.Symbol.Name.ToUpperInvariant().Contains("BEAM")) || isStructBeam;
      }

      /// <summary>
      /// Ignores material: any structural column, or a non-structural family whose type name
      /// contains "COLUMN".
      /// </summary>
      internal static bool IsColumn(this FamilyInstance family)
      {
         if (family == null)
            return false;

         // first question is what's the stucture
         StructuralType structRole = family.StructuralType;

         bool isStructColumn = structRole == StructuralType.Column;

         return (structRole == StructuralType.NonStructural && family.Symbol != null && family.Symbol.Name.ToUpperInvariant().Contains("COLUMN")) || isStructColumn;
      }

      internal static bool IsFooting(this FamilyInstance family)
      {
         if (family == null)
            return false;

         // Isolated footings have structural type as foundation
         return family.StructuralType == StructuralType.Footing;
      }

      /// <summary>
      /// Only walls can qualify; a wall counts as cylindrical when its taper radius parameter
      /// differs from zero by more than GeomUtils.Eps9.
      /// </summary>
      internal static bool IsCylindricalWall(this Element element)
      {
         if (element == null)
            return false;

         if (element is Wall)
         {
            Parameter wallTaperedRadius = element.get_Parameter(BuiltInParameter.WALL_TAPER_RADIUS);
            double wallTaperedRadiusValue = ParameterUtils.GetParameterValue<double>(wallTaperedRadius);
            if (!wallTaperedRadiusValue.IsEqual(0, GeomUtils.Eps9))
                return true;
         }

         return false;
      }

      /// <summary>
      /// Check if the Family Instance passed is a steel plate family.
      /// </summary>
      /// <param name="familyInstance"></param>
      /// <returns></returns>
      internal static bool IsSteelPlate(this FamilyInstance familyInstance)
      {
         // A missing symbol is treated as not a plate, which keeps the name access below from
         // running on null.
         if (familyInstance == null || familyInstance.Symbol == null)
            return false;
         string fName = familyInstance.Symbol.Name;
         // The prefix test is case-sensitive, so "Plate_" does not match.
         if (fName.StartsWith("plate_"))
            return true;
         return false;
      }

      /// <summary>
      /// Check if the Element passed is vertical or not. It returns true if both start and end points
      /// just differs in z. returns false for all other cases. 
      /// </summary>
      /// <param name="element"></param>
      /// <param name="doc"></param>
      /// <returns></returns>
      internal static bool IsVertical(this FamilyInstance element, Document doc)
      {
         if (element == null)
            return false;
         XYZ startPointUCS, endPointUCS;

         // Direction runs from end to start; it is compared with the world Z axis (the YAxis
         // variable holds (0, 0, 1)) at a 1e-08 tolerance.
         HelperMethods.GetEndPoints(element, doc, out startPointUCS, out endPointUCS);
         XYZ axis = startPointUCS.Subtract(endPointUCS).Normalize();
         XYZ YAxis = new XYZ(0, 0, 1).Normalize();
         return GeometryConversion.IsParallelTo(axis, YAxis, 1e-08);
      }

      /// <summary>
      /// Resolves the handler's type element and returns its connection GUID; Guid.Empty signals a
      /// null input, an invalid type id, or a type element that is not a
      /// StructuralConnectionHandlerType.
      /// </summary>
      internal static Guid GetConnectionHandlerTypeGuid(this StructuralConnectionHandler conn, Document doc)
      {
         if (conn == null || doc == null)
            return Guid.Empty;

         // Get the connection's structural connection handler type's ( not to be confused with our RevitConnectionTypesContainer)
         ElementId typeId = conn.GetTypeId();
         if (typeId == ElementId.InvalidElementId)
            return Guid.Empty;

         StructuralConnectionHandlerType connectionType = doc.GetElement(typeId) as StructuralConnectionHandlerType;
         if (connectionType == null)
            return Guid.Empty;
         
         return connectionType.ConnectionGuid;
      }

      /// <summary>
      /// Guid.Empty from the lookup short-circuits to null, so the container is only queried with a
      /// real GUID.
      /// </summary>
      internal static PaletteItem GetConnectionHandlerTypeData(this StructuralConnectionHandler conn, Document doc)
      {
         Guid guid = conn.GetConnectionHandlerTypeGuid(doc);
         if (guid == Guid.Empty)
            return null;

         return ConnectionTypesContainer.Instance.GetConnectionByType(guid);
      }

      /// <summary>
      /// Returns the palette item's Command string, or an empty string when no palette item is
      /// found.
      /// </summary>
      internal static string GetConnectionRule(this StructuralConnectionHandler conn, Document doc)
      {
         var commandMethod = conn.GetConnectionHandlerTypeData(doc);

         if (commandMethod != null)
            return commandMethod.Command;

         return "";
      }

      /// <summary>
      /// Forces count as present when the start or end forces parameter reads back as a non-empty
      /// string; only the end selected by atStart is inspected.
      /// </summary>
      internal static bool HasStructuralMemberForces(this Element analyticalElement, bool atStart)
      {
         if (analyticalElement == null)
            return false;
         if (atStart)
         {
            Parameter startParameter = analyticalElement.get_Parameter(BuiltInParameter.ANALYTICAL_MODEL_FORCES_START);
            string startForces = ParameterUtils.GetParameterValue<string>(startParameter);
            if (!string.IsNullOrEmpty(startForces))
               return true;
         }
         else
         {
            Parameter endParameter = analyticalElement.get_Parameter(BuiltInParameter.ANALYTICAL_MODEL_FORCES_END);
            string endForces = ParameterUtils.GetParameterValue<string>(endParameter);
            if (!string.IsNullOrEmpty(endForces))
               return true;
         }
         return false;
      }

      /// <summary>
      /// On failure the exception goes to SCAssert and the default XYZ, the origin, is returned, so
      /// callers cannot tell a failed read from a real origin point.
      /// </summary>
      internal static XYZ GetCurveEndPoint(this Curve curve, int index)
      {
         XYZ endpoint = new XYZ();
         try
         {
            endpoint = curve.GetEndPoint(index);
         }
         catch (Exception e)
         {
            SCAssert.Assert(false, e);
         }
         return endpoint;
      }

      /// <summary>
      /// Aligns the machine data paths with the host language and sets the help URL; a null
      /// application leaves all settings and ApplicationHelpURL unchanged.
      /// </summary>
      internal static void SetLanguageDependentData(this ControlledApplication application)
      {
         if (application == null)
            return;

         string currentLanguageTag = string.Empty;
         // Unsupported languages, such as Korean, use the en-US tag for folders.
         if (ExtensionMethods.SupportedLanguages.ContainsKey(application.Language))
            currentLanguageTag = ExtensionMethods.SupportedLanguages[application.Language];
         else
            // english
            currentLanguageTag = ExtensionMethods.SupportedLanguages[LanguageType.English_USA];

         string currentPath = Autodesk.AdvanceSteel.ASSettings.ASSettingsHandler.Instance.GetValue(Autodesk.AdvanceSteel.ASSettings.ASSettingsUtils.ASSettingsPath_MachineEnvironment, "DataPath", string.Empty).ToString();
         string currentPathWithLanguage = currentPath;
         // since the data path is a language specific one, we make sure that it actually contains the language, otherwise changed
         if (!currentPath.Contains(currentLanguageTag))
         {
            // Example: language German and DataPath ending in "fr-FR" gives a base path with
            // "fr-FR" stripped, then Combine appends "de-DE".
            ExtensionMethods.CleanPathOfLanguageInformation( ref currentPath );
            currentPathWithLanguage = System.IO.Path.Combine(currentPath, currentLanguageTag);
            // The folder is created before the settings are updated, and the three settings are
            // only written if it exists afterwards.
            System.IO.Directory.CreateDirectory(currentPathWithLanguage);
            if (System.IO.Directory.Exists(currentPathWithLanguage))
            {
               Autodesk.AdvanceSteel.ASSettings.ASSettingsHandler.Instance.SetValue(Autodesk.AdvanceSteel.ASSettings.ASSettingsUtils.ASSettingsPath_MachineEnvironment, "DataPath", currentPathWithLanguage);
               Autodesk.AdvanceSteel.ASSettings.ASSettingsHandler.Instance.SetValue(Autodesk.AdvanceSteel.ASSettings.ASSettingsUtils.ASSettingsPath_MachineEnvironment, "DataConfigFilePath", currentPathWithLanguage);
               Autodesk.AdvanceSteel.ASSettings.ASSettingsHandler.Instance.SetValue(Autodesk.AdvanceSteel.ASSettings.ASSettingsUtils.ASSettingsPath_MachineEnvironment, "XSLTTransformPath", currentPathWithLanguage);
            }
         }

         string currentSCDataPath = Autodesk.AdvanceSteel.ASSettings.ASSettingsHandler.Instance.GetValue(Autodesk.AdvanceSteel.ASSettings.ASSettingsUtils.ASSettingsPath_MachineEnvironment, "SteelConnectionsDataPath", string.Empty).ToString();
         // An empty SteelConnectionsDataPath is seeded with the resolved language data path, which
         // usually already holds the tag, so the next block then does nothing.
         if (string.IsNullOrEmpty(currentSCDataPath))
         {
            currentSCDataPath = currentPathWithLanguage;
            Autodesk.AdvanceSteel.ASSettings.ASSettingsHandler.Instance.SetValue(Autodesk.AdvanceSteel.ASSettings.ASSettingsUtils.ASSettingsPath_MachineEnvironment, "SteelConnectionsDataPath", currentPathWithLanguage);
         }
         // same here,let's make sure it actually contains the language
         if (!currentSCDataPath.Contains(currentLanguageTag))
         {
            // Unlike the DataPath case, the language folder is not created here; the setting
            // changes only when that subfolder already exists.
            ExtensionMethods.CleanPathOfLanguageInformation( ref currentSCDataPath );
            string currentSCDataPathWithLanguage = System.IO.Path.Combine(currentSCDataPath, currentLanguageTag);
            if (System.IO.Directory.Exists(currentSCDataPathWithLanguage))
            {
               Autodesk.AdvanceSteel.ASSettings.ASSettingsHandler.Instance.SetValue(Autodesk.AdvanceSteel.ASSettings.ASSettingsUtils.ASSettingsPath_MachineEnvironment, "SteelConnectionsDataPath", currentSCDataPathWithLanguage);
            }
         }

         // help URL define
         if ( ExtensionMethods.HelpURLMap.ContainsKey(application.Language) )
         {
            ApplicationHelpURL = "http://help.example/rvt-steel-connection-properties-2019-" + ExtensionMethods.HelpURLMap[application.Language];
         }
         else
         {
            // English US
            ApplicationHelpURL = "http://help.example/rvt-steel-connection-properties-2019-" + ExtensionMethods.HelpURLMap[LanguageType.English_USA];
         }
      }

      // remove the language info from the supplied path
      private static void CleanPathOfLanguageInformation(ref string path)
      {
         // Only a trailing culture tag is removed, and only the first matching tag; a path without
         // one is left as is.
         foreach (string languageCode in ExtensionMethods.SupportedLanguages.Values)
         {
            if (path.EndsWith(languageCode))
            {
               // Cuts at the last occurrence of the tag, leaving any trailing separator in place
               // for Path.Combine.
               path = path.Substring(0, path.LastIndexOf(languageCode, path.Length));
               return;
            }
         }
      }

      internal static HashSet<T> ToHashSet<T>(this ICollection<T> source) => new HashSet<T>(source);

      /// <summary>
      /// Breaks the polyline into its segment curves and gathers every intersection of the line
      /// with each segment in order; null arguments give an empty list, and points are not
      /// deduplicated.
      /// </summary>
      internal static List<Point3d> IntersectWithLine(this Polyline3d polyline, Line3d line, Tol tolerance)
      {
         if (null == polyline || null == line || null == tolerance)
            return new List<Point3d>();

         List<Point3d> intersectionPoints = new List<Point3d>();

         Curve3d[] pLines;
         polyline.GetCurves(out pLines);

         foreach (Curve3d pLine in pLines)
         {
            Point3d[] intPts;
            line.IntersectWith( pLine, out intPts, tolerance);
            intersectionPoints.AddRange(intPts);
         }

         return intersectionPoints;
      }

      /// <summary>
      /// Collects every element whose class is exactly T via OfClass, then casts; an empty model
      /// yields a new empty list.
      /// </summary>
      internal static List<T> GetElementsFromModel<T>(this Document doc) where T : class
      {
         FilteredElementCollector collector = new FilteredElementCollector(doc);
         collector.OfClass(typeof(T));
         if (collector.Count() == 0)
            return new List<T>();

         return collector.Cast<T>().ToList();
      }

      /// <summary>
      /// Rebuilds efforts from keys "EffortsCount", then "Fx_i" through "Mz_i" and "LoadCase_i" for
      /// each index i starting at 0; a missing count means zero efforts, and a missing component
      /// keeps the Effort default.
      /// </summary>
      internal static List<Effort> ReadEfforts(this IFiler filer)
      {
         List<Effort> efforts = new List<Effort>();
         if (filer == null || filer.Length() == 0)
            return efforts;
         try
         {
            // A null or empty filer returns an empty list before any key is read.
            object objCounter = filer.ReadItem("EffortsCount");
            int numOfEfforts = objCounter != null ? Convert.ToInt32(objCounter) : 0;

            efforts = new List<Effort>();
            for (int i = 0; i < numOfEfforts; i++)
            {
               string strCounter = i.ToString();
               Effort effort = new Effort();

               object item = null;

               item = filer.ReadItem("Fx_" + strCounter);
               if (item != null)
                  effort.Fx = (double)item;
               item = filer.ReadItem("Fy_" + strCounter);
               if (item != null)
                  effort.Fy = (double)item;
               item = filer.ReadItem("Fz_" + strCounter);
               if (item != null)
                  effort.Fz = (double)item;
               item = filer.ReadItem("Mx_" + strCounter);
               if (item != null)
                  effort.Mx = (double)item;
               item = filer.ReadItem("My_" + strCounter);
               if (item != null)
                  effort.My = (double)item;
               item = filer.ReadItem("Mz_" + strCounter);
               if (item != null)
                  effort.Mz = (double)item;

               // The load case name is cast without a null check, so a missing key leaves
               // LoadCaseName null.
               effort.LoadCaseName = (string)filer.ReadItem("LoadCase_" + strCounter);

               efforts.Add(effort);
            }
         }
         catch (Exception e)
         {
            SCAssert.Assert(false, e);
         }
         return efforts;
      }

      /// <summary>
      /// Writes the count and per-index keys that ReadEfforts expects; a null or empty list writes
      /// nothing, so a later read sees a count of zero.
      /// </summary>
      internal static void WriteEfforts(this List<Effort> efforts, ref Filer filer)
      {
         if (efforts == null || efforts.Count == 0 || filer == null)
            return;
         try
         {
            filer.WriteItem(efforts.Count, "EffortsCount");

            for (int i = 0; i < efforts.Count; i++)
            {
               string strCounter = i.ToString();
               filer.WriteItem(efforts[i].Fx, "Fx_" + strCounter);
               filer.WriteItem(efforts[i].Fy, "Fy_" + strCounter);
               filer.WriteItem(efforts[i].Fz, "Fz_" + strCounter);
               filer.WriteItem(efforts[i].Mx, "Mx_" + strCounter);
               filer.WriteItem(efforts[i].My, "My_" + strCounter);
               filer.WriteItem(efforts[i].Mz, "Mz_" + strCounter);
               filer.WriteItem(efforts[i].LoadCaseName, "LoadCase_" + strCounter);
            }
         }
         catch (Exception e)
         {
            SCAssert.Assert(false, e);
         }
      }

      /// <summary>
      /// A box is valid when Min is not above Max on each axis; a zero-size box, where Min equals
      /// Max, counts as valid and null is invalid.
      /// </summary>
      internal static bool IsValid(this BoundingBoxXYZ bb)
      {
         bool ret = false;
         if (bb != null)
            ret = ((bb.Min.X <= bb.Max.X) && (bb.Min.Y <= bb.Max.Y) && (bb.Min.Z <= bb.Max.Z));
         return ret;
      }

      /// <summary>
      /// Tags elements that are generated by Connections Repository 
      /// with this specific parameter "Is Unfolded" are structural.
      /// </summary>
      /// <param name="element"></param>
      /// <returns></returns>
      internal static bool IsUnfolded(this Element element)
      {
         bool bIsUnfolded = false;
         if (null != (element) && element is FamilyInstance)
         {
            FamilyInstance fi = element as FamilyInstance;
            Parameter p = fi.Symbol.LookupParameter("Is Unfolded");
            bIsUnfolded = null != p;
         }
         return bIsUnfolded;
      }

      /// <summary>
      /// Appends the curves in list order to a new CurveArray.
      /// </summary>
      public static CurveArray ToCurveArray(this List<Curve> curvesList)
      {
         CurveArray curves = new CurveArray();
         foreach (Curve curve in curvesList)
         {
            curves.Append(curve);
         }
         return curves;
      }

      /// <summary>
      /// A null array gives an empty list rather than null.
      /// </summary>
      public static List<Curve> ToList(this CurveArray curveArray)
      {
         if (null == curveArray)
            return new List<Curve>();

         List<Curve> res = new List<Curve>();
         foreach (Curve curve in curveArray)
         {
            res.Add(curve);
         }
         return res;
      }
      /// <summary>
      /// Builds a new Filer holding the source version and every key/value pair, written again
      /// through WriteItem; null input gives null.
      /// </summary>
      public static IFiler GetCopy(this IFiler other)
      {
         IFiler copy = null;
         if (null != other)
         {
            copy = new Filer();
            copy.WriteVersion(other.ReadVersion());
            var itemsDict = other.GetItems();
            foreach (var item in itemsDict)
               copy.WriteItem(item.Value, item.Key);
         }

         return copy;
      }

      /// <summary>
      /// Field-by-field copy of the six force and moment components and the load case name; null
      /// input gives null.
      /// </summary>
      public static Effort GetCopy(this Effort other)
      {
         Effort copy = null;
         if (null != other)
         {
            copy = new Effort();
            copy.Fx = other.Fx;
            copy.Fy = other.Fy;
            copy.Fz = other.Fz;

            copy.Mx = other.Mx;
            copy.My = other.My;
            copy.Mz = other.Mz;
            copy.LoadCaseName = other.LoadCaseName;
         }
         return copy;
      }

      #endregion
   }
}

/*
 * Shared helpers for the ZalviRo joint: name constants for rule tables and object roles,
 * conversion between Advance Steel and AutoCAD points, projection arithmetic, rule-database
 * lookups, tie bar creation and a two-step user selection. Every database helper reads through
 * AstorRules.Instance cast to DatabaseAccessBasis and checks TableExist before ReadTable, so a
 * missing table gives defaults, null or an empty result rather than a read. The one piece of
 * shared state is the static JOINTNAME. The overload of GetJointsGUIAllowedShapeRestriction that
 * takes no joint name reads it, so it must be assigned before that call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Microsoft.VisualBasic;
using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;
using CADAccess = Autodesk.AdvanceSteel.CADAccess;
using Geometry = Autodesk.AdvanceSteel.Geometry;
using Modelling = Autodesk.AdvanceSteel.Modelling;
using Enums = ZalviRo.Enums;

namespace ZalviRo
{
    public static class Common
    {
        public const string C_IJOINTNAME_PRIMARY = "ZalviRo";

        /// <summary>
        /// Each numbered rule table name is the root plus a suffix, so c_IRULETABLENAME3 evaluates
        /// to "RULE_ZalviRo_3"; changing C_IJOINTNAME_PRIMARY renames all eleven at once.
        /// </summary>
        public const string c_IRULETABLENAMEROOT = "RULE_" + C_IJOINTNAME_PRIMARY;
        public const string c_IRULETABLENAME1 = c_IRULETABLENAMEROOT + "_1";
        public const string c_IRULETABLENAME2 = c_IRULETABLENAMEROOT + "_2";
        public const string c_IRULETABLENAME3 = c_IRULETABLENAMEROOT + "_3";
        public const string c_IRULETABLENAME4 = c_IRULETABLENAMEROOT + "_4";
        public const string c_IRULETABLENAME5 = c_IRULETABLENAMEROOT + "_5";
        public const string c_IRULETABLENAME6 = c_IRULETABLENAMEROOT + "_6";
        public const string c_IRULETABLENAME7 = c_IRULETABLENAMEROOT + "_7";
        public const string c_IRULETABLENAME8 = c_IRULETABLENAMEROOT + "_8";
        public const string c_IRULETABLENAME9 = c_IRULETABLENAMEROOT + "_9";
        public const string c_IRULETABLENAME10 = c_IRULETABLENAMEROOT + "_10";
        public const string c_IRULETABLENAME11 = c_IRULETABLENAMEROOT + "_11";
        public const string c_MachineEnvironment = @"HKEY_LOCAL_MACHINE\\" + @"Environment";

        /// <summary>
        /// Role strings tag the objects that creation calls produce; CreateTieBars passes
        /// c_Role_Ties for every tie it builds.
        /// </summary>
        public const String c_Role_Nut_Washer = "Nut";
        public const String c_Role_Bolts = "Anchor_Bolt";
        public const String c_Role_Ties = "ReinforBeam";
        public const String c_Role_RefPlate = "ReinforPlate";
        public const String c_Role_BoltCasing = "AnchorBeam";
        /// <summary>
        /// Mutable static shared by all callers; the two-argument
        /// GetJointsGUIAllowedShapeRestriction builds its filter from it, so a stale or null value
        /// filters on the wrong joint or on an empty name.
        /// </summary>
        public static string JOINTNAME;

        public static string GetProfileClass(string passedPoint)
        {
            // GetprofileClass from alpha and beta points ......
            string passedStringSepararator = "#@§@#";
            // ToCharArray makes Split cut at any single '#', '@' or '§', so "A#@§@#B" gives "A",
            // four empty strings, "B"; First returns "A". A string without the separator comes
            // back whole.
            return (passedPoint.Split(passedStringSepararator.ToCharArray())).First();
        }
        public static string GetProfileName(string passedPoint)
        {
            // GetprofileName from alpha and beta points ......
            string passedStringSepararator = "#@§@#";
            // Same split as GetProfileClass; Last returns "B" for "A#@§@#B", so the two calls
            // together recover both halves.
            return (passedPoint.Split(passedStringSepararator.ToCharArray())).Last();
        }
        public static Autodesk.AutoCAD.Geometry.Point3d GetAcadPointFromASPoint(Autodesk.AdvanceSteel.Geometry.Point3d passedPoint)
        {
            // Copies the three coordinates one by one; no transform or unit change is applied.
            return new Autodesk.AutoCAD.Geometry.Point3d(passedPoint.x, passedPoint.y, passedPoint.z);
        }
        public static Autodesk.AdvanceSteel.Geometry.Point3d GetASPointFromAcadPoint(Autodesk.AutoCAD.Geometry.Point3d passedPoint)
        {
            return new Autodesk.AdvanceSteel.Geometry.Point3d(passedPoint.X, passedPoint.Y, passedPoint.Z);
        }
        /// <summary>
        /// Returns 0 for Proj_FO_Welded and for any value with no case, so callers cannot tell that
        /// result from a real zero projection.
        /// </summary>
        public static double GetProjectionFromUBP(Enums.eHDProjectionType ProjType, double Projection, double BpThkPlusNuts, double Grout)
        {
            double Projection_out = 0;
            switch (ProjType)
            {
                case Enums.eHDProjectionType.Proj_TON:
                    // Example: Projection 50 and BpThkPlusNuts 30 give 80; Proj_TOBP below yields
                    // the same sum.
                    Projection_out = BpThkPlusNuts + Projection;
                    break;
                case Enums.eHDProjectionType.Proj_USBP:
                    Projection_out = Projection;
                    break;
                case Enums.eHDProjectionType.Proj_TOBP:
                    Projection_out = Projection + BpThkPlusNuts;
                    break;
                case Enums.eHDProjectionType.Proj_TOC:
                    // Example: Projection 50 with Grout 20 gives 30.
                    Projection_out = Projection - Grout;
                    break;
                case Enums.eHDProjectionType.Proj_FO_Welded:
                //'Do Nothing
                default:
                    break;
            }

            return Projection_out;
        }
        private static string EscapeFilterValue(string value)
        {
            // Doubles each single quote so the value can sit inside a quoted DataTable.Select
            // literal, for example a'b becomes a''b; null stays null, and concatenation then turns
            // it into the empty literal ''.
            return value == null ? null : value.Replace("'", "''");
        }
        public static string[] GetJointsGUIAllowedShapeRestriction(string JointControlName, List<string> DefaultList)
        {
            List<string> getJointsGUIAllowedShapeRestrictionRet = default;
            getJointsGUIAllowedShapeRestrictionRet = new List<string> { };
            // Make sure table exists
            if (((DatabaseAccessBasis)AstorRules.Instance).TableExist("JointsGUIAllowedSections"))
            {
                // Uses the static JOINTNAME, so it must be set first; each matching row adds its
                // AllowedSection, and duplicates are kept.
                var myRows = ((DatabaseAccessBasis)AstorRules.Instance).ReadTable("JointsGUIAllowedSections").Select("JointName = " + "'" + EscapeFilterValue(JOINTNAME) + "' AND JointControl = '" + EscapeFilterValue(JointControlName) + "'");
                if (myRows.Length > 0)
                {
                    foreach (var mybeam in myRows)
                    {
                        getJointsGUIAllowedShapeRestrictionRet.Add(mybeam["AllowedSection"].ToString());
                    }
                }
            }
            // default values have to be added
            if (getJointsGUIAllowedShapeRestrictionRet.Count == 0)
            {
                getJointsGUIAllowedShapeRestrictionRet.AddRange(DefaultList);
            }
            return getJointsGUIAllowedShapeRestrictionRet.ToArray();
        }
        public static DataTable GetDatabaseData(string TableName)
        {
            DataTable ret = null;
            // Returns null rather than an empty table when TableName is absent, so callers must
            // check before using the result.
            if (((DatabaseAccessBasis)AstorRules.Instance).TableExist(TableName))
            {
                ret = ((DatabaseAccessBasis)AstorRules.Instance).ReadTable(TableName);
            }
            return ret;

        }
        public static double GetNutsWasherHeight(int PlateFixture, DataTable PlateFixings, DataTable NutData, DataTable WasherData)
        {
            double NutWasherHeight = 0;
            List<int> KeyList;
            // A PlateFixture of zero or less skips every lookup and yields height 0.
            if (PlateFixture > 0)
            {
                // Field<int> needs the Key column typed as int; First throws
                // InvalidOperationException if no fixing row has this key.
                var connectionData = PlateFixings.AsEnumerable().Where(myRow => myRow.Field<int>("Key") == PlateFixture);
                var keys = connectionData.Select(myRow => myRow)
                                          .First()["SubKeys"].ToString()
                                          .Split(',');
                // SubKeys is a comma list such as "12,501,501"; an empty entry, for example from a
                // trailing comma, makes int.Parse throw FormatException.
                KeyList = keys.Select(s => int.Parse(s))
                              .ToList();

                foreach (int key in KeyList)
                {
                    double itemBaseHeight;

                    // Keys of 500 and above are looked up in NutData, lower keys in WasherData.
                    // Example: SubKeys "12,501,501" with washer 12 Offset 3 and nut 501 Offset 8
                    // sums to 3 + 8 + 8 = 19. A key missing from its table throws from First.
                    if (key >= 500)
                    {
                        var itemNutData = NutData.AsEnumerable().Where(myRow => myRow.Field<int>("Key") == key);
                        itemBaseHeight = Convert.ToDouble(itemNutData.Select(myRow => myRow).First()["Offset"]);
                    }
                    else
                    {
                        var itemBaseData = WasherData.AsEnumerable().Where(myRow => myRow.Field<int>("Key") == key);
                        itemBaseHeight = Convert.ToDouble(itemBaseData.Select(myRow => myRow).First()["Offset"]);
                    }
                    NutWasherHeight += itemBaseHeight;
                }
            }
            return NutWasherHeight;
        }
        // add overloaded method - can not customise wityh arguments to main GetJoint GUI because of how this is run in the native dll
        public static string[] GetJointsGUIAllowedShapeRestriction(string JointName, string JointControlName, List<string> DefaultList)
        {
            List<string> getJointsGUIAllowedShapeRestrictionRet = default;
            getJointsGUIAllowedShapeRestrictionRet = new List<string> { };
            // Make sure table exists
            if (((DatabaseAccessBasis)AstorRules.Instance).TableExist("JointsGUIAllowedSections"))
            {
                // Identical to the other overload except that the joint name comes from the
                // argument instead of JOINTNAME.
                var myRows = ((DatabaseAccessBasis)AstorRules.Instance).ReadTable("JointsGUIAllowedSections").Select($"JointName = '{EscapeFilterValue(JointName)}'" + " AND JointControl = '" + EscapeFilterValue(JointControlName) + "'");
                if (myRows.Length > 0)
                {
                    foreach (var mybeam in myRows)
                    {
                        getJointsGUIAllowedShapeRestrictionRet.Add(mybeam["AllowedSection"].ToString());
                    }
                }
            }
            // default values have to be added
            if (getJointsGUIAllowedShapeRestrictionRet.Count == 0)
            {
                getJointsGUIAllowedShapeRestrictionRet.AddRange(DefaultList);
            }
            return getJointsGUIAllowedShapeRestrictionRet.ToArray();
        }
        /// <summary>
        /// Groups the diameter, arranger, hole type and drill point list for one set of holes.
        /// </summary>
        public struct HoleData
        {
            public double Diameter;
            public Autodesk.AdvanceSteel.Arrangement.Arranger HoleArranger;
            public Autodesk.AdvanceSteel.Contours.Hole.eHoleType HoleType;
            public List<Autodesk.AdvanceSteel.Geometry.Point3d> DrillPoints;
        }
        public static List<CADAccess.FilerObject> CreateTieBars(string TieBarProfile, List<Autodesk.AdvanceSteel.Geometry.Point3d> TieBarPoints, double BendRadius, double Offset, bool DoubleUpFirstPoint, bool CreateAsStriaghts, double EdgeOffset, ref List<CreatedObjectInformation> arrCOI, ref int TieCOunt, bool ForceCirclePoly = false, Autodesk.AdvanceSteel.Geometry.Point3d CentrePoint = null)
        {
            List<CADAccess.FilerObject> tieCreated = new List<CADAccess.FilerObject> { };
            // +++++++++++++++  TieBeams ++++++++++++++++++++++
            TieBeamsByCorners tieBar = new TieBeamsByCorners(TieBarProfile);
            // Points go to the tie bar in list order, which fixes the path the bar follows.
            for (int ii = 0, loopTo = TieBarPoints.Count - 1; ii <= loopTo; ii++)
                tieBar.AddNextPoint = TieBarPoints[ii];
            // Appending the first point again makes the path end where it started; an empty
            // TieBarPoints list makes this index throw.
            if (DoubleUpFirstPoint == true)
            {
                tieBar.AddNextPoint = TieBarPoints[0];
            }
            // With fewer than two points nothing is built, TieCOunt is left unchanged and an empty
            // list is returned.
            if (tieBar.PointCount >= 2)
            {
                tieBar.BendRadius = BendRadius;
                {
                    // The circular branch sets OffSetCirclcular and builds from CentrePoint, while
                    // the other sets OffSet; in both the offset is assigned before the geometry
                    // call.
                    var withBlock = ForceCirclePoly;
                    if (withBlock == true)
                    {
                        {
                            var withBlock1 = tieBar;
                            withBlock1.OffSetCirclcular = Offset;
                        }
                        tieBar.InitialiseGeometryAsCircle(CentrePoint);
                    }
                    else
                    {
                        tieBar.OffSet = Offset;
                        tieBar.InitialiseGeometry();
                    }
                }
                if (CreateAsStriaghts == true)
                {
                    // Straight mode lets Create fill tieCreated directly, using EdgeOffset.
                    tieBar.Create(ref arrCOI, ref tieCreated, c_Role_Ties, ref TieCOunt, EdgeOffset);
                }
                else
                {
                    Modelling.PolyBeam tmpPB = null;
                    // Poly mode returns one PolyBeam through tmpPB, which is added only when
                    // Create set it.
                    tieBar.Create(ref arrCOI, ref tmpPB, c_Role_Ties, ref TieCOunt, ForceCirclePoly);
                    if (Information.IsNothing(tmpPB) == false)
                    {
                        tieCreated.Add(tmpPB);
                    }
                }
                // Added after Create, which also receives TieCOunt by reference, so the caller's
                // counter moves on by one more per successful call.
                TieCOunt += 1;
            }
            return tieCreated;
        }
        /// <summary>
        /// Asks the user for a beam and then a linear object, returning them in that order. Abort,
        /// no-object or unknown errors throw with the GUI message text.
        /// </summary>
        public static IEnumerable<CADAccess.FilerObject> SelectQueryForBasePlate(ref IUI UI)
        {
            IEnumerable<CADAccess.FilerObject> SelectQueryForBasePlateRet = new CADAccess.FilerObject[0];
            Autodesk.AdvanceSteel.Geometry.Point3d connectionPoint = new Autodesk.AdvanceSteel.Geometry.Point3d();
            eUIErrorCodes UIError = eUIErrorCodes.UI_ERROR_NONE;
            var SelectedFirstBeam = UI.SelectObjects(eUIObjectToSelect.UI_OBJECT_TO_SELECT_BEAM, ref UIError);
            // No selection result is read until this check passes; no-objects, abort and unknown
            // all throw with the same GUI message number.
            switch (UIError)
            {
                case eUIErrorCodes.UI_ERROR_NONE:
                    {
                        break;
                    }

                case eUIErrorCodes.UI_ERROR_NO_OBJECTS_FOUND:
                    {
                        throw new InvalidOperationException(AstCrtlDb.Instance.readGUI_PRP(190060));
                    }

                case eUIErrorCodes.UI_ERROR_ABORT:
                case eUIErrorCodes.UI_ERROR_UNKNOWN:
                    {
                        throw new InvalidOperationException(AstCrtlDb.Instance.readGUI_PRP(190060));
                    }
            }
            // Reset so the second selection's code is read fresh instead of the first call's
            // value.
            UIError = eUIErrorCodes.UI_ERROR_NONE;
            var SelectedFirstLinearObject = UI.SelectObjects(eUIObjectToSelect.UI_OBJECT_TO_SELECT_LINEAR_OBJECT, ref UIError);
            switch (UIError)
            {
                case eUIErrorCodes.UI_ERROR_NONE:
                    {
                        break;
                    }

                case eUIErrorCodes.UI_ERROR_NO_OBJECTS_FOUND:
                    {
                        throw new InvalidOperationException(AstCrtlDb.Instance.readGUI_PRP(190060));
                    }

                case eUIErrorCodes.UI_ERROR_ABORT:
                case eUIErrorCodes.UI_ERROR_UNKNOWN:
                    {
                        throw new InvalidOperationException(AstCrtlDb.Instance.readGUI_PRP(190060));
                    }
            }
            // Only the first object of each selection is kept, in beam-then-linear order, and both
            // selections are assumed non-empty once their error code is none.
            SelectQueryForBasePlateRet = new List<CADAccess.FilerObject> { SelectedFirstBeam[0], SelectedFirstLinearObject[0] };
            return SelectQueryForBasePlateRet;
        }

    }
}

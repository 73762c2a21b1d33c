using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AdvanceSteel.CADLink.Database;
using Microsoft.VisualBasic.CompilerServices;
using System.Data;

namespace BellaZo
{
    public static class Common
    {
        public const string c_TABLEPREFIX = "RULE_Norvolio_";
        public const string c_IRULETABLENAME = c_TABLEPREFIX + "Handrail";
        public const string c_IRULETABLENAME_PANEL = c_TABLEPREFIX + "Handrail_P";

        public const string c_Post_Role = "HR_Post";
        public const string c_HRRail_Role = "HR_HandRail";
        public const string c_MRRail_Role = "HR_MidRail";
        public const string c_RailFittings_Role = "HR_Fitting";
        public const string c_KickPlate_Role = "Kickprofile";
        /// <summary>
        /// GetProfileClass - Splits the profile name into a class fro comparing values
        /// </summary>
        /// <param name="passedPoint">The profile name string to be split</param>
        /// <returns>A distinct profile class, like a SHS or RHS</returns>

        public static string GetProfileClass(string passedPoint)
        {
            var myPath = "#@§@#";
            // ToChar keeps only the first character of the string, so the name is split on '#'
            // alone and the rest of the marker never acts as a separator. Index 0 is the text
            // before the first '#'.
            string rv = passedPoint.Split(Conversions.ToChar(myPath))[0];
            return rv;
        }

        public static string GetProfileName(string passedPoint)
        {
            var myPath = "#@§@#";
            // Index 2 is the third '#'-separated piece. A name with fewer than two '#' characters
            // throws IndexOutOfRangeException rather than returning an empty string.
            string rv = passedPoint.Split(Conversions.ToChar(myPath))[2];
            return rv;
        }

        /// <summary>
        /// GetAcadPointFromASPoint - Gets a 3D point with full decimal precision for mathematical analsysis
        /// </summary>
        /// <param name="passedPoint">The 3D point from a even number of decimal places</param>
        /// <returns>A 3D point with massive decimal precision</returns>
        public static Autodesk.AutoCAD.Geometry.Point3d
            GetAcadPointFromASPoint(Autodesk.AdvanceSteel.Geometry.Point3d passedPoint)
        {
            // Each coordinate is copied as it stands, with no rounding, into the AutoCAD point
            // type.
            return new Autodesk.AutoCAD.Geometry.Point3d(passedPoint.x, passedPoint.y, passedPoint.z);
        }
        /// <summary>
        /// GetDatabaseData - Reads the named RULE_ table of the Advance Steel rules database
        /// </summary>
        /// <param name="TableName">A string for our request </param>
        /// <returns>The table as a DataTable, or null if the table does not exist</returns>
        /// <remarks></remarks>
        public static DataTable GetDatabaseData(string TableName)
        {
            System.Data.DataTable results = null;
            // The prefix is added here, so callers pass the bare suffix such as "Handrail".
            // Passing c_IRULETABLENAME, which already carries the prefix, would look up a doubled
            // prefix and return null.
            if (Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess.AstorRules.Instance
                .TableExist(c_TABLEPREFIX + TableName))
            {
                results = Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess.AstorRules.Instance
                    .ReadTable(c_TABLEPREFIX + TableName);
            }

            return results;
        }

        public static double GetSumAtLevel(List<double> PassedList, int Level)
        {
            double rv = 0.0;

            var loopTo = Level;
            // The bound is inclusive, so this sums entries 0..Level. For example, [2, 3, 5] at
            // Level 1 gives 5. A Level at or beyond the list count throws, and a negative Level
            // returns 0.
            for (int myCounter = 0; myCounter <= loopTo; myCounter++)
                rv = rv + PassedList[myCounter];
            return rv;
        }
        /// <summary>
        /// GetAutoCADOID - Get an appropriate OID for AutoCAD based on Advance Steel hole point
        /// </summary>
        /// <param name="PassedHole">The Advance Steel hole</param>
        /// <returns>An AutoCAD ObjectId for an active hole in the model</returns>
        public static Autodesk.AutoCAD.DatabaseServices.ObjectId
            GetAutoCADOID(Autodesk.AdvanceSteel.Modelling.ConnectionHolePlate PassedHole)
        {
            var ASObjectId =
                Autodesk.AdvanceSteel.CADAccess.DatabaseManager.GetReprId(PassedHole);
            // The Advance Steel representation id is rebuilt as an AutoCAD ObjectId through its
            // old-style id, so both ids refer to the same database object.
            return new Autodesk.AutoCAD.DatabaseServices.ObjectId(ASObjectId.AsOldId());
        }
        /// <summary>
        /// GetAutoCADOID - Get an appropriate OID for AutoCAD based on an Advance Steel contour notch
        /// </summary>
        /// <param name="PassedShort">The Advance Steel contour notch</param>
        /// <returns>An AutoCAD ObjectId for an active notch in the model</returns>
        public static Autodesk.AutoCAD.DatabaseServices.ObjectId
            GetAutoCADOID(Autodesk.AdvanceSteel.Modelling.BeamMultiContourNotch PassedShort)
        {

            var ASObjectId =
                Autodesk.AdvanceSteel.CADAccess.DatabaseManager.GetReprId(PassedShort);
            return new Autodesk.AutoCAD.DatabaseServices.ObjectId(ASObjectId.AsOldId());
        }

        /// <summary>
        /// GetAutoCADOID - Get an appropriate OID for AutoCAD based on an Advance Steel shortening
        /// </summary>
        /// <param name="PassedShort">The Advance Steel shortening cut plane</param>
        /// <returns>An AutoCAD ObjectId for an active cut in the model</returns>
        public static Autodesk.AutoCAD.DatabaseServices.ObjectId
            GetAutoCADOID(Autodesk.AdvanceSteel.Modelling.BeamShortening PassedShort)
        {

            var ASObjectId =
                Autodesk.AdvanceSteel.CADAccess.DatabaseManager.GetReprId(PassedShort);
            return new Autodesk.AutoCAD.DatabaseServices.ObjectId(ASObjectId.AsOldId());
        }

        /// <summary>
        /// GetAutoCADOID - Get an appropriate OID for AutoCAD based on an Advance Steel beam
        /// </summary>
        /// <param name="PassedBeam">The Advance Steel beam in question</param>
        /// <returns>An AutoCAD ObjectId for active beams in the model</returns>
        public static Autodesk.AutoCAD.DatabaseServices.ObjectId GetAutoCADOID(Autodesk.AdvanceSteel.Modelling.StraightBeam PassedBeam)
        {
            var ASObjectId = Autodesk.AdvanceSteel.CADAccess.DatabaseManager.GetReprId(PassedBeam);
            return new Autodesk.AutoCAD.DatabaseServices.ObjectId(ASObjectId.AsOldId());
        }
        /// <summary>
        /// GetAutoCADOID - Get an appropriate OID for AutoCAD based on an Advance Steel beam
        /// </summary>
        /// <param name="PassedBeam">The Advance Steel beam in question</param>
        /// <returns>An AutoCAD ObjectId for active beams in the model</returns>
        public static Autodesk.AutoCAD.DatabaseServices.ObjectId GetAutoCADOID(Autodesk.AdvanceSteel.Modelling.PolyBeam PassedBeam)
        {
            var ASObjectId = Autodesk.AdvanceSteel.CADAccess.DatabaseManager.GetReprId(PassedBeam);
            return new Autodesk.AutoCAD.DatabaseServices.ObjectId(ASObjectId.AsOldId());
        }

        public static Autodesk.AutoCAD.DatabaseServices.ObjectId GetAutoCADOID(Autodesk.AdvanceSteel.Modelling.Plate PassedPlate)
        {
            var ASObjectId = Autodesk.AdvanceSteel.CADAccess.DatabaseManager.GetReprId(PassedPlate);
            return new Autodesk.AutoCAD.DatabaseServices.ObjectId(ASObjectId.AsOldId());
        }
        public static Autodesk.AutoCAD.DatabaseServices.ObjectId GetAutoCADOID(Autodesk.AdvanceSteel.Modelling.FoldedPlate PassedPlate)
        {
            var ASObjectId = Autodesk.AdvanceSteel.CADAccess.DatabaseManager.GetReprId(PassedPlate);
            return new Autodesk.AutoCAD.DatabaseServices.ObjectId(ASObjectId.AsOldId());
        }
        public static Autodesk.AutoCAD.DatabaseServices.ObjectId GetAutoCADOID(Autodesk.AdvanceSteel.Modelling.PlateFold PassedPlate)
        {
            var ASObjectId = Autodesk.AdvanceSteel.CADAccess.DatabaseManager.GetReprId(PassedPlate);
            return new Autodesk.AutoCAD.DatabaseServices.ObjectId(ASObjectId.AsOldId());
        }
        public static Autodesk.AutoCAD.DatabaseServices.ObjectId GetAutoCADOID(Autodesk.AdvanceSteel.Modelling.PlateFoldRelation PassedPlate)
        {
            // A null relation returns the default (null) ObjectId instead of calling GetReprId.
            // This is the only overload that tolerates null.
            Autodesk.AutoCAD.DatabaseServices.ObjectId rtnOID = default;
            if (!(PassedPlate == null))
            {
                var ASObjectId = Autodesk.AdvanceSteel.CADAccess.DatabaseManager.GetReprId(PassedPlate);
                rtnOID = new Autodesk.AutoCAD.DatabaseServices.ObjectId(ASObjectId.AsOldId());
            }

            return rtnOID;
        }
        /// <summary>
        /// GetAutoCADOID - Get an appropriate OID for AutoCAD based on an Advance Steel special part
        /// </summary>
        /// <param name="PassedHole">The Advance Steel special part</param>
        /// <returns>An AutoCAD ObjectId for an active special part in the model</returns>
        public static Autodesk.AutoCAD.DatabaseServices.ObjectId GetAutoCADOID(Autodesk.AdvanceSteel.Modelling.SpecialPart PassedHole)
        {

            var ASObjectId = Autodesk.AdvanceSteel.CADAccess.DatabaseManager.GetReprId(PassedHole);
            return new Autodesk.AutoCAD.DatabaseServices.ObjectId(ASObjectId.AsOldId());
        }

        /// <summary>
        /// GetPointOnCentreOfplaneIntersection - Adjusts the points in the interesecion plane to sit squarely in the 3D axis
        /// </summary>
        /// <param name="TestPoint">The point about which we adjust</param>
        /// <returns>A 3D point that is the new median point</returns>
        public static Autodesk.AdvanceSteel.Geometry.Point3d GetPointOnCentreOfplaneIntersection(Autodesk.AdvanceSteel.Geometry.Point3d TestPoint, Autodesk.AdvanceSteel.Geometry.Plane MyPlaneY, Autodesk.AdvanceSteel.Geometry.Plane MyPlaneZ)
        {
            // Projecting onto the first plane and then the second leaves the point on both planes
            // whenever the two planes are perpendicular.
            return TestPoint.OrthoProject(MyPlaneY).OrthoProject(MyPlaneZ);
        }

        /// <summary>
        /// Planes are appended to the caller's list, never cleared, so a reused list keeps earlier
        /// entries. On full success seven planes follow in this order: side at the start point,
        /// gauge offset, opposite gauge offset, far web face plus offset, near web face plus offset
        /// (reversed), top, bottom. If only the side ray hits, five planes are added and the method
        /// still returns false.
        /// </summary>
        public static bool GetPlanes(Autodesk.AdvanceSteel.Modelling.Beam PassedObject, ref List<Autodesk.AdvanceSteel.Geometry.Plane> ThreePlaneList, double OffsetFromWeb, double BeamGaugeOffset, List<Autodesk.AdvanceSteel.Geometry.Point3d> TestingPoints = null)
        {
            var rtnWasGood = true;
            var E = PassedObject.CenterPoint;
            var CP1 = PassedObject.GetPointAtStart();
            var CP2 = PassedObject.GetPointAtEnd();
            if (TestingPoints is null)
            {
                if (TestingPoints is null == rtnWasGood)
                {
                    CP1 = PassedObject.GetPointAtStart();
                    CP2 = PassedObject.GetPointAtEnd();
                }
            }
            else
            {
                // Given testing points, their first and last entries replace the beam's own ends
                // in setting the beam direction and the start point for the first three planes.
                CP1 = TestingPoints.First();
                CP2 = TestingPoints.Last();
            }

            var ASBB = PassedObject.GeomExtents;
            // The centre of the bounding box is the origin of both rays, so both probes pass
            // through the middle of the body.
            var rungerHeightPoint = GeometryFunctions.GetMidPointBetween(ASBB.MinPoint, ASBB.MaxPoint);
            var wentOK = false;
            var beamNormal = new Autodesk.AdvanceSteel.Geometry.Vector3d(0, 0, 1);
            var BackVector = new Autodesk.AdvanceSteel.Geometry.Vector3d();
            Autodesk.AdvanceSteel.Geometry.Vector3d BeamVector = CP2.Subtract(CP1);
            // Crossing the beam axis with world Z gives a horizontal side direction. For a beam
            // running along Z this is a zero vector and the side planes have no valid normal.
            Autodesk.AdvanceSteel.Geometry.Vector3d beamSide = BeamVector.CrossProduct(beamNormal);
            // Recomputed so that the normal is perpendicular to both the beam axis and the side
            // direction, i.e. the beam's own "up" rather than world Z.
            beamNormal = BeamVector.CrossProduct(beamSide);
            // The side probe uses the detailed body, so features present only in that body count
            // as hits. The vertical probe uses the normal body.
            var rayCheck = new IntersectionRay(PassedObject, Autodesk.AdvanceSteel.Modeler.BodyContext.eBodyContext.kDetailed);
            // The large tolerance lets the ray register hits well away from its exact line.
            rayCheck.SetTolerance(1000, 1000);
            var rayCounter = 0;
            if (rayCheck.IntersectWith(rungerHeightPoint, beamSide, ref rayCounter))
            {
                ThreePlaneList.Add(new Autodesk.AdvanceSteel.Geometry.Plane(
                        GeometryFunctions.GetPointInDirection(CP1, beamSide), beamSide));
                ThreePlaneList.Add(new Autodesk.AdvanceSteel.Geometry.Plane(
                        GeometryFunctions.GetPointInDirection(CP1, beamSide, BeamGaugeOffset), beamSide));
                ThreePlaneList.Add(new Autodesk.AdvanceSteel.Geometry.Plane(
                        GeometryFunctions.GetPointInDirection(CP1, GeometryFunctions.GetVectorInverse(beamSide), BeamGaugeOffset), GeometryFunctions.GetVectorInverse(beamSide)));
                ThreePlaneList.Add(new Autodesk.AdvanceSteel.Geometry.Plane(
                        GeometryFunctions.GetPointInDirection(rayCheck.GetLast, beamSide, OffsetFromWeb), beamSide));
                ThreePlaneList.Add(new Autodesk.AdvanceSteel.Geometry.Plane(
                        GeometryFunctions.GetPointInDirection(rayCheck.GetFirst, GeometryFunctions.GetVectorInverse(beamSide), OffsetFromWeb), GeometryFunctions.GetVectorInverse(beamSide)));
                // test in Z
                var rayCheckZ = new IntersectionRay(PassedObject, Autodesk.AdvanceSteel.Modeler.BodyContext.eBodyContext.kNormal);
                // The counter from the side probe is passed on unchanged to this call.
                if (rayCheckZ.IntersectWith(rungerHeightPoint, beamNormal, ref rayCounter))
                {
                    ThreePlaneList.Add(new Autodesk.AdvanceSteel.Geometry.Plane(
                            rayCheckZ.GetHighestZPoint, beamNormal));
                    ThreePlaneList.Add(new Autodesk.AdvanceSteel.Geometry.Plane(
                            rayCheckZ.GetLowestZPoint, beamNormal));
                    wentOK = true;
                }
            }

            return wentOK;
        }


        public static void CreateWeldAt(ref List<Autodesk.AdvanceSteel.ConstructionTypes.CreatedObjectInformation> CreatedEntityCollection, int WeldType, double WeldSize, Autodesk.AdvanceSteel.CADAccess.FilerObject WeldObjectOne, Autodesk.AdvanceSteel.CADAccess.FilerObject WeldObjectTwo, Autodesk.AdvanceSteel.Geometry.Point3d WeldPoint, Autodesk.AdvanceSteel.Geometry.Vector3d WeldXVector, Autodesk.AdvanceSteel.Geometry.Vector3d WeldYVector, ref int WeldNo)
        { // Creates a weld
            var weldBetweenPosts = new Autodesk.AdvanceSteel.Modelling.WeldPoint(WeldPoint, WeldXVector, WeldYVector);
            // The weld is written to the database before finalising, since the finalise step
            // records it with both parents as a created object.
            weldBetweenPosts.Role = "Weld";
            // set the weld parameters
            weldBetweenPosts.SetWeldType(Autodesk.AdvanceSteel.Modelling.WeldPattern.eSeamPosition.eSeamPositionSingle,
                (Autodesk.AdvanceSteel.Modelling.WeldPattern.eWeldType)WeldType);
            // Size is taken in millimetres.
            weldBetweenPosts.Thickness = WeldSize; // thickness in mm
            // finalise the creation of the part
            if (!(weldBetweenPosts == null))
            {
                weldBetweenPosts.WriteToDb();
                var theParents = new Autodesk.AdvanceSteel.CADAccess.FilerObject[]
                    { WeldObjectOne, WeldObjectTwo };
                FinaliseObjects.FinalizeObjectAsCreatedObjectInformation(ref weldBetweenPosts, ref CreatedEntityCollection
                    , "Weld", ref WeldNo, theParents);
            }
        }

        public static double GetBasedOneObjectType(Autodesk.AdvanceSteel.CADAccess.FilerObject BeamX)
        {
            var bValue = 0.0;
            // The direct cast throws InvalidCastException for any filer object that is not a Beam.
            var BeamD = (Autodesk.AdvanceSteel.Modelling.Beam)BeamX;
            switch (BeamD.GetProfType().GetDSTVValues().DSTVType)
            {
                case Autodesk.AdvanceSteel.Profiles.ProfileDSTVValues.eDSTVType.eProfileL:
                    {
                        bValue = BeamD.GetProfType().GetDSTVValues().W1;
                        break;
                    }

                case Autodesk.AdvanceSteel.Profiles.ProfileDSTVValues.eDSTVType.eProfileU:
                    {
                        bValue = BeamD.GetProfType().GetDSTVValues().W1 * 2.0;
                        break;
                    }

                case Autodesk.AdvanceSteel.Profiles.ProfileDSTVValues.eDSTVType.eProfileI:
                    {
                        bValue = BeamD.GetProfType().GetDSTVValues().W1 * 2.0;
                        break;
                    }

                case Autodesk.AdvanceSteel.Profiles.ProfileDSTVValues.eDSTVType.eProfileRR:
                    {
                        bValue = 0.0;
                        break;
                    }

                default:
                    {
                        bValue = BeamD.GetProfType().GetDSTVValues().W1;
                        break;
                    }
            }

            return bValue;
        }


        /// <summary>
        /// Sums the standard weight of the poly beams found in the block of a special part
        /// </summary>
        /// <param name="sp">The special part in context - its block name is used to find the AutoCAD objects it is made of</param>
        /// <returns>The summed standard weight of the poly beams, multiplied by 1000</returns>
        public static double GetSpecialPartWeight(Autodesk.AdvanceSteel.Modelling.SpecialPart sp)
        {
            var PassedHole = GetAutoCADOID(sp);
            string spBlockname = sp.BlockName;    // Gets the block name of the figure
            double results = 0.0;
            // Every object in the special part's block is visited, but only poly beams contribute
            // to the weight. An empty block returns 0.
            var acad_OIDs = DebugUtilities.spBlockOIDS(spBlockname);
            for (int brickNames = 0, loopTo = acad_OIDs.Count - 1; brickNames <= loopTo; brickNames++)
            {
                // Each AutoCAD id is mapped back through its old id pointer to the Advance Steel
                // filer object before its type is tested.
                var ASObjectId = Autodesk.AdvanceSteel.CADAccess.FilerObject.GetFilerObject(Autodesk.AdvanceSteel.CADAccess.DatabaseManager.GetFilerObjectId(new Autodesk.AdvanceSteel.CADLink.Database.ObjectId(acad_OIDs[brickNames].OldIdPtr)));
                if (ASObjectId.IsKindOf(Autodesk.AdvanceSteel.CADAccess.FilerObject.eObjectType.kPolyBeam))
                {
                    var ASObjectPB = (Autodesk.AdvanceSteel.Modelling.PolyBeam)ASObjectId;
                    // Each poly beam's standard weight is scaled by 1000 before it is added. For
                    // example, two beams of 0.012 and 0.008 sum to 20.
                    results += ASObjectPB.GetStandardWeight(2) * 1000;
                }
            }
            return results;
        }
    }
}

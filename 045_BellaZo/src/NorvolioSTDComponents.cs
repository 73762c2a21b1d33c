/*
 * Builds point lists for bend shapes and places bend blocks in the model as special parts. The
 * three point helpers return ordered corner points, built by GeometryFunctions steps from a start
 * point or from the origin. Each Create…AtPoint method looks up a bend block by name through
 * CreateBendBase and builds a new block database only when the block is missing. It then passes
 * either the existing block id or that database to one of two private builders. The builders fix
 * the part's coordinate system, write the part to the database and attach the block, then set item
 * number, material, scale, role and weight.
 */
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.CADLink.Database;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.AdvanceSteel.Modelling;
using AutoCAD = Autodesk.AutoCAD;
using DocumentManagement = Autodesk.AdvanceSteel.DocumentManagement;
using Modelling = Autodesk.AdvanceSteel.Modelling;

using Microsoft.VisualBasic;
using System.Collections.Generic;

namespace BellaZo
{
    internal static class NorvolioSTDComponents
    {
        public static List<Point3d> GetCornerBendPointsFromPoint(double LL, double LR, double LTL, double LTH)
        {
            List<Point3d> LstPoints = new List<Point3d>();
            // The list holds three points: -LL along X from the origin, then a point LTL along X
            // and LTH along Y from that one, then LR along X from the origin.
            Point3d PTLSNew = GeometryFunctions.GetPointInDirection(Point3d.kOrigin, Vector3d.kXAxis, -LL);
            LstPoints.Add(PTLSNew);
            Point3d PTLENew = GeometryFunctions.GetPointInDirection(GeometryFunctions.GetPointInDirection(PTLSNew, Vector3d.kXAxis, LTL), Vector3d.kYAxis, LTH);
            LstPoints.Add(PTLENew);
            Point3d PTRSNew = GeometryFunctions.GetPointInDirection(Point3d.kOrigin, Vector3d.kXAxis, LR);
            LstPoints.Add(PTRSNew);
            return LstPoints;
        }
        public static List<Point3d> GetACBPointsFromEnd(Point3d StartingPoint, double VerticalOffset, double LL, double LR, double LTL, double LTH)
        {
            List<Point3d> LstPoints = new List<Point3d>();
            Point3d PTRSNew = GeometryFunctions.GetPointInDirection(GeometryFunctions.GetPointInDirection(StartingPoint, Vector3d.kXAxis, LL), Vector3d.kZAxis, LR);
            Point3d PTRENew = GeometryFunctions.GetPointInDirection(PTRSNew, GeometryFunctions.GetVectorInverse(Vector3d.kZAxis, false), VerticalOffset);
            Point3d PTLENew = GeometryFunctions.GetPointInDirection(GeometryFunctions.GetPointInDirection(PTRENew, GeometryFunctions.GetVectorInverse(Vector3d.kZAxis, false), LTH), GeometryFunctions.GetVectorInverse(Vector3d.kXAxis, false), LTL);
            // Points are added in the reverse of their construction order, so the list ends at
            // StartingPoint.
            LstPoints.Add(PTLENew);
            LstPoints.Add(PTRENew);
            LstPoints.Add(PTRSNew);
            LstPoints.Add(StartingPoint);
            return LstPoints;
        }
        public static List<Point3d> GetCBPointsFromEnd(Point3d StartingPoint, Vector3d Direction, double VerticalOffset, bool UseRealWorld = false)
        {
            List<Point3d> LstPoints = new List<Point3d>();
            double LL = 0;
            double LR = 0;
            Vector3d LengthV = new Vector3d(Vector3d.kXAxis);
            Direction.Normalize();
            // The default lengths are 300 and 260, measured along the X axis whatever Direction
            // is.
            LL = 300d;
            LR = 260d;
            if (UseRealWorld == true)
            {
                LengthV = Direction;
                // In real-world mode the lengths run along Direction and are divided by the cosine
                // of its angle to the XY plane, so their horizontal parts stay 300 and 260; at 30
                // degrees, cos 0.866 gives about 346.4 and 300.2.
                double Ang = Direction.GetAngleTo(Plane.kXYPlane);
                LL = 300 / System.Math.Cos(Ang);
                LR = 260 / System.Math.Cos(Ang);
            }
            // PT_5 is VerticalOffset along the inverted Z axis from StartingPoint, then LL - LR
            // along LengthV (40 in the default case). PT_4 lies LR further on and PT_3 rises
            // VerticalOffset back up, so the list runs PT_5, PT_4, PT_3, StartingPoint.
            Point3d PT_5 = GeometryFunctions.GetPointInDirection(GeometryFunctions.GetPointInDirection(StartingPoint, GeometryFunctions.GetVectorInverse(Vector3d.kZAxis, false), VerticalOffset), LengthV, LL - LR);
            LstPoints.Add(PT_5);
            Point3d PT_4 = GeometryFunctions.GetPointInDirection(PT_5, LengthV, LR);
            LstPoints.Add(PT_4);
            Point3d PT_3 = GeometryFunctions.GetPointInDirection(PT_4, Vector3d.kZAxis, VerticalOffset);
            LstPoints.Add(PT_3);
            LstPoints.Add(StartingPoint);
            return LstPoints;
        }

        public static Modelling.SpecialPart CreateRBAtPoint(Point3d InsertPoint, string ProfileName, Vector3d XToInsertCnrToCnr, Vector3d YToBendFromOrigin, Vector3d ZVector, double LengthPreviousLowerLeft, double LengthLowerRight, double LengthTriLower, double HeightTri, double BendRadius, Norvolio_Enums.mwBendType BendType, string BlockName, string Material)
        {
            CreateBendBase blk;
            AutoCAD.DatabaseServices.ObjectId BlockID = AutoCAD.DatabaseServices.ObjectId.Null;
            DocumentManagement.OpenDatabase AsDatabase = null;
            // The block name is the lookup key. An existing block is reused through its id and the
            // spec arguments are ignored; otherwise the profile's bend type and the lengths are
            // set and a new block database is built, with BlockID left Null so the builder takes
            // the SetFrom path.
            blk = new CreateBendBase(BlockName);
            if (blk.BlockExist == false)
            {
                blk[ProfileName] = BendType;
                blk.SetBendSpecs(LengthPreviousLowerLeft, LengthLowerRight, LengthTriLower, HeightTri, BendRadius);
                AsDatabase = blk.CreateBendBlockDatabase();
            }
            else
            {
                BlockID = blk.BlockID;
            }
            // BlockName is passed as both the block name and the item number, and the three axis
            // vectors are used as given.
            return CreateSpecialPartNew(BlockID, AsDatabase, BlockName, InsertPoint, XToInsertCnrToCnr, YToBendFromOrigin, ZVector, BlockName, Material);

        }
        public static Modelling.SpecialPart CreateCBAtPoint(Point3d InsertPoint, string ProfileName, Vector3d DirectionReference, Vector3d DirectionReferencePrevious, Vector3d Redundant, Vector3d LengthV2_N, double BendRadius, Norvolio_Enums.mwBendType BendType, string BlockName, string Material)
        {
            AutoCAD.DatabaseServices.ObjectId BlockID = AutoCAD.DatabaseServices.ObjectId.Null;
            DocumentManagement.OpenDatabase AsDatabase = null;
            var blk = new CreateBendBase(BlockName);
            if (blk.BlockExist == false)
            {
                blk[ProfileName] = BendType;
                // Only the vector form of the specs is set here, and the part's X axis comes from
                // DirectionReference alone.
                blk.SetBendSpecs(DirectionReference, LengthV2_N, BendRadius);
                AsDatabase = blk.CreateBendBlockDatabase();
            }
            else
            {
                BlockID = blk.BlockID;
            }
            return CreateSpecialPart(BlockID, AsDatabase, BlockName, InsertPoint, DirectionReference, BlockName, Material);

        }
        public static Modelling.SpecialPart CreateACBAtPoint(Point3d InsertPoint, string ProfileName, Vector3d DirectionReference, Vector3d DirectionReferencePrevious, double SlopeAng, Vector3d LengthV2_N, double BendRadius, Norvolio_Enums.mwBendType BendType, string BlockName, string Material)
        {
            AutoCAD.DatabaseServices.ObjectId BlockID = AutoCAD.DatabaseServices.ObjectId.Null;
            DocumentManagement.OpenDatabase AsDatabase = null;
            var blk = new CreateBendBase(BlockName);
            if (blk.BlockExist == false)
            {
                blk[ProfileName] = BendType;
                blk.SetBendSpecs(DirectionReference, LengthV2_N, BendRadius);
                // The numeric specs take rises of 300 and 260 times tan(SlopeAng); for a slope of
                // 30 degrees, tan 0.577 gives about 173.2 and 150.1.
                blk.SetBendSpecs(300, 300 * System.Math.Tan(SlopeAng), 260, 260 * System.Math.Tan(SlopeAng), BendRadius);
                AsDatabase = blk.CreateBendBlockDatabase();
            }
            else
            {
                BlockID = blk.BlockID;
            }
            var VRefnoZ = new Vector3d(DirectionReference);
            // Zeroing Z keeps the part's X axis horizontal, so the part itself is not tilted by
            // the slope of DirectionReference.
            VRefnoZ.z = 0;

            return CreateSpecialPart(BlockID, AsDatabase, BlockName, InsertPoint, VRefnoZ, BlockName, Material);

        }
        private static Modelling.SpecialPart CreateSpecialPart(AutoCAD.DatabaseServices.ObjectId BlockID, DocumentManagement.OpenDatabase AsDb, string BlockName, Point3d OriginPoint, Vector3d XVector, string ItemNumber, string Materail)
        {

            // The frame is made right-handed from X and world Z: Y is Z cross X, then Z is
            // recomputed as X cross Y. For X = (1,0,1)/√2 this gives Y = (0,1,0) and Z =
            // (-1,0,1)/√2, so the part tilts with X while Y stays horizontal.
            XVector = XVector.GetNormal();
            var Zaxis = Vector3d.kZAxis;
            var Yaxis = Zaxis.CrossProduct(XVector);
            Yaxis = Yaxis.Normalize();
            Zaxis = XVector.CrossProduct(Yaxis);
            var Mtx3d = new Matrix3d();
            Mtx3d.SetCoordSystem(OriginPoint, XVector.Normalize(), Yaxis.Normalize(), Zaxis.Normalize());
            var spp = new SpecialPart(Mtx3d);
            // The part is written to the database before a block is attached.
            spp.WriteToDb();
            if (BlockID.IsValid == true)
            {
                // A valid id means the block already exists; its AutoCAD id is converted to an
                // Advance Steel id through the raw OldId value.
                spp.SetBlock(new Autodesk.AdvanceSteel.CADLink.Database.ObjectId(new System.IntPtr(BlockID.OldId)), 1);
            }
            else
            {
                // Otherwise the block is taken from the database built by CreateBendBase.
                spp.SetFrom(AsDb, BlockName, false, 1);

            }

            spp.ItemNumber = ItemNumber;
            spp.Material = Materail;
            spp.Scale = 1;
            spp.Role = "HR_Post";
            // Weight is read last, after the block, material and scale are in place.
            spp.Weight = Common.GetSpecialPartWeight(spp);
            return spp;
        }
        private static Modelling.SpecialPart CreateSpecialPartNew(AutoCAD.DatabaseServices.ObjectId BlockID, DocumentManagement.OpenDatabase AsDb, string BlockName, Point3d OriginPoint, Vector3d XVector, Vector3d YVector, Vector3d ZVector, string ItemNumber, string Material)
        {
            var Mtx3d = new Matrix3d();
            // Unlike CreateSpecialPart, this only normalizes the axes and does not make them
            // perpendicular, so callers must supply an orthogonal set.
            Mtx3d.SetCoordSystem(OriginPoint, XVector.Normalize(), YVector.Normalize(), ZVector.Normalize());
            var spp = new SpecialPart(Mtx3d);
            spp.WriteToDb();
            if (BlockID.IsValid == true)
            {
                spp.SetBlock(new Autodesk.AdvanceSteel.CADLink.Database.ObjectId(new System.IntPtr(BlockID.OldId)), 1);
            }
            else
            {
                spp.SetFrom(AsDb, BlockName, false, 1);

            }


            spp.ItemNumber = ItemNumber;
            spp.Material = Material;
            spp.Scale = 1;
            spp.Role = "HR_Post";
            spp.Weight = Common.GetSpecialPartWeight(spp);

            return spp;

        }
    }
}

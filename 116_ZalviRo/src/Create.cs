/*
 * Builds Advance Steel model objects: weld points, reinforcing plates with contour features and
 * drilled holes, nut and washer special parts, and straight beams. Each object is passed to
 * FinaliseObjects together with the caller's CreatedObjectInformation list, a role name and a
 * counter held by reference. The caller owns counters such as WeldNo, RoleIndex and CreateIndex
 * and shares them across calls. The plate methods add a plate's features and holes only when
 * finalisation returns true. GetPlatePointsWCS supplies the outline that CreateRefPlateAtPoint
 * builds its polygon plate from.
 */
using System;
using System.Collections.Generic;
using Microsoft.VisualBasic;
using System.Linq;
using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.AdvanceSteel.Modelling;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.Geometry;
using static ZalviRo.Common;
using System.Data;
using Autodesk.AdvanceSteel.Contours;
using Autodesk.AdvanceSteel.Connection;

namespace ZalviRo
{
    internal static class Create
    {
        #region Welding
        /// <summary>
        /// Places a weld at WeldPoint, oriented by the X and Y vectors, that joins exactly two
        /// objects. WeldType is cast directly to WeldPattern.eWeldType, so it must hold a value of
        /// that enum. The seam position is always kLeft, and WeldSize becomes the weld thickness.
        /// </summary>
        public static void CreateWeldAt(ref List<CreatedObjectInformation> CreatedEntityCollection,
            int WeldType, double WeldSize, FilerObject WeldObjectOne, FilerObject WeldObjectTwo, Point3d WeldPoint,
            Vector3d WeldXVector, Vector3d WeldYVector, ref int WeldNo)
        {
            WeldPoint weld = new WeldPoint(WeldPoint, WeldXVector, WeldYVector);
            weld.Role = "Weld";
            weld.SetWeldType(WeldPattern.eSeamPosition.kLeft, (WeldPattern.eWeldType)WeldType);
            weld.Thickness = WeldSize;
            // The two objects are packed into an array so that finalisation goes through the same
            // array-taking call as the overload below.
            FilerObject[] WeldObjects = new FilerObject[2];
            WeldObjects[0] = WeldObjectOne;
            WeldObjects[1] = WeldObjectTwo;

            FinaliseObjects.FinalizeObjectAsCreatedObjectInformaiton(ref weld, ref CreatedEntityCollection, "Weld", ref WeldNo, WeldObjects);
        }

        /// <summary>
        /// Works like the two-object overload, but the caller supplies the connected objects as an
        /// array of any length, which is passed on unchanged.
        /// </summary>
        public static void CreateWeldAt(ref List<CreatedObjectInformation> CreatedEntityCollection,
            int WeldType, double WeldSize, FilerObject[] WeldObjects, Point3d WeldPoint,
            Vector3d WeldXVector, Vector3d WeldYVector, ref int WeldNo)
        {
            WeldPoint weld = new WeldPoint(WeldPoint, WeldXVector, WeldYVector);
            weld.Role = "Weld";
            weld.SetWeldType(WeldPattern.eSeamPosition.kLeft, (WeldPattern.eWeldType)WeldType);
            weld.Thickness = WeldSize;

            FinaliseObjects.FinalizeObjectAsCreatedObjectInformaiton(ref weld, ref CreatedEntityCollection, "Weld", ref WeldNo, WeldObjects);
        }
        #endregion

        #region Reinforcing Plate
        /// <summary>
        /// Create Plate at Reference Point
        /// </summary>
        public static bool CreateRefPlateAtPoint(ref List<CreatedObjectInformation> arrCOI,
            double Length,
            double Width,
            double Thickness,
            Point3d InsPoint,
            Vector3d XDir,
            Vector3d YDir,
            double XPolygonOffset,
            double YPolygonOffset,
            HoleData HoleDrillingData,
            ref List<FilerObject> CreatedToWeldParts,
            ref int RoleIndex,
            Enums.eCageShape PlateShape = Enums.eCageShape.CageRectangular)
        {
            // Returns true only when the plate was created and finalised; every feature and hole
            // below is added only in that case. The hole positions in HoleDrillingData.DrillPoints
            // are world points, and each one is re-used as the origin of the plate's own
            // coordinate system.
            bool PassPipePlate = false;
            int ExtraLoopControl;
            int HoleCount = 0;
            // For CageCircular this yields the four corners of a Length by Length square, and
            // Width is not used. Any shape not handled there yields null.
            Point3d[] PlatePoints = GetPlatePointsWCS(InsPoint, Length, Width,
                                                       XDir, YDir, PlateShape);
            int LoopsControl = 0;
            //creation of the plate base
            Plate ReinforPlate = new Plate(new Plane(InsPoint, XDir, YDir), PlatePoints, Thickness);
            if (Information.IsNothing(ReinforPlate) == false)
            {
                // Portioning is fixed at 1 here, whereas CreateRefPlateBetweenPoints takes it from
                // its ZPositioning argument.
                ReinforPlate.Portioning = 1;
                // The plate joins the weld list before finalisation, so it is listed even when
                // finalisation returns false.
                CreatedToWeldParts.Add(ReinforPlate);
                PassPipePlate = FinaliseObjects.FinalizeObjectAsCreatedObjectInformaiton(ref ReinforPlate, ref arrCOI, "ReinforPlate", ref RoleIndex);

                if (PassPipePlate)
                {
                    if (PlateShape == Enums.eCageShape.CageCircular)
                    {
                        // For the circular shape, one vertex fillet is added for each corner of
                        // the square, at indices 0 to 3. Each fillet is given Length / 2, so a 200
                        // plate gets four fillets of 100.
                        int PlatePointsCount = PlatePoints.Count() - 1;
                        for (LoopsControl = 0; LoopsControl <= PlatePointsCount; LoopsControl++)
                        {
                            // LoopsControl serves as the vertex index, converted to a short, and
                            // is also passed by reference as the feature's counter.
                            PlateFeatVertFillet Fillet = new PlateFeatVertFillet(0, Convert.ToInt16(LoopsControl), (Length / 2));
                            Fillet.FilletType = FilerObject.eFilletTypes.kNone;
                            if (!Information.IsNothing(Fillet))
                            {
                                FinaliseObjects.FinalizeObjectAsCreatedObjectInformaiton(ref Fillet,
                                    ref arrCOI, "Feature", ref LoopsControl);
                                ReinforPlate.AddFeature(Fillet);
                            }
                        }
                    }

                    // The inner contour is added only when XPolygonOffset is positive; a positive
                    // YPolygonOffset on its own adds nothing.
                    if (XPolygonOffset > 0)
                    {
                        PlateFeatContour Offset;

                        switch (PlateShape)
                        {
                            case Enums.eCageShape.CageRectangular:
                                Matrix2d OffsetContMat2Data = new Matrix2d();
                                // The contour's 2D system starts at (-Length/2, -Width/2) relative
                                // to the plate centre. For a 200 by 100 plate with offsets 20 and
                                // 10, the origin is (-100, -50) and the contour is 180 by 90.
                                OffsetContMat2Data = OffsetContMat2Data.SetCoordSystem(new Point2d(-Length / 2, -Width / 2),
                                    new Vector2d(1, 0), new Vector2d(0, 1));
                                Offset = new PlateFeatContour(OffsetContMat2Data,
                                    Length - XPolygonOffset, Width - YPolygonOffset);
                                Offset.ReprMode = 1;
                                // On the rectangular path the fillet loop has not run, so
                                // LoopsControl is still 0 and this feature's counter starts at 1.
                                ExtraLoopControl = LoopsControl + 1;
                                FinaliseObjects.FinalizeObjectAsCreatedObjectInformaiton(ref Offset,
                                    ref arrCOI, "Feature", ref ExtraLoopControl);
                                ReinforPlate.AddFeature(Offset);
                                break;

                            case Enums.eCageShape.CageCircular:
                                Matrix2d CircOffsetContMat2Data = new Matrix2d();
                                CircOffsetContMat2Data = CircOffsetContMat2Data.SetCoordSystem(new Point2d(-Length / 2, -Width / 2),
                                    new Vector2d(1, 0), new Vector2d(0, 1));
                                // The circular contour takes one value, (Length - XPolygonOffset)
                                // / 2, and ignores YPolygonOffset. For example, Length 200 with
                                // offset 20 gives 90.
                                Offset = new PlateFeatContour(CircOffsetContMat2Data, (Length - XPolygonOffset) / 2);
                                Offset.ReprMode = 1;
                                // Here the counter is one more than the value LoopsControl holds
                                // after the fillet loop.
                                ExtraLoopControl = LoopsControl + 1;
                                FinaliseObjects.FinalizeObjectAsCreatedObjectInformaiton(ref Offset,
                                    ref arrCOI, "Feature", ref ExtraLoopControl);
                                ReinforPlate.AddFeature(Offset);
                                break;
                        }
                    }

                    //add any holes, this is how all holes will be drilled, to the plate
                    foreach (Point3d hp in HoleDrillingData.DrillPoints)
                    {
                        //a lot of work just to get the hole rotated at 90degrees
                        Matrix3d matData = new Matrix3d(Geometry.SetMatrixOrigin(ReinforPlate.GetDefinitionPlaneCS(), hp));

                        //Create the hole based on the previous data
                        ConnectionHolePlate hole = new ConnectionHolePlate(ReinforPlate, matData);
                        // Every hole on this plate shares the arranger, hole type and diameter
                        // from HoleDrillingData; only its position changes from point to point.
                        hole.Arranger = HoleDrillingData.HoleArranger;
                        hole.SetHoleType(HoleDrillingData.HoleType);

                        //create hole contour
                        Hole HoleContour = new Autodesk.AdvanceSteel.Contours.Hole(HoleDrillingData.Diameter);
                        hole.Hole = HoleContour;
                        hole.ReprMode = 1;

                        //push data to feature layer
                        FinaliseObjects.FinalizeObjectAsCreatedObjectInformaiton(ref hole, ref arrCOI, "Hole", ref HoleCount);
                        ReinforPlate.AddFeature(hole);
                        HoleCount++;
                    }
                    // The representation mode is set on the plate only after all its features have
                    // been added.
                    ReinforPlate.ReprMode = 1;
                }
            }

            return PassPipePlate;
        }

        /// <summary>
        /// Create Plate Between points
        /// </summary>
        public static bool CreateRefPlateBetweenPoints(ref List<CreatedObjectInformation> arrCOI,
            double Thickness,
            Vector3d RefDir,
            double XPolygonOffset,
            double YPolygonOffset,
            int ZPositioning,
            HoleData HoleDrillingData,
            ref List<FilerObject> CreatedToWeldParts,
            ref int RoleIndex)
        {
            // Builds a rectangular plate centred between the first and last drill points, then
            // drills every drill point. XLength is the span plus XPolygonOffset at each end, and
            // YLength is twice YPolygonOffset. For points 300 apart with offsets 50 and 40, the
            // plate is 400 by 80. DrillPoints must not be empty, because First() throws on an
            // empty sequence.
            bool PassPipePlate = false;
            int LoopsControl = 0;
            Point3d First, Second;
            First = HoleDrillingData.DrillPoints.First();
            Second = HoleDrillingData.DrillPoints.Last();

            double XLength = First.DistanceTo(Second) + XPolygonOffset + XPolygonOffset;
            double YLength = YPolygonOffset + YPolygonOffset;

            //Get vectors
            Vector3d XDir = Geometry.GetVectorBetweenPoints(Second, First);
            // YDir is the cross product of XDir and RefDir, so RefDir must not be parallel to the
            // line between the two points, or the result is a zero vector.
            Vector3d YDir = XDir.CrossProduct(RefDir);
            // The plate is built around InsPoint, the midpoint, so it extends XLength / 2 to each
            // side of it along XDir.
            Point3d InsPoint = Geometry.GetMidPointBetween(First, Second);

            //creation of the plate base
            Plate ReinforcingPlate = new Plate(new Plane(InsPoint, XDir, YDir), InsPoint, XLength, YLength);
            if (Information.IsNothing(ReinforcingPlate) == false)
            {
                ReinforcingPlate.Thickness = Thickness;
                // Portioning comes from the caller here, unlike the fixed value of 1 in
                // CreateRefPlateAtPoint.
                ReinforcingPlate.Portioning = ZPositioning;
                CreatedToWeldParts.Add(ReinforcingPlate);
                PassPipePlate = FinaliseObjects.FinalizeObjectAsCreatedObjectInformaiton(ref ReinforcingPlate, ref arrCOI, "ReinforPlate", ref RoleIndex);

                if (PassPipePlate)
                {
                    //add any holes, this is how all holes will be drilled, to the plate
                    foreach (Point3d hp in HoleDrillingData.DrillPoints)
                    {
                        //a lot of work just to get the hole rotated at 90degrees
                        Matrix3d matData = new Matrix3d(Geometry.SetMatrixOrigin(ReinforcingPlate.GetDefinitionPlaneCS(), hp));

                        //Create the hole based on the previous data
                        ConnectionHolePlate hole = new ConnectionHolePlate(ReinforcingPlate, matData);
                        hole.Arranger = HoleDrillingData.HoleArranger;
                        hole.SetHoleType(HoleDrillingData.HoleType);

                        //create hole contour
                        Hole HoleContour = new Autodesk.AdvanceSteel.Contours.Hole(HoleDrillingData.Diameter);
                        hole.Hole = HoleContour;

                        //push data to feature layer
                        FinaliseObjects.FinalizeObjectAsCreatedObjectInformaiton(ref hole, ref arrCOI, "Hole", ref LoopsControl);
                        ReinforcingPlate.AddFeature(hole);
                    }
                }
            }

            return PassPipePlate;
        }
        #endregion

        #region Special Parts
        /// <summary>
        /// Looks up the PlateFixings row whose Key equals PlateFixture and splits its SubKeys text
        /// on commas into integer part keys, so "12,505" becomes [12, 505]. For each key, in order,
        /// one special part is placed at every point in CreatePoints. The parts are stacked along a
        /// Z direction taken from HDInsertMatrix. First() throws when a key has no row, and
        /// int.Parse throws on text that is not a number.
        /// </summary>
        public static void CreateNutsWasher(string BoltProfile, int PlateFixture, int Direction,
            List<Point3d> CreatePoints, Matrix3d HDInsertMatrix,
            DataTable PlateFixings, DataTable NutData, DataTable WasherData,
            ref List<CreatedObjectInformation> arrCOI, ref int CreateIndex,
            ref List<FilerObject> SpecWeldedParts)
        {
            //get the number of nuts we need for this bolt
            List<int> Nuts = new List<int>();
            Nuts = (from PF in PlateFixings.AsEnumerable()
                    where PF.Field<Int32>("Key") == PlateFixture
                    select PF).Select(myRow => myRow).First()["SubKeys"].ToString().Split(',').Select(s => int.Parse(s)).ToList();
            // OffsetCount is the running distance along ZVector. The first part sits at 0, and
            // each part's Offset is added after it is placed. A washer with offset 5 followed by a
            // nut therefore puts the nut at 5.
            double OffsetCount = 0;

            foreach (int PartKey in Nuts)
            {
                string BoltSymbol = "";
                double PartOffset = 0;
                //is it a washer or a nut?
                if (PartKey < 500)
                {
                    // Keys below 500 are looked up in WasherData, and all other keys in NutData.
                    // Both tables must provide SymbolsBlockName and Offset columns.
                    DataRow myData = (from Washers in WasherData.AsEnumerable()
                                      where Washers.Field<Int32>("Key") == PartKey
                                      select Washers).Select(myRow => myRow).First();
                    // The block name is resolved against BoltProfile through
                    // Strings.GetDiameterFromToken before the part is created.
                    BoltSymbol = Strings.GetDiameterFromToken(myData["SymbolsBlockName"].ToString(), BoltProfile);
                    PartOffset = Convert.ToDouble(myData["Offset"]);
                }
                else
                {
                    DataRow myData = (from Nut in NutData.AsEnumerable()
                                      where Nut.Field<Int32>("Key") == PartKey
                                      select Nut).Select(myRow => myRow).First();
                    BoltSymbol = Strings.GetDiameterFromToken(myData["SymbolsBlockName"].ToString(), BoltProfile);
                    PartOffset = Convert.ToDouble(myData["Offset"]);
                }

                //now attach this nut or washer
                foreach (Point3d crePoint in CreatePoints)
                {
                    // The insert matrix is copied, and SetCoordSystem below replaces the copy's
                    // origin and axes.
                    Matrix3d myMat3d = new Matrix3d(HDInsertMatrix);
                    // A positive Direction inverts the insert Z axis so the stack builds the other
                    // way. Zero or a negative value keeps the axis as it is.
                    Vector3d ZVector = (Direction > 0) ?
                        Geometry.GetVectorInverse(Geometry.GetMatrixComponent(HDInsertMatrix, Geometry.norvalin_eMatrixVectors.norvalin_ZVector), false) :
                        Geometry.GetMatrixComponent(HDInsertMatrix, Geometry.norvalin_eMatrixVectors.norvalin_ZVector);

                    // Only Z may be flipped; the X and Y axes are taken unchanged from the insert
                    // matrix. The origin is the create point moved OffsetCount along ZVector.
                    myMat3d.SetCoordSystem(Geometry.GetPointInDirection(crePoint, ZVector, OffsetCount),
                        Geometry.GetMatrixComponent(HDInsertMatrix, Geometry.norvalin_eMatrixVectors.norvalin_XVector),
                        Geometry.GetMatrixComponent(HDInsertMatrix, Geometry.norvalin_eMatrixVectors.norvalin_YVector), ZVector);

                    SpecialPart NutToAttach = SpecialParts.CreateSpecialPart(BoltSymbol, myMat3d);
                    // Parts join SpecWeldedParts before finalisation, whatever its outcome.
                    SpecWeldedParts.Add(NutToAttach);

                    //output
                    FinaliseObjects.FinalizeObjectAsCreatedObjectInformation(ref NutToAttach, ref arrCOI, "Nut", ref CreateIndex);
                }

                OffsetCount += PartOffset;
                // CreateIndex advances once per part key, after all points have been handled. This
                // comes on top of any change the finaliser makes through the reference.
                CreateIndex += 1;
            }
        }
        #endregion

        /// <summary>
        /// Create Carrier between two points
        /// </summary>
        public static void CreateBeam2Points(string BeamProfile,
            Vector3d Direction,
            Point3d StartPoint,
            Point3d EndPoint,
            ref List<CreatedObjectInformation> arrCOI,
            string CreateRole,
            ref int CreateIndex,
            ref List<FilerObject> SpecWeldedParts)
        {
            // The beam runs from StartPoint to EndPoint with BeamProfile, and Direction sets its
            // orientation. Unlike the plates, the beam joins SpecWeldedParts only when
            // finalisation returns true.
            StraightBeam cBeam = new StraightBeam(BeamProfile, StartPoint, EndPoint, Direction);
            if(Information.IsNothing(cBeam) == false)
            {
                cBeam.Role = CreateRole;
                if(FinaliseObjects.FinalizeObjectAsCreatedObjectInformaiton(ref cBeam, ref arrCOI, CreateRole, ref CreateIndex))
                {
                    SpecWeldedParts.Add(cBeam);
                }
            }
        }
        #region Points
        public static Point3d[] GetPlatePointsWCS(Point3d Origin, double Length,
                                                            double width,
                                                            Vector3d XVector,
                                                            Vector3d YVector,
                                                            Enums.eCageShape PlateShape)
        {

            // Unhandled shapes leave this null, and callers then receive null.
            Point3d[] PassPoints = null;
            switch (PlateShape)
            {
                // The corners run (L/2, W/2), (-L/2, W/2), (-L/2, -W/2), (L/2, -W/2) around
                // Origin, with each corner stepped from the one before.
                case Enums.eCageShape.CageRectangular:
                    PassPoints = new Point3d[4];
                    PassPoints[0] = (Geometry.GetPointInDirection(Geometry.GetPointInDirection(Origin,
                                                                                                XVector,
                                                                                                Length / 2),
                                                                    YVector, width / 2));

                    PassPoints[1] = (Geometry.GetPointInDirection(PassPoints[0], XVector, -Length));
                    PassPoints[2] = (Geometry.GetPointInDirection(PassPoints[1], YVector, -width));
                    PassPoints[3] = (Geometry.GetPointInDirection(PassPoints[2], XVector, Length));
                    break;

                // The first two points form the base at -W/2, and the third moves up by W and back
                // by L/2 to the apex. L=100 and W=60 give (50, -30), (-50, -30) and (0, 30).
                case Enums.eCageShape.CageTriangular:
                    PassPoints = new Point3d[3];
                    PassPoints[0] = (Geometry.GetPointInDirection(Geometry.GetPointInDirection(Origin,
                                                                                                XVector,
                                                                                                Length / 2),
                                                                    YVector, -width / 2));

                    PassPoints[1] = (Geometry.GetPointInDirection(PassPoints[0], XVector, -Length));
                    PassPoints[2] = (Geometry.GetPointInDirection(PassPoints[1], YVector, width));
                    PassPoints[2] = (Geometry.GetPointInDirection(PassPoints[2], XVector, Length / 2));
                    break;

                // Uses Length for both sides, giving a square that CreateRefPlateAtPoint then
                // fillets; width is ignored.
                case Enums.eCageShape.CageCircular:
                    PassPoints = new Point3d[4];
                    PassPoints[0] = (Geometry.GetPointInDirection(Geometry.GetPointInDirection(Origin,
                                                                                                XVector,
                                                                                                Length / 2),
                                                                    YVector, Length / 2));

                    PassPoints[1] = (Geometry.GetPointInDirection(PassPoints[0], XVector, -Length));
                    PassPoints[2] = (Geometry.GetPointInDirection(PassPoints[1], YVector, -Length));
                    PassPoints[3] = (Geometry.GetPointInDirection(PassPoints[2], XVector, Length));
                    break;
            }

            return PassPoints;
        }
        #endregion
    }
}

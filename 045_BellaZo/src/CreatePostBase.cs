/*
 * Builds one handrail post, with its base plate and an optional two-plate bracket, in a new
 * Advance Steel database, and composes the name used to check for an existing block. A caller
 * configures an instance first: profile and post type through the indexer, plate, hole, bracket
 * and rail data through the data methods, and one SpherePoint per ball. It then calls
 * CreatePostBlockDatabase. That method swaps the new database in, has CreatePostElements draw
 * beams, plates, holes and features for the post type, then adds spheres and marker points in an
 * AutoCAD transaction. The post segments are split around the sphere list, and CreatePostElements
 * writes the plate plane and extra origin that later steps read.
 */
using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.DocumentManagement;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.AdvanceSteel.Modelling;
using Autodesk.AdvanceSteel.Arrangement;
using Autodesk.AdvanceSteel.Profiles;
using Autodesk.AdvanceSteel.CADLink.Database;
using Autodesk.AutoCAD.DatabaseServices;
using System.Collections.Generic;
using System.Linq;
using Microsoft.VisualBasic;
using Database = Autodesk.AdvanceSteel.CADLink.Database.Database;
using ObjectId = Autodesk.AutoCAD.DatabaseServices.ObjectId;
using OpenMode = Autodesk.AutoCAD.DatabaseServices.OpenMode;
using Polyline3d = Autodesk.AdvanceSteel.Geometry.Polyline3d;

namespace BellaZo
{
    /// <summary>
    /// Holds the whole post definition as mutable state, so one instance describes one post. Data
    /// calls must come before CreatePostBlockDatabase, and sphere points accumulate across calls.
    /// </summary>
    public class CreatePostBase
    {
        /// <summary>
        /// Ball centres, in the order SpherePoint was set. The first one ends the lowest post
        /// segment and the last one is drawn with the handrail diameter.
        /// </summary>
        private List<Point3d> m_lstSpherePoints = new List<Point3d>();
        private string m_sBlockName;
        /// <summary>
        /// Chooses the construction branch in CreatePostElements. It is set only through the
        /// indexer, together with the profile name.
        /// </summary>
        private Norvolio_Enums.mwPostType m_PostType;
        private string m_sProfileName;
        /// <summary>
        /// Profile height H1 from the DSTV values of the post profile. It is read as the post
        /// diameter when the sphere cut-back distance is computed.
        /// </summary>
        private double m_dPostDiamter;
        private bool m_bBlockNameExists;
        /// <summary>
        /// Filled by the IsBlockNameExist lookup that BlockExist runs. It stays ObjectId.Null until
        /// BlockExist has been read.
        /// </summary>
        private ObjectId m_BlockID = ObjectId.Null;
        /// <summary>
        /// Input plane for the base plate, whose normal is read by every branch. CreatePostElements
        /// replaces it with the plane it actually used, so PlatePlate reads back changed after a
        /// build.
        /// </summary>
        private Plane m_pPlatePlate;
        private Point3d m_ptOrigin;
        private Vector3d m_vXAxis;
        private Vector3d m_vYAxis;
        private Vector3d m_vZAxis;
        private string m_sMaterial;
        /// <summary>
        /// Written only by the side and side offset branches, and read afterwards as the second
        /// marker point.
        /// </summary>
        private Point3d m_ptExtraOrigin = new Point3d();
        private double m_dStartValue;
        private double m_dEndValue;
        private double m_dThickness;
        private double m_dLength;
        private double m_dWidth;
        private double m_dXOffset;
        private double m_dYOffset;
        private double m_dZOffset;
        private double m_dSlopingOffset;
        private double m_dSlopingAngle;
        private double m_dHRDia;
        private double m_dMRDia;
        private double m_dDia;
        private int m_iNX;
        private int m_iNY;
        private double m_dDX;
        private double m_dDY;
        private bool m_bCreateKP = false;
        private double m_dKPLongLeg;
        private double m_dKPShortLeg;
        private double m_dKPOffsetFront;
        private double m_dKPOffsetBack;
        private double m_dKPwidth;
        private double m_dKPThickness;
        private double m_dKPDia;
        private double m_dKPSlotSize;
        private double m_dKPHoleXOffset;
        private double m_dKPYSpace;
        /// <summary>
        /// Stored as an int because it is passed straight to the rectangular hole arranger as a
        /// count.
        /// </summary>
        private int m_dKPYCount;
        private double m_dBallDiameter;
        /// <summary>
        /// Values above 1 choose one X direction for the bracket and all other values the opposite
        /// one. The two bracket methods map the same value to opposite directions.
        /// </summary>
        private int m_iKPSide;
        /// <summary>
        /// Whole units, because KPLocationData rounds the value before storing it.
        /// </summary>
        private int m_dVertOffset;
        private string m_sHashBracketCode;
        private string m_sHashOffsetCode;

        /// <summary>
        /// Places the post at the world origin and takes the three axes from the identity matrix
        /// through GetMatrixComponent. All later points are offsets from these.
        /// </summary>
        public CreatePostBase(string BlockName)
        {
            m_sBlockName = BlockName;

            m_ptOrigin = new Point3d(0, 0, 0);
            m_vXAxis = GeometryFunctions.GetMatrixComponent(Matrix3d.kIdentity, Norvolio_Enums.norvalin_eMatrixVectors.norvalin_XVector);
            m_vYAxis = GeometryFunctions.GetMatrixComponent(Matrix3d.kIdentity, Norvolio_Enums.norvalin_eMatrixVectors.norvalin_YVector);
            m_vZAxis = GeometryFunctions.GetMatrixComponent(Matrix3d.kIdentity, Norvolio_Enums.norvalin_eMatrixVectors.norvalin_ZVector);
        }

        /// <summary>
        /// Fills the placeholders in the stored name and writes the result back into the field.
        /// After the first call the placeholders are gone, so later changes to CreateKP or the
        /// codes no longer change the name.
        /// </summary>
        public string GetBlockName()
        {
            // For example, "P%KPB%BRACKET" with brackets on and codes "B1" and "O2" becomes
            // "PKB1O2". With brackets off, "%KPB" becomes empty.
            m_sBlockName = m_sBlockName.Replace("%KPB", m_bCreateKP ? "K" : "");
            // If KPLocationData was never called, both codes are null and their concatenation is
            // an empty string, so the placeholder simply disappears.
            m_sBlockName = m_sBlockName.Replace("%BRACKET", m_sHashBracketCode + m_sHashOffsetCode);
            return m_sBlockName;
        }

        /// <summary>
        /// Write-only. The value is copied onto every beam and plate that CreatePostElements and
        /// the bracket methods create.
        /// </summary>
        public string Materail
        {
            set { m_sMaterial = value; }
        }

        /// <summary>
        /// Each read composes the name through GetBlockName and repeats the lookup. The same lookup
        /// stores the found id in m_BlockID for BlockID.
        /// </summary>
        public bool BlockExist
        {
            get
            {
                m_bBlockNameExists = DebugUtilities.IsBlockNameExist(GetBlockName(), ref m_BlockID);
                return m_bBlockNameExists;
            }
        }

        /// <summary>
        /// Write-only switch, read both by GetBlockName and by the post branches that add brackets.
        /// </summary>
        public bool CreateKP
        {
            set { m_bCreateKP = value; }
        }
        /// <summary>
        /// Only meaningful after BlockExist has been read.
        /// </summary>
        public ObjectId BlockID { get { return m_BlockID; } }

        /// <summary>
        /// Setter-only indexer exposed as PostType. The index is the profile name and the assigned
        /// value is the post type, as in obj["profile"] = type.
        /// </summary>
        [System.Runtime.CompilerServices.IndexerName("PostType")]
        public Norvolio_Enums.mwPostType this[string sProfileName]
        {
            set
            {
                m_PostType = value;
                m_sProfileName = sProfileName;

                // The profile is resolved right away, so the profile name must be known to
                // ProfilesManager when the type is set.
                ProfileType profileType = ProfilesManager.GetProfileType(new ProfileName(m_sProfileName));
                var dstvValues = profileType.GetDSTVValues();
                m_dPostDiamter = dstvValues.H1;
            }
        }

        /// <summary>
        /// Must be set before CreatePostBlockDatabase, since every branch reads its Normal.
        /// </summary>
        public Plane PlatePlate
        {
            get { return m_pPlatePlate; }
            set { m_pPlatePlate = value; }
        }

        /// <summary>
        /// Distance along the post Z axis at which the lowest segment starts for the through, side
        /// and angle base types. Side subtracts half the plate width and angle base adds the cut
        /// piece height.
        /// </summary>
        public double StartValue
        {
            get { return m_dStartValue; }
            set { m_dStartValue = value; }
        }

        public double EndValue
        {
            get { return m_dEndValue; }
            set { m_dEndValue = value; }
        }

        /// <summary>
        /// Stores the base plate geometry. The offsets move the plate origin from the post origin
        /// along X, Y and Z. The sloping values are read only by the angle base type, where the
        /// angle is used as radians in Math.Sin and Math.Tan.
        /// </summary>
        public void PlateDetails(double Thickness, double Length, double Width, double XOffset, double YOffset, double ZOffset, double SlopingOffset, double SlopingAngle)
        {
            m_dThickness = Thickness;
            m_dLength = Length;
            m_dWidth = Width;
            m_dXOffset = XOffset;
            m_dYOffset = YOffset;
            m_dZOffset = ZOffset;

            m_dSlopingOffset = SlopingOffset;
            m_dSlopingAngle = SlopingAngle;
        }

        /// <summary>
        /// Describes the base plate hole grid: NX by NY holes of diameter Dia, spaced DX and DY.
        /// The angle base type passes these swapped.
        /// </summary>
        public void HoleData(double Dia, int NX, int NY, double DX, double DY)
        {
            m_dDia = Dia;
            m_iNX = NX;
            m_iNY = NY;
            m_dDX = DX;
            m_dDY = DY;
        }

        /// <summary>
        /// Bracket plate sizes. The long leg sets the length of the first plate and the short leg
        /// the length of the second; OffsetFront and Thickness also move the bracket along Y.
        /// </summary>
        public void KPData(double LongLeg, double ShortLeg, double OffsetFront, double OffsetBack, double width, double Thickness)
        {
            m_dKPLongLeg = LongLeg;
            m_dKPShortLeg = ShortLeg;
            m_dKPOffsetBack = OffsetBack;
            m_dKPOffsetFront = OffsetFront;
            m_dKPwidth = width;
            m_dKPThickness = Thickness;
        }

        /// <summary>
        /// YCount slotted holes spaced YSapce apart in one column on the short bracket plate.
        /// XOffset is the slot position used by the side-offset bracket.
        /// </summary>
        public void KPHoleData(double HoleDia, double SlotSize, double XOffset, double YSapce, int YCount)
        {
            m_dKPDia = HoleDia;
            m_dKPSlotSize = SlotSize;
            m_dKPHoleXOffset = XOffset;
            m_dKPYSpace = YSapce;
            m_dKPYCount = YCount;
        }

        /// <summary>
        /// Places the bracket and supplies the two codes that GetBlockName puts in place of
        /// "%BRACKET".
        /// </summary>
        public void KPLocationData(int Side, double VertOffset, string HashBracketCode, string HashOffsetCode)
        {
            m_iKPSide = Side;
            // Rounds to the nearest whole number before storing, so 150.4 gives 150. Math.Round
            // uses banker's rounding, so 150.5 also gives 150.
            m_dVertOffset = System.Convert.ToInt32(System.Math.Round(VertOffset));
            m_sHashBracketCode = HashBracketCode;
            m_sHashOffsetCode = HashOffsetCode;
        }

        /// <summary>
        /// Write-only. Each assignment appends a ball centre at the given distance from the origin
        /// along the post Z axis. The list is never cleared, so it keeps growing if the instance is
        /// reused.
        /// </summary>
        public double SpherePoint
        {
            set
            {
                m_lstSpherePoints.Add(GeometryFunctions.GetPointInDirection(m_ptOrigin, m_vZAxis, value));
            }
        }

        /// <summary>
        /// Used as a diameter: CreatePostBlockDatabase halves it both for the sphere radius and for
        /// the cut-back distance m.
        /// </summary>
        public double BallDiameter
        {
            get { return m_dBallDiameter; }
            set { m_dBallDiameter = value; }
        }

        /// <summary>
        /// HRDiameter is passed for the last sphere, and MRDiameter for the others. In the angle
        /// base branch the same two values size the notches.
        /// </summary>
        public void RailDiameters(double HRDiameter, double MRDiameter)
        {
            m_dHRDia = HRDiameter;
            m_dMRDia = MRDiameter;
        }

        /// <summary>
        /// Returns the field as stored. It still holds the placeholders unless GetBlockName or
        /// BlockExist has run before.
        /// </summary>
        public string FinalPartBlockName { get { return m_sBlockName; } }

        /// <summary>
        /// Creates and registers a new database, draws the post into it while it is the current CAD
        /// database, and returns the registered handle. Sphere points, post type and plate data
        /// must all be set before the call.
        /// </summary>
        public OpenDatabase CreatePostBlockDatabase(Vector3d vXDir)
        {
            var MyEntObjectIDs = new List<ObjectId>();
            // Sphere angle, starting from the value ToRadians returns for 90. The angle base
            // branch reduces it by the sloping angle through the ref parameter before it reaches
            // AddSphere.
            double Angle = GeometryFunctions.ToRadians(90);

            // Distance from a ball centre to where the post cylinder meets the ball surface:
            // sqrt(r² − p²) with ball radius r and post radius p. For a ball of 50 and a post of
            // 30 this is sqrt(625 − 225) = 20. A post wider than the ball gives a negative root
            // argument, and Math.Sqrt then returns NaN.
            double m = System.Math.Sqrt((System.Math.Pow(BallDiameter / 2, 2) - System.Math.Pow(m_dPostDiamter / 2, 2)));

            // The document lock covers only creating and registering the new database. The drawing
            // below runs after the unlock.
            DocumentManager.LockCurrentDocument();
            Database TempDB = Database.CreateDatabase(true, false);
            var curDoc = DocumentManager.GetCurrentDocument();
            OpenDatabase TempDBID = curDoc.registerDatabase(TempDB);
            DocumentManager.UnlockCurrentDocument();

            Database OrignalDB = curDoc.CurrentCADDatabase;
            // The current CAD database is swapped for the temporary one. It is swapped back at the
            // end of the method, also when an exception is thrown before then.
            curDoc.CurrentCADDatabase = TempDB;
            try
            {
            using (var fObj = new DocumentAccess(curDoc, false))
            {
                // m is passed as Adjustment. Every post segment stops m below a ball centre and
                // the next one starts m above it, so the ball sits in the gap.
                CreatePostElements(ref MyEntObjectIDs, ref Angle, m);
                fObj.Commit();
            }
            var autoCADDB = HostApplicationServices.WorkingDatabase;
            // Sets the working database to millimeters before the spheres and points are added in
            // its model space.
            autoCADDB.Insunits = UnitsValue.Millimeters;
            using (var myTrans = autoCADDB.TransactionManager.StartTransaction())
            {
                bool bPointFound = false;
                if (myTrans != null)
                {
                    // Each lookup below is null-checked. If any of them fails, bPointFound stays
                    // false and the transaction is aborted, while the Advance Steel parts
                    // committed above remain.
                    var bTable = myTrans.GetObject(autoCADDB.BlockTableId, OpenMode.ForRead) as BlockTable;
                    if (bTable != null)
                    {
                        var spaceID = bTable[BlockTableRecord.ModelSpace];
                        if (spaceID.IsValid)
                        {
                            var bTableR = myTrans.GetObject(spaceID, OpenMode.ForWrite) as BlockTableRecord;
                            if (bTableR != null)
                            {
                                Transaction curTrans = myTrans;
                                // The marker point at the post origin is the first entity added in
                                // model space.
                                MyEntObjectIDs.Add(DebugUtilities.AddDBPoint(ref curTrans, ref bTableR, Common.GetAcadPointFromASPoint(m_ptOrigin)));
                                // Only side and side offset posts get a second marker at
                                // m_ptExtraOrigin. CreatePostElements sets that point for exactly
                                // these two types, so this step must follow it.
                                if ((m_PostType == Norvolio_Enums.mwPostType.mwPostType_Side) | (m_PostType == Norvolio_Enums.mwPostType.mwPostType_SideOffset))
                                {
                                    curTrans = myTrans;
                                    MyEntObjectIDs.Add(DebugUtilities.AddDBPoint(ref curTrans, ref bTableR, Common.GetAcadPointFromASPoint(m_ptExtraOrigin)));
                                }
                                // Each ball gets a sphere followed by a marker point at its
                                // centre, in list order.
                                for (int i = 0; (i <= (m_lstSpherePoints.Count - 1)); i += 1)
                                {
                                    Point3d PostPoint = m_lstSpherePoints[i];
                                    // The last ball uses the handrail diameter and true, and all
                                    // earlier balls use the mid-rail diameter and false. With
                                    // three balls, indices 0 and 1 take MRDia and index 2 takes
                                    // HRDia. A single ball counts as the last one.
                                    if (i == (m_lstSpherePoints.Count - 1))
                                    {
                                        curTrans = myTrans;
                                        MyEntObjectIDs.Add(DebugUtilities.AddSphere(ref curTrans, ref bTableR, Common.GetAcadPointFromASPoint(PostPoint), BallDiameter / 2, m_dHRDia, Angle, m, true));
                                        curTrans = myTrans;
                                        MyEntObjectIDs.Add(DebugUtilities.AddDBPoint(ref curTrans, ref bTableR, Common.GetAcadPointFromASPoint(PostPoint)));
                                    }
                                    else
                                    {
                                        curTrans = myTrans;
                                        MyEntObjectIDs.Add(DebugUtilities.AddSphere(ref curTrans, ref bTableR, Common.GetAcadPointFromASPoint(PostPoint), BallDiameter / 2, m_dMRDia, Angle, m, false));
                                        curTrans = myTrans;
                                        MyEntObjectIDs.Add(DebugUtilities.AddDBPoint(ref curTrans, ref bTableR, Common.GetAcadPointFromASPoint(PostPoint)));
                                    }
                                }
                                bPointFound = true;
                            }
                        }
                    }
                }
                if (bPointFound)
                {
                    myTrans.Commit();
                }
                else
                {
                    myTrans.Abort();
                }
            }
            }
            finally
            {
                // This restores the user's database, also on an early exit above.
                curDoc.CurrentCADDatabase = OrignalDB;
            }

            return TempDBID;
        }

        /// <summary>
        /// Draws the Advance Steel parts for m_PostType and collects their AutoCAD ids. Adjustment
        /// is the cut-back distance m, and HandRailAngle is changed only by the angle base case. A
        /// type matched by no case draws nothing.
        /// </summary>
        private void CreatePostElements(ref List<ObjectId> MyEntObjectIDs, ref double HandRailAngle, double Adjustment)
        {
            switch (m_PostType)
            {
                case Norvolio_Enums.mwPostType.mwPostType_Top:
                    {
                        // Top posts begin one plate thickness above the origin, so the first
                        // segment starts on the top face of the plate.
                        Point3d BeamEnd = GeometryFunctions.GetPointInDirection(m_ptOrigin, m_vZAxis, m_dThickness);
                        for (int iCount = 0; (iCount <= (m_lstSpherePoints.Count - 1)); iCount += 1)
                        {
                            Point3d SidePoint = new Point3d();
                            if (iCount == 0)
                            {
                                // Segment ends stop Adjustment below each ball. With balls at 900
                                // and 1000, m = 20 and thickness 10, the segments are 10 to 880
                                // and 920 to 980.
                                SidePoint = GeometryFunctions.GetPointInDirection(m_lstSpherePoints[iCount], Vector3d.kZAxis, -(Adjustment));
                            }
                            else
                            {
                                SidePoint = GeometryFunctions.GetPointInDirection(m_lstSpherePoints[iCount], Vector3d.kZAxis, -(Adjustment));
                                // The next segment starts 2·Adjustment above the previous end,
                                // which is Adjustment above the previous ball centre.
                                BeamEnd = GeometryFunctions.GetPointInDirection(BeamEnd, Vector3d.kZAxis, (Adjustment * 2));
                            }
                            // The Y axis is passed as the orientation vector of the beam.
                            StraightBeam MyPost = new StraightBeam(m_sProfileName, BeamEnd, SidePoint, m_vYAxis);
                            MyPost.Role = "HR_Post";
                            MyPost.Material = m_sMaterial;
                            // Every part made here is excluded from main and single part numbering
                            // and from the BOM, as are all parts in the other cases.
                            MyPost.MainPartUsedForNumbering = AtomicElement.eFalseTrue.kFalse;
                            MyPost.SinglePartUsedForNumbering = AtomicElement.eFalseTrue.kFalse;
                            MyPost.MainPartUsedForBOM = AtomicElement.eFalseTrue.kFalse;
                            MyPost.SinglePartUsedForBOM = AtomicElement.eFalseTrue.kFalse;
                            MyPost.WriteToDb();
                            MyEntObjectIDs.Add(Common.GetAutoCADOID(MyPost));
                            BeamEnd = SidePoint;
                        }
                        // The ids are added only when CreateKPBracket reports that both bracket
                        // plates were written.
                        if (m_bCreateKP)
                        {
                            var CreatedIDs = new List<ObjectId>();
                            if (CreateKPBracket(ref CreatedIDs))
                            {
                                MyEntObjectIDs.AddRange(CreatedIDs);
                            }
                        }
                        //end ofr created brackets

                        Point3d vPlateOrigin = GeometryFunctions.GetPointInDirection(GeometryFunctions.GetPointInDirection(GeometryFunctions.GetPointInDirection(m_ptOrigin, m_vXAxis, m_dXOffset), m_vYAxis, m_dYOffset), m_vZAxis, m_dZOffset);
                        // The top plate reverses the normal of the current plate plane. Because
                        // the result is stored back, a second build on the same instance flips it
                        // back again.
                        m_pPlatePlate = new Plane(vPlateOrigin, GeometryFunctions.GetVectorInverse(m_pPlatePlate.Normal, false));
                        Plate PostBasePlate = new Plate(m_pPlatePlate, vPlateOrigin, m_dLength, m_dWidth);
                        PostBasePlate.Thickness = m_dThickness;
                        // Portioning 0 for the top, side, side offset and angle base plates, and 1
                        // for the through plate. The same values are used in the other cases.
                        PostBasePlate.Portioning = 0;
                        PostBasePlate.Material = m_sMaterial;
                        PostBasePlate.Role = "HR_Post";
                        PostBasePlate.MainPartUsedForNumbering = AtomicElement.eFalseTrue.kFalse;
                        PostBasePlate.SinglePartUsedForNumbering = AtomicElement.eFalseTrue.kFalse;
                        PostBasePlate.MainPartUsedForBOM = AtomicElement.eFalseTrue.kFalse;
                        PostBasePlate.SinglePartUsedForBOM = AtomicElement.eFalseTrue.kFalse;
                        PostBasePlate.WriteToDb();
                        // The hole feature id is added before the plate id.
                        MyEntObjectIDs.Add(CreateHolesInPlate(ref PostBasePlate, m_dDia, m_dDX, m_dDY, m_iNX, m_iNY));
                        MyEntObjectIDs.Add(Common.GetAutoCADOID(PostBasePlate));
                        break;
                    }

                case Norvolio_Enums.mwPostType.mwPostType_Through:
                    {
                        // Through posts start StartValue along the post Z axis rather than at the
                        // plate thickness, and they are split around the balls like the top type.
                        Point3d PostEnd = GeometryFunctions.GetPointInDirection(m_ptOrigin, m_vZAxis, StartValue);
                        for (int iCount = 0; (iCount <= (m_lstSpherePoints.Count - 1)); iCount += 1)
                        {
                            Point3d SidePoint = new Point3d();
                            if (iCount == 0)
                            {
                                SidePoint = GeometryFunctions.GetPointInDirection(m_lstSpherePoints[iCount], Vector3d.kZAxis, -(Adjustment));
                            }
                            else
                            {
                                SidePoint = GeometryFunctions.GetPointInDirection(m_lstSpherePoints[iCount], Vector3d.kZAxis, -(Adjustment));
                                PostEnd = GeometryFunctions.GetPointInDirection(PostEnd, Vector3d.kZAxis, (Adjustment * 2));
                            }
                            StraightBeam MyPost = new StraightBeam(m_sProfileName, PostEnd, SidePoint, m_vYAxis);
                            MyPost.Role = "HR_Post";
                            MyPost.Material = m_sMaterial;
                            MyPost.MainPartUsedForNumbering = AtomicElement.eFalseTrue.kFalse;
                            MyPost.SinglePartUsedForNumbering = AtomicElement.eFalseTrue.kFalse;
                            MyPost.MainPartUsedForBOM = AtomicElement.eFalseTrue.kFalse;
                            MyPost.SinglePartUsedForBOM = AtomicElement.eFalseTrue.kFalse;
                            MyPost.WriteToDb();
                            MyEntObjectIDs.Add(Common.GetAutoCADOID(MyPost));
                            PostEnd = SidePoint;
                        }
                        //end of drawing the post
                        if (m_bCreateKP)
                        {
                            var CreatedIDs = new List<ObjectId>();
                            if (CreateKPBracket(ref CreatedIDs))
                            {
                                MyEntObjectIDs.AddRange(CreatedIDs);
                            }
                        }
                        //end ofr created brackets
                        if (m_dLength > 0)
                        {
                            // The through plate is drawn only for a positive length, keeps the
                            // normal of the plane unchanged and gets no holes.
                            Point3d vPlateOrigin = GeometryFunctions.GetPointInDirection(GeometryFunctions.GetPointInDirection(GeometryFunctions.GetPointInDirection(m_ptOrigin, m_vXAxis, m_dXOffset), m_vYAxis, m_dYOffset), m_vZAxis, m_dZOffset);
                            m_pPlatePlate = new Plane(vPlateOrigin, m_pPlatePlate.Normal);
                            Plate PostBasePlate = new Plate(m_pPlatePlate, vPlateOrigin, m_dLength, m_dWidth);
                            PostBasePlate.Thickness = m_dThickness;
                            PostBasePlate.Portioning = 1;
                            PostBasePlate.Material = m_sMaterial;
                            PostBasePlate.Role = "HR_Post";
                            PostBasePlate.MainPartUsedForNumbering = AtomicElement.eFalseTrue.kFalse;
                            PostBasePlate.SinglePartUsedForNumbering = AtomicElement.eFalseTrue.kFalse;
                            PostBasePlate.MainPartUsedForBOM = AtomicElement.eFalseTrue.kFalse;
                            PostBasePlate.SinglePartUsedForBOM = AtomicElement.eFalseTrue.kFalse;
                            PostBasePlate.WriteToDb();
                            MyEntObjectIDs.Add(Common.GetAutoCADOID(PostBasePlate));
                        }
                        break;
                    }

                case Norvolio_Enums.mwPostType.mwPostType_Side:
                    {
                        // Side posts start StartValue minus half the plate width along the post Z
                        // axis.
                        Point3d PointSide = GeometryFunctions.GetPointInDirection(m_ptOrigin, m_vZAxis, StartValue - (m_dWidth / 2));
                        StraightBeam SideBeam = null;
                        for (int iCount = 0; (iCount <= (m_lstSpherePoints.Count - 1)); iCount += 1)
                        {
                            Point3d SidePoint3 = new Point3d();
                            if (iCount == 0)
                            {
                                SidePoint3 = GeometryFunctions.GetPointInDirection(m_lstSpherePoints[iCount], Vector3d.kZAxis, -(Adjustment));
                            }
                            else
                            {
                                SidePoint3 = GeometryFunctions.GetPointInDirection(m_lstSpherePoints[iCount], Vector3d.kZAxis, -(Adjustment));
                                PointSide = GeometryFunctions.GetPointInDirection(PointSide, Vector3d.kZAxis, (Adjustment * 2));
                            }
                            StraightBeam MyPost = new StraightBeam(m_sProfileName, PointSide, SidePoint3, m_vYAxis);
                            MyPost.Role = "HR_Post";
                            MyPost.Material = m_sMaterial;
                            MyPost.MainPartUsedForNumbering = AtomicElement.eFalseTrue.kFalse;
                            MyPost.SinglePartUsedForNumbering = AtomicElement.eFalseTrue.kFalse;
                            MyPost.MainPartUsedForBOM = AtomicElement.eFalseTrue.kFalse;
                            MyPost.SinglePartUsedForBOM = AtomicElement.eFalseTrue.kFalse;
                            MyPost.WriteToDb();
                            MyEntObjectIDs.Add(Common.GetAutoCADOID(MyPost));
                            // The first segment is kept so its profile height can place the plate.
                            // At least one sphere point is needed, otherwise SideBeam stays null
                            // when the plate is placed.
                            if (iCount == 0)
                            {
                                SideBeam = MyPost;
                            }
                            PointSide = SidePoint3;
                        }
                        //end of drawing the post
                        if (m_bCreateKP)
                        {
                            var CreatedIDs = new List<ObjectId>();
                            // Side and side offset posts use the mirrored bracket method, which
                            // places the bracket on the other X side and along +Y.
                            if (CreateKPBracketSO(ref CreatedIDs))
                            {
                                MyEntObjectIDs.AddRange(CreatedIDs);
                            }
                        }
                        //end ofr created brackets
                        Point3d BasePoint = GeometryFunctions.GetPointInDirection(GeometryFunctions.GetPointInDirection(GeometryFunctions.GetPointInDirection(m_ptOrigin, m_vXAxis, m_dXOffset), m_vYAxis, m_dYOffset + (double)SideBeam.GetProfType().GetDSTVValues().H1 / 2), m_vZAxis, m_dZOffset);
                        // BasePoint was moved along Y by half of the H1 of the first segment's
                        // profile, in addition to the Y offset. It becomes the extra origin marked
                        // later.
                        m_pPlatePlate = new Plane(BasePoint, m_pPlatePlate.Normal);
                        Plate PostBasePlate2 = new Plate(m_pPlatePlate, BasePoint, m_dLength, m_dWidth);
                        m_ptExtraOrigin = BasePoint;
                        PostBasePlate2.Thickness = m_dThickness;
                        PostBasePlate2.Portioning = 0;
                        PostBasePlate2.Material = m_sMaterial;
                        PostBasePlate2.Role = "HR_Post";
                        PostBasePlate2.MainPartUsedForNumbering = AtomicElement.eFalseTrue.kFalse;
                        PostBasePlate2.SinglePartUsedForNumbering = AtomicElement.eFalseTrue.kFalse;
                        PostBasePlate2.MainPartUsedForBOM = AtomicElement.eFalseTrue.kFalse;
                        PostBasePlate2.SinglePartUsedForBOM = AtomicElement.eFalseTrue.kFalse;
                        PostBasePlate2.WriteToDb();
                        MyEntObjectIDs.Add(CreateHolesInPlate(ref PostBasePlate2, m_dDia, m_dDX, m_dDY, m_iNX, m_iNY));
                        MyEntObjectIDs.Add(Common.GetAutoCADOID(PostBasePlate2));
                        break;
                    }

                case Norvolio_Enums.mwPostType.mwPostType_SideOffset:
                    {
                        // The lowest segment is a bent poly beam from GetPostPolyLine that ends
                        // Adjustment below the first ball. This needs at least one sphere point.
                        Polyline3d LastBeamProfile = GetPostPolyLine(GeometryFunctions.GetPointInDirection(m_lstSpherePoints[0], Vector3d.kZAxis, -(Adjustment)));
                        PolyBeam lastpPost = new PolyBeam(m_sProfileName, LastBeamProfile, m_vXAxis);
                        lastpPost.Role = "HR_Post";
                        lastpPost.Material = m_sMaterial;
                        lastpPost.MainPartUsedForNumbering = AtomicElement.eFalseTrue.kFalse;
                        lastpPost.SinglePartUsedForNumbering = AtomicElement.eFalseTrue.kFalse;
                        lastpPost.MainPartUsedForBOM = AtomicElement.eFalseTrue.kFalse;
                        lastpPost.SinglePartUsedForBOM = AtomicElement.eFalseTrue.kFalse;
                        lastpPost.WriteToDb();
                        MyEntObjectIDs.Add(Common.GetAutoCADOID(lastpPost));

                        Point3d mPostEnd = GeometryFunctions.GetPointInDirection(m_lstSpherePoints[0], Vector3d.kZAxis, -(Adjustment));
                        // Straight segments are built from the second ball upward, because the
                        // poly beam already covers the first one.
                        for (int iCount = 1; (iCount <= (m_lstSpherePoints.Count - 1)); iCount += 1)
                        {
                            Point3d SidePoint3 = new Point3d();
                            if (iCount == 0)
                            {
                                SidePoint3 = GeometryFunctions.GetPointInDirection(m_lstSpherePoints[iCount], Vector3d.kZAxis, -(Adjustment));
                            }
                            else
                            {
                                SidePoint3 = GeometryFunctions.GetPointInDirection(m_lstSpherePoints[iCount], Vector3d.kZAxis, -(Adjustment));
                                // mPostEnd starts at the poly beam end, so each straight segment
                                // again begins 2·Adjustment higher, above the ball below it.
                                mPostEnd = GeometryFunctions.GetPointInDirection(mPostEnd, Vector3d.kZAxis, (Adjustment * 2));
                            }
                            StraightBeam MyPost = new StraightBeam(m_sProfileName, mPostEnd, SidePoint3, m_vYAxis);
                            MyPost.Role = "HR_Post";
                            MyPost.Material = m_sMaterial;
                            MyPost.MainPartUsedForNumbering = AtomicElement.eFalseTrue.kFalse;
                            MyPost.SinglePartUsedForNumbering = AtomicElement.eFalseTrue.kFalse;
                            MyPost.MainPartUsedForBOM = AtomicElement.eFalseTrue.kFalse;
                            MyPost.SinglePartUsedForBOM = AtomicElement.eFalseTrue.kFalse;
                            MyPost.WriteToDb();
                            MyEntObjectIDs.Add(Common.GetAutoCADOID(MyPost));
                            mPostEnd = SidePoint3;
                        }

                        if (m_bCreateKP)
                        {
                            var CreatedIDs = new List<ObjectId>();
                            if (CreateKPBracketSO(ref CreatedIDs))
                            {
                                MyEntObjectIDs.AddRange(CreatedIDs);
                            }
                        }

                        Point3d BasePoint2 = GeometryFunctions.GetPointInDirection(GeometryFunctions.GetPointInDirection(GeometryFunctions.GetPointInDirection(m_ptOrigin, m_vXAxis, m_dXOffset), m_vYAxis, m_dYOffset), m_vZAxis, m_dZOffset);
                        m_pPlatePlate = new Plane(BasePoint2, m_pPlatePlate.Normal);
                        Plate PostBasePlate3 = new Plate(m_pPlatePlate, BasePoint2, m_dLength, m_dWidth);
                        // Unlike the side case, this plate origin is not shifted by the profile
                        // height.
                        m_ptExtraOrigin = BasePoint2;
                        PostBasePlate3.Thickness = m_dThickness;
                        PostBasePlate3.Portioning = 0;
                        PostBasePlate3.Material = m_sMaterial;
                        PostBasePlate3.Role = "HR_Post";
                        PostBasePlate3.MainPartUsedForNumbering = AtomicElement.eFalseTrue.kFalse;
                        PostBasePlate3.SinglePartUsedForNumbering = AtomicElement.eFalseTrue.kFalse;
                        PostBasePlate3.MainPartUsedForBOM = AtomicElement.eFalseTrue.kFalse;
                        PostBasePlate3.SinglePartUsedForBOM = AtomicElement.eFalseTrue.kFalse;
                        PostBasePlate3.WriteToDb();
                        MyEntObjectIDs.Add(CreateHolesInPlate(ref PostBasePlate3, m_dDia, m_dDX, m_dDY, m_iNX, m_iNY));
                        MyEntObjectIDs.Add(Common.GetAutoCADOID(PostBasePlate3));
                        break;
                    }

                case Norvolio_Enums.mwPostType.mwPostType_AngleBase:
                    {
                        // Equals thickness / cos(angle). For thickness 10 and an angle of 0.5236
                        // rad this is 10 / 0.5 × 0.5774 ≈ 11.55. At an angle of 0 the expression
                        // becomes 10/0·0, which is NaN.
                        double CutPieceMaxZ = m_dThickness / System.Math.Sin(m_dSlopingAngle) * System.Math.Tan(m_dSlopingAngle);
                        // HandRailAngle is a ref parameter, so the reduced value is the one
                        // CreatePostBlockDatabase passes to AddSphere.
                        HandRailAngle = HandRailAngle - m_dSlopingAngle;
                        Point3d BasePoint3 = GeometryFunctions.GetPointInDirection(GeometryFunctions.GetPointInDirection(GeometryFunctions.GetPointInDirection(m_ptOrigin, m_vXAxis, m_dXOffset), m_vYAxis, m_dYOffset), m_vZAxis, m_dZOffset);
                        // vNormalDir lies in the plate plane and is perpendicular to Y. It is used
                        // for the plate offset and as the direction of both notch contours.
                        Vector3d vNormalDir = m_vYAxis.CrossProduct(m_pPlatePlate.Normal);
                        m_pPlatePlate = new Plane(GeometryFunctions.GetPointInDirection(BasePoint3, vNormalDir, -(m_dSlopingOffset)), m_pPlatePlate.Normal);
                        // Width and length are swapped compared with the other plates, so the hole
                        // call below also swaps DX with DY and NX with NY to keep the grid on the
                        // same plate sides.
                        Plate PostBasePlate4 = new Plate(m_pPlatePlate, m_pPlatePlate.Origin, m_dWidth, m_dLength);
                        PostBasePlate4.Thickness = m_dThickness;
                        PostBasePlate4.Portioning = 0;
                        PostBasePlate4.Material = m_sMaterial;
                        PostBasePlate4.Role = "HR_Post";
                        PostBasePlate4.MainPartUsedForNumbering = AtomicElement.eFalseTrue.kFalse;
                        PostBasePlate4.SinglePartUsedForNumbering = AtomicElement.eFalseTrue.kFalse;
                        PostBasePlate4.MainPartUsedForBOM = AtomicElement.eFalseTrue.kFalse;
                        PostBasePlate4.SinglePartUsedForBOM = AtomicElement.eFalseTrue.kFalse;
                        PostBasePlate4.WriteToDb();
                        MyEntObjectIDs.Add(CreateHolesInPlate(ref PostBasePlate4, m_dDia, m_dDY, m_dDX, m_iNY, m_iNX));
                        MyEntObjectIDs.Add(Common.GetAutoCADOID(PostBasePlate4));
                        //draw the post
                        Point3d PostEnd4 = GeometryFunctions.GetPointInDirection(m_ptOrigin, m_vZAxis, StartValue + CutPieceMaxZ);
                        // Segments start StartValue plus the cut piece height and are split around
                        // the balls as in the other types.
                        for (int iCount = 0; (iCount <= (m_lstSpherePoints.Count - 1)); iCount += 1)
                        {
                            Point3d SidePoint3 = new Point3d();
                            if (iCount == 0)
                            {
                                SidePoint3 = GeometryFunctions.GetPointInDirection(m_lstSpherePoints[iCount], Vector3d.kZAxis, -(Adjustment));
                            }
                            else
                            {
                                SidePoint3 = GeometryFunctions.GetPointInDirection(m_lstSpherePoints[iCount], Vector3d.kZAxis, -(Adjustment));
                                PostEnd4 = GeometryFunctions.GetPointInDirection(PostEnd4, Vector3d.kZAxis, (Adjustment * 2));
                            }
                            StraightBeam MyPost = new StraightBeam(m_sProfileName, PostEnd4, SidePoint3, m_vYAxis);
                            MyPost.Role = "HR_Post";
                            MyPost.Material = m_sMaterial;
                            MyPost.MainPartUsedForNumbering = AtomicElement.eFalseTrue.kFalse;
                            MyPost.SinglePartUsedForNumbering = AtomicElement.eFalseTrue.kFalse;
                            MyPost.MainPartUsedForBOM = AtomicElement.eFalseTrue.kFalse;
                            MyPost.SinglePartUsedForBOM = AtomicElement.eFalseTrue.kFalse;
                            MyPost.WriteToDb();
                            // Each segment end is notched around its ball with radius (diameter +
                            // 4) / 2. Index 0 uses MRDia and the others use HRDia, so an HRDia of
                            // 42 gives 23.
                            var MyMCNotch = new BeamMultiContourNotch(MyPost, Beam.eEnd.kEnd, m_lstSpherePoints[iCount], vNormalDir, Vector3d.kYAxis, (iCount > 0 ? (m_dHRDia + 4) : (m_dMRDia + 4)) / 2);
                            MyMCNotch.ReprMode = ConstructionElement.eReprMode.kBase;
                            MyPost.AddFeature(MyMCNotch);
                            MyPost.ReprMode = ConstructionElement.eReprMode.kElement;
                            MyEntObjectIDs.Add(Common.GetAutoCADOID(MyMCNotch));
                            if (iCount > 0)
                            {
                                // The start of every higher segment is notched too. PostEnd4 lies
                                // Adjustment above the ball below, so moving it back down by
                                // Adjustment gives that ball's centre.
                                var MyMCNotch2 = new BeamMultiContourNotch(MyPost, Beam.eEnd.kStart, GeometryFunctions.GetPointInDirection(PostEnd4, Vector3d.kZAxis, -(Adjustment)), vNormalDir, Vector3d.kYAxis, (m_dMRDia + 4) / 2);
                                MyMCNotch2.ReprMode = ConstructionElement.eReprMode.kBase;
                                MyPost.AddFeature(MyMCNotch2);
                                MyPost.ReprMode = ConstructionElement.eReprMode.kElement;
                                MyEntObjectIDs.Add(Common.GetAutoCADOID(MyMCNotch2));
                            }
                            if (iCount == 0)
                            {
                                var ShortenFeat = new BeamShortening();
                                MyPost.AddFeature(ShortenFeat);
                                ShortenFeat.ReprMode = ConstructionElement.eReprMode.kBase;
                                // Only the first segment is shortened at its start, on a plane
                                // through the point the cut piece height above the plate base
                                // point, with the plate normal, so the post bottom follows the
                                // sloped plate.
                                ShortenFeat.Set(GeometryFunctions.GetPointInDirection(BasePoint3, m_vZAxis, CutPieceMaxZ), m_pPlatePlate.Normal, Beam.eEnd.kStart);
                                MyEntObjectIDs.Add(Common.GetAutoCADOID(ShortenFeat));
                            }

                            MyEntObjectIDs.Add(Common.GetAutoCADOID(MyPost));
                            PostEnd4 = SidePoint3;
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Builds the bracket for side and side offset posts: a long plate in the plane normal to
        /// vYDir and a short plate normal to +Y holding a column of slotted holes. It returns true
        /// only when the short plate was written, and the caller discards the ids otherwise.
        /// </summary>
        private bool CreateKPBracketSO(ref List<ObjectId> CreatedObjectIDs)
        {
            bool bReturn = false;
            // Half of H1 of the post profile. It moves the bracket to the outer face of the post.
            double BeamRadius = (double)(ProfilesManager.GetProfileType(new ProfileName(m_sProfileName))).GetDSTVValues().H1 / 2;
            Point3d LongIntSectPoint = new Point3d();
            Point3d ShortIntSectPoint = new Point3d();

            // Side values above 1 take +X and all others take −X, the opposite of CreateKPBracket.
            Vector3d vYDir = (m_iKPSide > 1) ? Vector3d.kXAxis : GeometryFunctions.GetVectorInverse(Vector3d.kXAxis, false);
            // The start point is VertOffset up along world Z from the post origin.
            Point3d vKPLocation = GeometryFunctions.GetPointInDirection(m_ptOrigin, Vector3d.kZAxis, m_dVertOffset);
            vKPLocation = GeometryFunctions.GetPointInDirection(vKPLocation, vYDir, BeamRadius);
            // Moves along +Y by OffsetFront − Thickness − LongLeg/2, so the long plate, centred on
            // this point, is placed relative to the front offset.
            vKPLocation = GeometryFunctions.GetPointInDirection(vKPLocation, Vector3d.kYAxis, m_dKPOffsetFront - m_dKPThickness - m_dKPLongLeg / 2);

            //draw the long piece
            Plate MyPost = new Plate(new Plane(vKPLocation, vYDir), GetPointsFromLengWidthAtPoint(vKPLocation, m_dKPLongLeg, m_dKPwidth, Vector3d.kYAxis, Vector3d.kZAxis, ref LongIntSectPoint), m_dKPThickness);
            if (!Information.IsNothing(MyPost))
            {
                MyPost.Role = "HR_Post";
                MyPost.Material = m_sMaterial;
                MyPost.Portioning = 1;
                MyPost.MainPartUsedForNumbering = AtomicElement.eFalseTrue.kFalse;
                MyPost.SinglePartUsedForNumbering = AtomicElement.eFalseTrue.kFalse;
                MyPost.MainPartUsedForBOM = AtomicElement.eFalseTrue.kFalse;
                MyPost.SinglePartUsedForBOM = AtomicElement.eFalseTrue.kFalse;
                MyPost.WriteToDb();
                CreatedObjectIDs.Add(Common.GetAutoCADOID(MyPost));

                //Now draw the Top/Angle Piece
                Point3d vShortPlateOrigin = GeometryFunctions.GetPointInDirection(vKPLocation, vYDir, m_dKPShortLeg / 2);
                // Slot reference point HoleXOffset out from the long plate along vYDir. It is
                // projected onto the short plate plane below.
                Point3d vKPPlateOrigin = GeometryFunctions.GetPointInDirection(vKPLocation, vYDir, m_dKPHoleXOffset);
                // Together with the ShortLeg/2 step along vYDir, this puts the short plate centre
                // at the +Y end of the long plate.
                vShortPlateOrigin = GeometryFunctions.GetPointInDirection(vShortPlateOrigin, Vector3d.kYAxis, m_dKPLongLeg / 2);

                Plate MyPost2 = new Plate(new Plane(vShortPlateOrigin, Vector3d.kYAxis), GetPointsFromLengWidthAtPoint(vShortPlateOrigin, m_dKPShortLeg, m_dKPwidth, vYDir, Vector3d.kZAxis, ref ShortIntSectPoint), m_dKPThickness);
                if (!Information.IsNothing(MyPost2))
                {
                    MyPost2.Role = "HR_Post";
                    MyPost2.Material = m_sMaterial;
                    MyPost2.Portioning = 1;
                    MyPost2.MainPartUsedForNumbering = AtomicElement.eFalseTrue.kFalse;
                    MyPost2.SinglePartUsedForNumbering = AtomicElement.eFalseTrue.kFalse;
                    MyPost2.MainPartUsedForBOM = AtomicElement.eFalseTrue.kFalse;
                    MyPost2.SinglePartUsedForBOM = AtomicElement.eFalseTrue.kFalse;
                    MyPost2.WriteToDb();
                    Matrix3d Slotcs = new Matrix3d();
                    // The hole system takes vYDir as X and world Z as Y, with its origin at the
                    // projected slot reference point.
                    Slotcs.SetCoordSystem(vKPPlateOrigin.OrthoProject(new Plane(vShortPlateOrigin, Vector3d.kYAxis)), vYDir, Vector3d.kZAxis, vYDir.CrossProduct(Vector3d.kZAxis));
                    // One column of KPYCount slots spaced KPYSpace. The DX of 1 and NX of 1 leave
                    // a single slot across.
                    CreatedObjectIDs.Add(CreateHolesInPlate(ref MyPost2, Slotcs, m_dKPDia, 1, m_dKPYSpace, 1, m_dKPYCount));

                    CreatedObjectIDs.Add(Common.GetAutoCADOID(MyPost2));
                    bReturn = true;
                }
            }
            return bReturn;
        }

        /// <summary>
        /// Bracket for the top and through posts. It is built like CreateKPBracketSO but mirrored:
        /// the side mapping is reversed and every Y step goes along −Y.
        /// </summary>
        private bool CreateKPBracket(ref List<ObjectId> CreatedObjectIDs)
        {
            bool bReturn = false;
            double BeamRadius = (double)(ProfilesManager.GetProfileType(new ProfileName(m_sProfileName))).GetDSTVValues().H1 / 2;
            Point3d LongIntSectPoint = new Point3d();
            Point3d ShortIntSectPoint = new Point3d();

            // Side values above 1 give −X and all others give +X.
            Vector3d vYDir = (m_iKPSide > 1) ? GeometryFunctions.GetVectorInverse(Vector3d.kXAxis, false) : Vector3d.kXAxis;
            Point3d vKPLocation = GeometryFunctions.GetPointInDirection(m_ptOrigin, Vector3d.kZAxis, m_dVertOffset);
            vKPLocation = GeometryFunctions.GetPointInDirection(vKPLocation, vYDir, BeamRadius);
            // Same distance as the side variant, OffsetFront − Thickness − LongLeg/2, but along
            // −Y.
            vKPLocation = GeometryFunctions.GetPointInDirection(vKPLocation, GeometryFunctions.GetVectorInverse(Vector3d.kYAxis, false), m_dKPOffsetFront - m_dKPThickness - m_dKPLongLeg / 2);

            //draw the long piece
            Plate MyPost = new Plate(new Plane(vKPLocation, vYDir), GetPointsFromLengWidthAtPoint(vKPLocation, m_dKPLongLeg, m_dKPwidth, Vector3d.kYAxis, Vector3d.kZAxis, ref LongIntSectPoint), m_dKPThickness);
            if (!Information.IsNothing(MyPost))
            {
                MyPost.Role = "HR_Post";
                MyPost.Portioning = 1;
                MyPost.Material = m_sMaterial;
                MyPost.MainPartUsedForNumbering = AtomicElement.eFalseTrue.kFalse;
                MyPost.SinglePartUsedForNumbering = AtomicElement.eFalseTrue.kFalse;
                MyPost.MainPartUsedForBOM = AtomicElement.eFalseTrue.kFalse;
                MyPost.SinglePartUsedForBOM = AtomicElement.eFalseTrue.kFalse;
                MyPost.WriteToDb();
                CreatedObjectIDs.Add(Common.GetAutoCADOID(MyPost));

                //Now draw the Top/Angle Piece
                Point3d vShortPlateOrigin = GeometryFunctions.GetPointInDirection(vKPLocation, vYDir, m_dKPShortLeg / 2);
                Point3d vKPPlateOrigin = GeometryFunctions.GetPointInDirection(vKPLocation, vYDir, m_dKPHoleXOffset);
                vShortPlateOrigin = GeometryFunctions.GetPointInDirection(vShortPlateOrigin, GeometryFunctions.GetVectorInverse(Vector3d.kYAxis, false), m_dKPLongLeg / 2);

                Plate MyPost2 = new Plate(new Plane(vShortPlateOrigin, GeometryFunctions.GetVectorInverse(Vector3d.kYAxis, false)), GetPointsFromLengWidthAtPoint(vShortPlateOrigin, m_dKPShortLeg, m_dKPwidth, vYDir, Vector3d.kZAxis, ref ShortIntSectPoint), m_dKPThickness);
                if (!Information.IsNothing(MyPost2))
                {
                    MyPost2.Role = "HR_Post";
                    MyPost2.Material = m_sMaterial;
                    MyPost2.Portioning = 1;
                    MyPost2.MainPartUsedForNumbering = AtomicElement.eFalseTrue.kFalse;
                    MyPost2.SinglePartUsedForNumbering = AtomicElement.eFalseTrue.kFalse;
                    MyPost2.MainPartUsedForBOM = AtomicElement.eFalseTrue.kFalse;
                    MyPost2.SinglePartUsedForBOM = AtomicElement.eFalseTrue.kFalse;
                    MyPost2.WriteToDb();
                    Matrix3d Slotcs = new Matrix3d();
                    // Here the slot system origin is the short plate origin moved one bracket
                    // thickness along vYDir, not the HoleXOffset point the side variant uses.
                    Slotcs.SetCoordSystem(GeometryFunctions.GetPointInDirection(vShortPlateOrigin, vYDir, m_dKPThickness), vYDir, Vector3d.kZAxis, vYDir.CrossProduct(Vector3d.kZAxis));
                    CreatedObjectIDs.Add(CreateHolesInPlate(ref MyPost2, Slotcs, m_dKPDia, 1, m_dKPYSpace, 1, m_dKPYCount));

                    CreatedObjectIDs.Add(Common.GetAutoCADOID(MyPost2));
                    bReturn = true;
                }
            }
            return bReturn;
        }

        /// <summary>
        /// Returns four rectangle corners centred on StartPoint, spanning Length along XVec and
        /// Width along YVec. RelationShipPoint receives the midpoint of the −YVec edge.
        /// </summary>
        private Point3d[] GetPointsFromLengWidthAtPoint(Point3d StartPoint, double Length, double Width, Vector3d XVec, Vector3d YVec, ref Point3d RelationShipPoint)
        {
            var PointsList = new List<Point3d>();
            // The first corner is at +L/2, +W/2. The next three steps trace the rectangle by −L,
            // −W and +L.
            PointsList.Add(GeometryFunctions.GetPointInDirection(GeometryFunctions.GetPointInDirection(StartPoint, XVec, Length / 2), YVec, Width / 2));
            PointsList.Add(GeometryFunctions.GetPointInDirection(PointsList[0], XVec, -Length));
            PointsList.Add(GeometryFunctions.GetPointInDirection(PointsList[1], YVec, -Width));
            PointsList.Add(GeometryFunctions.GetPointInDirection(PointsList[2], XVec, Length));
            // With centre (0,0), L = 100 and W = 40, the corners are (50,20), (−50,20), (−50,−20)
            // and (50,−20), and the midpoint of the last two is (0,−20).
            RelationShipPoint = GeometryFunctions.GetMidPointBetween(PointsList.Last(), PointsList[PointsList.Count - 2]);
            return PointsList.ToArray();
        }
        
        /// <summary>
        /// Adds a round hole feature to the plate in the definition plane system of the plate and
        /// returns the feature id, not the plate id.
        /// </summary>
        private ObjectId CreateHolesInPlate(ref Plate ConPlate, double Dia, double DX, double DY, int NX, int NY)
        {
            var HoleFeat = new ConnectionHolePlate(ConPlate, ConPlate.GetDefinitionPlaneCS());
            ConPlate.AddFeature(HoleFeat);

            // NX by NY holes spaced DX and DY, laid out with a default 2D matrix. With NX = 2, NY
            // = 2, DX = 100 and DY = 60 this gives four holes.
            var Arrange = new RectangularArranger(new Matrix2d(), DX, DY, NX, NY);
            HoleFeat.Arranger = Arrange;

            var HoleCountour = new Autodesk.AdvanceSteel.Contours.Hole(Dia);
            HoleFeat.Hole = HoleCountour;

            return Common.GetAutoCADOID(HoleFeat);
        }

        /// <summary>
        /// Variant for the bracket slots. After the rectangular arrangement, it replaces the
        /// coordinate system of the feature with the one given.
        /// </summary>
        private ObjectId CreateHolesInPlate(ref Plate ConPlate, Matrix3d CSH, double Dia, double DX, double DY, int NX, int NY)
        {
            var HoleFeat = new ConnectionHolePlate(ConPlate, ConPlate.GetDefinitionPlaneCS());
            ConPlate.AddFeature(HoleFeat);

            var Arrange = new RectangularArranger(new Matrix2d(), DX, DY, NX, NY);
            HoleFeat.Arranger = Arrange;
            HoleFeat.CS = CSH;
            // Slotted holes of diameter Dia with the slot length taken from m_dKPSlotSize.
            var HoleCountour = new Autodesk.AdvanceSteel.Contours.SlottedHole(Dia, m_dKPSlotSize, Autodesk.AdvanceSteel.Contours.SlottedHole.eDirection.kXY);
            HoleFeat.Hole = HoleCountour;

            return Common.GetAutoCADOID(HoleFeat);
        }
        /// <summary>
        /// Builds the four-vertex path for the lowest side offset segment. It goes from the offset
        /// base point, through two fixed 100-unit steps, to LastPoint below the first ball.
        /// </summary>
        private Polyline3d GetPostPolyLine(Point3d LastPoint)
        {
            var PolyVertices = new Point3d[4];
            // The first vertex is the origin moved by the Z offset and then by the Y offset.
            PolyVertices[0] = new Point3d(GeometryFunctions.GetPointInDirection(GeometryFunctions.GetPointInDirection(m_ptOrigin, m_vZAxis, m_dZOffset), m_vYAxis, m_dYOffset));
            // Stepping −YOffset + 100 cancels the Y offset. With a YOffset of 30, the y value goes
            // from 30 to 100.
            PolyVertices[1] = new Point3d(GeometryFunctions.GetPointInDirection(PolyVertices[0], m_vYAxis, -m_dYOffset + 100));
            var PolyVertice3 = new Point3d(GeometryFunctions.GetPointInDirection(PolyVertices[1], m_vZAxis, 100));
            // The third vertex is 100 up and 100 back along Y from the second, so with zero origin
            // it lies at y = 0, z = ZOffset + 100.
            PolyVertices[2] = new Point3d(GeometryFunctions.GetPointInDirection(PolyVertice3, m_vYAxis, -100));
            PolyVertices[3] = LastPoint;

            var VertInfo = new VertexInfo[4];
            for (int i = 0; (i <= (VertInfo.Count() - 1)); i += 1)
            {
                VertInfo[i] = new VertexInfo();
            }
            // Only the second vertex gets non-default vertex data, set from the point
            // PolyVertice3, the −X direction, 100 and 1E-04. PolyVertice3 is not itself one of the
            // polyline vertices.
            VertInfo[1].Set(PolyVertice3, -m_vXAxis, 100, 1E-04);
            
            return new Polyline3d(PolyVertices, VertInfo, false, true);
        }
    }
}

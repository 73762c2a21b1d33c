/*
 * Places a handrail post on a straight beam as a special part built from a post block. The
 * constructor opens the beam and, from its profile's DSTV type and an optional manual gauge, asks
 * Common.GetPlanes for working planes, keeping a success flag and a running message for FoundData.
 * PostData loads plate, hole, post type, start, end and sphere values from a post table row, plus
 * the angle table and optional kick plate rows. Create must run after PostData: it reads those
 * rows, configures a CreatePostBase, builds or reuses the block and writes the SpecialPart.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.Modelling;
using Autodesk.AdvanceSteel.CADLink.Database;
using Autodesk.AdvanceSteel.DatabaseAccess;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.AdvanceSteel.Profiles;
using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.AdvanceSteel.DocumentManagement;
using Autodesk.AutoCAD.DatabaseServices;
using Microsoft.VisualBasic;
using Autodesk.AdvanceSteel.Connection;

namespace BellaZo
{
    public class CreatePostAtStraightBeam
    {
        //  read only variables
        private bool m_FoundData;
        /// <summary>
        /// Diagnostic text handed out by FoundData; it starts with a fixed word, and GetData either
        /// appends to it or replaces it.
        /// </summary>
        private string m_ErrorMessageDataFind;
        private FilerObject m_SelectedObjectFiler;
        private List<Plane> m_WorkingPlanes;
        /// <summary>
        /// Post table row kept by PostData; Create later reads its Key, PostMass and kick plate
        /// columns.
        /// </summary>
        private DataRow m_drPostDataRw;
        private DataTable m_AMData;
        private DataRow m_drKPData;
        private DataRow m_drKPGrtOffsetData;
        /// <summary>
        /// Result of KickPlateCreationData, worked out again each time either kick plate row is
        /// set.
        /// </summary>
        private bool m_bAddKickPlateBracket;
        private bool m_bPostPerpToBeam;
        private Vector3d m_vOverridePostVector;
        //  Post Parameters
        private Norvolio_Enums.mwPostType m_PostType;
        private string m_PostName;
        private string m_ProfileName;
        private string m_sMaterial;
        private double m_ManualGauge;
        //  Plate Parameters - Passed from Post Table
        private double m_dThickness;
        private double m_dLength;

        private double m_dWidth;
        private double m_dXOffset;
        private double m_dYOffset;
        private double m_dZOffset;
        private double m_HalfOffset;
        /// <summary>
        /// Sideways shift of the insert point in Create; only Side and SideOffset posts set it,
        /// other types leave its earlier value, zero at first.
        /// </summary>
        private double m_dOffset;
        private double m_dStartValue;
        private double m_dEndValue;
        private double m_dBallDiameter;
        private double m_dHRDia;
        private double m_dMRDia;
        //  Holes
        private double m_dDia;
        private int m_iNX;
        private int m_iNY;

        private double m_dDX;
        private double m_dDY;
        //  Spheres
        private List<double> m_listSphereLocations;

        /// <summary>
        /// If the id does not open, or opens something other than a StraightBeam, GetData is
        /// skipped and FoundData returns false.
        /// </summary>
        public CreatePostAtStraightBeam(Autodesk.AdvanceSteel.CADLink.Database.ObjectId BeamOID, double ManualGauge = 0)
        {
            m_ErrorMessageDataFind = "Yeah";
            m_WorkingPlanes = new List<Plane>();
            m_drKPData = null;
            m_drKPGrtOffsetData = null;
            m_bAddKickPlateBracket = false;
            m_bPostPerpToBeam = false;
            // Default profile name, replaced by the PostProfile argument when PostData runs.
            m_ProfileName = "AS-NZS Circular Hollow Section - CF C350L0#@§@#CHS 42.4x2.0";
            m_listSphereLocations = new List<double>();
            m_SelectedObjectFiler = DatabaseManager.Open(BeamOID);
            m_ManualGauge = ManualGauge;

            if (!Information.IsNothing(m_SelectedObjectFiler))
            {
                if (m_SelectedObjectFiler is StraightBeam)
                {
                    StraightBeam MyBeam = (StraightBeam)m_SelectedObjectFiler;
                    GetData(MyBeam);
                }
            }
        }

        public string Material
        {
            set
            {
                m_sMaterial = value;
            }
        }

        /// <summary>
        /// Sets the flag that makes CreateSpecialPart derive its Z axis from the post direction
        /// instead of keeping the world Z axis.
        /// </summary>
        public void SetPostPerpToBeam(Vector3d vOverridePostVector)
        {
            m_vOverridePostVector = vOverridePostVector;
            m_bPostPerpToBeam = true;
        }

        /// <summary>
        /// Appends the collected message and a line break to the caller's text, so repeated calls
        /// keep adding, and returns whether working planes were found.
        /// </summary>
        public bool FoundData(ref string Message)
        {
            Message = Message + m_ErrorMessageDataFind + "\r\n";
            return m_FoundData;
        }

        public double BallDiameter
        {
            set
            {
                m_dBallDiameter = value;
            }
        }

        public void RailDiameters(double HRDiameter, double MRDiameter)
        {
            m_dHRDia = HRDiameter;
            m_dMRDia = MRDiameter;
        }

        /// <summary>
        /// Columns are read by position: 6, 7 and 8 are plate length, width and thickness, 9 to 11
        /// the plate offsets, 12 to 16 hole diameter, counts and spacings, 2 and 3 post name and
        /// type, 4 and 5 start and end, 17 the sphere list. Returns the stored list itself, not a
        /// copy.
        /// </summary>
        public List<double> PostData(DataRow DataRw, string PostProfile, DataTable AMPostData, DataRow KPPostData = null, DataRow KPBGratingOffsetData = null)
        {
            // PostDataRw is set first because each kick plate setter reruns KickPlateCreationData,
            // which reads it; the flag left after KPData reflects all three rows.
            PostDataRw = DataRw;
            KPGrtOffsetData = KPBGratingOffsetData;
            KPData = KPPostData;
            // The plate values that follow are stored before SetPostProperties, since a SideOffset
            // post takes its offset from the Y offset stored there.
            AMData = AMPostData;
            //  Plate Parameters
            PlateDetails(Convert.ToDouble(DataRw[8]), Convert.ToDouble(DataRw[6]), Convert.ToDouble(DataRw[7]),
                Convert.ToDouble(DataRw[9]), Convert.ToDouble(DataRw[10]), Convert.ToDouble(DataRw[11]));
            //  Hole details
            HoleData(Convert.ToDouble(DataRw[12]), Convert.ToInt32(DataRw[13]), Convert.ToInt32(DataRw[14]), Convert.ToDouble(DataRw[15]), Convert.ToDouble(DataRw[16]));
            //  Post Properties
            SetPostProperties((Norvolio_Enums.mwPostType)Convert.ToInt32(DataRw[3]), Convert.ToString(DataRw[2]), PostProfile);
            //  Start and End values
            StartValue = Convert.ToDouble(DataRw[4]);
            EndValue = Convert.ToDouble(DataRw[5]);
            //  Sphere Locations
            string[] arStList = Strings.Split(Convert.ToString(DataRw[17]), ",");
            foreach (string val in arStList)
            {
                double sphereLoc = 0.0;
                if (double.TryParse(val, out sphereLoc))
                {
                    AddSphereLocation(sphereLoc);
                }
            }
            return m_listSphereLocations;
        }

        private DataTable AMData
        {
            set
            {
                m_AMData = value;
            }
        }
        private DataRow PostDataRw
        {
            set
            {
                m_drPostDataRw = value;
            }
        }

        private DataRow KPGrtOffsetData
        {
            set
            {
                m_drKPGrtOffsetData = value;
                KickPlateCreationData();
            }
        }

        private DataRow KPData
        {
            set
            {
                m_drKPData = value;
                KickPlateCreationData();
            }
        }

        /// <summary>
        /// True only when the post row exists with PostToKPBack above -1, both kick plate rows
        /// exist and the kick plate Key is not zero; PostToKPBack of -1 or a Key of 0 both give
        /// false.
        /// </summary>
        private void KickPlateCreationData()
        {
            if (!Information.IsNothing(m_drPostDataRw))
            {
                if (Convert.ToDouble(m_drPostDataRw["PostToKPBack"]) > -1)
                {
                    if (!Information.IsNothing(m_drKPGrtOffsetData))
                    {
                        if (!Information.IsNothing(m_drKPData))
                        {
                            if (Convert.ToDouble(m_drKPData["Key"]) != 0)
                            {
                                m_bAddKickPlateBracket = true;
                            }
                            else
                            {
                                m_bAddKickPlateBracket = false;
                            }
                        }
                        else
                        {
                            m_bAddKickPlateBracket = false;
                        }
                    }
                    else
                    {
                        m_bAddKickPlateBracket = false;
                    }
                }
                else
                {
                    m_bAddKickPlateBracket = false;
                }
            }
            else
            {
                m_bAddKickPlateBracket = false;
            }
        }

        private void PlateDetails(double Thickness, double Length, double Width, double XOffset, double YOffset, double ZOffset)
        {
            m_dThickness = Thickness;
            m_dLength = Length;
            m_dWidth = Width;
            m_dXOffset = XOffset;
            m_dYOffset = YOffset;
            m_dZOffset = ZOffset;
        }

        private void HoleData(double Dia, int NX, int NY, double DX, double DY)
        {
            m_dDia = Dia;
            m_iNX = NX;
            m_iNY = NY;
            m_dDX = DX;
            m_dDY = DY;
        }

        /// <summary>
        /// The profile is looked up by name to read H1; with H1 = 42.4 the half offset is 21.2,
        /// which a Side post uses as its shift.
        /// </summary>
        private void SetPostProperties(Norvolio_Enums.mwPostType PostType, string PostName, string ProfileName)
        {
            m_PostType = PostType;
            m_PostName = PostName;
            m_ProfileName = ProfileName;
            ProfileType PostProfileName = ProfilesManager.GetProfileType(new ProfileName(m_ProfileName));
            m_HalfOffset = PostProfileName.GetDSTVValues().H1 / 2.0;
            switch (m_PostType)
            {
                case Norvolio_Enums.mwPostType.mwPostType_Side:
                    m_dOffset = m_HalfOffset;
                    break;

                case Norvolio_Enums.mwPostType.mwPostType_SideOffset:
                    m_dOffset = m_dYOffset;
                    break;
            }
        }

        public double StartValue
        {
            get
            {
                return m_dStartValue;
            }
            set
            {
                m_dStartValue = value;
            }
        }

        private double EndValue
        {
            get
            {
                return m_dEndValue;
            }
            set
            {
                m_dEndValue = value;
            }
        }

        private void AddSphereLocation(double SphereLoaction)
        {
            m_listSphereLocations.Add(SphereLoaction);
        }

        //  Post at extruded beam
        public CreatedObjectInformation Create(Point3d InsertPoint, Vector3d DirectionReference, Plane AMRefPlane, ref int PostNumber, ref SpecialPart SP, ref bool Created)
        {
            // PostNumber and Created are outputs and SP receives the new part; the angle lookup,
            // kick plate values and PostMass all come from rows stored by PostData.
            CreatedObjectInformation PostInformation = new CreatedObjectInformation();
            double Angle = 0.0;
            double Offset = 0.0;
            // Without a reference plane the angle and plate offset stay 0 and the post name keeps
            // any %ANGLE text.
            if (!Information.IsNothing(AMRefPlane))
            {
                double AMAngle = AMRefPlane.Normal.GetAngleTo(Plane.kXYPlane);
                double Offset2 = (Math.PI / 2.0);
                // Angle comes to π/2 minus the angle between the plane normal and the XY plane: a
                // normal 30° off that plane gives 60° and the name text "60". m_PostName itself is
                // changed, so a later Create on this object finds no %ANGLE left.
                Angle = Math.PI - (AMAngle + Offset2);
                string PostNameAngle = Math.Round(GeometryFunctions.ToDegrees(Angle), 1).ToString();
                m_PostName = m_PostName.Replace("%ANGLE", PostNameAngle);

                // The key must equal one entry of the comma-separated PostKeys list; AngleMin is
                // inclusive and AngleMax exclusive.
                List<DataRow> dataRows = m_AMData.AsEnumerable().Where(D => Convert.ToDouble(D["AngleMin"]) <= Convert.ToDouble(PostNameAngle) && Convert.ToDouble(D["AngleMax"]) > Convert.ToDouble(PostNameAngle) && D["PostKeys"].ToString().Split(',').Select(K => K.Trim()).Contains(m_drPostDataRw["Key"].ToString())).ToList<DataRow>();
                // The match uses the rounded angle text parsed back, not Angle itself; several
                // matches take the first in table order, none gives offset 0.
                if ((dataRows.Count > 0))
                    Offset = Convert.ToDouble(dataRows.First()["Offset"]);
                else
                    Offset = 0;
            }

            CreatePostBase MyCreatePostBase = new CreatePostBase(m_PostName);
            MyCreatePostBase.Materail = m_sMaterial;

            MyCreatePostBase[m_ProfileName] = m_PostType;
            // Top and Through get a horizontal plate plane, both side types a plane normal to Y,
            // and AngleBase the reference plane's normal, so AngleBase needs AMRefPlane; other
            // types set no plate plane.
            switch (m_PostType)
            {
                case Norvolio_Enums.mwPostType.mwPostType_Top:
                case Norvolio_Enums.mwPostType.mwPostType_Through:
                    {
                        MyCreatePostBase.PlatePlate = new Plane(new Point3d(0, 0, 0), Vector3d.kZAxis);
                        break;
                    }

                case Norvolio_Enums.mwPostType.mwPostType_SideOffset:
                    {
                        MyCreatePostBase.PlatePlate = new Plane(new Point3d(0, 0, 0), Vector3d.kYAxis);
                        break;
                    }

                case Norvolio_Enums.mwPostType.mwPostType_Side:
                    {
                        MyCreatePostBase.PlatePlate = new Plane(new Point3d(0, 0, 0), Vector3d.kYAxis);
                        break;
                    }

                case Norvolio_Enums.mwPostType.mwPostType_AngleBase:
                    {
                        MyCreatePostBase.PlatePlate = new Plane(new Point3d(0, 0, 0), AMRefPlane.Normal);
                        break;
                    }
            }

            MyCreatePostBase.StartValue = StartValue;
            MyCreatePostBase.EndValue = EndValue;
            MyCreatePostBase.PlateDetails(m_dThickness, m_dLength, m_dWidth, m_dXOffset, m_dYOffset, m_dZOffset, Offset, Angle);
            MyCreatePostBase.HoleData(m_dDia, m_iNX, m_iNY, m_dDX, m_dDY);
            MyCreatePostBase.CreateKP = m_bAddKickPlateBracket;
            MyCreatePostBase.BallDiameter = m_dBallDiameter;
            MyCreatePostBase.RailDiameters(m_dHRDia, m_dMRDia);
            // These columns are read only when the bracket flag is set, which already ensures both
            // kick plate rows exist.
            if (m_bAddKickPlateBracket)
            {
                MyCreatePostBase.KPData(Convert.ToDouble(m_drKPData["LongLeg"]), Convert.ToDouble(m_drKPData["ShortLeg"]),
                    Convert.ToDouble(m_drPostDataRw["PostToKPBack"]), Convert.ToDouble(m_drPostDataRw["PostToKPBrktToe"]), Convert.ToDouble(m_drKPData["Width"]),
                    Convert.ToDouble(m_drKPData["Thickness"]));
                MyCreatePostBase.KPHoleData(Convert.ToDouble(m_drKPData["HoleDia"]), Convert.ToDouble(m_drKPData["HoleSlotSize"]),
                    Convert.ToDouble(m_drKPData["HealToHole"]), Convert.ToDouble(m_drKPData["DYDirection"]), Convert.ToInt32(m_drKPData["NYDirection"]));
                MyCreatePostBase.KPLocationData(Convert.ToInt32(m_drKPData["Direction"]), Convert.ToDouble(m_drKPGrtOffsetData["OffsetToCentre"]),
                    Convert.ToString(m_drKPData["BracketCode"]), Convert.ToString(m_drKPGrtOffsetData["OffsetCode"]));
            }

            // Spacings become running totals: each assignment is the sum of all values up to and
            // including the current one, so 100, 200, 300 give 100, 300 and 600.
            double CurrentSphereDeduct = 0.0;
            foreach (double RailDist in m_listSphereLocations)
            {
                MyCreatePostBase.SpherePoint = RailDist + CurrentSphereDeduct;
                CurrentSphereDeduct = CurrentSphereDeduct + RailDist;
            }
            // For a direction along +X the shift vector is +Y, so a Side post on a profile with H1
            // = 42.4 moves 21.2 toward +Y; a direction parallel to Z gives a zero vector.
            InsertPoint = GeometryFunctions.GetPointInDirection(InsertPoint, DirectionReference.CrossProduct(Vector3d.kZAxis).Negate(), m_dOffset);
            Vector3d XVector = DirectionReference;
            Autodesk.AutoCAD.DatabaseServices.ObjectId PostBlockID = Autodesk.AutoCAD.DatabaseServices.ObjectId.Null;
            OpenDatabase MyAsDb = null;
            // When no block of the name exists a new database is built and PostBlockID stays Null,
            // which sends CreateSpecialPart to SetFrom; otherwise the existing block id is reused
            // and MyAsDb stays null.
            if (!MyCreatePostBase.BlockExist)
            {
                MyAsDb = MyCreatePostBase.CreatePostBlockDatabase(XVector);
            }
            else
            {
                PostBlockID = MyCreatePostBase.BlockID;
            }

            // The item number is the final block name with underscores turned into spaces.
            // CreateSpecialPart returns true on every path that completes, so PostNumber rises by
            // one per finished call.
            Created = CreateSpecialPart(PostBlockID, MyAsDb, MyCreatePostBase.GetBlockName(), InsertPoint, XVector, MyCreatePostBase.FinalPartBlockName.Replace("_", " "), PostNumber, m_sMaterial, Convert.ToDouble(m_drPostDataRw["PostMass"]), ref SP, ref PostInformation);
            if (Created)
                PostNumber += 1;
            return PostInformation;
        }

        private bool CreateSpecialPart(Autodesk.AutoCAD.DatabaseServices.ObjectId BlockID, OpenDatabase AsDb, string BlockName, Point3d OriginPoint, Vector3d XVector, string ItemNumber, int PostNumber, string Mat, double Mass, ref SpecialPart SpecialPart, ref CreatedObjectInformation PostInformation)
        {
            // The frame is built from XVector: Y is XVector × Z and the part's X axis is Y × Z;
            // for XVector along +X that gives X = −X, Y = −Y and Z up.
            Vector3d ZVect = Vector3d.kZAxis;
            Vector3d YVectTemp = XVector.CrossProduct(ZVect);
            Matrix3d NewMatrix = new Matrix3d();
            Vector3d YVect = XVector.CrossProduct(ZVect);
            Vector3d NewYVect;
            if (m_bPostPerpToBeam)
            {
                Vector3d PostVector = new Vector3d(XVector);
                // Here Z comes from the post direction crossed with Y, passed through
                // GetVectorInverse and normalized, so it need not be the world Z axis.
                ZVect = GeometryFunctions.GetVectorInverse(PostVector.CrossProduct(YVect), false).Normalize();
                NewYVect = YVect.CrossProduct(ZVect);
            }
            else
            {
                NewYVect = YVect.CrossProduct(ZVect);
            }

            NewMatrix.SetCoordSystem(OriginPoint, NewYVect.Normalize(), YVect.Normalize(), ZVect);

            SpecialPart = new SpecialPart(NewMatrix);
            SpecialPart.WriteToDb();
            // An existing block is attached by turning the AutoCAD id into an Advance Steel id
            // through its OldId value; a Null id uses SetFrom with the new database and block
            // name.
            if (BlockID.IsValid)
            {
                SpecialPart.SetBlock(new Autodesk.AdvanceSteel.CADLink.Database.ObjectId(new IntPtr(BlockID.OldId)), 1.0);
            }
            else
            {
                SpecialPart.SetFrom(AsDb, BlockName);
            }

            SpecialPart.ItemNumber = ItemNumber;
            SpecialPart.Material = Mat;
            SpecialPart.Scale = 1.0;
            SpecialPart.Weight = Mass;
            SpecialPart.Role = "HR_Post";
            PostInformation.CreatedObject = SpecialPart;
            // Carries the running post number, for example "HR_Post#3".
            PostInformation.JointTransferId = "HR_Post#" + PostNumber.ToString();
            PostInformation.Attributes = new eObjectsAttribute[]
            {
                (eObjectsAttribute)400,
                (eObjectsAttribute)15,
                (eObjectsAttribute)401,
                (eObjectsAttribute)17,
                (eObjectsAttribute)81,
                (eObjectsAttribute)606,
                (eObjectsAttribute)607,
                (eObjectsAttribute)604,
                (eObjectsAttribute)605,
                (eObjectsAttribute)412,
                (eObjectsAttribute)16,
                (eObjectsAttribute)80,
                (eObjectsAttribute)602,
                (eObjectsAttribute)603,
                (eObjectsAttribute)600,
                (eObjectsAttribute)601,
                (eObjectsAttribute)608,
                (eObjectsAttribute)351,
                (eObjectsAttribute)352,
                (eObjectsAttribute)353,
                (eObjectsAttribute)354,
                (eObjectsAttribute)355,
                (eObjectsAttribute)356,
                (eObjectsAttribute)357,
                (eObjectsAttribute)358,
                (eObjectsAttribute)359,
                (eObjectsAttribute)360,
                (eObjectsAttribute)708,
                (eObjectsAttribute)980,
                (eObjectsAttribute)982,
                (eObjectsAttribute)981,
                (eObjectsAttribute)983,
                (eObjectsAttribute)984,
                (eObjectsAttribute)985,
                (eObjectsAttribute)986
            };
            return true;
        }

        private void GetData(StraightBeam MyBeam)
        {
            // The DSTV type picks which profile dimension becomes the gauge for GetPlanes, and a
            // ManualGauge above 0 replaces it. Type 0 halves either value, type 6 halves B1 but
            // not a manual gauge, types 1 and 2 use W2 and W1 unchanged; ManualGauge 90 gives 45
            // for type 0 and 90 otherwise.
            ProfileDSTVValues.eDSTVType PType = MyBeam.GetProfType().GetDSTVValues().DSTVType;
            switch (PType)
            {
                case ((ProfileDSTVValues.eDSTVType)0):
                    {
                        if (Common.GetPlanes(MyBeam, ref m_WorkingPlanes, 0.0, m_ManualGauge > 0 ? m_ManualGauge / 2 : MyBeam.GetProfType().GetDSTVValues().W1 / 2))
                        {
                            m_ErrorMessageDataFind = m_ErrorMessageDataFind + "WorkingPlanes Found\r\n";
                            m_FoundData = true;
                        }
                        else
                        {
                            m_ErrorMessageDataFind = m_ErrorMessageDataFind + "Error in GetPlanes\r\n";
                        }

                        break;
                    }

                case ((ProfileDSTVValues.eDSTVType)1):
                    {
                        if (Common.GetPlanes(MyBeam, ref m_WorkingPlanes, 0.0, m_ManualGauge > 0 ? m_ManualGauge : MyBeam.GetProfType().GetDSTVValues().W2))
                        {
                            m_ErrorMessageDataFind = m_ErrorMessageDataFind + "WorkingPlanes Found\r\n";
                            m_FoundData = true;
                        }
                        else
                        {
                            // A failed type 0 appends its error, whereas types 1, 2 and 6 replace
                            // the whole message with theirs.
                            m_ErrorMessageDataFind = "Error in GetPlanes\r\n";
                        }

                        break;
                    }

                case ((ProfileDSTVValues.eDSTVType)2):
                    {
                        if (Common.GetPlanes(MyBeam, ref m_WorkingPlanes, 0.0, m_ManualGauge > 0 ? m_ManualGauge : MyBeam.GetProfType().GetDSTVValues().W1))
                        {
                            m_ErrorMessageDataFind = m_ErrorMessageDataFind + "WorkingPlanes Found\r\n";
                            m_FoundData = true;
                        }
                        else
                        {
                            m_ErrorMessageDataFind = "Error in GetPlanes\r\n";
                        }

                        break;
                    }

                case ((ProfileDSTVValues.eDSTVType)6):
                    {
                        if (Common.GetPlanes(MyBeam, ref m_WorkingPlanes, 0.0, m_ManualGauge > 0 ? m_ManualGauge : MyBeam.GetProfType().GetDSTVValues().B1 / 2))
                        {
                            m_ErrorMessageDataFind = m_ErrorMessageDataFind + "WorkingPlanes Found\r\n";
                            m_FoundData = true;
                        }
                        else
                        {
                            m_ErrorMessageDataFind = "Error in GetPlanes\r\n";
                        }

                        break;
                    }

                default:
                    {
                        // Any other DSTV type leaves m_FoundData false and replaces the message.
                        m_ErrorMessageDataFind = "Profile Type Not Supported\r\n";
                        break;
                    }
            }
        }
    }
}

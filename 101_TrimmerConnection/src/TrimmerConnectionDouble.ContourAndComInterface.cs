/*
 * Cuts a rectangular notch into one end of a beam and declares the COM dispatch interface through
 * which this partial class exposes its settings and entry points. CreateContour builds a rectangle
 * in a local frame and maps it to world space with the supplied coordinate system. It wraps the
 * mapped corners in a polygon, asks the beam to add a multi-contour notch at the chosen end, and
 * records that notch in the shared m_ResultObjects collection. The nested interface fixes one GUID
 * for itself and one dispatch ID for each of its 104 properties and 6 methods. Late-bound callers
 * therefore reach every member by number, and early-bound callers by its fixed position.
 */
using ASBaseLibrary;
using AstSTEELAUTOMATIONLib;
using DSCGEOMCOMLib;
using DSCODBCCOMLib;
using Microsoft.VisualBasic;
using System;
using System.Runtime.InteropServices;
using static ASBaseLibrary.ConstructionHelpers;

namespace TrimmerConnection
{
    public partial class TrimmerConnectionDouble : ASRuleBase, TrimmerConnectionDouble._TrimmerConnectionDouble
    {
        /// <summary>
        /// Builds the rectangle in the plane z = 0 of the local frame, with its first corner at the
        /// local origin, Width along local X and Depth along local Y. Where the notch sits and
        /// which way it extends therefore depend only on how the caller sets up CS. The notch goes
        /// onto SecMem at the end tempEnd. Nothing is returned: the lasting effects are the notch
        /// on the beam and one new entry in m_ResultObjects.
        /// </summary>
        private void CreateContour(StraightBeam SecMem, double Width, double Depth, CS3d CS, eBeamEnd tempEnd)
        {
            Role Role;
            BeamMultiContourNotch Contour;

            // Collects the corners in the fixed order P1, P2, P3, P4, so each point shares a side
            // of the rectangle with the point before it.
            Point3dArray PArray = new Point3dArray();
            Point3d P1 = new Point3d();
            Point3d P2 = new Point3d();
            Point3d P3 = new Point3d();
            Point3d P4 = new Point3d();

            // Example: Width 40 and Depth 25 give local corners (0,0,0), (40,0,0), (40,25,0) and
            // (0,25,0), which trace the edge of a 40 by 25 rectangle without crossing. Width and
            // Depth are used as given. A negative value puts the rectangle on the negative side of
            // that local axis, and a zero value makes pairs of corners coincide.
            P1.Create(0, 0, 0);
            P2.Create(Width, 0, 0);
            P3.Create(Width, Depth, 0);
            P4.Create(0, Depth, 0);

            // Every corner is mapped by the same matrix, so the rectangle keeps its size and right
            // angles only if the matrix is a rigid transform. The points are transformed before
            // they are added to the array, so the polygon below is built from the mapped positions
            // rather than the local ones.
            P1.TransformBy(CS.Matrix3d);
            P2.TransformBy(CS.Matrix3d);
            P3.TransformBy(CS.Matrix3d);
            P4.TransformBy(CS.Matrix3d);

            PArray.Add(P1);
            PArray.Add(P2);
            PArray.Add(P3);
            PArray.Add(P4);


            // The polygon receives all four corners from the array in a single call, in the order
            // the array holds them.
            AugPolygon3d Boolpoly = new AugPolygon3d();
            Boolpoly.AppendVertices(PArray);

            // The role's class type is the notch class, matching the kind of feature created on
            // the next line; it is built with the name "Not_Visible".
            Role = ConstructRole("Not_Visible", eClassType.kBeamMultiContourNotch, false);
            // The cast goes through object so the compiler accepts converting the polygon to the
            // automation library's IAugPolygon3d interface. The check then happens at run time
            // against the COM object, and an InvalidCastException is thrown if the object does not
            // support that interface.
            Contour = SecMem.addBeamMultiContourNotch(Role, tempEnd, (AstSTEELAUTOMATIONLib.IAugPolygon3d)(object)Boolpoly);
            // Each call adds exactly one entry to the shared list, with no check for an earlier
            // notch at the same end, so repeated calls for one end add repeated entries.
            m_ResultObjects.Add(Contour);
        }

        /// <summary>
        /// The fixed GUID is the interface identifier COM clients bind to, and ComVisible exposes
        /// the interface to COM whatever the assembly default is. The interface is dual by default,
        /// so early-bound clients depend on member order and late-bound clients depend on the
        /// dispatch IDs. Changing the GUID, reordering members or renumbering them breaks clients
        /// built against the current layout.
        /// </summary>
        [Guid("c71468c7-7059-4de8-bcc4-3661baf0cae3")]
        [ComVisible(true)]
        public interface _TrimmerConnectionDouble
        {
            /// <summary>
            /// Each property carries its dispatch ID on the property itself and repeats the same
            /// number on both accessors, so getter and setter share one ID for IDispatch callers. A
            /// new property needs an ID not already used anywhere in this interface.
            /// </summary>
            [DispId(1)]
            string CleatAltMaterial
            {
                [DispId(1)]
                get;
                [DispId(1)]
                set;
            }

            [DispId(2)]
            string CleatAltCoating
            {
                [DispId(2)]
                get;
                [DispId(2)]
                set;
            }

            [DispId(3)]
            string CleatAltName
            {
                [DispId(3)]
                get;
                [DispId(3)]
                set;
            }

            [DispId(4)]
            string CleatAltCommodity
            {
                [DispId(4)]
                get;
                [DispId(4)]
                set;
            }

            [DispId(5)]
            string CleatAltModelRole
            {
                [DispId(5)]
                get;
                [DispId(5)]
                set;
            }

            [DispId(6)]
            string CleatAltOthers
            {
                [DispId(6)]
                get;
                [DispId(6)]
                set;
            }

            /// <summary>
            /// Boolean properties are marshaled to COM as VARIANT_BOOL, where true is -1. A
            /// scripting client that compares one of these flags with 1 will not see true.
            /// </summary>
            [DispId(7)]
            bool IsEqualAngle
            {
                [DispId(7)]
                get;
                [DispId(7)]
                set;
            }

            [DispId(8)]
            bool IsEqualAngle2
            {
                [DispId(8)]
                get;
                [DispId(8)]
                set;
            }

            [DispId(9)]
            bool StandardCleat
            {
                [DispId(9)]
                get;
                [DispId(9)]
                set;
            }

            [DispId(10)]
            string TrimmerCleatClass
            {
                [DispId(10)]
                get;
                [DispId(10)]
                set;
            }

            [DispId(11)]
            string TrimmerCleatClass2
            {
                [DispId(11)]
                get;
                [DispId(11)]
                set;
            }

            [DispId(12)]
            string TrimmerCleatSize
            {
                [DispId(12)]
                get;
                [DispId(12)]
                set;
            }

            [DispId(13)]
            string TrimmerCleatSize2
            {
                [DispId(13)]
                get;
                [DispId(13)]
                set;
            }

            [DispId(14)]
            bool SwapCleatSide
            {
                [DispId(14)]
                get;
                [DispId(14)]
                set;
            }

            [DispId(15)]
            bool SwapCleatOrient
            {
                [DispId(15)]
                get;
                [DispId(15)]
                set;
            }

            [DispId(16)]
            bool SwapCleatOrient2
            {
                [DispId(16)]
                get;
                [DispId(16)]
                set;
            }

            [DispId(17)]
            double FixingBoltCentres
            {
                [DispId(17)]
                get;
                [DispId(17)]
                set;
            }

            [DispId(18)]
            double OffsetCleat
            {
                [DispId(18)]
                get;
                [DispId(18)]
                set;
            }

            [DispId(19)]
            double BackMarkSecondary
            {
                [DispId(19)]
                get;
                [DispId(19)]
                set;
            }

            [DispId(20)]
            double BackMarkSecondary2
            {
                [DispId(20)]
                get;
                [DispId(20)]
                set;
            }

            [DispId(21)]
            double BackMarkMain
            {
                [DispId(21)]
                get;
                [DispId(21)]
                set;
            }

            [DispId(22)]
            double EdgeDistanceTop
            {
                [DispId(22)]
                get;
                [DispId(22)]
                set;
            }

            [DispId(23)]
            double EdgeDistanceBottom
            {
                [DispId(23)]
                get;
                [DispId(23)]
                set;
            }

            [DispId(24)]
            bool BoltInvertMain1
            {
                [DispId(24)]
                get;
                [DispId(24)]
                set;
            }

            [DispId(25)]
            bool BoltInvertMain2
            {
                [DispId(25)]
                get;
                [DispId(25)]
                set;
            }

            [DispId(26)]
            bool BoltInvertSec1
            {
                [DispId(26)]
                get;
                [DispId(26)]
                set;
            }

            [DispId(27)]
            bool BoltInvertSec2
            {
                [DispId(27)]
                get;
                [DispId(27)]
                set;
            }

            [DispId(28)]
            string MainMemberName
            {
                [DispId(28)]
                get;
                [DispId(28)]
                set;
            }

            [DispId(29)]
            string SecMember1Name
            {
                [DispId(29)]
                get;
                [DispId(29)]
                set;
            }

            [DispId(30)]
            string SecMember2Name
            {
                [DispId(30)]
                get;
                [DispId(30)]
                set;
            }

            [DispId(31)]
            bool HotRolledExist
            {
                [DispId(31)]
                get;
                [DispId(31)]
                set;
            }

            [DispId(32)]
            bool WCPExist1
            {
                [DispId(32)]
                get;
                [DispId(32)]
                set;
            }

            [DispId(33)]
            bool WCPExist2
            {
                [DispId(33)]
                get;
                [DispId(33)]
                set;
            }

            [DispId(34)]
            string SecEndSetout1
            {
                [DispId(34)]
                get;
                [DispId(34)]
                set;
            }

            /// <summary>
            /// Clearance1 is an int, so a COM client can only pass whole numbers here, even though
            /// most other distances in this interface are doubles.
            /// </summary>
            [DispId(35)]
            int Clearance1
            {
                [DispId(35)]
                get;
                [DispId(35)]
                set;
            }

            [DispId(36)]
            string EndDistance1
            {
                [DispId(36)]
                get;
                [DispId(36)]
                set;
            }

            [DispId(37)]
            bool UseCSKBoltSec
            {
                [DispId(37)]
                get;
                [DispId(37)]
                set;
            }

            [DispId(38)]
            bool UseRCR
            {
                [DispId(38)]
                get;
                [DispId(38)]
                set;
            }

            [DispId(39)]
            string SecEndSetout2
            {
                [DispId(39)]
                get;
                [DispId(39)]
                set;
            }

            [DispId(40)]
            int Clearance2
            {
                [DispId(40)]
                get;
                [DispId(40)]
                set;
            }

            /// <summary>
            /// EndDistance2 is an int while its counterpart EndDistance1 (ID 36) is a string. Code
            /// that copies a value from one side's settings to the other must convert between text
            /// and number.
            /// </summary>
            [DispId(41)]
            int EndDistance2
            {
                [DispId(41)]
                get;
                [DispId(41)]
                set;
            }

            [DispId(42)]
            bool UseCSKBoltSec2
            {
                [DispId(42)]
                get;
                [DispId(42)]
                set;
            }

            /// <summary>
            /// The plate settings from here to ID 46 are doubles, so unlike the int clearances
            /// above they accept fractional values from COM clients.
            /// </summary>
            [DispId(43)]
            double HPlateThickness
            {
                [DispId(43)]
                get;
                [DispId(43)]
                set;
            }

            [DispId(44)]
            double HPlateWidth
            {
                [DispId(44)]
                get;
                [DispId(44)]
                set;
            }

            [DispId(45)]
            double HPlateEndDistance
            {
                [DispId(45)]
                get;
                [DispId(45)]
                set;
            }

            [DispId(46)]
            double HPlateHoleDia
            {
                [DispId(46)]
                get;
                [DispId(46)]
                set;
            }

            [DispId(47)]
            string AutoFormDirection
            {
                [DispId(47)]
                get;
                [DispId(47)]
                set;
            }

            [DispId(48)]
            string BoltArrangement
            {
                [DispId(48)]
                get;
                [DispId(48)]
                set;
            }

            /// <summary>
            /// TypePBoltDiameter, TypePBoltCentres and TypeWNumberOfBolts are strings despite
            /// holding sizes and counts. Any arithmetic on them needs a conversion, which fails on
            /// text that is not a number.
            /// </summary>
            [DispId(49)]
            string TypePBoltDiameter
            {
                [DispId(49)]
                get;
                [DispId(49)]
                set;
            }

            [DispId(50)]
            string TypePBoltCentres
            {
                [DispId(50)]
                get;
                [DispId(50)]
                set;
            }

            [DispId(51)]
            string TypeWNumberOfBolts
            {
                [DispId(51)]
                get;
                [DispId(51)]
                set;
            }

            [DispId(52)]
            string CleatPrefix
            {
                [DispId(52)]
                get;
                [DispId(52)]
                set;
            }

            [DispId(53)]
            string PackPlatePrefix
            {
                [DispId(53)]
                get;
                [DispId(53)]
                set;
            }

            [DispId(54)]
            string Lot_Phase
            {
                [DispId(54)]
                get;
                [DispId(54)]
                set;
            }

            [DispId(55)]
            string CleatMaterial
            {
                [DispId(55)]
                get;
                [DispId(55)]
                set;
            }

            [DispId(56)]
            string CleatCoating
            {
                [DispId(56)]
                get;
                [DispId(56)]
                set;
            }

            [DispId(57)]
            string CleatName
            {
                [DispId(57)]
                get;
                [DispId(57)]
                set;
            }

            [DispId(58)]
            string CleatCommodity
            {
                [DispId(58)]
                get;
                [DispId(58)]
                set;
            }

            [DispId(59)]
            string CleatModelRole
            {
                [DispId(59)]
                get;
                [DispId(59)]
                set;
            }

            [DispId(60)]
            string CleatOthers
            {
                [DispId(60)]
                get;
                [DispId(60)]
                set;
            }

            [DispId(61)]
            string SpecialPartMaterial
            {
                [DispId(61)]
                get;
                [DispId(61)]
                set;
            }

            [DispId(62)]
            string SpecialPartCoating
            {
                [DispId(62)]
                get;
                [DispId(62)]
                set;
            }

            [DispId(63)]
            string SpecialPartName
            {
                [DispId(63)]
                get;
                [DispId(63)]
                set;
            }

            [DispId(64)]
            string SpecialPartCommodity
            {
                [DispId(64)]
                get;
                [DispId(64)]
                set;
            }

            [DispId(65)]
            string SpecialPartModelRole
            {
                [DispId(65)]
                get;
                [DispId(65)]
                set;
            }

            [DispId(66)]
            string SpecialPartOthers
            {
                [DispId(66)]
                get;
                [DispId(66)]
                set;
            }

            [DispId(67)]
            string FormedEndMaterial
            {
                [DispId(67)]
                get;
                [DispId(67)]
                set;
            }

            [DispId(68)]
            string FormedEndCoating
            {
                [DispId(68)]
                get;
                [DispId(68)]
                set;
            }

            [DispId(69)]
            string FormedEndName
            {
                [DispId(69)]
                get;
                [DispId(69)]
                set;
            }

            [DispId(70)]
            string FormedEndCommodity
            {
                [DispId(70)]
                get;
                [DispId(70)]
                set;
            }

            [DispId(71)]
            string FormedEndModelRole
            {
                [DispId(71)]
                get;
                [DispId(71)]
                set;
            }

            [DispId(72)]
            string FormedEndOthers
            {
                [DispId(72)]
                get;
                [DispId(72)]
                set;
            }

            [DispId(73)]
            string PackPlateMaterial
            {
                [DispId(73)]
                get;
                [DispId(73)]
                set;
            }

            [DispId(74)]
            string PackPlateCoating
            {
                [DispId(74)]
                get;
                [DispId(74)]
                set;
            }

            [DispId(75)]
            string PackPlateName
            {
                [DispId(75)]
                get;
                [DispId(75)]
                set;
            }

            [DispId(76)]
            string PackPlateCommodity
            {
                [DispId(76)]
                get;
                [DispId(76)]
                set;
            }

            [DispId(77)]
            string PackPlateModelRole
            {
                [DispId(77)]
                get;
                [DispId(77)]
                set;
            }

            [DispId(78)]
            string PackPlateOthers
            {
                [DispId(78)]
                get;
                [DispId(78)]
                set;
            }

            [DispId(79)]
            string BoltType
            {
                [DispId(79)]
                get;
                [DispId(79)]
                set;
            }

            [DispId(80)]
            string BoltGrade
            {
                [DispId(80)]
                get;
                [DispId(80)]
                set;
            }

            [DispId(81)]
            string BoltAssembly
            {
                [DispId(81)]
                get;
                [DispId(81)]
                set;
            }

            [DispId(82)]
            string BoltCoating
            {
                [DispId(82)]
                get;
                [DispId(82)]
                set;
            }

            [DispId(83)]
            string BoltModelRole
            {
                [DispId(83)]
                get;
                [DispId(83)]
                set;
            }

            [DispId(84)]
            string NSPackPlateMaterial
            {
                [DispId(84)]
                get;
                [DispId(84)]
                set;
            }

            [DispId(85)]
            string NSPackPlateCoating
            {
                [DispId(85)]
                get;
                [DispId(85)]
                set;
            }

            [DispId(86)]
            string NSPackPlateName
            {
                [DispId(86)]
                get;
                [DispId(86)]
                set;
            }

            [DispId(87)]
            string NSPackPlateCommodity
            {
                [DispId(87)]
                get;
                [DispId(87)]
                set;
            }

            [DispId(88)]
            string NSPackPlateModelRole
            {
                [DispId(88)]
                get;
                [DispId(88)]
                set;
            }

            [DispId(89)]
            string NSPackPlateOthers
            {
                [DispId(89)]
                get;
                [DispId(89)]
                set;
            }

            [DispId(90)]
            string UW_WeldType
            {
                [DispId(90)]
                get;
                [DispId(90)]
                set;
            }

            [DispId(91)]
            string UW_SurfaceShape
            {
                [DispId(91)]
                get;
                [DispId(91)]
                set;
            }

            [DispId(92)]
            string UW_WeldPreparation
            {
                [DispId(92)]
                get;
                [DispId(92)]
                set;
            }

            [DispId(93)]
            double UW_Thickness
            {
                [DispId(93)]
                get;
                [DispId(93)]
                set;
            }

            [DispId(94)]
            string LW_WeldType
            {
                [DispId(94)]
                get;
                [DispId(94)]
                set;
            }

            [DispId(95)]
            string LW_SurfaceShape
            {
                [DispId(95)]
                get;
                [DispId(95)]
                set;
            }

            [DispId(96)]
            string LW_WeldPreparation
            {
                [DispId(96)]
                get;
                [DispId(96)]
                set;
            }

            [DispId(97)]
            double LW_Thickness
            {
                [DispId(97)]
                get;
                [DispId(97)]
                set;
            }

            [DispId(98)]
            double LW_DistFromUpper
            {
                [DispId(98)]
                get;
                [DispId(98)]
                set;
            }

            [DispId(99)]
            string WeldLocation
            {
                [DispId(99)]
                get;
                [DispId(99)]
                set;
            }

            [DispId(100)]
            double WeldSingleLength
            {
                [DispId(100)]
                get;
                [DispId(100)]
                set;
            }

            /// <summary>
            /// WeldContinuous is an int rather than a bool, so this interface lets a client pass
            /// values other than zero and one.
            /// </summary>
            [DispId(101)]
            int WeldContinuous
            {
                [DispId(101)]
                get;
                [DispId(101)]
                set;
            }

            [DispId(102)]
            string WeldText
            {
                [DispId(102)]
                get;
                [DispId(102)]
                set;
            }

            [DispId(103)]
            bool MetsecExist
            {
                [DispId(103)]
                get;
                [DispId(103)]
                set;
            }

            [DispId(104)]
            bool PackPlateTabExist
            {
                [DispId(104)]
                get;
                [DispId(104)]
                set;
            }

            /// <summary>
            /// The properties use IDs 1 through 104 and the methods continue with 105 through 110.
            /// A member added anywhere in the interface must take a number outside 1 to 110, or two
            /// members will share one dispatch ID.
            /// </summary>
            [DispId(105)]
            void Query(AstUI pAstUI);

            /// <summary>
            /// The feature name comes back through the ref parameter, separately from the bool
            /// result. A COM client must therefore pass a variable it can read after the call, not
            /// a literal.
            /// </summary>
            [DispId(106)]
            bool GetFeatureName(ref string FeatureName);

            [DispId(107)]
            void CreateObjects();

            [DispId(108)]
            void GetUserPages(RulePageArray pagesRet, PropertySheetData pPropSheetData);

            /// <summary>
            /// Both ref strings are optional with an empty-string default, so COM clients may leave
            /// them out. Because they are passed by reference, the method can hand back a caption
            /// and an error text beside its bool result. Validations takes the caption first and
            /// the error text second.
            /// </summary>
            [DispId(109)]
            bool Validations(StraightBeam MainMember, StraightBeam SecondaryMember, [Optional, DefaultParameterValue("")] ref string ErrorMsgBoxCaption, [Optional, DefaultParameterValue("")] ref string ErrorString);

            /// <summary>
            /// Takes one main member and two secondary members. Its optional ref strings come in
            /// the opposite order to those of Validations, error text first and caption second. A
            /// caller that passes arguments by position must not reuse the order it uses for
            /// Validations, or the caption and the message will swap.
            /// </summary>
            [DispId(110)]
            bool validation2(StraightBeam Mainmember, StraightBeam SecondaryMember1, StraightBeam SecondaryMember2, [Optional, DefaultParameterValue("")] ref string ErrorString, [Optional, DefaultParameterValue("")] ref string ErrorMsgBoxCaption);
        }
    }
}

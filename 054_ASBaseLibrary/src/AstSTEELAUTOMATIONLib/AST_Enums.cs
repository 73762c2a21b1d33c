/*
 * Declares the enums and COM interfaces through which managed code talks to the steel automation
 * and geometry COM libraries. The enums carry the integer codes those libraries exchange, so each
 * member's numeric value, whether written out or implied by its position, must stay as it is. The
 * interfaces are ComImport and TypeIdentifier declarations: the runtime supplies every method body
 * and routes each call into the COM object by its DispId or by its slot order, so member order and
 * DispIds must match the type library. Objects returned by one interface feed another: a beam
 * yields ICS3d frames and an IProfType, and a modeler returns an IPoint3dArray of points.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace AstSTEELAUTOMATIONLib
{
    #region "External COM Interfaces converted to Interop"

    #region "STEELAUTOMATION...tlb"


    // Contact.cs

    [Guid("A9ADE88F-B357-4475-9509-47EF45912D3B"), TypeIdentifier("8FDE0B26-205F-4704-AAA7-AFC7870641DA", "AstSTEELAUTOMATIONLib.eBeamEnd")]
    public enum eBeamEnd
    {
        /// <summary>
        /// Values are implied by position: kBeamMiddle = 0, kBeamStart = 1, kBeamEnd = 2, so
        /// inserting or reordering members changes the codes passed to COM.
        /// </summary>
        kBeamMiddle,
        kBeamStart,
        kBeamEnd
    }

    // BodyContext.cs

    [Guid("838B4F00-90F5-4180-A33C-C02CE985F0B4"), TypeIdentifier("8FDE0B26-205F-4704-AAA7-AFC7870641DA", "AstSTEELAUTOMATIONLib.eBodyContext")]
    public enum eBodyContext
    {
        /// <summary>
        /// Implicit values run from 0 (kBodyNormal) to 14 (kBodyUnNotchedHullBox); kBodyNC, for
        /// example, is 13 because it is the fourteenth member.
        /// </summary>
        kBodyNormal,
        kBodyDetailed,
        kBodyHull,
        kBodyUnNotched,
        kBodyNotchedHullBox,
        kBodySymbol,
        kBodyCollision,
        kBodyDetailing,
        kbodyExactDetailing,
        kBodyOverviewDetailing,
        kBodyOverviewDetailingExact,
        kBodyGTENormal,
        kBodyGTEDetailed,
        kBodyNC,
        kBodyUnNotchedHullBox
    }


    // ClassType.cs

    [Guid("ADC228B4-AD47-4C1F-B5C2-0C83330B69A2"), TypeIdentifier("8FDE0B26-205F-4704-AAA7-AFC7870641DA", "AstSTEELAUTOMATIONLib.eClassType")]
    public enum eClassType
    {
        /// <summary>
        /// Codes are explicit and sparse, and kUnknownClass = 0 is also the value a
        /// zero-initialized eClassType field holds.
        /// </summary>
        kUnknownClass = 0,
        kAreaObjectClass = 29,
        kOpeningObjectClass = 30,
        kCamera = 90,
        kBeamClass = 200,
        kBeamStraightClass = 203,
        kBeamShorteningClass = 206,
        kBeamNotchStdClass = 210,
        kBeamContourNotchClass = 212,
        kBeamMultiContourNotch = 213,
        kBeamBentClass = 214,
        kBeamUnfoldedClass = 215,
        kBeamCompoundClass = 216,
        kBeamStraightCompoundClass = 217,
        kBeamPolyClass = 218,
        kBeamNotchExClass = 219,
        kConcreteBeamClass = 220,
        kTimberBeam = 221,
        kConcreteBeamBentClass = 223,
        /// <summary>
        /// This member carries 376 although it sits among the beam codes; COM receives the number,
        /// not the position, so moving the line changes nothing while editing the number does.
        /// </summary>
        kExternalConElement = 376,
        kTaperedBeamClass = 225,
        kPlateClass = 300,
        kPlateFeatVertChamfer = 303,
        kPlateFeatVertFillet = 304,
        kPlateFeatContour = 305,
        kPlateContourNotch = 306,
        kPlateWeldingPreparation = 308,
        kPlateWeldingBevel = 309,
        kPlateWeldingFillet = 310,
        kPlateFoldClass = 312,
        kPlateFoldRelationClass = 313,
        kPlateFoldedClass = 314,
        kGratingClass = 315,
        kWallClass = 335,
        kSlabClass = 336,
        kFootingIsolated = 337,
        kBoltPattern = 400,
        kScrewBoltPattern = 401,
        kCircleScrewBoltPattern = 402,
        kCountableScrewBoltPattern = 403,
        kFinitrectScrewBoltPattern = 404,
        kInfinitrectScrewBoltPattern = 405,
        kInfinitmidScrewBoltPattern = 406,
        kAnchorPattern = 407,
        kStructuralMultipleSimpleFrame = 501,
        kStructuralSingle3GFrameSymm = 505,
        kStructuralMultipleTowerFrame = 507,
        kStructuralSingleSlopeFrame = 508,
        kStructuralBox = 511,
        kObjectExternal = 512,
        kWeldPattern = 800,
        kAstWeldLevel1 = 801,
        kAstWeldStraight = 803,
        kHoleFeat = 1000,
        kHoleBeam = 1001,
        kHolePlate = 1002,
        kConnector = 1070,
        kSpecialPartWithBlock = 1100,
        kUserDefinedCS = 1204,
        kUserDefinedPoint = 1205
    }


    // FilletType.cs

    [Guid("1F049ABA-D990-4C97-AB3A-354397AE3F76"), TypeIdentifier("8FDE0B26-205F-4704-AAA7-AFC7870641DA", "AstSTEELAUTOMATIONLib.eFilletTypes")]
    public enum eFilletTypes
    {
        /// <summary>
        /// Implied values are 0, 1 and 2, so a zero-initialized eFilletTypes reads as
        /// kFillet_Convex rather than kFillet_Undefined, which is 2.
        /// </summary>
        kFillet_Convex,
        kFillet_Concav,
        kFillet_Undefined
    }


    // GUIDimension.cs

    [Guid("963B6C0E-E4E6-426C-A259-06F17B9A5F46"), TypeIdentifier("8FDE0B26-205F-4704-AAA7-AFC7870641DA", "AstSTEELAUTOMATIONLib.eGUIDimension")]
    public enum eGUIDimension
    {
        /// <summary>
        /// By position kStandard = 0, kBig = 1 and kCustom = 2.
        /// </summary>
        kStandard,
        kBig,
        kCustom
    }


    // HoleType.cs

    [Guid("FF0DA3A8-7F1D-4066-BC06-EDEAFEADBD05"), TypeIdentifier("8FDE0B26-205F-4704-AAA7-AFC7870641DA", "AstSTEELAUTOMATIONLib.eHoleType")]
    public enum eHoleType
    {
        /// <summary>
        /// Numbering starts at 1, so default(eHoleType), which is 0, matches no named member, and a
        /// cast from an unchecked integer can also yield an unnamed value.
        /// </summary>
        kHole = 1,
        kSlottedHole = 2,
        kCounterSunk = 3,
        kBlindHole = 4,
        kThreadHole = 5,
        kSunkBolt = 6,
        kPunchMark = 7
    }


    // ProfCommonData.cs

    [Guid("D46DECA1-B4F6-485B-9482-AF26292B38B1"), TypeIdentifier("8FDE0B26-205F-4704-AAA7-AFC7870641DA", "AstSTEELAUTOMATIONLib.eProfCommonData")]
    public enum eProfCommonData
    {
        /// <summary>
        /// Numbering starts at 1, so 0 has no name; each member is a selector passed to
        /// IProfType.getGeometricalData, which returns one double per call.
        /// </summary>
        kProfHeight = 1,
        kWidth = 2,
        kWeb = 3,
        kFlange = 4,
        kRadiusWeb = 5,
        kRadiusFlange = 6,
        kFlangeWx1 = 7,
        kFlangeWx2 = 8,
        kFlangeWy1 = 9,
        kFlangeWy2 = 10,
        kFlangeWy3 = 11,
        kEx = 12,
        kEy = 13,
        kExWeb = 14,
        kRadiusInner = 15,
        kFlangeBottom = 16,
        kWidthBottom = 17
    }


    // ProfRefAxis.cs

    [Guid("FFB99754-2528-4BD6-BB0C-7F5D17AF35DA"), TypeIdentifier("8FDE0B26-205F-4704-AAA7-AFC7870641DA", "AstSTEELAUTOMATIONLib.eProfRefAxis")]
    public enum eProfRefAxis
    {
        /// <summary>
        /// The first nine values form a 3 by 3 grid numbered row by row, value = row * 3 + column,
        /// with rows upper, middle (kMidLeft, kSysSys, kMidRight) and lower, and columns left, Sys
        /// and right; for example kMidRight = 1 * 3 + 2 = 5 and kLowerSys = 2 * 3 + 1 = 7, while
        /// kContourCenter follows at 9.
        /// </summary>
        kUpperLeft = 0,
        kUpperSys = 1,
        kUpperRight = 2,
        kMidLeft = 3,
        kSysSys = 4,
        kMidRight = 5,
        kLowerLeft = 6,
        kLowerSys = 7,
        kLowerRight = 8,
        kContourCenter = 9,
        /// <summary>
        /// Each web value is 100 above the Sys value of its row: kUpperSys 1 gives 101, kSysSys 4
        /// gives 104, kLowerSys 7 gives 107.
        /// </summary>
        kUpperWeb = 101,
        kSysWeb = 104,
        kLowerWeb = 107
    }


    // UIErrorCodes.cs

    [Guid("75352965-25FC-496D-94E5-B78A1FC6483D"), TypeIdentifier("8FDE0B26-205F-4704-AAA7-AFC7870641DA", "AstSTEELAUTOMATIONLib.eUIErrorCodes")]
    public enum eUIErrorCodes
    {
        /// <summary>
        /// Implied codes run from 0 to 6, so kUINormal = 0 is the default and kUINoResult = 6.
        /// </summary>
        kUINormal,
        kUIError,
        kUICancel,
        kUIRejected,
        kUIKwd,
        kUIInputTruncated,
        kUINoResult
    }


    // Beam.cs

    [Guid("9A1B4FB3-38D2-41F2-BBDC-52959E7CE841"), TypeIdentifier]
    [ComImport()]
    public interface IBeam : IEqualPartObject
    {
        // Get the physical CS for predictable start position along axis
        [DispId(301), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ICS3d getSysCSEnd();
        /// <summary>
        /// Start-side counterpart of getSysCSEnd, dispatched through DispId 302; both return an
        /// ICS3d whose Origin, XAxis, YAxis and Matrix3d can then be read.
        /// </summary>
        [DispId(302), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ICS3d getSysCSStart();

        // get the length of the predictable start offset (get the length of the end offset by subtracting 
        // the start offset from the length of the system line)
        [DispId(204)]
        double StartLengthOffset { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }

        // get always the arrangement of the profile, if the user defined the common point horizontal too, 
        // the profile is handled as if it were a vertical profile, the common point is not used, the cross 
        // section get mirrored
        [DispId(226)]
        Boolean CrossSectionMirrored { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [param: In] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }

        // note this CS changes even in DETAIL-body (for example mapping)!!!!
        [DispId(229)]
        ICS3d PhysicalCSStart { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }

        // note this CS changes even in DETAIL-body (for example mapping)!!!!
        [DispId(230)]
        ICS3d PhysicalCSEnd { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }

        // note this CS changes even in DETAIL-body (for example mapping)!!!!
        [DispId(231)]
        ICS3d PhysicalCSMid { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }
        /// <summary>
        /// Returns an IProfType, the interface through which section dimensions are read with
        /// getGeometricalData and names with getKey or getSectionName.
        /// </summary>
        [DispId(314), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IProfType getProfType();
        /// <summary>
        /// Takes one eProfRefAxis code, such as kSysSys (4) or kUpperWeb (101), and hands back a
        /// point and a direction through out parameters; the method itself returns nothing.
        /// </summary>
        [DispId(329), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void getRefAxisWCS([In] eProfRefAxis refAxis, [MarshalAs(UnmanagedType.Interface)] out IPoint3d ptWCS, [MarshalAs(UnmanagedType.Interface)] out IVector3d vDir);
    }

    // BentBeam.cs

    [Guid("FA36F81A-A24D-460C-9D42-3E1A31FBE93C"), TypeIdentifier]
    [ComImport()]
    public interface IBentBeam : IBentBeamBase
    {
        // gets the max and min physical pos of the system line (note on the system line CAD's coord sys)
        [DispId(317), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void getPhysMinMaxPointOnSystemline([MarshalAs(UnmanagedType.Interface)] out IPoint3d pMin, [MarshalAs(UnmanagedType.Interface)] out IPoint3d pMax, [MarshalAs(UnmanagedType.Interface)] out IPoint3d pMid);
    }

    // CS3d.cs

    [Guid("71E3D9ED-E905-4579-B276-4D87F0CB7783"), TypeIdentifier]
    [ComImport()]
    public interface ICS3d
    {
        /// <summary>
        /// Each property here has a getter and a setter that each cross into COM, so setting Origin
        /// and then XAxis takes two separate calls.
        /// </summary>
        [DispId(1)]
        IPoint3d Origin { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [param: In, MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }

        [DispId(2)]
        IVector3d XAxis { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [param: In, MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }

        [DispId(3)]
        IVector3d YAxis { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [param: In, MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }

        /// <summary>
        /// Late-bound callers reach this property by DispId 5, so renaming it leaves their dispatch
        /// intact while changing the number does not.
        /// </summary>
        [DispId(5)]
        IMatrix3d Matrix3d { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [param: In, MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }
    }

    // AstModeler.cs

    #region AstModeler

    [Guid("E588FCAD-048D-4A32-B22A-B307994274F0"), TypeIdentifier]
    [ComImport()]
    public interface IAstModeler
    {
        /// <summary>
        /// Takes one ILine3d and returns the intersection points as an IPoint3dArray, which callers
        /// can index or walk with foreach.
        /// </summary>
        [DispId(28), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IPoint3dArray intersectWithLine([In, MarshalAs(UnmanagedType.Interface)] ILine3d inLine);
    }
    #endregion

    // AstObject.cs

    #region AstObject

    [Guid("28E03BF4-A5BA-417C-B7DE-3D8C6ED85EAB"), TypeIdentifier]
    [ComImport()]
    public interface IAstObject
    {
        /// <summary>
        /// Returns the object's own eClassType code, for example kPlateClass = 300, as a read-only
        /// property.
        /// </summary>
        [DispId(2)]
        eClassType Type { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }

        /// <summary>
        /// IsKindOf passes a code such as kBeamClass = 200 and gets a bool back, and the test
        /// itself runs on the COM side rather than comparing against Type in managed code.
        /// </summary>
        [DispId(52), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        bool IsKindOf([In] eClassType Type);
    }

    #endregion

    // Filer.cs

    #region Filer

    [Guid("3FAD0005-9B31-47F2-9D18-231B0EB2F6B0"), TypeIdentifier]
    [ComImport()]
    public interface IFiler
    {
        /// <summary>
        /// readVersion returns an int and writeVersion takes one; with readItem and writeItem these
        /// make up the filer passed to IRule.InField and IRule.OutField.
        /// </summary>
        [DispId(53), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        int readVersion();

        [DispId(54), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void writeVersion([In] int nVersion);

        /// <summary>
        /// The value travels as a VARIANT (UnmanagedType.Struct on object), so the managed type of
        /// the returned object depends on the variant the COM side returns, and callers must cast
        /// or convert it.
        /// </summary>
        [DispId(55), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object readItem([In, MarshalAs(UnmanagedType.BStr)] String atStr);

        /// <summary>
        /// Val is marshalled to a VARIANT, so its managed type (int, double, string, bool and so
        /// on) decides the variant type written, while atStr is passed as a BSTR.
        /// </summary>
        [DispId(56), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void writeItem([In, MarshalAs(UnmanagedType.Struct)] object Val, [In, MarshalAs(UnmanagedType.BStr)] string atStr);
    }

    #endregion

    // Rule.cs

    #region IRule

    [Guid("2FCACB31-D4DD-4FFB-B86A-C78B15005750"), TypeIdentifier]
    [ComImport()]
    public interface IRule
    {
        [DispId(1)]
        Joint Joint { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; [param: In, MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }

        [DispId(51), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void Query([In, MarshalAs(UnmanagedType.Interface)] AstUI pAstUI);

        /// <summary>
        /// InField and OutField each take an IFiler, the interface declared above with its version
        /// and item read and write methods.
        /// </summary>
        [DispId(52), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void InField([MarshalAs(UnmanagedType.Interface)] IFiler pFiler);

        [DispId(53), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void OutField([MarshalAs(UnmanagedType.Interface)] IFiler pFiler);

        /// <summary>
        /// The BSTR result is marshalled into a managed string.
        /// </summary>
        [DispId(54), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetTableName();

        [DispId(55), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void CreateObjects();

        /// <summary>
        /// The page array is supplied by the caller as an [In] interface pointer rather than
        /// returned, so the caller creates it before the call.
        /// </summary>
        [DispId(56), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void GetUserPages([In, MarshalAs(UnmanagedType.Interface)] RulePageArray pagesRet, [In, MarshalAs(UnmanagedType.Interface)] PropertySheetData pPropSheetData);

        [DispId(57), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void FreeUserPages();

        [DispId(58), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void GetExportData([In, MarshalAs(UnmanagedType.Interface)] IRuleExportFiler pExportFiler);

        /// <summary>
        /// FeatureName is passed by ref as an [In, Out] BSTR, so the COM side may replace the
        /// string passed in, and the bool return value is separate from that string.
        /// </summary>
        [DispId(59), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        bool GetFeatureName([In, Out, MarshalAs(UnmanagedType.BStr)] ref string FeatureName);

        [DispId(60), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void InvalidFeature([In] int reserved);

        [DispId(61), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        bool ConvertFromHRL([In, MarshalAs(UnmanagedType.Interface)] HRLConvertFiler filer, [In, MarshalAs(UnmanagedType.BStr)] string OldHRLRuleName);
    }

    #endregion

    // Point3dArray.cs

    #region IPoint3dArray

    [ComImport(), Guid("3084948A-846E-45B5-B3C1-D7EA848811BE"), TypeIdentifier]
    public interface IPoint3dArray : IEnumerable
    {
        /// <summary>
        /// DispId 0 marks this indexer as the default member, and Index is marshalled as a VARIANT,
        /// so an int position is passed boxed; inheriting IEnumerable lets foreach walk the points,
        /// with COM interop bridging the enumeration to the object's IEnumVARIANT.
        /// </summary>
        [DispId(0)]
        IPoint3d this[[MarshalAs(UnmanagedType.Struct)] object Index]
        {
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            get;
        }

    }
    #endregion

    // ProfType.cs

    #region IProfType

    [Guid("3F720BEC-C007-4FB6-921C-123058E94352"), TypeIdentifier]
    [ComImport()]
    public interface IProfType
    {
        /// <summary>
        /// Takes one eProfCommonData selector and returns that dimension as a double, so reading
        /// kProfHeight (1) and kWidth (2) takes two calls.
        /// </summary>
        [DispId(4), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        double getGeometricalData([In] eProfCommonData data);

        // the geometry in physical dimensions (resulting from the dimension of the profile besides 
        // considering the optimization in the application table)
        [DispId(13), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IExtents getGeomExtents();
        /// <summary>
        /// getKey and getSectionName each return a BSTR as a managed string.
        /// </summary>
        [DispId(29), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.BStr)]
        String getKey();
        [DispId(37), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.BStr)]
        String getSectionName();

        /// <summary>
        /// All three strings come back through out parameters in one call, unlike getKey and
        /// getSectionName, which return one string each.
        /// </summary>
        [DispId(39), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void getSectionClass([MarshalAs(UnmanagedType.BStr)] out String className, [MarshalAs(UnmanagedType.BStr)] out String RTLName, [MarshalAs(UnmanagedType.BStr)] out String TypeName);
    }
    #endregion

    #endregion
}

namespace DSCGEOMCOMLib
{
    #region "DscGeom_ASSTEEL.tlb"

    // AugPolygon3d.cs

    [Guid("36F7CA87-A51C-418B-87FD-9F4120769627"), ComImport]
    [TypeIdentifier]
    public interface IAugPolygon3d
    {
        /// <summary>
        /// Passes a Matrix3d interface to the COM object, while AppendVertex below takes one
        /// Point3d per call, so adding several vertices takes repeated calls.
        /// </summary>
        [DispId(102), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void TransformBy([In, MarshalAs(UnmanagedType.Interface)] Matrix3d mTransform);

        [DispId(105), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void AppendVertex([In, MarshalAs(UnmanagedType.Interface)] Point3d ptToAppend);
    }

    #endregion

    #endregion
}

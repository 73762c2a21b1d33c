/*
 * Implements a joint rule for the steel-modelling automation library that connects the end of a
 * secondary beam to a main beam. The joint can include a cleat or formed end, optional pack
 * plates, bolt patterns, a weld, an end shortening and notches. The constructor names the defaults
 * and template tables and calls SupplyProperties, which registers every joint property; each
 * public property reads and writes its entry through the base indexer. Query lets the user pick
 * the main beam and then the secondary beam, repeating the secondary pick until Validations passes
 * or the user gives up, and stores both as the joint inputs in that order. CreateObjects reads
 * those inputs back, takes dimensions from CleatMatch.getCleat, builds every part into
 * m_ResultObjects (which CreateContour also appends to) and hands the array to the joint.
 * MemberAvailability's database lookup decides whether the main beam counts as hot rolled, and
 * that flag steers most of the geometric branches.
 */
using ASBaseLibrary;
using AstSTEELAUTOMATIONLib;
using DSCGEOMCOMLib;
using DSCODBCCOMLib;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace TrimmerConnection
{

    /// <summary>
    /// COM registration uses the three GUID constants declared further down. With
    /// ClassInterfaceType.None no class interface is generated, so COM clients reach the members
    /// only through _TrimmerConnection and its fixed DispIds.
    /// </summary>
    [Guid(TrimmerConnection.ClassId), ClassInterface(ClassInterfaceType.None)]
    [ComClass(TrimmerConnection.ClassId, TrimmerConnection.InterfaceId, TrimmerConnection.EventsId)]
    public class TrimmerConnection : ASBaseLibrary.ASRuleBase, TrimmerConnection._TrimmerConnection
    {

        #region 定义属性 Defined properties
        /// <summary>
        /// Each accessor looks up the entry whose name equals the property name and converts the
        /// stored object with the Visual Basic Conversions helpers, so a value stored as another
        /// type is coerced on read. OffsetCleat moves the section pack and the non-standard cleat
        /// back along the joint X axis when the cleat side is swapped on a hot-rolled main. In the
        /// same case it also shifts the main bolt pattern sideways.
        /// </summary>
        public double OffsetCleat { get => Conversions.ToDouble(this[nameof(OffsetCleat)].Value); set => this[nameof(OffsetCleat)].Value = value; }
        /// <summary>
        /// When StandardCleat is false, BackMarkSecondary is copied into CleatMatch.CltGuageLineWeb
        /// after getCleat. Every later offset built from that gauge line then follows the user's
        /// back mark instead of the matched cleat.
        /// </summary>
        public double BackMarkSecondary { get => Conversions.ToDouble(this[nameof(BackMarkSecondary)].Value); set => this[nameof(BackMarkSecondary)].Value = value; }
        /// <summary>
        /// For non-standard cleats this is copied into CleatMatch.CltGuageLineFlang after the
        /// AutoformOut adjustment has already been applied. The back mark therefore replaces the
        /// adjusted value rather than being reduced by the secondary thickness.
        /// </summary>
        public double BackMarkMain { get => Conversions.ToDouble(this[nameof(BackMarkMain)].Value); set => this[nameof(BackMarkMain)].Value = value; }
        /// <summary>
        /// The CleatAlt values dress the cleat built when StandardCleat is false: its material,
        /// coating, denotation, item number, role and note. They are registered kDontSave, so they
        /// are not kept with the joint.
        /// </summary>
        public string CleatAltMaterial { get => Conversions.ToString(this[nameof(CleatAltMaterial)].Value); set => this[nameof(CleatAltMaterial)].Value = value; }
        public string CleatAltCoating { get => Conversions.ToString(this[nameof(CleatAltCoating)].Value); set => this[nameof(CleatAltCoating)].Value = value; }
        public string CleatAltName { get => Conversions.ToString(this[nameof(CleatAltName)].Value); set => this[nameof(CleatAltName)].Value = value; }
        public string CleatAltCommodity { get => Conversions.ToString(this[nameof(CleatAltCommodity)].Value); set => this[nameof(CleatAltCommodity)].Value = value; }
        /// <summary>
        /// Names the role constructed for the non-standard cleat. That role then receives the
        /// straight-beam attributes from EnableBeamAttributes before the cleat is created with it.
        /// </summary>
        public string CleatAltModelRole { get => Conversions.ToString(this[nameof(CleatAltModelRole)].Value); set => this[nameof(CleatAltModelRole)].Value = value; }
        public string CleatAltOthers { get => Conversions.ToString(this[nameof(CleatAltOthers)].Value); set => this[nameof(CleatAltOthers)].Value = value; }
        /// <summary>
        /// CreateObjects writes this after a non-standard cleat is built. It is true when the
        /// created section's width equals its profile height under an exact double comparison. A
        /// standard cleat leaves the previous value untouched.
        /// </summary>
        public bool IsEqualAngle { get => Conversions.ToBoolean(this[nameof(IsEqualAngle)].Value); set => this[nameof(IsEqualAngle)].Value = value; }

        /// <summary>
        /// 是否为标准角钢
        /// </summary>
        public bool StandardCleat { get => Conversions.ToBoolean(this[nameof(StandardCleat)].Value); set => this[nameof(StandardCleat)].Value = value; }

        /// <summary>
        /// 梁式角钢类名
        /// </summary>
        public string TrimmerCleatClass { get => Conversions.ToString(this[nameof(TrimmerCleatClass)].Value); set => this[nameof(TrimmerCleatClass)].Value = value; }

        /// <summary>
        /// 梁式角钢规格名称
        /// </summary>
        public string TrimmerCleatSize { get => Conversions.ToString(this[nameof(TrimmerCleatSize)].Value); set => this[nameof(TrimmerCleatSize)].Value = value; }

        /// <summary>
        /// 是否要更改角钢所在侧
        /// </summary>
        public bool SwapCleatSide { get => Conversions.ToBoolean(this[nameof(SwapCleatSide)].Value); set => this[nameof(SwapCleatSide)].Value = value; }

        /// <summary>
        /// 是否更改角钢方向
        /// </summary>
        public bool SwapCleatOrient { get => Conversions.ToBoolean(this[nameof(SwapCleatOrient)].Value); set => this[nameof(SwapCleatOrient)].Value = value; }

        /// <summary>
        /// 螺栓中心距
        /// </summary>
        public double FixingBoltCentres { get => Conversions.ToDouble(this[nameof(FixingBoltCentres)].Value); set => this[nameof(FixingBoltCentres)].Value = value; }

        /// <summary>
        /// 上端距离
        /// </summary>
        public double EdgeDistanceTop { get => Conversions.ToDouble(this[nameof(EdgeDistanceTop)].Value); set => this[nameof(EdgeDistanceTop)].Value = value; }

        /// <summary>
        /// 下端距离
        /// </summary>
        public double EdgeDistanceBottom { get => Conversions.ToDouble(this[nameof(EdgeDistanceBottom)].Value); set => this[nameof(EdgeDistanceBottom)].Value = value; }

        /// <summary>
        /// 反向主边螺栓
        /// </summary>
        public bool BoltInvertMain { get => Conversions.ToBoolean(this[nameof(BoltInvertMain)].Value); set => this[nameof(BoltInvertMain)].Value = value; }

        /// <summary>
        /// 反向次边螺栓
        /// </summary>
        public bool BoltInvertSec { get => Conversions.ToBoolean(this[nameof(BoltInvertSec)].Value); set => this[nameof(BoltInvertSec)].Value = value; }

        /// <summary>
        /// Hot Rolled Plate Exist
        /// </summary>
        public bool HotRollPlateExist { get => Conversions.ToBoolean(this[nameof(HotRollPlateExist)].Value); set => this[nameof(HotRollPlateExist)].Value = value; }

        /// <summary>
        /// Hot Rolled Exist
        /// </summary>
        public bool HotRolledExist { get => Conversions.ToBoolean(this[nameof(HotRolledExist)].Value); set => this[nameof(HotRolledExist)].Value = value; }

        /// <summary>
        /// WCP是否存在
        /// </summary>
        public bool WCPExist { get => Conversions.ToBoolean(this[nameof(WCPExist)].Value); set => this[nameof(WCPExist)].Value = value; }

        /// <summary>
        /// 次构件端留线
        /// </summary>
        public string SecEndSetout { get => Conversions.ToString(this[nameof(SecEndSetout)].Value); set => this[nameof(SecEndSetout)].Value = value; }

        /// <summary>
        /// Clearance : the clearance in the SecEndSetout is Clearance
        /// </summary>
        public int Clearance { get => Conversions.ToInteger(this[nameof(Clearance)].Value); set => this[nameof(Clearance)].Value = value; }

        /// <summary>
        /// 转为沉头螺栓
        /// </summary>
        public bool UseCSKBoltMain { get => Conversions.ToBoolean(this[nameof(UseCSKBoltMain)].Value); set => this[nameof(UseCSKBoltMain)].Value = value; }

        /// <summary>
        /// Enddistance : the end distance in the SecEndSetout is Enddistance
        /// </summary>
        public int EndDistance { get => Conversions.ToInteger(this["EndDist"].Value); set => this["EndDist"].Value = value; }

        /// <summary>
        /// 使用沉头螺栓
        /// </summary>
        public bool UseCSKBoltSec { get => Conversions.ToBoolean(this[nameof(UseCSKBoltSec)].Value); set => this[nameof(UseCSKBoltSec)].Value = value; }

        /// <summary>
        /// 使用角钢rcr
        /// </summary>
        public bool UseRCR { get => Conversions.ToBoolean(this[nameof(UseRCR)].Value); set => this[nameof(UseRCR)].Value = value; }

        /// <summary>
        /// 自动框定
        /// </summary>
        public string AutoFormDirection { get => Conversions.ToString(this[nameof(AutoFormDirection)].Value); set => this[nameof(AutoFormDirection)].Value = value; }

        /// <summary>
        /// 螺栓布置
        /// </summary>
        public string BoltArrangement { get => Conversions.ToString(this[nameof(BoltArrangement)].Value); set => this[nameof(BoltArrangement)].Value = value; }

        /// <summary>
        /// P型螺栓直径 P-type bolt diameter
        /// </summary>
        public string TypePBoltDiameter { get => Conversions.ToString(this[nameof(TypePBoltDiameter)].Value); set => this[nameof(TypePBoltDiameter)].Value = value; }

        /// <summary>
        /// P型螺栓中心距 P-type bolt centers
        /// </summary>
        public string TypePBoltCentres { get => Conversions.ToString(this[nameof(TypePBoltCentres)].Value); set => this[nameof(TypePBoltCentres)].Value = value; }

        /// <summary>
        /// W型螺栓数量 W type number of bolt
        /// </summary>
        public string TypeWNumberOfBolts { get => Conversions.ToString(this[nameof(TypeWNumberOfBolts)].Value); set => this[nameof(TypeWNumberOfBolts)].Value = value; }

        /// <summary>
        /// HPlateThickness
        /// </summary>
        public double HPlateThickness { get => Conversions.ToDouble(this[nameof(HPlateThickness)].Value); set => this[nameof(HPlateThickness)].Value = value; }

        /// <summary>
        /// HPlateWidth
        /// </summary>
        public double HPlateWidth { get => Conversions.ToDouble(this[nameof(HPlateWidth)].Value); set => this[nameof(HPlateWidth)].Value = value; }

        /// <summary>
        ///  HPlateEndDistance
        /// </summary>
        public double HPlateEndDistance { get => Conversions.ToDouble(this[nameof(HPlateEndDistance)].Value); set => this[nameof(HPlateEndDistance)].Value = value; }

        /// <summary>
        /// HPlateHoleDia
        /// </summary>
        public double HPlateHoleDia { get => Conversions.ToDouble(this[nameof(HPlateHoleDia)].Value); set => this[nameof(HPlateHoleDia)].Value = value; }

        /// <summary>
        /// Used as MainPartPrefix for the cleat in both the standard and the non-standard branch.
        /// </summary>
        public string CleatPrefix { get => Conversions.ToString(this[nameof(CleatPrefix)].Value); set => this[nameof(CleatPrefix)].Value = value; }

        /// <summary>
        /// Used as MainPartPrefix for every pack plate, both the section packs and the two
        /// rectangular plates.
        /// </summary>
        public string PackPlatePrefix { get => Conversions.ToString(this[nameof(PackPlatePrefix)].Value); set => this[nameof(PackPlatePrefix)].Value = value; }

        public string Lot_Phase { get => Conversions.ToString(this[nameof(Lot_Phase)].Value); set => this[nameof(Lot_Phase)].Value = value; }

        /// <summary>
        /// CleatMaterial through CleatOthers are applied to the standard cleat. CleatCommodity is
        /// copied to ItemNumber only when it is not an empty string; an empty value leaves
        /// ItemNumber unset by this code. The same empty-string test guards every other commodity
        /// value.
        /// </summary>
        public string CleatMaterial { get => Conversions.ToString(this[nameof(CleatMaterial)].Value); set => this[nameof(CleatMaterial)].Value = value; }

        public string CleatCoating { get => Conversions.ToString(this[nameof(CleatCoating)].Value); set => this[nameof(CleatCoating)].Value = value; }

        public string CleatName { get => Conversions.ToString(this[nameof(CleatName)].Value); set => this[nameof(CleatName)].Value = value; }

        public string CleatCommodity { get => Conversions.ToString(this[nameof(CleatCommodity)].Value); set => this[nameof(CleatCommodity)].Value = value; }

        /// <summary>
        /// Names the role constructed for the standard cleat before EnableBeamAttributes is applied
        /// to it.
        /// </summary>
        public string CleatModelRole { get => Conversions.ToString(this[nameof(CleatModelRole)].Value); set => this[nameof(CleatModelRole)].Value = value; }

        public string CleatOthers { get => Conversions.ToString(this[nameof(CleatOthers)].Value); set => this[nameof(CleatOthers)].Value = value; }

        public string SpecialPartMaterial { get => Conversions.ToString(this[nameof(SpecialPartMaterial)].Value); set => this[nameof(SpecialPartMaterial)].Value = value; }

        public string SpecialPartCoating { get => Conversions.ToString(this[nameof(SpecialPartCoating)].Value); set => this[nameof(SpecialPartCoating)].Value = value; }

        public string SpecialPartName { get => Conversions.ToString(this[nameof(SpecialPartName)].Value); set => this[nameof(SpecialPartName)].Value = value; }

        public string SpecialPartCommodity { get => Conversions.ToString(this[nameof(SpecialPartCommodity)].Value); set => this[nameof(SpecialPartCommodity)].Value = value; }

        public string SpecialPartModelRole { get => Conversions.ToString(this[nameof(SpecialPartModelRole)].Value); set => this[nameof(SpecialPartModelRole)].Value = value; }

        public string SpecialPartOthers { get => Conversions.ToString(this[nameof(SpecialPartOthers)].Value); set => this[nameof(SpecialPartOthers)].Value = value; }

        /// <summary>
        /// The FormedEnd values dress the formed-end section that replaces the cleat when the
        /// secondary profile is the "HIS WCP" section.
        /// </summary>
        public string FormedEndMaterial { get => Conversions.ToString(this[nameof(FormedEndMaterial)].Value); set => this[nameof(FormedEndMaterial)].Value = value; }

        public string FormedEndCoating { get => Conversions.ToString(this[nameof(FormedEndCoating)].Value); set => this[nameof(FormedEndCoating)].Value = value; }

        public string FormedEndName { get => Conversions.ToString(this[nameof(FormedEndName)].Value); set => this[nameof(FormedEndName)].Value = value; }

        public string FormedEndCommodity { get => Conversions.ToString(this[nameof(FormedEndCommodity)].Value); set => this[nameof(FormedEndCommodity)].Value = value; }

        /// <summary>
        /// Names the straight-beam role for that formed end.
        /// </summary>
        public string FormedEndModelRole { get => Conversions.ToString(this[nameof(FormedEndModelRole)].Value); set => this[nameof(FormedEndModelRole)].Value = value; }

        public string FormedEndOthers { get => Conversions.ToString(this[nameof(FormedEndOthers)].Value); set => this[nameof(FormedEndOthers)].Value = value; }

        /// <summary>
        /// The PackPlate values dress the section-based packs MainPackPlate and SecPackPlate, which
        /// are built only when CleatMatch.PlateName is not "none".
        /// </summary>
        public string PackPlateMaterial { get => Conversions.ToString(this[nameof(PackPlateMaterial)].Value); set => this[nameof(PackPlateMaterial)].Value = value; }

        public string PackPlateCoating { get => Conversions.ToString(this[nameof(PackPlateCoating)].Value); set => this[nameof(PackPlateCoating)].Value = value; }

        public string PackPlateName { get => Conversions.ToString(this[nameof(PackPlateName)].Value); set => this[nameof(PackPlateName)].Value = value; }

        public string PackPlateCommodity { get => Conversions.ToString(this[nameof(PackPlateCommodity)].Value); set => this[nameof(PackPlateCommodity)].Value = value; }

        /// <summary>
        /// Serves as the role for both section packs. The rectangular plates use
        /// NSPackPlateModelRole on the main side and a literal role name on the secondary side
        /// instead.
        /// </summary>
        public string PackPlateModelRole { get => Conversions.ToString(this[nameof(PackPlateModelRole)].Value); set => this[nameof(PackPlateModelRole)].Value = value; }

        public string PackPlateOthers { get => Conversions.ToString(this[nameof(PackPlateOthers)].Value); set => this[nameof(PackPlateOthers)].Value = value; }

        /// <summary>
        /// Bolt type used for both bolt patterns unless a countersunk case replaces it with the
        /// literal "CSK".
        /// </summary>
        public string BoltType { get => Conversions.ToString(this[nameof(BoltType)].Value); set => this[nameof(BoltType)].Value = value; }

        /// <summary>
        /// BoltGrade, BoltAssembly and BoltCoating are applied to both bolt patterns; BoltAssembly
        /// becomes each pattern's BoltSet.
        /// </summary>
        public string BoltGrade { get => Conversions.ToString(this[nameof(BoltGrade)].Value); set => this[nameof(BoltGrade)].Value = value; }

        public string BoltAssembly { get => Conversions.ToString(this[nameof(BoltAssembly)].Value); set => this[nameof(BoltAssembly)].Value = value; }

        public string BoltCoating { get => Conversions.ToString(this[nameof(BoltCoating)].Value); set => this[nameof(BoltCoating)].Value = value; }

        /// <summary>
        /// Names the role for both the main-side and the secondary-side bolt pattern.
        /// </summary>
        public string BoltModelRole { get => Conversions.ToString(this[nameof(BoltModelRole)].Value); set => this[nameof(BoltModelRole)].Value = value; }

        public string MainProfHeight { get => Conversions.ToString(this[nameof(MainProfHeight)].Value); set => this[nameof(MainProfHeight)].Value = value; }
        /// <summary>
        /// Holds the secondary profile height as text. Half of it is the offset from the section
        /// centre used by the hot-rolled classification, both WCP notch tests and the shortening
        /// step.
        /// </summary>
        public string SecProfHeight { get => Conversions.ToString(this[nameof(SecProfHeight)].Value); set => this[nameof(SecProfHeight)].Value = value; }
        /// <summary>
        /// Holds the main profile width as text. A value above 70 also selects the larger notch for
        /// long WCP connections.
        /// </summary>
        public string MainProfWidth { get => Conversions.ToString(this[nameof(MainProfWidth)].Value); set => this[nameof(MainProfWidth)].Value = value; }
        /// <summary>
        /// Set true by CreateObjects when CleatMatch.PlateName is "none" and the secondary is not a
        /// ULT section, which is the case where HPlateThickness replaces the pack thickness.
        /// Otherwise it is set false.
        /// </summary>
        public bool PackPlateTabExist { get => Conversions.ToBoolean(this[nameof(PackPlateTabExist)].Value); set => this[nameof(PackPlateTabExist)].Value = value; }

        /// <summary>
        /// The NSPackPlate values dress both rectangular pack plates, on the main side and the
        /// secondary side. These plates are created only when CleatMatch.PlateName is "none" and
        /// the secondary is not a ULT section.
        /// </summary>
        public string NSPackPlateMaterial { get => Conversions.ToString(this[nameof(NSPackPlateMaterial)].Value); set => this[nameof(NSPackPlateMaterial)].Value = value; }

        public string NSPackPlateCoating { get => Conversions.ToString(this[nameof(NSPackPlateCoating)].Value); set => this[nameof(NSPackPlateCoating)].Value = value; }

        public string NSPackPlateName { get => Conversions.ToString(this[nameof(NSPackPlateName)].Value); set => this[nameof(NSPackPlateName)].Value = value; }

        public string NSPackPlateCommodity { get => Conversions.ToString(this[nameof(NSPackPlateCommodity)].Value); set => this[nameof(NSPackPlateCommodity)].Value = value; }

        /// <summary>
        /// Used only for the main-side rectangular plate; the secondary-side plate takes a role
        /// named by a literal.
        /// </summary>
        public string NSPackPlateModelRole { get => Conversions.ToString(this[nameof(NSPackPlateModelRole)].Value); set => this[nameof(NSPackPlateModelRole)].Value = value; }

        public string NSPackPlateOthers { get => Conversions.ToString(this[nameof(NSPackPlateOthers)].Value); set => this[nameof(NSPackPlateOthers)].Value = value; }

        /// <summary>
        /// The UW_ and LW_ strings hold numbers that CreateObjects converts with ToInteger and
        /// casts to the weld enums for the upper and lower seams of the RCR weld. A value that does
        /// not convert throws, and the run ends as a cancelled rule.
        /// </summary>
        public string UW_WeldType { get => Conversions.ToString(this[nameof(UW_WeldType)].Value); set => this[nameof(UW_WeldType)].Value = value; }
        public string UW_SurfaceShape { get => Conversions.ToString(this[nameof(UW_SurfaceShape)].Value); set => this[nameof(UW_SurfaceShape)].Value = value; }
        public string UW_WeldPreparation { get => Conversions.ToString(this[nameof(UW_WeldPreparation)].Value); set => this[nameof(UW_WeldPreparation)].Value = value; }
        /// <summary>
        /// Seam thickness passed for the upper seam of the RCR weld.
        /// </summary>
        public double UW_Thickness { get => Conversions.ToDouble(this[nameof(UW_Thickness)].Value); set => this[nameof(UW_Thickness)].Value = value; }
        public string LW_WeldType { get => Conversions.ToString(this[nameof(LW_WeldType)].Value); set => this[nameof(LW_WeldType)].Value = value; }
        public string LW_SurfaceShape { get => Conversions.ToString(this[nameof(LW_SurfaceShape)].Value); set => this[nameof(LW_SurfaceShape)].Value = value; }
        public string LW_WeldPreparation { get => Conversions.ToString(this[nameof(LW_WeldPreparation)].Value); set => this[nameof(LW_WeldPreparation)].Value = value; }
        public double LW_Thickness { get => Conversions.ToDouble(this[nameof(LW_Thickness)].Value); set => this[nameof(LW_Thickness)].Value = value; }
        /// <summary>
        /// Passed as the last argument of both seam changes, the upper one as well as the lower
        /// one.
        /// </summary>
        public double LW_DistFromUpper { get => Conversions.ToDouble(this[nameof(LW_DistFromUpper)].Value); set => this[nameof(LW_DistFromUpper)].Value = value; }
        public string WeldLocation { get => Conversions.ToString(this[nameof(WeldLocation)].Value); set => this[nameof(WeldLocation)].Value = value; }
        /// <summary>
        /// WeldSingleLength, WeldContinuous and WeldText go to ChangeWeldInfos of the RCR weld
        /// after both seams are set.
        /// </summary>
        public double WeldSingleLength { get => Conversions.ToDouble(this[nameof(WeldSingleLength)].Value); set => this[nameof(WeldSingleLength)].Value = value; }
        public int WeldContinuous { get => Conversions.ToInteger(this[nameof(WeldContinuous)].Value); set => this[nameof(WeldContinuous)].Value = value; }
        public string WeldText { get => Conversions.ToString(this[nameof(WeldText)].Value); set => this[nameof(WeldText)].Value = value; }

        /// <summary>
        /// Set from the secondary section name: true when it begins with "MET". When it is false,
        /// CreateObjects also forces UseRCR to false.
        /// </summary>
        public bool MetsecExist { get => Conversions.ToBoolean(this[nameof(MetsecExist)].Value); set => this[nameof(MetsecExist)].Value = value; }

        private const int RULE_FIRST_VERSION = 1;
        private const int CURRENT_RULE_VERSION = 2;
        /// <summary>
        /// Property name holding the secondary profile, registered as the primary template match.
        /// Query stores the profile key under it and CreateObjects stores the section name. Both
        /// compare that stored value with "HIS WCP" to decide WCPExist.
        /// </summary>
        public const string COLD_ROLL_PROFILE_NAME = "SecondaryMember";
        /// <summary>
        /// Property name holding the main profile, registered as the secondary template match. It
        /// is filled the same two ways as the secondary entry: a key in Query and a section name in
        /// CreateObjects.
        /// </summary>
        public const string MAIN_PROFILE_NAME = "MainMember";

        /// <summary>
        /// Query fills these from the user's picks, and CreateObjects reloads them from
        /// ThisJoint.InputObjects at index 0 and index 1. That order of the input array is the
        /// contract between the two methods.
        /// </summary>
        AstSTEELAUTOMATIONLib.StraightBeam m_Main_Member;
        AstSTEELAUTOMATIONLib.StraightBeam m_Secondary_Member;
        /// <summary>
        /// Collects every object CreateObjects makes. It is created anew at the start of each
        /// CreateObjects run, and CreateContour appends to it, so CreateContour may only run after
        /// that point.
        /// </summary>
        AstSTEELAUTOMATIONLib.AstObjectsArr m_ResultObjects;
        /// <summary>
        /// Set to ThisJoint.InputObjects in CreateObjects and read for the local main and secondary
        /// references.
        /// </summary>
        AstSTEELAUTOMATIONLib.AstObjectsArr m_InputObjects;
        AstSTEELAUTOMATIONLib.Role            m_StrutEndCleatRole;


        #endregion
        // A New function is required in all managed rules.
        public TrimmerConnection()
        {
            // The same value is assigned again in GetUserPages and is used as the dialog main
            // title.
            ApplicationPrompt = 91012;
            Dialogs.MainTitle = ApplicationPrompt;
            // SupplyProperties registers properties with version numbers from 1 to 4; the highest
            // of them equals this value.
            Version = 4;
            // Names of the defaults and template tables handed to the base class. SupplyProperties
            // runs right after, so the property store is complete before any accessor can be
            // called.
            DefaultsTableName = "UK2_DFT_TrimmerConnection";
            TemplateTableName = "UK2_TPT_TrimmerConnection_Single";

            // Change some properties of the contents of the form here if needed instead of the defaults from Astorrules wizard.
            SupplyProperties();
        }

        /// <summary>
        /// Fixed COM identities of the class, its interface and its events. The attributes on the
        /// class and on the interface read these constants, so changing one makes the class a
        /// different COM type to existing clients.
        /// </summary>
        public const string ClassId = "214ef697-c57e-4344-b314-15e186143ada";
        public const string InterfaceId = "9dd277bb-5017-4731-8bfd-e0905472b130";
        public const string EventsId = "592da945-ed07-414e-a2ce-a883a72580cf";

        /// <summary>
        /// Registers every joint property with its default value, persistency, a version number and
        /// two flags. The default's type fixes what the accessors convert from. kSaveWithJoint
        /// entries are kept with the joint and kDontSave entries are not. The two profile-name
        /// entries also carry a template matching kind.
        /// </summary>
        protected override void SupplyProperties()
        {
            base.SupplyProperties();
            var Props = JointProperties;
            // These three flags are computed from the picked members by Query and CreateObjects
            // rather than entered by the user. HotRollPlateExist is only set inside the hot-rolled
            // branch of CreateObjects.
            Props.Add("HotRollPlateExist", false, ASBaseLibrary.ePersistency.kSaveWithJoint, 1, null, false, false);
            Props.Add("HotRolledExist", false, ASBaseLibrary.ePersistency.kSaveWithJoint, 1, null, false, false);
            Props.Add("WCPExist", false, ASBaseLibrary.ePersistency.kSaveWithJoint, 1, null, false, false);
            // SecEndSetout selects where the secondary's shortening plane goes: "Enddiststd",
            // "EnddistNonStd" or "Clearance". The empty default matches none of them, which leaves
            // the plane at the point where the secondary's offset centre line meets the main
            // member.
            Props.Add("SecEndSetout", "", ASBaseLibrary.ePersistency.kSaveWithJoint, 1, null, true, true);
            Props.Add("Clearance", 0, ASBaseLibrary.ePersistency.kSaveWithJoint, 1, null, true, true);
            // Stored under the key "EndDist", which is why the EndDistance accessor uses that
            // literal instead of nameof.
            Props.Add("EndDist", 0, ASBaseLibrary.ePersistency.kSaveWithJoint, 1, null, true, true);
            // These are the user's countersunk choices. CreateObjects clears UseCSKBoltSec when
            // SwapCleatSide is set, and it works on local copies that the hot-rolled flange test
            // and UseRCR can switch off.
            Props.Add("UseCSKBoltMain", false, ASBaseLibrary.ePersistency.kSaveWithJoint, 1, null, true, true);
            Props.Add("UseCSKBoltSec", false, ASBaseLibrary.ePersistency.kSaveWithJoint, 1, null, true, true);
            // CreateObjects forces this to false when the cleat is not standard or when the
            // secondary is not a MET section.
            Props.Add("UseRCR", false, ASBaseLibrary.ePersistency.kSaveWithJoint, 1, null, true, true);
            Props.Add("BoltInvertMain", false, ASBaseLibrary.ePersistency.kSaveWithJoint, 1, null, false, false);
            Props.Add("BoltInvertSec", false, ASBaseLibrary.ePersistency.kSaveWithJoint, 1, null, false, false);
            // The HPlate values size the rectangular pack plates. Thickness replaces
            // CleatMatch.PPThickness, the length adds HPlateEndDistance at both ends of the bolt
            // span, and HPlateHoleDia sets the bolt-hole tolerance in those plates.
            Props.Add("HPlateThickness", 0.0, ASBaseLibrary.ePersistency.kSaveWithJoint, 1, null, true, true);
            Props.Add("HPlateWidth", 0.0, ASBaseLibrary.ePersistency.kSaveWithJoint, 1, null, true, true);
            Props.Add("HPlateEndDistance", 0.0, ASBaseLibrary.ePersistency.kSaveWithJoint, 1, null, true, true);
            Props.Add("HPlateHoleDia", 0.0, ASBaseLibrary.ePersistency.kSaveWithJoint, 1, null, true, true);
            // Compared only with the literals "AutoformOut" and "AutoformIn"; any other value,
            // including the empty default, takes neither branch.
            Props.Add("AutoFormDirection", "", ASBaseLibrary.ePersistency.kSaveWithJoint, 1, null, true, true);
            Props.Add("BoltArrangement", "", ASBaseLibrary.ePersistency.kSaveWithJoint, 1, null, true, true);
            Props.Add("TypePBoltDiameter", "", ASBaseLibrary.ePersistency.kSaveWithJoint, 1, null, true, true);
            Props.Add("TypePBoltCentres", "", ASBaseLibrary.ePersistency.kSaveWithJoint, 1, null, true, true);
            Props.Add("TypeWNumberOfBolts", "", ASBaseLibrary.ePersistency.kSaveWithJoint, 1, null, true, true);
            // Chooses between two cleats: the CleatMatch section with the Cleat values, or the
            // TrimmerCleatClass/TrimmerCleatSize section with the CleatAlt values.
            Props.Add("StandardCleat", false, ASBaseLibrary.ePersistency.kSaveWithJoint, 2, null, true, true);
            // Class and size of the non-standard cleat section, registered with version 4.
            Props.Add("TrimmerCleatClass", "", ASBaseLibrary.ePersistency.kSaveWithJoint, 4, null, true, true);
            Props.Add("TrimmerCleatSize", "", ASBaseLibrary.ePersistency.kSaveWithJoint, 4, null, true, true);
            Props.Add("SwapCleatSide", false, ASBaseLibrary.ePersistency.kSaveWithJoint, 2, null, true, true);
            Props.Add("SwapCleatOrient", false, ASBaseLibrary.ePersistency.kSaveWithJoint, 2, null, true, true);
            // For a non-standard cleat on a hot-rolled main, this is both the main bolt spacing
            // and the span around which the cleat is centred.
            Props.Add("FixingBoltCentres", 0.0, ASBaseLibrary.ePersistency.kSaveWithJoint, 2, null, true, true);
            // The back marks and edge distances override the matched cleat dimensions only for
            // non-standard cleats, and the edge distances only when the main is also hot rolled.
            Props.Add("BackMarkMain", 0.0, ASBaseLibrary.ePersistency.kSaveWithJoint, 3, null, true, true);
            Props.Add("BackMarkSecondary", 0.0, ASBaseLibrary.ePersistency.kSaveWithJoint, 3, null, true, true);
            Props.Add("EdgeDistanceTop", 0.0, ASBaseLibrary.ePersistency.kSaveWithJoint, 3, null, true, true);
            Props.Add("EdgeDistanceBottom", 0.0, ASBaseLibrary.ePersistency.kSaveWithJoint, 3, null, true, true);
            Props.Add("OffsetCleat", 0.0, ASBaseLibrary.ePersistency.kSaveWithJoint, 3, null, true, true);
            // A result written by CreateObjects rather than an input.
            Props.Add("IsEqualAngle", false, ASBaseLibrary.ePersistency.kSaveWithJoint, 2, null, false, false);
            // CleatAlt entries are registered kDontSave with version 2.
            Props.Add("CleatAltMaterial", "", ASBaseLibrary.ePersistency.kDontSave, 2, null, true, false);
            Props.Add("CleatAltCoating", "", ASBaseLibrary.ePersistency.kDontSave, 2, null, true, false);
            Props.Add("CleatAltName", "", ASBaseLibrary.ePersistency.kDontSave, 2, null, true, false);
            Props.Add("CleatAltCommodity", "", ASBaseLibrary.ePersistency.kDontSave, 2, null, true, false);
            Props.Add("CleatAltModelRole", "", ASBaseLibrary.ePersistency.kDontSave, 2, null, true, false);
            Props.Add("CleatAltOthers", "", ASBaseLibrary.ePersistency.kDontSave, 2, null, true, false);
            // The two profile-name entries carry the template matching kinds: primary for the
            // secondary profile and secondary for the main profile.
            Props.Add(COLD_ROLL_PROFILE_NAME, "", ASBaseLibrary.ePersistency.kSaveWithJoint, 1, null, false, true, ASBaseLibrary.eTemplateMatching.kPrimaryMatch);
            Props.Add(MAIN_PROFILE_NAME, "", ASBaseLibrary.ePersistency.kSaveWithJoint, 1, null, false, true, ASBaseLibrary.eTemplateMatching.kSecondaryMatch);
            // From here on, the naming, attribute, bolt and weld values are registered kDontSave,
            // so they are not kept with the joint.
            Props.Add("CleatPrefix", "", ASBaseLibrary.ePersistency.kDontSave, 1, null, true, false);
            Props.Add("PackPlatePrefix", "", ASBaseLibrary.ePersistency.kDontSave, 1, null, true, false);
            Props.Add("Lot_Phase", "", ASBaseLibrary.ePersistency.kDontSave, 1, null, true, false);
            Props.Add("CleatMaterial", "", ASBaseLibrary.ePersistency.kDontSave, 1, null, true, false);
            Props.Add("CleatCoating", "", ASBaseLibrary.ePersistency.kDontSave, 1, null, true, false);
            Props.Add("CleatName", "", ASBaseLibrary.ePersistency.kDontSave, 1, null, true, false);
            Props.Add("CleatCommodity", "", ASBaseLibrary.ePersistency.kDontSave, 1, null, true, false);
            Props.Add("CleatModelRole", "", ASBaseLibrary.ePersistency.kDontSave, 1, null, true, false);
            Props.Add("CleatOthers", "", ASBaseLibrary.ePersistency.kDontSave, 1, null, true, false);
            Props.Add("SpecialPartMaterial", "", ASBaseLibrary.ePersistency.kDontSave, 1, null, true, false);
            Props.Add("SpecialPartCoating", "", ASBaseLibrary.ePersistency.kDontSave, 1, null, true, false);
            Props.Add("SpecialPartName", "", ASBaseLibrary.ePersistency.kDontSave, 1, null, true, false);
            Props.Add("SpecialPartCommodity", "", ASBaseLibrary.ePersistency.kDontSave, 1, null, true, false);
            Props.Add("SpecialPartModelRole", "", ASBaseLibrary.ePersistency.kDontSave, 1, null, true, false);
            Props.Add("SpecialPartOthers", "", ASBaseLibrary.ePersistency.kDontSave, 1, null, true, false);
            Props.Add("FormedEndMaterial", "", ASBaseLibrary.ePersistency.kDontSave, 1, null, true, false);
            Props.Add("FormedEndCoating", "", ASBaseLibrary.ePersistency.kDontSave, 1, null, true, false);
            Props.Add("FormedEndName", "", ASBaseLibrary.ePersistency.kDontSave, 1, null, true, false);
            Props.Add("FormedEndCommodity", "", ASBaseLibrary.ePersistency.kDontSave, 1, null, true, false);
            Props.Add("FormedEndModelRole", "", ASBaseLibrary.ePersistency.kDontSave, 1, null, true, false);
            Props.Add("FormedEndOthers", "", ASBaseLibrary.ePersistency.kDontSave, 1, null, true, false);
            Props.Add("PackPlateMaterial", "", ASBaseLibrary.ePersistency.kDontSave, 1, null, true, false);
            Props.Add("PackPlateCoating", "", ASBaseLibrary.ePersistency.kDontSave, 1, null, true, false);
            Props.Add("PackPlateName", "", ASBaseLibrary.ePersistency.kDontSave, 1, null, true, false);
            Props.Add("PackPlateCommodity", "", ASBaseLibrary.ePersistency.kDontSave, 1, null, true, false);
            Props.Add("PackPlateModelRole", "", ASBaseLibrary.ePersistency.kDontSave, 1, null, true, false);
            Props.Add("PackPlateOthers", "", ASBaseLibrary.ePersistency.kDontSave, 1, null, true, false);
            Props.Add("BoltType", "", ASBaseLibrary.ePersistency.kDontSave, 1, null, true, false);
            Props.Add("BoltGrade", "", ASBaseLibrary.ePersistency.kDontSave, 1, null, true, false);
            Props.Add("BoltAssembly", "", ASBaseLibrary.ePersistency.kDontSave, 1, null, true, false);
            Props.Add("BoltCoating", "", ASBaseLibrary.ePersistency.kDontSave, 1, null, true, false);
            Props.Add("BoltModelRole", "", ASBaseLibrary.ePersistency.kDontSave, 1, null, true, false);
            Props.Add("NSPackPlateMaterial", "", ASBaseLibrary.ePersistency.kDontSave, 1, null, true, false);
            Props.Add("NSPackPlateCoating", "", ASBaseLibrary.ePersistency.kDontSave, 1, null, true, false);
            Props.Add("NSPackPlateName", "", ASBaseLibrary.ePersistency.kDontSave, 1, null, true, false);
            Props.Add("NSPackPlateCommodity", "", ASBaseLibrary.ePersistency.kDontSave, 1, null, true, false);
            Props.Add("NSPackPlateModelRole", "", ASBaseLibrary.ePersistency.kDontSave, 1, null, true, false);
            Props.Add("NSPackPlateOthers", "", ASBaseLibrary.ePersistency.kDontSave, 1, null, true, false);
            Props.Add("UW_WeldType", "", ASBaseLibrary.ePersistency.kDontSave, 1, null, true, false);
            Props.Add("UW_SurfaceShape", "", ASBaseLibrary.ePersistency.kDontSave, 1, null, true, false);
            Props.Add("UW_WeldPreparation", "", ASBaseLibrary.ePersistency.kDontSave, 1, null, true, false);
            Props.Add("UW_Thickness", 0.0, ASBaseLibrary.ePersistency.kDontSave, 1, null, true, false);
            Props.Add("LW_WeldType", "", ASBaseLibrary.ePersistency.kDontSave, 1, null, true, false);
            Props.Add("LW_SurfaceShape", "", ASBaseLibrary.ePersistency.kDontSave, 1, null, true, false);
            Props.Add("LW_WeldPreparation", "", ASBaseLibrary.ePersistency.kDontSave, 1, null, true, false);
            Props.Add("LW_Thickness", 0.0, ASBaseLibrary.ePersistency.kDontSave, 1, null, true, false);
            Props.Add("LW_DistFromUpper", 0.0, ASBaseLibrary.ePersistency.kDontSave, 1, null, true, false);
            Props.Add("WeldLocation", "", ASBaseLibrary.ePersistency.kDontSave, 1, null, true, false);
            Props.Add("WeldSingleLength", 0.0, ASBaseLibrary.ePersistency.kDontSave, 1, null, true, false);
            Props.Add("WeldContinuous", 0, ASBaseLibrary.ePersistency.kDontSave, 1, null, true, false);
            Props.Add("WeldText", "", ASBaseLibrary.ePersistency.kDontSave, 1, null, true, false);
            // MetsecExist and PackPlateTabExist are results written by CreateObjects, yet they are
            // kept with the joint.
            Props.Add("MetsecExist", false, ASBaseLibrary.ePersistency.kSaveWithJoint, 1, null, false, false);
            // The profile dimension strings are refreshed on every CreateObjects run and are not
            // stored.
            Props.Add("MainProfHeight", "", ASBaseLibrary.ePersistency.kDontSave, 1, null, false, false);
            Props.Add("SecProfHeight", "", ASBaseLibrary.ePersistency.kDontSave, 1, null, false, false);
            Props.Add("MainProfWidth", "", ASBaseLibrary.ePersistency.kDontSave, 1, null, false, false);
            Props.Add("PackPlateTabExist", false, ASBaseLibrary.ePersistency.kSaveWithJoint, 1, null, false, false);
        }

        // This allows unique input to be caught from user. Call base recognizer first, then save input in the Persistent objects for it (see ASRuleBase).
        public override void Query(AstUI pAstUI)
        {
            // Pick up generic property data.
            base.Query(pAstUI);

            // Additional processing:
            try
            {
                // Validations fills the error text and caption through its ref parameters; the
                // retry message box then shows them.
                string ErrorString = "";
                string ErrorMsgBoxCaption = "";
                // Inputs are added main first and secondary second, because CreateObjects reads
                // index 0 as the main and index 1 as the secondary.
                AstObjectsArr tpInputs = ThisJoint.CreateObjectsArray();

                eClassType SearchClassTypes;
                IAstObject SelectedObject;

                // Get the main member
                SearchClassTypes = eClassType.kBeamClass;
                // The current field value goes in by ref, and the picked object comes back through
                // the same variable. It is then cast to StraightBeam; a pick of another type makes
                // the cast throw, which the catch below turns into a cancelled rule.
                SelectedObject = m_Main_Member;
                GeneralHelpers.SelectSingleObject(ref pAstUI, ref SearchClassTypes, ref SelectedObject, 83501, true);
                m_Main_Member = (AstSTEELAUTOMATIONLib.StraightBeam)SelectedObject;
                tpInputs.Add(m_Main_Member as IAstObject);

                // A main profile that MemberAvailability finds in the cold-rolled table, with
                // column 8 equal to 1, counts as cold rolled. Anything else counts as hot rolled,
                // including a profile missing from the table.
                if(MemberAvailability(m_Main_Member))
                {
                    HotRolledExist = false;
                }
                else
                {
                    HotRolledExist = true;
                }
                // Stores the main profile key for template matching before CheckTemplateTable
                // runs.
                base[MAIN_PROFILE_NAME].Value = m_Main_Member.getProfType().getKey();


                // Get the cold rolled member
                bool Validated = false;
                // This loop repeats the secondary pick. A passing validation leaves through break
                // before the message box is shown. A failure shows the error and asks the user:
                // the first button loops back to pick again, and the second ends the loop with
                // Validated still false.
                do
                {
                    SearchClassTypes = eClassType.kBeamClass;
                    SelectedObject = m_Secondary_Member;
                    GeneralHelpers.SelectSingleObject(ref pAstUI, ref SearchClassTypes, ref SelectedObject, 83502, true);
                    m_Secondary_Member = (AstSTEELAUTOMATIONLib.StraightBeam)SelectedObject;

                    // The profile key is stored first because it is also the value tested for the
                    // WCP section just below.
                    base[COLD_ROLL_PROFILE_NAME].Value = m_Secondary_Member.getProfType().getKey();

                    // Uses a binary comparison, so only the exact text "HIS WCP" sets WCPExist.
                    if (Operators.ConditionalCompareObjectEqual(base[COLD_ROLL_PROFILE_NAME].Value, "HIS WCP", false))
                    {
                        WCPExist = true;
                    }
                    else
                    {
                        WCPExist = false;
                    }

                    // The hot-rolled and WCP flags computed above are passed in, so Validations
                    // skips its flush-top check when either flag is set.
                    if(Validations(m_Main_Member, m_Secondary_Member, HotRolledExist, WCPExist, ref ErrorMsgBoxCaption, ref ErrorString ))
                    {
                        // The secondary is added only after it validates, and the loop ends
                        // straight away. The array therefore never holds more than the main and
                        // one secondary, in that order.
                        tpInputs.Add(m_Secondary_Member as IAstObject);
                        Validated = true;
                        break;
                    }
                }
                while(DalleLor.ASMessageBox.Show(ErrorString + "\r\n" + GeneralHelpers.DatabaseUtilities.GetGUIString(83562), ErrorMsgBoxCaption, MessageBoxIcon.Exclamation, GeneralHelpers.DatabaseUtilities.GetGUIString(83567), GeneralHelpers.DatabaseUtilities.GetGUIString(83568)) == ASBaseLibrary.ASMessageBoxResults.Button1); //点击“是”重新选择次构件，点击“否”结束。
                // Leaving the loop without a valid secondary cancels the rule.
                if (!Validated)
                {
                    throw new ASBaseLibrary.CancelRuleException();
                }


                // Turn the array into an object.
                ThisJoint.InputObjects = tpInputs;

                // Preselect suitable template data.
                CheckTemplateTable();
            }
            catch (Exception exc)
            {
                // Every exception in the block lands here, including the CancelRuleException
                // thrown above. Its message is shown before the rule is cancelled again.
                ThisJoint.DisplayStringMessage(exc.Message, false);
                throw new ASBaseLibrary.CancelRuleException();
            }
        }


        // Return the user name for this rule.
        public override bool GetFeatureName(ref string FeatureName)
        {

            // The feature name is an ARIS enabled means of automatically linking groups of connections to a ... feature... name! Keyword is MANUFACTURED OBJECTS
            FeatureName = "HSConnections";

            // Always returns true with the fixed feature name.
            return true;
        }


        #region Create Objects
        // Here the objects may be created. This is the main part of the rule code where all previous values are used.
        public override void CreateObjects()
        {
            // Part references start null outside the try and are assigned only in the branches
            // that build them. Later code that uses them is guarded by the same flag tests rather
            // than by null checks.
            AstSTEELAUTOMATIONLib.StraightBeam FrameMember = null;
            AstSTEELAUTOMATIONLib.StraightBeam MainPackPlate = null;
            AstSTEELAUTOMATIONLib.StraightBeam FEndPlate = null;
            // GetOuterCS fills this with the end of the secondary that meets the main member. Many
            // later sign and swap decisions test it.
            eBeamEnd tempEnd = default(eBeamEnd);
            AstSTEELAUTOMATIONLib.plate PackPlate = null;
            AstSTEELAUTOMATIONLib.StraightBeam SecPackPlate = null;
            AstSTEELAUTOMATIONLib.plate NSPackPlate = null;
            try
            {
                // Base create objects is unused, but may be used for all generic transactions in future, earlier than this code.
                base.CreateObjects();

                // Any local code is next.

                // If not StandardCleat then UseRCR shold be false.
                if(!StandardCleat)
                {
                    // This writes the property itself, not a local copy.
                    UseRCR = false;
                }

                // If SwapCleatSide then UseCSKBoltSec should be false.
                if(SwapCleatSide)
                {
                    // As with UseRCR above, the stored property is cleared, not just this run's
                    // value.
                    UseCSKBoltSec = false;
                }

                // These are working copies of the countersunk choices. The hot-rolled flange test
                // can clear ConCSKBoltMain, and UseRCR clears ConCSKBoltSec, while the properties
                // keep the user's values.
                Boolean ConCSKBoltMain = UseCSKBoltMain;
                double Bthick;
                Boolean ConCSKBoltSec = UseCSKBoltSec;

                // A fresh array is created on every run; CreateContour, called later, appends
                // notches to it.
                m_ResultObjects = ThisJoint.CreateObjectsArray();

                // Profile entries are rewritten here as section names, replacing the keys that
                // Query stored.
                m_Main_Member = ThisJoint.InputObjects[0] as AstSTEELAUTOMATIONLib.StraightBeam;
                base[MAIN_PROFILE_NAME].Value = m_Main_Member.getProfType().getSectionName();
                m_Secondary_Member = ThisJoint.InputObjects[1] as AstSTEELAUTOMATIONLib.StraightBeam;
                base[COLD_ROLL_PROFILE_NAME].Value = m_Secondary_Member.getProfType().getSectionName();
                MainProfHeight = Conversions.ToString(m_Main_Member.getProfType().getGeometricalData(eProfCommonData.kProfHeight));
                SecProfHeight = Conversions.ToString(m_Secondary_Member.getProfType().getGeometricalData(eProfCommonData.kProfHeight));
                MainProfWidth = Conversions.ToString(m_Main_Member.getProfType().getGeometricalData(eProfCommonData.kWidth));
                // Hot-rolled status is recomputed from the database on every run, so it always
                // reflects the current main profile.
                if (MemberAvailability(m_Main_Member))
                {
                    HotRolledExist = false;
                }
                else
                {
                    HotRolledExist = true;
                }

                string ErrorString = "";
                // The first three characters of the section name decide MET membership. A name
                // shorter than three characters makes Substring throw, which the catch at the end
                // turns into a cancelled rule.
                if (m_Secondary_Member.getProfType().getSectionName().Substring(0, 3) == "MET")
                {
                    MetsecExist = true;
                }
                else
                {
                    MetsecExist = false;
                    // RCR welding is kept only for MET secondaries.
                    UseRCR = false;
                }

                // With RCR the cleat is welded to the secondary, so the secondary countersunk
                // option is dropped for this run.
                if (UseRCR)
                {
                    ConCSKBoltSec = false;
                }
                else
                {
                    ConCSKBoltSec = UseCSKBoltSec;
                }

                bool IsHR = HotRolledExist;
                bool IsWCP = WCPExist;

                string ErrorMsgBoxCaption = "";
                // A failed check shows the reason in a plain message box and cancels the rule; the
                // caption returned by Validations is not used here.
                if (!Validations(m_Main_Member, m_Secondary_Member, IsHR, IsWCP, ref ErrorMsgBoxCaption, ref ErrorString))
                {
                    MessageBox.Show(ErrorString);
                    throw new ASBaseLibrary.CancelRuleException();
                }

                m_InputObjects = ThisJoint.InputObjects;
                // WCP status is recomputed from the section name now stored under the secondary
                // profile entry.
                if (Operators.ConditionalCompareObjectEqual(base[COLD_ROLL_PROFILE_NAME].Value, "HIS WCP", false))
                {
                    WCPExist = true;
                }
                else
                {
                    WCPExist = false;
                }

                var Main_Member = m_InputObjects[0] as AstSTEELAUTOMATIONLib.StraightBeam;
                var Secondary_Member = m_InputObjects[1] as AstSTEELAUTOMATIONLib.StraightBeam;
                // These frames are filled later by setFrom copies of the joint coordinate system
                // at different stages. Each becomes the starting frame of one part, plate or bolt
                // pattern.
                DSCGEOMCOMLib.CS3d PackCS = new DSCGEOMCOMLib.CS3dClass();
                DSCGEOMCOMLib.CS3d Pack1 = new DSCGEOMCOMLib.CS3dClass();
                DSCGEOMCOMLib.CS3d NSPack = new DSCGEOMCOMLib.CS3dClass();
                DSCGEOMCOMLib.CS3d tampTrimmerCleatCS = new DSCGEOMCOMLib.CS3dClass();
                DSCGEOMCOMLib.CS3d tampPackCS = new DSCGEOMCOMLib.CS3dClass();
                DSCGEOMCOMLib.CS3d SecCs = new DSCGEOMCOMLib.CS3dClass();
                DSCGEOMCOMLib.CS3d ContourCS = new DSCGEOMCOMLib.CS3dClass();
                DSCGEOMCOMLib.CS3d TrimmerCleatCS = new DSCGEOMCOMLib.CS3dClass();
                DSCGEOMCOMLib.CS3d mainConCS;                             // Main connection CS （主连接CS)
                eBeamEnd connectionEnd;                    // BeamEnd of the connection (连接的端部)
                DSCGEOMCOMLib.Vector3d vec;
                DSCGEOMCOMLib.Point3d mainMemEndTopPoint, mainMemEndBottomPoint;
                DSCGEOMCOMLib.Point3d SecMemPoint, pPoint;
                DSCGEOMCOMLib.Vector3d pVec, SecMemEndVec;
                DSCGEOMCOMLib.Point3d intersectPointOnMember;
                DSCGEOMCOMLib.plane midPlane;
                string tempConnectionType;
                DSCGEOMCOMLib.CS3d tmpmembCS;
                DSCGEOMCOMLib.Vector3d packVec;           // Pack plate vector (包装板向量)
                bool IsULTSec;
                DSCGEOMCOMLib.Point3d StartPoint;

                // PackCS keeps the CS as returned, before its origin is moved. Its origin is the
                // reference point for every short/long test below.
                mainConCS = (DSCGEOMCOMLib.CS3d)Secondary_Member.GetOuterCS(Main_Member, ref tempEnd);//getOuterCS方法获取次要构件(同时返回是次要构件哪一端)
                PackCS.setFrom(mainConCS);
                connectionEnd = tempEnd;

                vec = new DSCGEOMCOMLib.Vector3dClass();
                mainMemEndTopPoint = new DSCGEOMCOMLib.Point3dClass();
                mainMemEndBottomPoint = new DSCGEOMCOMLib.Point3dClass();
                SecMemPoint = new DSCGEOMCOMLib.Point3dClass();
                pPoint = new DSCGEOMCOMLib.Point3dClass();
                pVec = new DSCGEOMCOMLib.Vector3dClass();
                // Despite their names, these two points are the secondary member's cross-section
                // centres at its start and at its end. They are reused later as the cleat's end
                // points.
                mainMemEndTopPoint = GeometryHelpers.CrossSectionCentre((AstSTEELAUTOMATIONLib.IBeam)Secondary_Member, eBeamEnd.kBeamStart);
                mainMemEndBottomPoint = GeometryHelpers.CrossSectionCentre((AstSTEELAUTOMATIONLib.IBeam)Secondary_Member, eBeamEnd.kBeamEnd);
                AstSTEELAUTOMATIONLib.IPoint3d refAxisPoint = (AstSTEELAUTOMATIONLib.IPoint3d)pPoint;
                AstSTEELAUTOMATIONLib.IVector3d refAxisVec = (AstSTEELAUTOMATIONLib.IVector3d)pVec;
                // Only the point of the lower-left reference axis is used below; the returned
                // vector is not read again.
                Secondary_Member.getRefAxisWCS(eProfRefAxis.kLowerLeft, out refAxisPoint, out refAxisVec);
                pVec = (DSCGEOMCOMLib.Vector3d)refAxisVec;
                pPoint = (DSCGEOMCOMLib.Point3d)refAxisPoint;
                // SecMemEndVec points from the far end of the secondary toward the end that meets
                // the main member, and SecMemPoint starts at the far end. For a connection at the
                // start, the start centre minus the end centre gives that direction.
                if (tempEnd == eBeamEnd.kBeamStart)
                {
                    SecMemEndVec = mainMemEndTopPoint.Subtract(mainMemEndBottomPoint);
                    SecMemPoint.setFrom(mainMemEndBottomPoint);
                }
                else
                {
                    SecMemEndVec = mainMemEndBottomPoint.Subtract(mainMemEndTopPoint);
                    SecMemPoint.setFrom(mainMemEndTopPoint);
                }
                ASBaseLibrary.Axis axis = new ASBaseLibrary.Axis(SecMemEndVec, SecMemPoint);
                intersectPointOnMember = new DSCGEOMCOMLib.Point3dClass();
                // The line along the secondary's centre is intersected with the main beam body to
                // find where the secondary meets it.
                axis.IntersectWithBeam((AstSTEELAUTOMATIONLib.IBeam)Main_Member, ref intersectPointOnMember, eBodyContext.kBodyNormal, true, true);
                midPlane = new DSCGEOMCOMLib.planeClass();
                // A plane through that point, normal to the secondary's axis, gives the contact
                // face used for the origin and for the short/long test.
                midPlane.CreateFromPointAndNormal(intersectPointOnMember, SecMemEndVec);
                // The secondary's lower-left reference point, projected onto that plane, becomes
                // the new joint origin.
                SecMemPoint.setFrom(pPoint);
                SecMemPoint.orthoProject(midPlane);
                mainConCS.Origin = SecMemPoint;
                // If PackCS's origin lies on the plane within tolerance 1, the connection is
                // "short"; otherwise it is "long". The type goes to CleatMatch.getCleat and also
                // steers the WCP notch width.
                if (midPlane.PointIsOnPlaneTol(PackCS.Origin, 1))//判断点是否在平面上
                {
                    tempConnectionType = "short";
                }
                else
                {
                    tempConnectionType = "long";
                }

                // For a hot-rolled main, the type is recomputed on a line offset from the
                // secondary centre. Here the test is inverted: "short" is chosen when PackCS's
                // origin is off the new plane.
                if (HotRolledExist)
                {
                    DSCGEOMCOMLib.Point3d SecMemorigin = new DSCGEOMCOMLib.Point3dClass();
                    DSCGEOMCOMLib.CS3d tmpCs = new DSCGEOMCOMLib.CS3dClass();
                    DSCGEOMCOMLib.Vector3d SecMemEndVec1 = new DSCGEOMCOMLib.Vector3dClass();
                    DSCGEOMCOMLib.CS3d tmpCs1 = new DSCGEOMCOMLib.CS3dClass();
                    DSCGEOMCOMLib.Point3d StartPoint1 = new DSCGEOMCOMLib.Point3dClass();
                    DSCGEOMCOMLib.Point3d EndPoint1 = new DSCGEOMCOMLib.Point3dClass();
                    DSCGEOMCOMLib.Vector3d pVec1 = new DSCGEOMCOMLib.Vector3dClass();
                    DSCGEOMCOMLib.Vector3d CrossSection = new DSCGEOMCOMLib.Vector3dClass();

                    StartPoint1 = GeometryHelpers.CrossSectionCentre((AstSTEELAUTOMATIONLib.IBeam)Secondary_Member, eBeamEnd.kBeamStart);
                    EndPoint1 = GeometryHelpers.CrossSectionCentre((AstSTEELAUTOMATIONLib.IBeam)Secondary_Member, eBeamEnd.kBeamEnd);

                    if (tempEnd == eBeamEnd.kBeamStart)
                    {
                        pVec1 = StartPoint1.Subtract(EndPoint1);
                    }
                    else
                    {
                        pVec1 = EndPoint1.Subtract(StartPoint1);
                    }
                    // tmpCs1 gets its X axis along the secondary toward the connected end, its Y
                    // axis along the secondary's system Z axis, and its Z axis as their cross
                    // product.
                    pVec1.Normalize();
                    tmpCs1.XAxis = pVec1;
                    CrossSection.setFrom((DSCGEOMCOMLib.Vector3d)Secondary_Member.getSysCSEnd().ZAxis);
                    tmpCs1.YAxis = CrossSection;
                    tmpCs1.ZAxis = tmpCs1.XAxis.CrossProduct(tmpCs1.YAxis);
                    tmpCs.setFrom(tmpCs1);

                    SecMemEndVec1.setFrom(tmpCs.YAxis);
                    SecMemEndVec1.Normalize();
                    // Offsets from the centre by half the secondary height along tmpCs Y; for
                    // example, a height of 200 gives 100.
                    SecMemEndVec1.Multiply(Conversions.ToDouble(SecProfHeight) / 2);
                    // The base point is the centre at the end given by default(eBeamEnd); this is
                    // not tied to tempEnd.
                    SecMemorigin.setFrom(GeometryHelpers.CrossSectionCentre((AstSTEELAUTOMATIONLib.IBeam)m_Secondary_Member, default(eBeamEnd)));
                    SecMemorigin.Add(SecMemEndVec1);

                    // The offset line runs along the secondary toward the connected end. The plane
                    // through its hit on the main body, normal to that direction, is the plane
                    // tested against PackCS's origin.
                    ASBaseLibrary.Axis axis1 = new ASBaseLibrary.Axis(tmpCs.XAxis, SecMemorigin);
                    DSCGEOMCOMLib.Point3d intersectPointOnMember1 = new DSCGEOMCOMLib.Point3dClass();
                    axis1.IntersectWithBeam((AstSTEELAUTOMATIONLib.IBeam)Main_Member, ref intersectPointOnMember1, eBodyContext.kBodyNormal, true, true);
                    DSCGEOMCOMLib.plane tmpMidPlane = new DSCGEOMCOMLib.planeClass();
                    tmpMidPlane.CreateFromPointAndNormal(intersectPointOnMember1, tmpCs.XAxis);
                    SecMemorigin.orthoProject(tmpMidPlane);
                    tmpCs.Origin = SecMemorigin;

                    if (!tmpMidPlane.PointIsOnPlaneTol(PackCS.Origin, 1))
                    {
                        tempConnectionType = "short";
                    }
                    else
                    {
                        tempConnectionType = "long";
                    }
                }

                #region Get Cleat Dims and Make Cleat
                // Every CleatMatch field read from here on (gauge lines, end distances,
                // thicknesses, plate and section names, bolt flags) is read after this call, made
                // with this run's members and connection type.
                CleatMatch.getCleat(this.m_Main_Member, this.m_Secondary_Member, tempConnectionType);//计算角钢尺寸信息
                // Bthick starts as the matched pack thickness. It is replaced by HPlateThickness
                // in the rectangular-plate case.
                Bthick = CleatMatch.PPThickness;

                if (HotRolledExist)
                {
                    // For a hot-rolled main, the flange width kFlangeWx1 is compared with WebHole,
                    // which is half the web bolt diameter less half the extra hole clearance. With
                    // BoltWebDia 12 and WebHoleDia 14, WebHole = 6 - 1 = 5. A width of at least 5
                    // means no hot-rolled plate and switches the main countersunk option off for
                    // this run.
                    double HotRolledFlangeWidth = m_Main_Member.getProfType().getGeometricalData(eProfCommonData.kFlangeWx1);//返回截面几何数据的标量值
                    double WebHole = CleatMatch.BoltWebDia / 2 - (CleatMatch.WebHoleDia - CleatMatch.BoltWebDia) / 2;

                    if (HotRolledFlangeWidth >= WebHole)
                    {
                        HotRollPlateExist = false;
                        ConCSKBoltMain = false;
                    }
                    else
                    {
                        HotRollPlateExist = true;
                    }
                }

                // For AutoformOut the flange gauge line is reduced by the secondary thickness, for
                // example 40 - 2 = 38. Every flange-side offset below uses the reduced value
                // unless a non-standard cleat overwrites it next.
                if (AutoFormDirection == "AutoformOut")
                {
                    CleatMatch.CltGuageLineFlang = CleatMatch.CltGuageLineFlang - CleatMatch.SecMemThick;
                }

                // A non-standard cleat takes its gauge lines from the back marks, and on a
                // hot-rolled main it also takes its end distances from the edge distances.
                if (StandardCleat != true)
                {
                    CleatMatch.CltGuageLineWeb = BackMarkSecondary;
                    CleatMatch.CltGuageLineFlang = BackMarkMain;
                    if (HotRolledExist == true)
                    {
                        CleatMatch.EndDistTop = EdgeDistanceTop;
                        CleatMatch.EndDistBot = EdgeDistanceBottom;
                    }
                }

                // The joint CS is given a quarter turn about Z and a half turn about X. Pack1,
                // NSPack, tampPackCS, SecCs and TrimmerCleatCS are all copied from this state, so
                // changing these turns moves every pack and bolt frame.
                mainConCS.RotateCSAroundZ(System.Math.PI /2);
                mainConCS.RotateCSAroundX(System.Math.PI  );
                Pack1.setFrom(mainConCS);
                NSPack.setFrom(mainConCS);
                tampPackCS.setFrom(mainConCS);
                SecCs.setFrom(mainConCS);
                TrimmerCleatCS.setFrom(mainConCS);
                // Both cleat end points start at the joint origin and are pushed along the turned
                // X axis.
                vec.setFrom(mainConCS.XAxis);
                mainMemEndTopPoint.setFrom(mainConCS.Origin);
                mainMemEndBottomPoint.setFrom(mainConCS.Origin);

                if (StandardCleat || !HotRolledExist)
                {
                    vec.Normalize();
                    vec.Multiply(CleatMatch.GaugeLineWeb2 + CleatMatch.EndDistTop);
                    mainMemEndTopPoint.Add(vec);
                    vec.Normalize();
                    vec.Multiply(CleatMatch.GaugeLineWeb1 - CleatMatch.EndDistBot);
                    mainMemEndBottomPoint.Add(vec);
                }
                else
                {
                    var GaugelineDiff = CleatMatch.GaugeLineWeb2 - CleatMatch.GaugeLineWeb1;
                    vec.Normalize();
                    vec.Multiply(CleatMatch.GaugeLineWeb2 - GaugelineDiff / 2 + FixingBoltCentres / 2 + CleatMatch.EndDistTop);
                    mainMemEndTopPoint.Add(vec);
                    vec.Normalize();
                    vec.Multiply(CleatMatch.GaugeLineWeb1 + GaugelineDiff / 2 - FixingBoltCentres / 2 - CleatMatch.EndDistBot);
                    mainMemEndBottomPoint.Add(vec);
                }

                // From here, mainConCS takes the secondary's system axes with the joint origin. It
                // is then flipped in Y for a mirrored section, given a half turn about Z for a
                // start-end connection, and a quarter turn about Y. The cleat and the main section
                // pack are created in this frame.
                tmpmembCS = new DSCGEOMCOMLib.CS3dClass();
                tmpmembCS = (DSCGEOMCOMLib.CS3d)Secondary_Member.getSysCSEnd();
                tmpmembCS.Origin = mainConCS.Origin;
                mainConCS.setFrom(tmpmembCS);
                packVec = new DSCGEOMCOMLib.Vector3dClass();
                if (Secondary_Member.CrossSectionMirrored)
                {
                    packVec.setFrom(mainConCS.YAxis);
                    packVec.Multiply(-1);
                    //梁式角钢在次构件上的位置
                    mainConCS.YAxis = packVec;
                }

                if (tempEnd == eBeamEnd.kBeamStart)
                    mainConCS.RotateCSAroundZ(System.Math.PI );

                mainConCS.RotateCSAroundY(System.Math.PI / 2 );

                // Both cleat ends move by the secondary wall thickness along tmpmembCS Y.
                packVec.setFrom(tmpmembCS.YAxis);
                packVec.Normalize();
                packVec.Multiply(CleatMatch.SecMemThick );
                mainMemEndBottomPoint.Add(packVec);
                mainMemEndTopPoint.Add(packVec);

                IsULTSec = false;
                // ULT sections are picked out by their first three characters, with the same
                // short-name behaviour as the MET test.
                if (m_Secondary_Member.getProfType().getSectionName().Substring(0, 3) == "ULT")
                {
                    IsULTSec = true;
                } else
                {
                    IsULTSec = false;
                }

                // When CleatMatch.PlateName is "none" and the secondary is not ULT, a rectangular
                // plate of HPlateThickness is used in place of a pack section. PackPlateTabExist
                // records that case.
                if (CleatMatch.PlateName == "none" && !IsULTSec)
                {
                    Bthick = HPlateThickness;
                    PackPlateTabExist = true;
                }
                else
                {
                    PackPlateTabExist = false;
                }
                // With a countersunk main bolt, a pack goes between the main member and the cleat.
                // The cleat is pushed away by Bthick along the secondary's X axis, negated for a
                // start-end connection.
                if (ConCSKBoltMain == true)
                {
                    // A ULT secondary with no matched pack gets no pack part; only the cleat is
                    // moved.
                    if (CleatMatch.PlateName == "none" && IsULTSec)
                    {
                        var ppvec1 = new DSCGEOMCOMLib.Vector3dClass();
                        ppvec1.setFrom(tmpmembCS.XAxis);
                        ppvec1.Normalize();
                        if (tempEnd == eBeamEnd.kBeamStart)
                            ppvec1.Multiply(-1);
                        ppvec1.Multiply(Bthick);
                        mainMemEndTopPoint.Add(ppvec1);
                        mainMemEndBottomPoint.Add(ppvec1);
                    }
                    else 
                    {
                        AstSTEELAUTOMATIONLib.Role PackRole;
                        DSCGEOMCOMLib.Point3d PackBottomPoint = new DSCGEOMCOMLib.Point3dClass();
                        DSCGEOMCOMLib.Point3d PackTopPoint = new DSCGEOMCOMLib.Point3dClass();
                        DSCGEOMCOMLib.Vector3d pp1 = new DSCGEOMCOMLib.Vector3dClass();
                        pp1.setFrom(tmpmembCS.XAxis);
                        pp1.Normalize();
                        if (tempEnd == eBeamEnd.kBeamStart)
                            pp1.Multiply(-1);
                        pp1.Multiply(Bthick);
                        mainMemEndTopPoint.Add(pp1);
                        mainMemEndBottomPoint.Add(pp1);

                        // Pack end points start at Pack1's origin, which is the turned joint
                        // origin taken before the cleat offsets. They are laid along its X axis by
                        // the gauge lines plus the pack end distances, in the same way as the
                        // cleat.
                        pp1.setFrom(Pack1.XAxis);
                        PackTopPoint.setFrom(Pack1.Origin);
                        PackBottomPoint.setFrom(Pack1.Origin);

                        pp1.Normalize();
                        pp1.Multiply(CleatMatch.GaugeLineWeb2 + CleatMatch.PPTopEndDist);
                        PackTopPoint.Add(pp1);
                        pp1.Normalize();
                        pp1.Multiply(CleatMatch.GaugeLineWeb1 - CleatMatch.PPBotEndDist);
                        PackBottomPoint.Add(pp1);

                        // Moving half a Bthick along the secondary's X axis centres the pack's
                        // axis in the gap the cleat was moved out by.
                        pp1.setFrom(tmpmembCS.XAxis);
                        pp1.Normalize();
                        if (tempEnd == eBeamEnd.kBeamStart)
                        {
                            pp1.Multiply(-1);
                        }
                        pp1.Multiply(Bthick / 2);
                        PackTopPoint.Add(pp1);
                        PackBottomPoint.Add(pp1);

                        // Sideways, the pack sits on the flange gauge line beyond the secondary
                        // wall, one Bthick further when a countersunk secondary pack is also used.
                        // AutoformOut flips this side.
                        pp1.setFrom(tmpmembCS.YAxis);
                        pp1.Normalize();
                        if (ConCSKBoltSec && (!WCPExist))
                        {
                            pp1.Multiply(CleatMatch.CltGuageLineFlang + CleatMatch.SecMemThick +  Bthick);
                        }
                        else
                        {
                            pp1.Multiply(CleatMatch.CltGuageLineFlang + CleatMatch.SecMemThick);
                        }
                        if(AutoFormDirection == "AutoformOut")
                        {
                            pp1.Multiply(-1);
                        }
                        PackBottomPoint.Add(pp1);
                        PackTopPoint.Add(pp1);

                        if (CleatMatch.PlateName == "none" && !IsULTSec)
                        {
                            AstSTEELAUTOMATIONLib.Role NSPackPlateRole;
                            double NSPackPlateLength;
                            double NSPackPlateWidth;
                            double NSPackPlateTickness;
                            DSCGEOMCOMLib.CS3d NSPackPlateCuteCS = new DSCGEOMCOMLib.CS3dClass();
                            DSCGEOMCOMLib.Vector3d NSPackPlateOffset = new DSCGEOMCOMLib.Vector3dClass();

                            // The plate frame gets a half turn about X once for a mirrored section
                            // and once more for an end connection, and the two cancel. xDis is
                            // -Bthick exactly when a single half turn remains (mirrored at the
                            // start, or plain at the end); otherwise it is 0.
                            NSPackPlateCuteCS.setFrom(mainConCS);
                            NSPackPlateLength = CleatMatch.GaugeLineWeb2 - CleatMatch.GaugeLineWeb1 + HPlateEndDistance + HPlateEndDistance;
                            NSPackPlateWidth = HPlateWidth;
                            NSPackPlateTickness = Bthick;
                            double xDis = 0;
                            if (Secondary_Member.CrossSectionMirrored)
                            {
                                NSPackPlateCuteCS.RotateCSAroundX(180 * System.Math.PI / 180);
                                xDis = -Bthick;
                            }

                            if (tempEnd != eBeamEnd.kBeamStart)
                            {
                                if (Secondary_Member.CrossSectionMirrored)
                                {
                                    NSPackPlateCuteCS.RotateCSAroundX(180 * System.Math.PI / 180);
                                    xDis = 0;
                                }
                                else
                                {
                                    NSPackPlateCuteCS.RotateCSAroundX(180 * System.Math.PI / 180);
                                    xDis = -Bthick;
                                }
                            }
                            // The X offset -GaugeLineWeb2 + (GaugeLineWeb2 - GaugeLineWeb1)/2
                            // equals minus the mean of the gauge lines, -80 for 30 and 130. The Y
                            // offset matches the flange-side position of the section pack, with
                            // the extra Bthick in the countersunk-secondary case.
                            if (ConCSKBoltSec && !WCPExist)
                            {
                                NSPackPlateOffset.Create(-CleatMatch.GaugeLineWeb2 + (CleatMatch.GaugeLineWeb2 - CleatMatch.GaugeLineWeb1) / 2, -(CleatMatch.CltGuageLineFlang + CleatMatch.SecMemThick + Bthick), xDis);
                            }
                            else
                            {
                                NSPackPlateOffset.Create(-CleatMatch.GaugeLineWeb2 + (CleatMatch.GaugeLineWeb2 - CleatMatch.GaugeLineWeb1) / 2, -(CleatMatch.CltGuageLineFlang + CleatMatch.SecMemThick ), xDis);
                            }
                            NSPackPlateCuteCS.TranslateCS(NSPackPlateOffset);
                            // The role enables material, coating and denotation before the plate
                            // is created with it.
                            NSPackPlateRole = ConstructionHelpers.ConstructRole(NSPackPlateModelRole, eClassType.kPlateClass, false);
                            NSPackPlateRole.set_Attribute(eAttributeCodes.cUseMaterial, 1);
                            NSPackPlateRole.set_Attribute(eAttributeCodes.cUseCoating, 1);
                            NSPackPlateRole.set_Attribute(eAttributeCodes.cUseDenote, 1);
                            PackPlate = ThisJoint.CreatePlateRectangular(NSPackPlateRole, NSPackPlateLength, NSPackPlateWidth, NSPackPlateTickness, (AstSTEELAUTOMATIONLib.ICS3d)NSPackPlateCuteCS);
                            PackPlate.Material = NSPackPlateMaterial;
                            PackPlate.Coating = NSPackPlateCoating;
                            PackPlate.Denotation = NSPackPlateName;
                            if (NSPackPlateCommodity != "") { PackPlate.ItemNumber = NSPackPlateCommodity; }
                            PackPlate.Note = NSPackPlateOthers;
                            PackPlate.MainPartPrefix = PackPlatePrefix;
                            m_ResultObjects.Add((IAstObject)PackPlate);
                        }
                        else
                        {
                            PackRole = ConstructionHelpers.ConstructRole(PackPlateModelRole, eClassType.kBeamStraightClass, false);
                            EnableBeamAttributes(ref PackRole);
                            // Swapping the cleat side moves the section pack across the secondary
                            // by twice the flange gauge line plus the wall thickness. For a
                            // non-standard cleat on a hot-rolled main, it also moves the pack back
                            // along X by OffsetCleat, matching the cleat and main-bolt shifts.
                            if (SwapCleatSide)
                            {
                                packVec.setFrom(mainConCS.YAxis);
                                packVec.Normalize();
                                packVec.Multiply(CleatMatch.CltGuageLineFlang * 2 + CleatMatch.SecMemThick);
                                PackBottomPoint.Add(packVec);
                                PackTopPoint.Add(packVec);
                                if (HotRolledExist && !StandardCleat)
                                {
                                    packVec.setFrom(mainConCS.XAxis);
                                    packVec.Normalize();
                                    packVec.Multiply(-OffsetCleat);
                                    PackBottomPoint.Add(packVec);
                                    PackTopPoint.Add(packVec);
                                }
                            }

                            // The pack is a section of CleatMatch's plate class and name, drawn
                            // from the bottom point to the top point in the current joint frame.
                            MainPackPlate = ThisJoint.CreateStraightBeam(CleatMatch.PlateClassName, CleatMatch.PlateName, PackRole, (AstSTEELAUTOMATIONLib.IPoint3d)PackBottomPoint, (AstSTEELAUTOMATIONLib.IPoint3d)PackTopPoint, (AstSTEELAUTOMATIONLib.ICS3d)mainConCS);

                            MainPackPlate.Material = PackPlateMaterial;
                            MainPackPlate.Coating = PackPlateCoating;
                            MainPackPlate.Denotation = PackPlateName;
                            if (PackPlateCommodity != "") { MainPackPlate.ItemNumber = PackPlateCommodity; }
                            MainPackPlate.Note = PackPlateOthers;
                            MainPackPlate.MainPartPrefix = PackPlatePrefix;

                            m_ResultObjects.Add((IAstObject)MainPackPlate);
                        }
                    }
                }
                // A countersunk secondary bolt outside the WCP case needs a pack between the
                // secondary web and the cleat. That pack pushes the cleat out by Bthick along the
                // secondary's system Y.
                if (!WCPExist && ConCSKBoltSec)
                {
                    if (CleatMatch.PlateName == "none" && IsULTSec)
                    {
                        var ppvec1 = new DSCGEOMCOMLib.Vector3dClass();
                        ppvec1.setFrom(tmpmembCS.YAxis);
                        ppvec1.Normalize();
                        ppvec1.Multiply(Bthick);
                        mainMemEndTopPoint.Add(ppvec1);
                        mainMemEndBottomPoint.Add(ppvec1);
                    }
                    else
                    {
                        AstSTEELAUTOMATIONLib.Role PackRole;
                        DSCGEOMCOMLib.Point3d PackBottomPoint = new DSCGEOMCOMLib.Point3dClass();
                        DSCGEOMCOMLib.Point3d PackTopPoint = new DSCGEOMCOMLib.Point3dClass();
                        DSCGEOMCOMLib.Vector3d pp1 = new DSCGEOMCOMLib.Vector3dClass();
                        pp1.setFrom(tmpmembCS.YAxis);
                        pp1.Normalize();
                        pp1.Multiply(Bthick);
                        mainMemEndTopPoint.Add(pp1);
                        mainMemEndBottomPoint.Add(pp1);

                        // The secondary pack is laid out from NSPack's origin and X axis with the
                        // same gauge lines and pack end distances as the main pack.
                        pp1.setFrom(NSPack.XAxis);
                        PackTopPoint.setFrom(NSPack.Origin);
                        PackBottomPoint.setFrom(NSPack.Origin);

                        pp1.Normalize();
                        pp1.Multiply(CleatMatch.GaugeLineWeb2 + CleatMatch.PPTopEndDist);
                        PackTopPoint.Add(pp1);
                        pp1.Normalize();
                        pp1.Multiply(CleatMatch.GaugeLineWeb1 - CleatMatch.PPBotEndDist);
                        PackBottomPoint.Add(pp1);

                        // Its centre sits half a Bthick plus the secondary thickness along Y,
                        // inside the gap just opened beyond the wall.
                        pp1.setFrom(tmpmembCS.YAxis);
                        pp1.Normalize();
                        pp1.Multiply(Bthick / 2 + CleatMatch.SecMemThick);
                        PackTopPoint.Add(pp1);
                        PackBottomPoint.Add(pp1);

                        // NSPack is then reset to the current joint frame and given a quarter turn
                        // about X; the secondary section pack and the secondary rectangular plate
                        // are created from that frame.
                        NSPack.setFrom(mainConCS);
                        pp1.setFrom(tmpmembCS.XAxis);
                        pp1.Normalize();
                        if (tempEnd == eBeamEnd.kBeamStart)
                            pp1.Multiply(-1);
                        // Along the secondary's X axis the pack sits at the cleat web gauge line,
                        // one Bthick further when a main pack has already moved the cleat.
                        if (ConCSKBoltMain)
                        {
                            pp1.Multiply(CleatMatch.CltGuageLineWeb + Bthick);
                        }
                        else
                        {
                            pp1.Multiply(CleatMatch.CltGuageLineWeb);
                        }

                        PackBottomPoint.Add(pp1);
                        PackTopPoint.Add(pp1);
                        NSPack.RotateCSAroundX(System.Math.PI / 2);

                        if (CleatMatch.PlateName == "none" && !IsULTSec)
                        {
                            AstSTEELAUTOMATIONLib.Role NSPackPlateRole;
                            double NSPackPlateLength;
                            double NSPackPlateWidth;
                            double NSPackPlateTickness;
                            DSCGEOMCOMLib.CS3d NSPackPlateCuteCS = new DSCGEOMCOMLib.CS3dClass();
                            DSCGEOMCOMLib.Vector3d NSPackPlateOffset = new DSCGEOMCOMLib.Vector3dClass();

                            NSPackPlateCuteCS.setFrom(NSPack);
                            NSPackPlateLength = CleatMatch.GaugeLineWeb2 - CleatMatch.GaugeLineWeb1 + HPlateEndDistance + HPlateEndDistance;
                            NSPackPlateWidth = HPlateWidth;
                            NSPackPlateTickness = Bthick;
                            double xDis = 0;
                            // xDis is 0 for a start-end connection on a plain section and for an
                            // end connection on a mirrored one; otherwise it is -Bthick. The
                            // secondary thickness is then added to 0 or subtracted from -Bthick,
                            // so with Bthick 3 and a thickness of 2 the result is 2 or -5.
                            if (Secondary_Member.CrossSectionMirrored)
                            {
                                xDis = -Bthick;
                            }
                            if (tempEnd != eBeamEnd.kBeamStart)
                            {
                                if (Secondary_Member.CrossSectionMirrored)
                                {
                                    xDis = 0;
                                }
                                else
                                {
                                    xDis = -Bthick;
                                }
                            }
                            if (xDis == 0) { xDis = xDis + CleatMatch.SecMemThick; }
                            else { xDis = xDis - CleatMatch.SecMemThick; }
                            if (ConCSKBoltMain)
                            {
                                NSPackPlateOffset.Create(-CleatMatch.GaugeLineWeb2 + (CleatMatch.GaugeLineWeb2 - CleatMatch.GaugeLineWeb1) / 2, CleatMatch.CltGuageLineWeb + Bthick, xDis);
                            }
                            else
                            {
                                NSPackPlateOffset.Create(-CleatMatch.GaugeLineWeb2 + (CleatMatch.GaugeLineWeb2 - CleatMatch.GaugeLineWeb1) / 2, CleatMatch.CltGuageLineWeb, xDis);
                            }
                            NSPackPlateCuteCS.TranslateCS(NSPackPlateOffset);
                            // This plate's role is named by the literal "Plate", not by
                            // NSPackPlateModelRole, though the NSPackPlate material and naming
                            // values are still applied.
                            NSPackPlateRole = ConstructionHelpers.ConstructRole("Plate", eClassType.kPlateClass, false);
                            NSPackPlateRole.set_Attribute(eAttributeCodes.cUseMaterial, 1);
                            NSPackPlateRole.set_Attribute(eAttributeCodes.cUseCoating, 1);
                            NSPackPlateRole.set_Attribute(eAttributeCodes.cUseDenote, 1);
                            NSPackPlate = ThisJoint.CreatePlateRectangular(NSPackPlateRole, NSPackPlateLength, NSPackPlateWidth, NSPackPlateTickness, (AstSTEELAUTOMATIONLib.ICS3d)NSPackPlateCuteCS);
                            NSPackPlate.Material = NSPackPlateMaterial;
                            NSPackPlate.Coating = NSPackPlateCoating;
                            NSPackPlate.Denotation = NSPackPlateName;
                            if (NSPackPlateCommodity != "") { NSPackPlate.ItemNumber = NSPackPlateCommodity; }
                            NSPackPlate.Note = NSPackPlateOthers;
                            NSPackPlate.MainPartPrefix = PackPlatePrefix;
                            m_ResultObjects.Add((IAstObject)NSPackPlate);
                        }
                        else
                        {
                            PackRole = ConstructionHelpers.ConstructRole(PackPlateModelRole, eClassType.kBeamStraightClass, false);
                            EnableBeamAttributes(ref PackRole);
                            // The secondary section pack is built in the NSPack frame and dressed
                            // with the same PackPlate values as the main one.
                            SecPackPlate = ThisJoint.CreateStraightBeam(CleatMatch.PlateClassName, CleatMatch.PlateName, PackRole, (AstSTEELAUTOMATIONLib.IPoint3d)PackBottomPoint, (AstSTEELAUTOMATIONLib.IPoint3d)PackTopPoint, (AstSTEELAUTOMATIONLib.ICS3d)NSPack);

                            SecPackPlate.Material = PackPlateMaterial;
                            SecPackPlate.Coating = PackPlateCoating;
                            SecPackPlate.Denotation = PackPlateName;
                            if (PackPlateCommodity != "") { SecPackPlate.ItemNumber = PackPlateCommodity; }
                            SecPackPlate.Note = PackPlateOthers;
                            SecPackPlate.MainPartPrefix = PackPlatePrefix;

                            m_ResultObjects.Add((IAstObject)SecPackPlate);
                        }
                    }
                }

                // The cleat end points are swapped for a start-end connection and swapped again
                // for a mirrored section, so both conditions together leave them as they were.
                // StartPoint then copies the resulting top point for the shortening step.
                if (tempEnd == eBeamEnd.kBeamStart)
                {
                    var tem12 = new DSCGEOMCOMLib.Point3dClass();
                    tem12.setFrom(mainMemEndTopPoint);
                    mainMemEndTopPoint.setFrom(mainMemEndBottomPoint);
                    mainMemEndBottomPoint.setFrom(tem12);
                }
                if (Secondary_Member.CrossSectionMirrored)
                {
                    var tem12 = new DSCGEOMCOMLib.Point3dClass();
                    tem12.setFrom(mainMemEndTopPoint);
                    mainMemEndTopPoint.setFrom(mainMemEndBottomPoint);
                    mainMemEndBottomPoint.setFrom(tem12);
                }
                StartPoint = new DSCGEOMCOMLib.Point3dClass();
                StartPoint.setFrom(mainMemEndTopPoint);

                //设置连接点crosssetcs開始
                if (WCPExist)
                {
                    // For the WCP section a formed end replaces the cleat. It is welded to the
                    // secondary in the shop, the secondary is shortened at the formed end, and two
                    // notches are cut at opposite sides offset by half the secondary height.
                    DSCGEOMCOMLib.Point3d tmpstartpt = new DSCGEOMCOMLib.Point3dClass();
                    DSCGEOMCOMLib.Point3d tmpendpt = new DSCGEOMCOMLib.Point3dClass();
                    DSCGEOMCOMLib.CS3d tmpconcs = new DSCGEOMCOMLib.CS3dClass();
                    tmpstartpt.setFrom(mainMemEndTopPoint);
                    tmpendpt.setFrom(mainMemEndBottomPoint);
                    tmpconcs.setFrom(mainConCS);

                    // AutoformIn pulls both formed-end points back by the secondary thickness
                    // along its system Y.
                    if (AutoFormDirection == "AutoformIn")
                    {
                        packVec.setFrom(tmpmembCS.YAxis);
                        packVec.Normalize();
                        packVec.Multiply(-CleatMatch.SecMemThick);
                        tmpendpt.Add(packVec);
                        tmpstartpt.Add(packVec);
                    }

                    // tmpstartpt1 and tmpstartpt2 keep the points before the possible swap below;
                    // they choose the weld and notch corners.
                    DSCGEOMCOMLib.Point3d tmpstartpt1 = new DSCGEOMCOMLib.Point3dClass();
                    DSCGEOMCOMLib.Point3d tmpstartpt2 = new DSCGEOMCOMLib.Point3dClass();
                    tmpstartpt1.setFrom(tmpstartpt);
                    tmpstartpt2.setFrom(tmpendpt);
                    AstSTEELAUTOMATIONLib.Role FEPR;
                    Weld weld1;
                    AstSTEELAUTOMATIONLib.Role role12;
                    DSCGEOMCOMLib.Point3d startIntersectionPointOnSec;
                    AstSTEELAUTOMATIONLib.AstObjectsArr objArr1;
                    DSCGEOMCOMLib.plane Mainplan;
                    DSCGEOMCOMLib.CS3d maincs;
                    BeamShortening Shortening;
                    DSCGEOMCOMLib.Point3d testPoint6;
                    DSCGEOMCOMLib.Point3d testPoint7;
                    DSCGEOMCOMLib.Vector3d testVec3;
                    DSCGEOMCOMLib.Vector3d testVec4;
                    double millingDepth = 0;

                    // Unless the direction is AutoformIn, start and end are swapped, reversing the
                    // direction in which the formed end is drawn.
                    if (AutoFormDirection != "AutoformIn")
                    {
                        var tipoint = new DSCGEOMCOMLib.Point3dClass();
                        tipoint.setFrom(tmpstartpt);
                        tmpstartpt.setFrom(tmpendpt);
                        tmpendpt.setFrom(tipoint);
                    }

                    FEPR = ConstructionHelpers.ConstructRole(FormedEndModelRole, eClassType.kBeamStraightClass, false);
                    EnableBeamAttributes(ref FEPR);
                    // SwapCleatSide reverses the points once more when the formed end is created.
                    if (SwapCleatSide)
                    {
                        FEndPlate = ThisJoint.CreateStraightBeam(CleatMatch.ClassName, CleatMatch.SectionName, FEPR, (AstSTEELAUTOMATIONLib.IPoint3d)tmpstartpt, (AstSTEELAUTOMATIONLib.IPoint3d)tmpendpt, (AstSTEELAUTOMATIONLib.ICS3d)tmpconcs);
                    }
                    else
                    {
                        FEndPlate = ThisJoint.CreateStraightBeam(CleatMatch.ClassName, CleatMatch.SectionName, FEPR, (AstSTEELAUTOMATIONLib.IPoint3d)tmpendpt, (AstSTEELAUTOMATIONLib.IPoint3d)tmpstartpt, (AstSTEELAUTOMATIONLib.ICS3d)tmpconcs);
                    }

                    FEndPlate.Material = FormedEndMaterial;
                    FEndPlate.Coating = FormedEndCoating;
                    FEndPlate.Denotation = FormedEndName;
                    if (FormedEndCommodity != "") { FEndPlate.ItemNumber = FormedEndCommodity; }
                    FEndPlate.Note = FormedEndOthers;
                    FEndPlate.BeamOffsetX = 2;
                    FEndPlate.SetBeamRefAxis(eProfRefAxis.kLowerLeft);
                    m_ResultObjects.Add((IAstObject)FEndPlate);

                    startIntersectionPointOnSec = new DSCGEOMCOMLib.Point3dClass();
                    // The weld corner is tmpstartpt2 for a start-end connection on a plain section
                    // or an end connection on a mirrored one, and tmpstartpt1 otherwise. The later
                    // tests for mirrored sections override the first choice.
                    if (tempEnd == eBeamEnd.kBeamStart)
                    {
                        startIntersectionPointOnSec.setFrom(tmpstartpt2);
                    }
                    else
                    {
                        startIntersectionPointOnSec.setFrom(tmpstartpt1);
                    }
                    if (Secondary_Member.CrossSectionMirrored)
                    {
                        startIntersectionPointOnSec.setFrom(tmpstartpt1);
                    }
                    if (Secondary_Member.CrossSectionMirrored && tempEnd == eBeamEnd.kBeamEnd)
                    {
                        startIntersectionPointOnSec.setFrom(tmpstartpt2);
                    }
                    role12 = ConstructionHelpers.ConstructRole("weld", eClassType.kWeldPattern, false);
                    // A fillet weld with the value 6 is placed at that corner and joins the
                    // secondary and the formed end in the shop.
                    weld1 = ThisJoint.CreateWeld(role12, eWeldType.kFilletWeld, 6, (AstSTEELAUTOMATIONLib.IPoint3d)startIntersectionPointOnSec, (AstSTEELAUTOMATIONLib.ICS3d)tmpconcs);
                    objArr1 = ThisJoint.CreateObjectsArray();
                    objArr1.Add((IAstObject)m_Secondary_Member);
                    objArr1.Add((IAstObject)FEndPlate);
                    weld1.Connect(objArr1, eAssembleLocation.kInShop);
                    m_ResultObjects.Add((IAstObject)weld1);

                    Mainplan = new DSCGEOMCOMLib.planeClass();
                    maincs = new DSCGEOMCOMLib.CS3dClass();
                    // The outer CS is fetched again, and the call rewrites tempEnd.
                    maincs = (DSCGEOMCOMLib.CS3d)Secondary_Member.GetOuterCS(Main_Member, ref tempEnd);

                    // The secondary is shortened at a plane through the formed end's end point,
                    // normal to the outer CS Z axis.
                    Mainplan.CreateFromPointAndNormal(tmpendpt, maincs.ZAxis);
                    //次构件收缩
                    Shortening = Secondary_Member.addBeamShortening(tempEnd, (AstSTEELAUTOMATIONLib.IPlane)Mainplan);
                    m_ResultObjects.Add((IAstObject)Shortening);

                    // ContourCS gets its X axis along the secondary toward the connected end, its
                    // Y axis along the secondary's system Z axis, and its Z axis as their cross
                    // product. Both notches are drawn in this frame.
                    testPoint6 = new DSCGEOMCOMLib.Point3dClass();
                    testPoint7 = new DSCGEOMCOMLib.Point3dClass();
                    testVec3 = new DSCGEOMCOMLib.Vector3dClass();
                    testVec4 = new DSCGEOMCOMLib.Vector3dClass();
                    testPoint6 = GeometryHelpers.CrossSectionCentre((AstSTEELAUTOMATIONLib.IBeam)Secondary_Member, eBeamEnd.kBeamStart);
                    testPoint7 = GeometryHelpers.CrossSectionCentre((AstSTEELAUTOMATIONLib.IBeam)Secondary_Member, eBeamEnd.kBeamEnd);

                    if (tempEnd == eBeamEnd.kBeamStart)
                    {
                        testVec3 = testPoint6.Subtract(testPoint7);
                    }
                    else
                    {
                        testVec3 = testPoint7.Subtract(testPoint6);
                    }

                    testVec3.Normalize();
                    ContourCS.XAxis = testVec3;

                    testVec4.setFrom((DSCGEOMCOMLib.Vector3d)Secondary_Member.getSysCSEnd().ZAxis);
                    ContourCS.YAxis = testVec4;

                    ContourCS.ZAxis = ContourCS.XAxis.CrossProduct(ContourCS.YAxis);

                    // The first notch corner is tmpstartpt2 for start/plain and end/mirrored
                    // connections, and tmpstartpt1 for start/mirrored and end/plain ones; later
                    // tests override earlier ones.
                    testPoint6 = new DSCGEOMCOMLib.Point3dClass();
                    testVec4 = new DSCGEOMCOMLib.Vector3dClass();
                    testPoint6.setFrom(tmpstartpt2);

                    if (tempEnd == eBeamEnd.kBeamStart)
                    {
                        testPoint6.setFrom(tmpstartpt2);
                    }
                    if (Secondary_Member.CrossSectionMirrored && tempEnd == eBeamEnd.kBeamStart)
                    {
                        testPoint6.setFrom(tmpstartpt1);
                    }
                    if (tempEnd == eBeamEnd.kBeamEnd)
                    {
                        testPoint6.setFrom(tmpstartpt1);
                    }
                    if (Secondary_Member.CrossSectionMirrored && tempEnd == eBeamEnd.kBeamEnd)
                    {
                        testPoint6.setFrom(tmpstartpt2);
                    }


                    // For a short connection the notch width is 6. For a long one, the flange line
                    // is intersected with the main again. If PackCS's origin is off that plane the
                    // width is 6; otherwise it is 90 when the main height exceeds 206 or its width
                    // exceeds 70, and 70 in all other cases. A main 200 high and 60 wide gives 70.
                    if (tempConnectionType == "short")
                    {
                        millingDepth = 6;
                    }
                    if (tempConnectionType == "long")
                    {
                        DSCGEOMCOMLib.Point3d milling = new DSCGEOMCOMLib.Point3dClass();
                        DSCGEOMCOMLib.CS3d SecCs2 = new DSCGEOMCOMLib.CS3dClass();
                        DSCGEOMCOMLib.Vector3d axismilling = new DSCGEOMCOMLib.Vector3dClass();

                        SecCs2.setFrom(ContourCS);
                        axismilling.setFrom(SecCs2.YAxis);
                        axismilling.Normalize();
                        axismilling.Multiply(Conversions.ToDouble(SecProfHeight) / 2);

                        milling.setFrom(GeometryHelpers.CrossSectionCentre((AstSTEELAUTOMATIONLib.IBeam)m_Secondary_Member, default(eBeamEnd)));
                        milling.Add(axismilling);
                        //横向作业面
                        ASBaseLibrary.Axis axis3 = new ASBaseLibrary.Axis(SecCs2.XAxis, milling);
                        DSCGEOMCOMLib.Point3d intersectPointOnMemeber = new DSCGEOMCOMLib.Point3dClass();
                        axis3.IntersectWithBeam((AstSTEELAUTOMATIONLib.IBeam)Main_Member, ref intersectPointOnMemeber, eBodyContext.kBodyNormal, true, true);
                        DSCGEOMCOMLib.plane plane2 = new DSCGEOMCOMLib.planeClass();
                        plane2.CreateFromPointAndNormal(intersectPointOnMemeber, SecCs2.XAxis);
                        milling.orthoProject(plane2);
                        SecCs2.Origin = milling;

                        if (!(plane2.PointIsOnPlaneTol(PackCS.Origin, 1)))
                        {
                            millingDepth = 6;
                        }
                        else
                        {
                            if (Conversions.ToDouble(MainProfHeight) > 206 || Conversions.ToDouble(MainProfWidth) > 70)
                            {
                                millingDepth = 90;
                            }
                            else
                            {
                                millingDepth = 70;
                            }
                        }
                    }

                    // The corner is moved back by the width along ContourCS X, so the notch runs
                    // from there up to the chosen corner and is 25 deep along Y.
                    testVec4.setFrom(ContourCS.XAxis);
                    testVec4.Normalize();
                    testVec4.Multiply(-millingDepth);
                    testPoint6.Add(testVec4);
                    ContourCS.Origin = testPoint6;
                    CreateContour(m_Secondary_Member, millingDepth, 25, ContourCS, tempEnd);


                    // The second notch corner is the opposite of the first: tmpstartpt1 for
                    // start/plain and end/mirrored connections, and tmpstartpt2 otherwise.
                    if (Secondary_Member.CrossSectionMirrored || (tempEnd == eBeamEnd.kBeamEnd))
                    {
                        testPoint6.setFrom(tmpstartpt2);

                    }
                    else
                    {
                        testPoint6.setFrom(tmpstartpt1);

                    }
                    if (tempEnd == eBeamEnd.kBeamEnd && Secondary_Member.CrossSectionMirrored)
                    {
                        testPoint6.setFrom(tmpstartpt1);
                    }
                    if (tempConnectionType == "short")
                    {
                        millingDepth = 6;
                    }

                    if (tempConnectionType == "long")
                    {
                        DSCGEOMCOMLib.Point3d milling = new DSCGEOMCOMLib.Point3dClass();
                        DSCGEOMCOMLib.CS3d SecCs2 = new DSCGEOMCOMLib.CS3dClass();
                        DSCGEOMCOMLib.Vector3d axismilling = new DSCGEOMCOMLib.Vector3dClass();
                        SecCs2.setFrom(ContourCS);
                        axismilling.setFrom(SecCs2.YAxis);
                        axismilling.Normalize();
                        // The long-case test is repeated on the opposite side, offset by minus
                        // half the secondary height.
                        axismilling.Multiply(-Conversions.ToDouble(SecProfHeight) / 2);

                        milling.setFrom(GeometryHelpers.CrossSectionCentre((AstSTEELAUTOMATIONLib.IBeam)m_Secondary_Member, default(eBeamEnd)));
                        milling.Add(axismilling);
                        //横向作业面
                        ASBaseLibrary.Axis axis3 = new ASBaseLibrary.Axis(SecCs2.XAxis, milling);
                        DSCGEOMCOMLib.Point3d intersectPointOnMemeber = new DSCGEOMCOMLib.Point3dClass();
                        axis3.IntersectWithBeam((AstSTEELAUTOMATIONLib.IBeam)Main_Member, ref intersectPointOnMemeber, eBodyContext.kBodyNormal, true, true);
                        DSCGEOMCOMLib.plane plane2 = new DSCGEOMCOMLib.planeClass();
                        plane2.CreateFromPointAndNormal(intersectPointOnMemeber, SecCs2.XAxis);
                        milling.orthoProject(plane2);
                        SecCs2.Origin = milling;

                        if (!(plane2.PointIsOnPlaneTol(PackCS.Origin, 1)))
                        {
                            millingDepth = 6;
                        }
                        else
                        {
                            if (Conversions.ToDouble(MainProfHeight) > 206 || Conversions.ToDouble(MainProfWidth) > 70)
                            {
                                millingDepth = 90;
                            }
                            else
                            {
                                millingDepth = 70;
                            }
                        }
                    }

                    testVec4.setFrom(ContourCS.XAxis);
                    testVec4.Normalize();
                    testVec4.Multiply(-millingDepth);
                    testPoint6.Add(testVec4);
                    ContourCS.Origin = testPoint6;
                    // The half turn about X reverses Y, so this 25-deep rectangle extends the
                    // opposite way from the first notch.
                    ContourCS.RotateCSAroundX(System.Math.PI);

                    CreateContour(m_Secondary_Member, millingDepth, 25, ContourCS, tempEnd);
                }
                //设置连接点crosssetcs结束
                else
                {
                    AstSTEELAUTOMATIONLib.Role SMemRole;
                    // Without WCP, a cleat is built. CleatSideSign is +1 for start/plain and
                    // end/mirrored connections and -1 for start/mirrored and end/plain ones. It
                    // sets the direction of the side-swap shifts and of the orientation quarter
                    // turns.
                    int CleatSideSign = 1;
                    if (Secondary_Member.CrossSectionMirrored)
                    {
                        CleatSideSign = -1;
                    }
                    if (connectionEnd == eBeamEnd.kBeamEnd)
                    {
                        CleatSideSign = CleatSideSign * -1;
                    }

                    // A standard cleat uses CleatMatch's class and section with the Cleat values.
                    // Swapping the side moves both ends by the secondary thickness times the sign
                    // along the joint Y axis and draws the cleat top to bottom instead of bottom
                    // to top.
                    if (StandardCleat)
                    {
                        SMemRole = ConstructionHelpers.ConstructRole(CleatModelRole, eClassType.kBeamStraightClass, false);
                        EnableBeamAttributes(ref SMemRole);
                        if (SwapCleatSide)
                        {
                            packVec.setFrom(mainConCS.YAxis);
                            packVec.Normalize();
                            packVec.Multiply(CleatMatch.SecMemThick * CleatSideSign);
                            mainMemEndTopPoint.Add(packVec);
                            mainMemEndBottomPoint.Add(packVec);

                            FrameMember = ThisJoint.CreateStraightBeam(CleatMatch.ClassName, CleatMatch.SectionName, SMemRole, (AstSTEELAUTOMATIONLib.IPoint3d)mainMemEndTopPoint, (AstSTEELAUTOMATIONLib.IPoint3d)mainMemEndBottomPoint, (AstSTEELAUTOMATIONLib.ICS3d)mainConCS);
                        }
                        else
                        {
                            FrameMember = ThisJoint.CreateStraightBeam(CleatMatch.ClassName, CleatMatch.SectionName, SMemRole, (AstSTEELAUTOMATIONLib.IPoint3d)mainMemEndBottomPoint, (AstSTEELAUTOMATIONLib.IPoint3d)mainMemEndTopPoint, (AstSTEELAUTOMATIONLib.ICS3d)mainConCS);
                        }

                        FrameMember.Material = CleatMaterial;
                        FrameMember.Coating = CleatCoating;
                        FrameMember.Denotation = CleatName;
                        if (CleatCommodity != "")
                        {
                            FrameMember.ItemNumber = CleatCommodity;
                        }
                        FrameMember.Note = CleatOthers;
                        FrameMember.MainPartPrefix = CleatPrefix;
                    }
                    else
                    {

                        // A non-standard cleat uses TrimmerCleatClass and TrimmerCleatSize with
                        // the CleatAlt values.
                        SMemRole = ConstructionHelpers.ConstructRole(CleatAltModelRole, eClassType.kBeamStraightClass, false);
                        EnableBeamAttributes(ref SMemRole);

                        // On a hot-rolled main, a side swap also moves the cleat back along X by
                        // OffsetCleat, the same shift applied to the section pack and the main
                        // bolts.
                        if (SwapCleatSide && HotRolledExist)
                        {
                            packVec.setFrom(mainConCS.XAxis);
                            packVec.Normalize();
                            packVec.Multiply(-OffsetCleat);
                            mainMemEndTopPoint.Add(packVec);
                            mainMemEndBottomPoint.Add(packVec);
                        }

                        // SwapCleatOrient gives the frame a quarter turn about X before the cleat
                        // is created and the same turn again afterwards, so mainConCS ends up
                        // half-turned when tampTrimmerCleatCS copies it. With the orientation
                        // swap, the drawing direction per side is the reverse of the unswapped
                        // case.
                        if (SwapCleatOrient)
                        {
                            if (SwapCleatSide)
                            {
                                packVec.setFrom(mainConCS.YAxis);
                                packVec.Normalize();
                                packVec.Multiply(CleatMatch.SecMemThick * CleatSideSign);
                                mainMemEndTopPoint.Add(packVec);
                                mainMemEndBottomPoint.Add(packVec);
                                mainConCS.RotateCSAroundX(-System.Math.PI / 2 * CleatSideSign);
                                FrameMember = ThisJoint.CreateStraightBeam(TrimmerCleatClass, TrimmerCleatSize, SMemRole, (AstSTEELAUTOMATIONLib.IPoint3d)mainMemEndBottomPoint, (AstSTEELAUTOMATIONLib.IPoint3d)mainMemEndTopPoint, (AstSTEELAUTOMATIONLib.ICS3d)mainConCS);
                                mainConCS.RotateCSAroundX(-System.Math.PI / 2 * CleatSideSign);
                            }
                            else
                            {
                                mainConCS.RotateCSAroundX(System.Math.PI / 2 * CleatSideSign);
                                FrameMember = ThisJoint.CreateStraightBeam(TrimmerCleatClass, TrimmerCleatSize, SMemRole, (AstSTEELAUTOMATIONLib.IPoint3d)mainMemEndTopPoint, (AstSTEELAUTOMATIONLib.IPoint3d)mainMemEndBottomPoint, (AstSTEELAUTOMATIONLib.ICS3d)mainConCS);
                                mainConCS.RotateCSAroundX(System.Math.PI / 2 * CleatSideSign);
                            }
                        }
                        else
                        {
                            if (SwapCleatSide)
                            {
                                packVec.setFrom(mainConCS.YAxis);
                                packVec.Normalize();
                                packVec.Multiply(CleatMatch.SecMemThick * CleatSideSign);
                                mainMemEndTopPoint.Add(packVec);
                                mainMemEndBottomPoint.Add(packVec);

                                FrameMember = ThisJoint.CreateStraightBeam(TrimmerCleatClass, TrimmerCleatSize, SMemRole, (AstSTEELAUTOMATIONLib.IPoint3d)mainMemEndTopPoint, (AstSTEELAUTOMATIONLib.IPoint3d)mainMemEndBottomPoint, (AstSTEELAUTOMATIONLib.ICS3d)mainConCS);
                            }
                            else
                            {
                                FrameMember = ThisJoint.CreateStraightBeam(TrimmerCleatClass, TrimmerCleatSize, SMemRole, (AstSTEELAUTOMATIONLib.IPoint3d)mainMemEndBottomPoint, (AstSTEELAUTOMATIONLib.IPoint3d)mainMemEndTopPoint, (AstSTEELAUTOMATIONLib.ICS3d)mainConCS);
                            }
                        }

                        FrameMember.Material = CleatAltMaterial;
                        FrameMember.Coating = CleatAltCoating;
                        FrameMember.Denotation = CleatAltName;
                        if (CleatAltCommodity != "") { FrameMember.ItemNumber = CleatAltCommodity; }
                        FrameMember.Note = CleatAltOthers;
                        FrameMember.MainPartPrefix = CleatPrefix;

                        // The created section's width and profile height are compared exactly to
                        // set IsEqualAngle.
                        double length = FrameMember.getProfType().getGeometricalData(eProfCommonData.kWidth);
                        double width = FrameMember.getProfType().getGeometricalData(eProfCommonData.kProfHeight);
                        if (length == width)
                        {
                            IsEqualAngle = true;
                        }
                        else
                        {
                            IsEqualAngle = false;
                        }
                    }
                    tampTrimmerCleatCS.setFrom(mainConCS);
                    FrameMember.SetBeamRefAxis(eProfRefAxis.kLowerLeft);
                    m_ResultObjects.Add((IAstObject)FrameMember);
                }


                // Outside the WCP case, the secondary is shortened by a plane whose position
                // SecEndSetout selects.
                if (!WCPExist)
                {
                    // shortenVec runs along the secondary's system X axis, reversed for a
                    // start-end connection. StartPoint moves along it by the cleat web gauge line.
                    DSCGEOMCOMLib.Vector3d shortenVec = new DSCGEOMCOMLib.Vector3dClass();
                    shortenVec.setFrom(tmpmembCS.XAxis);
                    shortenVec.Normalize();
                    if (tempEnd == eBeamEnd.kBeamStart)
                    {
                        shortenVec.Multiply(-1);
                    }
                    SecMemPoint = new DSCGEOMCOMLib.Point3dClass();
                    DSCGEOMCOMLib.CS3d tmpMainCs = new DSCGEOMCOMLib.CS3dClass();
                    SecMemEndVec = new DSCGEOMCOMLib.Vector3dClass();
                    tmpMainCs.setFrom((DSCGEOMCOMLib.CS3d)Secondary_Member.getSysCSEnd());
                    SecMemEndVec.setFrom(tmpMainCs.ZAxis);
                    SecMemEndVec.Normalize();
                    SecMemEndVec.Multiply(Conversions.ToDouble(SecProfHeight) / 2);
                    // The base point is the centre at the default(eBeamEnd) end plus half the
                    // secondary height along its system Z axis. The line from it along the system
                    // X axis hits the main member at mainCSInterPoint.
                    SecMemPoint.setFrom(GeometryHelpers.CrossSectionCentre((AstSTEELAUTOMATIONLib.IBeam)m_Secondary_Member, default(eBeamEnd)));
                    SecMemPoint.Add(SecMemEndVec);
                    ASBaseLibrary.Axis shortenAxis = new ASBaseLibrary.Axis(tmpMainCs.XAxis, SecMemPoint);
                    DSCGEOMCOMLib.Point3d mainCSInterPoint = new DSCGEOMCOMLib.Point3dClass();
                    shortenAxis.IntersectWithBeam((AstSTEELAUTOMATIONLib.IBeam)Main_Member, ref mainCSInterPoint, eBodyContext.kBodyNormal, true, true);
                    shortenVec.Multiply(CleatMatch.CltGuageLineWeb);
                    StartPoint.Add(shortenVec);

                    DSCGEOMCOMLib.Point3d ShorteningPoint = new DSCGEOMCOMLib.Point3dClass();
                    midPlane = new DSCGEOMCOMLib.planeClass();
                    // mainConCS is replaced by a freshly fetched outer CS, and packVec starts as
                    // its Z axis reversed.
                    mainConCS = (DSCGEOMCOMLib.CS3d)Secondary_Member.GetOuterCS(Main_Member, ref tempEnd);
                    ShorteningPoint.setFrom(mainCSInterPoint);
                    packVec.setFrom(mainConCS.ZAxis);
                    packVec.Normalize();
                    packVec.Multiply(-1);

                    // Enddiststd and EnddistNonStd flip packVec back to +Z, move StartPoint by
                    // CleatMatch.SecMemEndDist or by EndDistance, and place the plane there.
                    // Clearance keeps -Z and moves the intersection point by Clearance, for
                    // example 10 units. The comparisons are exact and case-sensitive.
                    if (SecEndSetout == "Enddiststd")
                    {
                        packVec.Multiply(-1);
                        packVec.Multiply(CleatMatch.SecMemEndDist);
                        StartPoint.Add(packVec);
                        ShorteningPoint.setFrom(StartPoint);
                    }
                    if (SecEndSetout == "EnddistNonStd")
                    {
                        packVec.Multiply(-1);
                        packVec.Multiply(EndDistance);
                        StartPoint.Add(packVec);
                        ShorteningPoint.setFrom(StartPoint);
                    }
                    if (SecEndSetout == "Clearance")
                    {
                        packVec.Multiply(Clearance);
                        ShorteningPoint.Add(packVec);
                    }
                    // The shortening plane is normal to the outer CS Z axis.
                    midPlane.CreateFromPointAndNormal(ShorteningPoint, mainConCS.ZAxis);
                    BeamShortening ContourShortening2 = Secondary_Member.addBeamShortening(tempEnd, (AstSTEELAUTOMATIONLib.IPlane)midPlane);
                    m_ResultObjects.Add((IAstObject)ContourShortening2);
                }

                if (CleatMatch.BoltExistOnMain)//建立主构件螺栓
                {
                    // tampPackCS is the turned joint frame copied before the cleat was laid out.
                    // It gets a quarter turn about Z, then a half turn about Y for each of these:
                    // inverted non-countersunk main bolts, a mirrored section, an end connection,
                    // and AutoformOut.
                    tampPackCS.RotateCSAroundZ(System.Math.PI / 2);

                    if (BoltInvertMain && !UseCSKBoltMain)
                    {
                        tampPackCS.RotateCSAroundY(System.Math.PI);
                    }
                    if (Secondary_Member.CrossSectionMirrored)
                    {
                        tampPackCS.RotateCSAroundY(System.Math.PI);
                    }
                    if (tempEnd != eBeamEnd.kBeamStart)
                    {
                        tampPackCS.RotateCSAroundY(System.Math.PI);
                    }

                    //调整螺栓朝向（FORMED框定）
                    if (AutoFormDirection == "AutoformOut")
                    {
                        tampPackCS.RotateCSAroundY(System.Math.PI);
                    }
                    Bolt MainMemBoltA;
                    AstSTEELAUTOMATIONLib.Role MainMemBoltRole = ConstructionHelpers.ConstructRole(BoltModelRole, eClassType.kInfinitmidScrewBoltPattern, false);
                    EnableBoltAttributes(ref MainMemBoltRole);
                    DSCGEOMCOMLib.Vector3d tampVec = new DSCGEOMCOMLib.Vector3dClass();
                    // The frame is moved across by the flange gauge line plus the secondary
                    // thickness, plus Bthick when there is a countersunk secondary pack, with the
                    // sign flipped for inverted bolts. It is moved along by minus the mean gauge
                    // line, -80 for 30 and 130.
                    if (ConCSKBoltSec && !WCPExist)
                    { 
                        if (BoltInvertMain && !UseCSKBoltMain)
                        {
                            tampVec.Create(-(CleatMatch.CltGuageLineFlang + CleatMatch.SecMemThick + Bthick), -CleatMatch.GaugeLineWeb2 + (CleatMatch.GaugeLineWeb2 - CleatMatch.GaugeLineWeb1) / 2, 0);
                        }
                        else
                        {
                            tampVec.Create((CleatMatch.CltGuageLineFlang + CleatMatch.SecMemThick + Bthick), -CleatMatch.GaugeLineWeb2 + (CleatMatch.GaugeLineWeb2 - CleatMatch.GaugeLineWeb1) / 2, 0);
                        }
                    }
                    else
                    {
                        if (BoltInvertMain && !UseCSKBoltMain)
                        {
                            tampVec.Create(-(CleatMatch.CltGuageLineFlang + CleatMatch.SecMemThick), -CleatMatch.GaugeLineWeb2 + (CleatMatch.GaugeLineWeb2 - CleatMatch.GaugeLineWeb1) / 2, 0);
                        }
                        else
                        {
                            tampVec.Create((CleatMatch.CltGuageLineFlang + CleatMatch.SecMemThick), -CleatMatch.GaugeLineWeb2 + (CleatMatch.GaugeLineWeb2 - CleatMatch.GaugeLineWeb1) / 2, 0);
                        }
                    }
                    tampPackCS.TranslateCS(tampVec);

                    // A side swap moves the pattern across by twice the flange gauge line plus the
                    // thickness, and by -OffsetCleat for a non-standard cleat on a hot-rolled
                    // main. Inverted non-countersunk bolts flip the whole shift.
                    if (SwapCleatSide)
                    {
                        if (HotRolledExist && !StandardCleat)
                        {
                            packVec.Create(CleatMatch.CltGuageLineFlang * -2 - CleatMatch.SecMemThick, -OffsetCleat, 0);
                        }
                        else
                        {
                            packVec.Create(CleatMatch.CltGuageLineFlang * -2 - CleatMatch.SecMemThick, 0, 0);
                        }

                        if(BoltInvertMain == true && !UseCSKBoltMain)
                        {
                            packVec.Multiply(-1);
                        }
                        tampPackCS.TranslateCS(packVec);
                    }
                    string tampBoltType;
                    // The bolt type follows the UseCSKBoltMain property rather than
                    // ConCSKBoltMain, so "CSK" is used even when the hot-rolled flange test has
                    // cleared the working copy.
                    if (UseCSKBoltMain == true)
                    {
                        tampBoltType = "CSK";
                    }
                    else
                    {
                        tampBoltType = BoltType;
                    }

                    // One unconditional half turn about Y is followed by one more for each
                    // condition repeated from above. All of them turn about the frame's own Y
                    // axis, so each repeated condition cancels its earlier turn in orientation;
                    // the earlier turns had already set the frame in which the translations were
                    // applied.
                    tampPackCS.RotateCSAroundY(System.Math.PI);

                    if (Secondary_Member.CrossSectionMirrored)
                    {
                        tampPackCS.RotateCSAroundY(System.Math.PI);
                    }
                    if (tempEnd != eBeamEnd.kBeamStart)
                    {
                        tampPackCS.RotateCSAroundY(System.Math.PI);
                    }

                    //调整螺栓朝向（FORMED框定）
                    if (AutoFormDirection == "AutoformOut")
                    {
                        tampPackCS.RotateCSAroundY(System.Math.PI);
                    }
                    // The pattern spacing is the gauge-line distance for a standard cleat or a
                    // cold-rolled main, and FixingBoltCentres otherwise, matching how the cleat
                    // was laid out.
                    if (StandardCleat || !HotRolledExist)
                    {
                        MainMemBoltA = ThisJoint.CreateBoltInfinitMid(MainMemBoltRole, BoltGrade, tampBoltType, 0, CleatMatch.GaugeLineWeb2 - CleatMatch.GaugeLineWeb1, 1, 2, CleatMatch.BoltFlangeDia, (AstSTEELAUTOMATIONLib.ICS3d)tampPackCS);
                    }
                    else
                    {
                        MainMemBoltA = ThisJoint.CreateBoltInfinitMid(MainMemBoltRole, BoltGrade, tampBoltType, 0, FixingBoltCentres, 1, 2, CleatMatch.BoltFlangeDia, (AstSTEELAUTOMATIONLib.ICS3d)tampPackCS);
                    }

                    // This turn comes after the bolt is created; tampPackCS is not read again in
                    // this method.
                    tampPackCS.RotateCSAroundY(System.Math.PI);

                    MainMemBoltA.BoltSet = BoltAssembly;
                    MainMemBoltA.Coating = BoltCoating;
                    MainMemBoltA.AssemblyLocation = eAssembleLocation.kOnSite;
                    MainMemBoltA.BoltSet = BoltAssembly;
                    // Sets a hole tolerance of 2 on the pattern's holes; the pack plates get their
                    // own tolerance below.
                    MainMemBoltA.SetHoleTolerance(2, true);

                    // The main bolts connect the main member, any main-side pack, and either the
                    // formed end (WCP) or the cleat.
                    AstSTEELAUTOMATIONLib.AstObjectsArr obj = ThisJoint.CreateObjectsArray();
                    obj.Add((IAstObject)Main_Member);
                    if (ConCSKBoltMain && (CleatMatch.PlateName != "none"))
                    { obj.Add((IAstObject)MainPackPlate); }
                    //新增逻辑：当选择主边沉头螺栓时在主构件上生成垫片板
                    if (ConCSKBoltMain && (CleatMatch.PlateName == "none") && !IsULTSec)
                    {
                        obj.Add((IAstObject)PackPlate);
                    }

                    if (WCPExist)
                    {
                        obj.Add((IAstObject)FEndPlate);
                    }
                    else
                    {
                        obj.Add((IAstObject)FrameMember);
                    }
                    MainMemBoltA.Connect(obj, eAssembleLocation.kOnSite);
                    m_ResultObjects.Add((IAstObject)MainMemBoltA);

                    // Holes in the section pack get a tolerance of PPHoledia minus the bolt
                    // diameter, for example 22 - 20 = 2.
                    if (ConCSKBoltMain && (CleatMatch.PlateName != "none"))
                    {
                        var boltholeparm = ThisJoint.CreateBoltHoleParameter();

                        boltholeparm.HoleTolerance = CleatMatch.PPHoledia - CleatMatch.BoltFlangeDia;
                        MainMemBoltA.ChangeHole((IAstObject)MainPackPlate, boltholeparm);
                    }
                    if (ConCSKBoltMain && (CleatMatch.PlateName == "none") && !IsULTSec)
                    {
                        var boltholeparm = ThisJoint.CreateBoltHoleParameter();

                        // For the rectangular pack the tolerance is HPlateHoleDia less the bolt diameter.
                        boltholeparm.HoleTolerance = HPlateHoleDia - CleatMatch.BoltFlangeDia;
                        MainMemBoltA.ChangeHole((IAstObject)PackPlate, boltholeparm);
                    }
                }

                // On the secondary side, without RCR a bolt pattern joins the cleat and the
                // secondary; with RCR the cleat is welded to the secondary instead.
                if (CleatMatch.BoltExistOnSecondary)//建立次构件螺栓
                {
                    if (UseRCR == false)
                    {
                        // SecCs, the turned joint frame, gets a half turn about Z for inverted
                        // non-countersunk bolts, then quarter turns about Y and X.
                        if (BoltInvertSec && !ConCSKBoltSec)
                        {
                            SecCs.RotateCSAroundZ(System.Math.PI);
                        }
                        SecCs.RotateCSAroundY(System.Math.PI / 2);
                        SecCs.RotateCSAroundX(System.Math.PI / 2);
                        Bolt SecMemBoltA;
                        AstSTEELAUTOMATIONLib.Role SecMemBoltRole = ConstructionHelpers.ConstructRole(BoltModelRole, eClassType.kInfinitmidScrewBoltPattern, false);
                        EnableBoltAttributes(ref SecMemBoltRole);
                        DSCGEOMCOMLib.Vector3d tampVec = new DSCGEOMCOMLib.Vector3dClass();

                        if (ConCSKBoltMain)
                        {
                            if (BoltInvertSec && !ConCSKBoltSec)
                            {
                                tampVec.Create(-(CleatMatch.CltGuageLineWeb + Bthick), -(CleatMatch.GaugeLineWeb1 + (CleatMatch.GaugeLineWeb2 - CleatMatch.GaugeLineWeb1) / 2), 0);
                            }
                            else
                            {
                                tampVec.Create(-(CleatMatch.CltGuageLineWeb + Bthick), CleatMatch.GaugeLineWeb1 + (CleatMatch.GaugeLineWeb2 - CleatMatch.GaugeLineWeb1) / 2, 0);
                            }
                        }
                        else
                        {
                            if (BoltInvertSec && !ConCSKBoltSec)
                            {
                                tampVec.Create(-(CleatMatch.CltGuageLineWeb), -(CleatMatch.GaugeLineWeb1 + (CleatMatch.GaugeLineWeb2 - CleatMatch.GaugeLineWeb1) / 2), 0);
                            }
                            else
                            {
                                tampVec.Create(-(CleatMatch.CltGuageLineWeb), CleatMatch.GaugeLineWeb1 + (CleatMatch.GaugeLineWeb2 - CleatMatch.GaugeLineWeb1) / 2, 0);
                            }
                        }
                        SecCs.TranslateCS(tampVec);
                        string tampBoltType;
                        // "CSK" is used only for a countersunk secondary outside the WCP case.
                        if (ConCSKBoltSec && (!WCPExist))
                        {
                            tampBoltType = "CSK";
                        }
                        else
                        {
                            tampBoltType = BoltType;
                        }

                        if (Secondary_Member.CrossSectionMirrored)
                        {
                            SecCs.RotateCSAroundY(System.Math.PI);
                        }
                        if (tempEnd != eBeamEnd.kBeamStart)
                        {
                            SecCs.RotateCSAroundY(System.Math.PI);
                        }

                        // The spacing here is always the gauge-line distance, even when the main
                        // side used FixingBoltCentres.
                        SecMemBoltA = ThisJoint.CreateBoltInfinitMid(SecMemBoltRole, BoltGrade, tampBoltType, 0, CleatMatch.GaugeLineWeb2 - CleatMatch.GaugeLineWeb1, 1, 2, CleatMatch.BoltFlangeDia, (AstSTEELAUTOMATIONLib.ICS3d)SecCs);
                        SecMemBoltA.BoltSet = BoltAssembly;
                        SecMemBoltA.Coating = BoltCoating;
                        SecMemBoltA.AssemblyLocation = eAssembleLocation.kOnSite;
                        SecMemBoltA.BoltSet = BoltAssembly;
                        SecMemBoltA.SetHoleTolerance(2, true);

                        // The pattern connects the secondary, any secondary-side pack and the
                        // cleat.
                        AstSTEELAUTOMATIONLib.AstObjectsArr obj = ThisJoint.CreateObjectsArray();
                        obj.Add((IAstObject)Secondary_Member);

                        //新增逻辑：当选择次边沉头螺栓时在次构件上生成包装板
                        if (ConCSKBoltSec && (CleatMatch.PlateName != "none"))
                        { obj.Add((IAstObject)SecPackPlate); }
                        if (ConCSKBoltSec && (CleatMatch.PlateName == "none") && !IsULTSec)
                        { obj.Add((IAstObject)NSPackPlate); }
                        obj.Add((IAstObject)FrameMember);
                        SecMemBoltA.Connect(obj, eAssembleLocation.kOnSite);
                        m_ResultObjects.Add((IAstObject)SecMemBoltA);
                        if (ConCSKBoltSec && (CleatMatch.PlateName != "none"))
                        {
                            var boltholeparm = ThisJoint.CreateBoltHoleParameter();
                            boltholeparm.HoleTolerance = CleatMatch.PPHoledia - CleatMatch.BoltFlangeDia;
                            SecMemBoltA.ChangeHole((IAstObject)SecPackPlate, boltholeparm);
                        }
                        if (ConCSKBoltSec && (CleatMatch.PlateName == "none") && !IsULTSec)
                        {
                            var boltholeparm = ThisJoint.CreateBoltHoleParameter();
                            boltholeparm.HoleTolerance = HPlateHoleDia - CleatMatch.BoltFlangeDia;
                            SecMemBoltA.ChangeHole((IAstObject)NSPackPlate, boltholeparm);
                        }
                    }
                    else
                    {
                        // The weld frame starts from TrimmerCleatCS, the turned joint frame, with
                        // quarter turns about Y and X.
                        TrimmerCleatCS.RotateCSAroundY(System.Math.PI / 2);
                        TrimmerCleatCS.RotateCSAroundX(System.Math.PI / 2);
                        DSCGEOMCOMLib.Vector3d tampVec = new DSCGEOMCOMLib.Vector3dClass();
                        DSCGEOMCOMLib.Point3d weldPointsec;
                        Weld weld2;
                        AstSTEELAUTOMATIONLib.AstObjectsArr objArr2;
                        // tmpdis is the secondary thickness with a sign: negative for start/plain
                        // and end/mirrored connections, positive for start/mirrored and end/plain
                        // ones.
                        var tmpdis = CleatMatch.SecMemThick;
                        if (!m_Secondary_Member.CrossSectionMirrored)
                        {
                            tmpdis = tmpdis * -1;
                        }
                        if (tempEnd != eBeamEnd.kBeamStart)
                        {
                            tmpdis = tmpdis * -1;
                        }
                        // The weld frame is moved by minus CleatMatch.CleatHeight across (plus
                        // Bthick with a main pack), by the mean gauge line along, and by tmpdis
                        // out of plane.
                        if (ConCSKBoltMain)
                        {
                            tampVec.Create(-(CleatMatch.CleatHeight + Bthick), CleatMatch.GaugeLineWeb1 + (CleatMatch.GaugeLineWeb2 - CleatMatch.GaugeLineWeb1) / 2, tmpdis);
                        }
                        else
                        {
                            tampVec.Create(-(CleatMatch.CleatHeight), CleatMatch.GaugeLineWeb1 + (CleatMatch.GaugeLineWeb2 - CleatMatch.GaugeLineWeb1) / 2, tmpdis);
                        }

                        TrimmerCleatCS.TranslateCS(tampVec);

                        weldPointsec = new DSCGEOMCOMLib.Point3dClass();
                        weldPointsec.setFrom(TrimmerCleatCS.Origin);

                        // A fillet weld with the value 6 is created at the frame origin. Its seams
                        // and infos are then replaced from the UW_, LW_ and Weld values.
                        AstSTEELAUTOMATIONLib.Role weldRole1 = ConstructionHelpers.ConstructRole("Weld", eClassType.kAstWeldLevel1, true);
                        weld2 = ThisJoint.CreateWeld(weldRole1, eWeldType.kFilletWeld, 6, (AstSTEELAUTOMATIONLib.IPoint3d)weldPointsec, (AstSTEELAUTOMATIONLib.ICS3d)TrimmerCleatCS);
                        weld2.AssemblyLocation = eAssembleLocation.kInShop;

                        // Each string is converted to an integer and cast straight to the enum, so
                        // the stored values must be the numeric enum members.
                        weld2.ChangeSeamType(eWeldSeam.kUpperSeam, (eWeldType)Conversions.ToInteger(UW_WeldType), (eWeldSurface)Conversions.ToInteger(UW_SurfaceShape), (eWeldSeamExecType)Conversions.ToInteger(UW_WeldPreparation), UW_Thickness, LW_DistFromUpper);
                        weld2.ChangeSeamType(eWeldSeam.kLowerSeam, (eWeldType)Conversions.ToInteger(LW_WeldType), (eWeldSurface)Conversions.ToInteger(LW_SurfaceShape), (eWeldSeamExecType)Conversions.ToInteger(LW_WeldPreparation), LW_Thickness, LW_DistFromUpper);

                        weld2.ChangeWeldInfos(WeldSingleLength, WeldContinuous, WeldText);
                        objArr2 = ThisJoint.CreateObjectsArray();
                        objArr2.Add((IAstObject)m_Secondary_Member);
                        objArr2.Add((IAstObject)FrameMember);
                        // The weld joins the secondary and the cleat in the shop.
                        weld2.Connect(objArr2, eAssembleLocation.kInShop);
                        m_ResultObjects.Add((IAstObject)weld2);
                    }
                }

                #endregion

                //Save object to join and DB.
                ThisJoint.CreatedObjects = m_ResultObjects;
                // After the created objects are handed to the joint, SaveData receives this rule
                // and the displays are updated.
                ThisJoint.SaveData(this);
                Dialogs.UpdateDisplays();
            }
            catch (Exception)
            {
                // Any failure ends as a CancelRuleException with no message shown, unlike Query.
                // Objects made before the failure are not handed to the joint by this code.
                throw new ASBaseLibrary.CancelRuleException();
            }
        }

        #endregion

        /// <summary>
        /// Sets the dialog title and first-page bitmap, then adds four pages, each with its title
        /// string ID, before calling the base method.
        /// </summary>
        public override void GetUserPages(RulePageArray pagesRet, PropertySheetData pPropSheetData)
        {
            try
            {
                ApplicationPrompt = 91012;
                Dialogs.MainTitle = ApplicationPrompt;
                Dialogs.FirstPageBitmap = 21501;


                Dialogs.Add(new SettingOutPage(), 91013);
                Dialogs.Add(new PackerPage(), 91032);
                Dialogs.Add(new AutoFormPage(), 91024);
                Dialogs.Add(new SingleCleatPage(), 83477);

                base.GetUserPages(pagesRet, pPropSheetData);

            }
            catch (Exception exc)
            {
                // Errors are shown and turned into a cancel, in the same way as in Query.
                ThisJoint.DisplayStringMessage(exc.Message, false);
                throw new ASBaseLibrary.CancelRuleException();
            }
        }

        /// <summary>
        /// Returns false with a caption and message through the ref strings at the first failing
        /// check. The secondary must pass MemberAvailability, the two member axes must be
        /// perpendicular, and for a cold-rolled, non-WCP pair the secondary's top must lie on the
        /// main's top plane. The HotRolledExist and WCPExist parameters hide the properties of the
        /// same names except where this. is written.
        /// </summary>
        public bool Validations(AstSTEELAUTOMATIONLib.StraightBeam MainMember, AstSTEELAUTOMATIONLib.StraightBeam SecondaryMember, [Optional, DefaultParameterValue(false)] bool HotRolledExist, [Optional, DefaultParameterValue(false)] bool WCPExist, [Optional, DefaultParameterValue("")] ref string ErrorMsgBoxCaption, [Optional, DefaultParameterValue("")] ref string ErrorString)
        {
            bool returnValue;
            String SecMemName = SecondaryMember.getProfType().getSectionName();
            String SecMemName1 = SecondaryMember.getProfType().getSectionName();
            // A secondary not flagged in the cold-rolled table fails first, and its section name
            // is placed in the message.
            if (!MemberAvailability(SecondaryMember))
            {
                ErrorMsgBoxCaption = GeneralHelpers.DatabaseUtilities.GetGUIString(83563);
                ErrorString = GeneralHelpers.DatabaseUtilities.GetGUIString(83039) + " " + SecMemName + " " + GeneralHelpers.DatabaseUtilities.GetGUIString(91014);
                returnValue = false;
            }
            else if (!this.HotRolledExist && !(SecMemName1.Substring(1, 3) == SecMemName.Substring(1, 3)))
            {
                ErrorMsgBoxCaption = GeneralHelpers.DatabaseUtilities.GetGUIString(91017);
                ErrorString = GeneralHelpers.DatabaseUtilities.GetGUIString(91016);
                returnValue = false;
            }
            else
            {
                DSCGEOMCOMLib.Vector3d mainvec;
                DSCGEOMCOMLib.Vector3d secvec;

                // Both system X axes are compared, so a secondary whose axis is not at right
                // angles to the main's fails.
                mainvec = (DSCGEOMCOMLib.Vector3d)MainMember.getSysCSEnd().XAxis;
                secvec = (DSCGEOMCOMLib.Vector3d)SecondaryMember.getSysCSEnd().XAxis;
                if (!mainvec.IsPerpendicularTo(secvec))
                {
                    ErrorMsgBoxCaption = GeneralHelpers.DatabaseUtilities.GetGUIString(91017);
                    ErrorString = GeneralHelpers.DatabaseUtilities.GetGUIString(91018);
                    returnValue = false;
                }
                else
                {
                    // A plane normal to the main's system Z axis passes through the main's centre
                    // raised by half its height. The secondary's centre, raised by half its own
                    // height along the same axis, must lie on it within 1. A main 200 high and a
                    // secondary 150 high pass when the secondary's centre sits 25 above the
                    // main's.
                    if (!HotRolledExist && !WCPExist)
                    {
                        DSCGEOMCOMLib.Vector3d normalizeVec = new DSCGEOMCOMLib.Vector3dClass();
                        DSCGEOMCOMLib.Vector3d diffVec = new DSCGEOMCOMLib.Vector3dClass();

                        DSCGEOMCOMLib.CS3d MainCS = (DSCGEOMCOMLib.CS3d)MainMember.getSysCSEnd();
                        normalizeVec.setFrom(MainCS.ZAxis);

                        DSCGEOMCOMLib.Point3d MainMemEndpt = new DSCGEOMCOMLib.Point3dClass();
                        diffVec.setFrom(MainCS.ZAxis);
                        // Both centres are taken at the default(eBeamEnd) end of each member.
                        MainMemEndpt = GeometryHelpers.CrossSectionCentre((AstSTEELAUTOMATIONLib.IBeam)MainMember, default(eBeamEnd));

                        diffVec.Normalize();
                        diffVec.Multiply(MainMember.getProfType().getGeometricalData(eProfCommonData.kProfHeight) / 2);
                        MainMemEndpt.Add(diffVec);

                        DSCGEOMCOMLib.planeClass planeobj = new DSCGEOMCOMLib.planeClass();
                        planeobj.CreateFromPointAndNormal(MainMemEndpt, normalizeVec);

                        DSCGEOMCOMLib.Point3d startPointonSecondary = new DSCGEOMCOMLib.Point3dClass();
                        startPointonSecondary = GeometryHelpers.CrossSectionCentre((AstSTEELAUTOMATIONLib.IBeam)SecondaryMember, default(eBeamEnd));
                        diffVec.setFrom(MainCS.ZAxis);
                        diffVec.Normalize();
                        diffVec.Multiply(SecondaryMember.getProfType().getGeometricalData(eProfCommonData.kProfHeight) / 2);
                        startPointonSecondary.Add(diffVec);

                        if (!planeobj.PointIsOnPlaneTol(startPointonSecondary, 1))
                        {
                            ErrorMsgBoxCaption = GeneralHelpers.DatabaseUtilities.GetGUIString(91017);
                            ErrorString = GeneralHelpers.DatabaseUtilities.GetGUIString(91019);
                            returnValue = false;
                        }
                        else
                        {
                            returnValue = true;
                        }
                    }
                    else
                    {
                        returnValue = true;
                    }
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Looks up the member's section name in column 2 of the cold-rolled profiles table. It
        /// returns false when Search gives a negative result; otherwise it returns true only if
        /// column 8 of the found row equals 1. Query and CreateObjects call it on the main member
        /// to set HotRolledExist, and Validations calls it on the secondary.
        /// </summary>
        public bool MemberAvailability(AstSTEELAUTOMATIONLib.StraightBeam ColdRolledMember)
        {
            bool returnValue;
            String SecProfileName = ColdRolledMember.getProfType().getSectionName();
            OdbcTable MRTable = new OdbcTableClass();

            MRTable.SetCurrent("AstorRules.UK_SPT_ColdRolled_Profiles");
            MRTable.AddSearchCriteria(2, SecProfileName);
            object Res = MRTable.Search();
            // Uses a late-bound comparison, because Search returns an object.
            if (Operators.ConditionalCompareObjectLess(Res, 0, false))
            {
                returnValue = false;
            }
            else
            {
                // Moves the table to the found row before column 8 is read.
                MRTable.SetCurrentKey(Res);
                if (Operators.ConditionalCompareObjectEqual(MRTable.GetAt(8), 1, false))
                {
                    returnValue = true;
                }
                else
                {
                    returnValue = false;
                }
            }
            return returnValue;
        }

        #region  创建次构件端部开槽 Creating the notch at the secondary member end
        /// <summary>
        /// Builds a rectangle Width long along CS X and Depth deep along CS Y, with its first
        /// corner at the CS origin, and maps it into the model with the CS matrix. It then cuts the
        /// rectangle as a multi-contour notch at the given end of SecMem. The WCP branch passes the
        /// notch width and 25, so a width of 70 gives corners (0,0), (70,0), (70,25) and (0,25).
        /// </summary>
        private void CreateContour(AstSTEELAUTOMATIONLib.StraightBeam SecMem, double Width, double Depth, DSCGEOMCOMLib.CS3d CS, AstSTEELAUTOMATIONLib.eBeamEnd tempEnd)
        {
            AstSTEELAUTOMATIONLib.Role ppRole;
            AstSTEELAUTOMATIONLib.BeamMultiContourNotch tmpConNotch;
            DSCGEOMCOMLib.Point3dArray pArr;
            DSCGEOMCOMLib.Point3d P1, P2, P3, P4;
            DSCGEOMCOMLib.AugPolygon3d pPoly;


            pArr = new DSCGEOMCOMLib.Point3dArrayClass();
            P1 = new DSCGEOMCOMLib.Point3dClass();
            P2 = new DSCGEOMCOMLib.Point3dClass();
            P3 = new DSCGEOMCOMLib.Point3dClass();
            P4 = new DSCGEOMCOMLib.Point3dClass();
            P1.Create(0, 0, 0);
            P2.Create(Width, 0, 0);
            P3.Create(Width, Depth, 0);
            P4.Create(0, Depth, 0);
            // The corners are defined in local CS coordinates and transformed one by one.
            P1.TransformBy(CS.Matrix3d);
            P2.TransformBy(CS.Matrix3d);
            P3.TransformBy(CS.Matrix3d);
            P4.TransformBy(CS.Matrix3d);

            // The insertion order makes the polygon loop P1, P2, P3, P4.
            pArr.Add(P1);
            pArr.Add(P2);
            pArr.Add(P3);
            pArr.Add(P4);

            pPoly = new DSCGEOMCOMLib.AugPolygon3dClass();
            pPoly.AppendVertices(pArr);
            // The notch role is named "Not_Visible".
            ppRole = ConstructionHelpers.ConstructRole("Not_Visible", eClassType.kBeamContourNotchClass, false);

            tmpConNotch = SecMem.addBeamMultiContourNotch(ppRole, tempEnd, (AstSTEELAUTOMATIONLib.IAugPolygon3d)pPoly);

            // m_ResultObjects must already exist, so this method relies on CreateObjects having
            // created it.
            m_ResultObjects.Add((IAstObject)tmpConNotch);
        }
        #endregion

        /// <summary>
        /// Switches on a fixed set of attributes, each set to 1, but only for a straight-beam role;
        /// a role of any other class type is left unchanged. Every role passed in by this class is
        /// built as kBeamStraightClass, and the ref parameter is never reassigned.
        /// </summary>
        public static void EnableBeamAttributes(ref AstSTEELAUTOMATIONLib.Role BeamRole)
        {
            if (BeamRole.ClassType == eClassType.kBeamStraightClass)
            {
                BeamRole.set_Attribute(eAttributeCodes.cStatisticalDesignation, 1);
                BeamRole.set_Attribute(eAttributeCodes.cProductionPlan, 1);
                BeamRole.set_Attribute(eAttributeCodes.cItemNumber, 1);
                BeamRole.set_Attribute(eAttributeCodes.cPrefix, 1);
                BeamRole.set_Attribute(eAttributeCodes.cUserStatistic1, 1);
                BeamRole.set_Attribute(eAttributeCodes.cStatisticalDesignation1, 1);
                BeamRole.set_Attribute(eAttributeCodes.cStatisticalDesignation5, 1);
                BeamRole.set_Attribute(eAttributeCodes.cStatisticalDesignation10, 1);
                BeamRole.set_Attribute(eAttributeCodes.cDrawingNumber, 1);
                BeamRole.set_Attribute(eAttributeCodes.cMaterialIndex, 1);
                BeamRole.set_Attribute(eAttributeCodes.cStatisticalDesignation6, 1);
                BeamRole.set_Attribute(eAttributeCodes.cStatisticalDesignation7, 1);
                BeamRole.set_Attribute(eAttributeCodes.cWeightIndex, 1);
                BeamRole.set_Attribute(eAttributeCodes.cStatisticalDesignation3, 1);
                BeamRole.set_Attribute(eAttributeCodes.cStatisticalDesignation8, 1);
                BeamRole.set_Attribute(eAttributeCodes.cMaterial, 1);
                BeamRole.set_Attribute(eAttributeCodes.cCoating, 1);
                BeamRole.set_Attribute(eAttributeCodes.cCommodityCode, 1);
                BeamRole.set_Attribute(eAttributeCodes.cUserStatistic, 1);
                BeamRole.set_Attribute(eAttributeCodes.cStatisticalDesignation2, 1);
                BeamRole.set_Attribute(eAttributeCodes.cStatisticalDesignation9, 1);
                BeamRole.set_Attribute(eAttributeCodes.cBriefNoteLevel1, 1);
            }
        }

        /// <summary>
        /// Sets bolt role attributes without any class check. All are set to 1 except cCoating,
        /// which is set to 0.
        /// </summary>
        public static void EnableBoltAttributes(ref AstSTEELAUTOMATIONLib.Role BoltRole)
        {
            BoltRole.set_Attribute(eAttributeCodes.cShowInPartList, 1);
            BoltRole.set_Attribute(eAttributeCodes.cProductionPlan, 1);
            BoltRole.set_Attribute(eAttributeCodes.cUserStatistic1, 1);
            BoltRole.set_Attribute(eAttributeCodes.cAnchoredLength, 1);
            BoltRole.set_Attribute(eAttributeCodes.cMaterialIndex, 1);
            BoltRole.set_Attribute(eAttributeCodes.cUserStatistic, 1);
            BoltRole.set_Attribute(eAttributeCodes.cWeightIndex, 1);
            BoltRole.set_Attribute(eAttributeCodes.cUserText4, 1);
            BoltRole.set_Attribute(eAttributeCodes.cCoating, 0);
            BoltRole.set_Attribute(eAttributeCodes.cUnloadingArea, 1);
            BoltRole.set_Attribute(eAttributeCodes.cUseSetType, 1);
        }

        /// <summary>
        /// COM dispatch interface whose DispIds must stay fixed for late-bound clients; a new
        /// member needs a new, unused number. Properties 1 to 94 follow the class's declaration
        /// order, and 95 to 100 are the methods.
        /// </summary>
        [Guid(TrimmerConnection.InterfaceId)]
        [ComVisible(true)]
        public interface _TrimmerConnection
        {
            [DispId(1)] double OffsetCleat { get; set; }
            [DispId(2)] double BackMarkSecondary { get; set; }
            [DispId(3)] double BackMarkMain { get; set; }
            [DispId(4)] string CleatAltMaterial { get; set; }
            [DispId(5)] string CleatAltCoating { get; set; }
            [DispId(6)] string CleatAltName { get; set; }
            [DispId(7)] string CleatAltCommodity { get; set; }
            [DispId(8)] string CleatAltModelRole { get; set; }
            [DispId(9)] string CleatAltOthers { get; set; }
            [DispId(10)] bool IsEqualAngle { get; set; }
            [DispId(11)] bool StandardCleat { get; set; }
            [DispId(12)] string TrimmerCleatClass { get; set; }
            [DispId(13)] string TrimmerCleatSize { get; set; }
            [DispId(14)] bool SwapCleatSide { get; set; }
            [DispId(15)] bool SwapCleatOrient { get; set; }
            [DispId(16)] double FixingBoltCentres { get; set; }
            [DispId(17)] double EdgeDistanceTop { get; set; }
            [DispId(18)] double EdgeDistanceBottom { get; set; }
            [DispId(19)] bool BoltInvertMain { get; set; }
            [DispId(20)] bool BoltInvertSec { get; set; }
            [DispId(21)] bool HotRollPlateExist { get; set; }
            [DispId(22)] bool HotRolledExist { get; set; }
            [DispId(23)] bool WCPExist { get; set; }
            [DispId(24)] string SecEndSetout { get; set; }
            [DispId(25)] int Clearance { get; set; }
            [DispId(26)] bool UseCSKBoltMain { get; set; }
            /// <summary>
            /// Exposed under the property name, while its value lives under the key "EndDist".
            /// </summary>
            [DispId(27)] int EndDistance { get; set; }
            [DispId(28)] bool UseCSKBoltSec { get; set; }
            [DispId(29)] bool UseRCR { get; set; }
            [DispId(30)] string AutoFormDirection { get; set; }
            [DispId(31)] string BoltArrangement { get; set; }
            [DispId(32)] string TypePBoltDiameter { get; set; }
            [DispId(33)] string TypePBoltCentres { get; set; }
            [DispId(34)] string TypeWNumberOfBolts { get; set; }
            [DispId(35)] double HPlateThickness { get; set; }
            [DispId(36)] double HPlateWidth { get; set; }
            [DispId(37)] double HPlateEndDistance { get; set; }
            [DispId(38)] double HPlateHoleDia { get; set; }
            [DispId(39)] string CleatPrefix { get; set; }
            [DispId(40)] string PackPlatePrefix { get; set; }
            [DispId(41)] string Lot_Phase { get; set; }
            [DispId(42)] string CleatMaterial { get; set; }
            [DispId(43)] string CleatCoating { get; set; }
            [DispId(44)] string CleatName { get; set; }
            [DispId(45)] string CleatCommodity { get; set; }
            [DispId(46)] string CleatModelRole { get; set; }
            [DispId(47)] string CleatOthers { get; set; }
            [DispId(48)] string SpecialPartMaterial { get; set; }
            [DispId(49)] string SpecialPartCoating { get; set; }
            [DispId(50)] string SpecialPartName { get; set; }
            [DispId(51)] string SpecialPartCommodity { get; set; }
            [DispId(52)] string SpecialPartModelRole { get; set; }
            [DispId(53)] string SpecialPartOthers { get; set; }
            [DispId(54)] string FormedEndMaterial { get; set; }
            [DispId(55)] string FormedEndCoating { get; set; }
            [DispId(56)] string FormedEndName { get; set; }
            [DispId(57)] string FormedEndCommodity { get; set; }
            [DispId(58)] string FormedEndModelRole { get; set; }
            [DispId(59)] string FormedEndOthers { get; set; }
            [DispId(60)] string PackPlateMaterial { get; set; }
            [DispId(61)] string PackPlateCoating { get; set; }
            [DispId(62)] string PackPlateName { get; set; }
            [DispId(63)] string PackPlateCommodity { get; set; }
            [DispId(64)] string PackPlateModelRole { get; set; }
            [DispId(65)] string PackPlateOthers { get; set; }
            [DispId(66)] string BoltType { get; set; }
            [DispId(67)] string BoltGrade { get; set; }
            [DispId(68)] string BoltAssembly { get; set; }
            [DispId(69)] string BoltCoating { get; set; }
            [DispId(70)] string BoltModelRole { get; set; }
            [DispId(71)] string MainProfHeight { get; set; }
            [DispId(72)] string SecProfHeight { get; set; }
            [DispId(73)] string MainProfWidth { get; set; }
            [DispId(74)] bool PackPlateTabExist { get; set; }
            [DispId(75)] string NSPackPlateMaterial { get; set; }
            [DispId(76)] string NSPackPlateCoating { get; set; }
            [DispId(77)] string NSPackPlateName { get; set; }
            [DispId(78)] string NSPackPlateCommodity { get; set; }
            [DispId(79)] string NSPackPlateModelRole { get; set; }
            [DispId(80)] string NSPackPlateOthers { get; set; }
            [DispId(81)] string UW_WeldType { get; set; }
            [DispId(82)] string UW_SurfaceShape { get; set; }
            [DispId(83)] string UW_WeldPreparation { get; set; }
            [DispId(84)] double UW_Thickness { get; set; }
            [DispId(85)] string LW_WeldType { get; set; }
            [DispId(86)] string LW_SurfaceShape { get; set; }
            [DispId(87)] string LW_WeldPreparation { get; set; }
            [DispId(88)] double LW_Thickness { get; set; }
            [DispId(89)] double LW_DistFromUpper { get; set; }
            [DispId(90)] string WeldLocation { get; set; }
            [DispId(91)] double WeldSingleLength { get; set; }
            [DispId(92)] int WeldContinuous { get; set; }
            [DispId(93)] string WeldText { get; set; }
            [DispId(94)] bool MetsecExist { get; set; }

            /// <summary>
            /// The method DispIds follow the properties. Validations keeps its optional parameter
            /// attributes in the COM signature.
            /// </summary>
            [DispId(95)] void Query(AstUI pAstUI);
            [DispId(96)] bool GetFeatureName(ref string FeatureName);
            [DispId(97)] void CreateObjects();
            [DispId(98)] void GetUserPages(RulePageArray pagesRet, PropertySheetData pPropSheetData);
            [DispId(99)] bool Validations(AstSTEELAUTOMATIONLib.StraightBeam MainMember, AstSTEELAUTOMATIONLib.StraightBeam SecondaryMember, [Optional, DefaultParameterValue(false)] bool HotRolledExist, [Optional, DefaultParameterValue(false)] bool WCPExist, [Optional, DefaultParameterValue("")] ref string ErrorMsgBoxCaption, [Optional, DefaultParameterValue("")] ref string ErrorString);
            [DispId(100)] bool MemberAvailability(AstSTEELAUTOMATIONLib.StraightBeam ColdRolledMember);
        }

    }
}

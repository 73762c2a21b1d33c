/*
 * Builds a COM-visible joint rule that fits one selected straight beam end with a cleat, or with a
 * welded formed end for "HIS WCP" sections, plus an optional packer or hooking plate, bolts,
 * welds, notches and an end shortening. Each public property is a typed view over a named entry in
 * the joint property list, and SupplyProperties registers those entries from the constructor, so
 * they exist before any accessor runs. Query picks and validates the beam and end and makes that
 * beam the joint's only input. CreateObjects reads that input back and fills CleatMatch through
 * getCleat. It then derives points and coordinate systems and collects every created object in
 * m_ResultObjects before handing them to the joint and saving. StandardCleat chooses between
 * looked-up CleatMatch sizes and user-entered ones, while the end number, mirroring and the swap
 * flags choose signs and point order throughout.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ASBaseLibrary;
using DalleLor;
using AstSTEELAUTOMATIONLib;
using DSCGEOMCOMLib;
using DSCODBCCOMLib;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;


namespace TrimmerConnection
{
    /// <summary>
    /// The GUIDs repeat the ClassId, InterfaceId and EventsId constants below and the Guid on the
    /// nested interface. With ClassInterfaceType.None, COM clients reach the members only through
    /// _TrimmerConnectionBaseCleat, so these places have to change together.
    /// </summary>
    [Guid("de763822-03cc-476f-925b-353f6c7422e6"), ClassInterface(ClassInterfaceType.None), ComClass("de763822-03cc-476f-925b-353f6c7422e6", "5527e4f2-42a6-4227-b363-1215d1381141", "f099fcf6-20c8-4898-93a3-66f5d41cf16e")]
    public class TrimmerConnectionBaseCleat : ASRuleBase, TrimmerConnectionBaseCleat._TrimmerConnectionBaseCleat
    {
        /// <summary>
        /// Set in Query from the user's pick and reloaded in CreateObjects from
        /// ThisJoint.InputObjects[0]. Every point, coordinate system and CleatMatch lookup in
        /// CreateObjects is derived from it.
        /// </summary>
        private StraightBeam m_Main_Member;
        /// <summary>
        /// Created in the constructor. Among the shown methods only validation uses it, for
        /// MemberAvailability; the attribute helpers are called on the TrimmerConnection type
        /// itself.
        /// </summary>
        private TrimmerConnection m_TCObject;
        /// <summary>
        /// Replaced with a fresh joint array at the start of each CreateObjects run. Every part,
        /// bolt, weld, notch and shortening is added to it, CreateContour appends to it as well,
        /// and at the end it becomes ThisJoint.CreatedObjects. It therefore has to exist before
        /// CreateContour is called.
        /// </summary>
        private AstObjectsArr m_ResultObjects;
        private AstObjectsArr m_InputObjects;
        private const int RULE_FIRST_VERSION = 1;
        private const int CURRENT_RULE_VERSION = 2;
        /// <summary>
        /// Must equal the GUID in the class attributes; InterfaceId must equal the Guid on
        /// _TrimmerConnectionBaseCleat, and EventsId the third ComClass argument.
        /// </summary>
        public const string ClassId = "de763822-03cc-476f-925b-353f6c7422e6";
        public const string InterfaceId = "5527e4f2-42a6-4227-b363-1215d1381141";
        public const string EventsId = "f099fcf6-20c8-4898-93a3-66f5d41cf16e";

        /// <summary>
        /// Every property here follows one pattern: the getter reads base[name].Value and converts
        /// it with the Visual Basic Conversions helpers, and the setter boxes the value back. The
        /// name string is the key registered in SupplyProperties, so a key changed in one place and
        /// not the other no longer refers to the registered entry. BoltInvert, when true and
        /// UseCSKBoltSec is false, turns the secondary bolt system half a turn about X in
        /// CreateObjects.
        /// </summary>
        [DispId(1)]
        public bool BoltInvert
        {
            get
            {
                return Conversions.ToBoolean(RuntimeHelpers.GetObjectValue(base["BoltInvert"].Value));
            }
            set
            {
                base["BoltInvert"].Value = RuntimeHelpers.GetObjectValue(value);
            }
        }

        /// <summary>
        /// Written by CreateObjects for a non-standard cleat: true when the created profile's
        /// height equals its width, so 75 by 75 gives true and 100 by 75 gives false. Its
        /// registered default is the integer 0, which ToBoolean reads as false.
        /// </summary>
        [DispId(2)]
        public bool equalAngle
        {
            get
            {
                return Conversions.ToBoolean(RuntimeHelpers.GetObjectValue(base["equalAngle"].Value));
            }
            set
            {
                base["equalAngle"].Value = RuntimeHelpers.GetObjectValue(value);
            }
        }

        /// <summary>
        /// Set by CreateObjects to true only when CleatMatch.PlateName is "none" and the section
        /// name does not start with "ULT". That is the same case in which the packer thickness is
        /// replaced by HPlateThickness and the rectangular hooking plate can be built.
        /// </summary>
        [DispId(3)]
        public bool PackPlateTabExist
        {
            get
            {
                return Conversions.ToBoolean(RuntimeHelpers.GetObjectValue(base["PackPlateTabExist"].Value));
            }
            set
            {
                base["PackPlateTabExist"].Value = RuntimeHelpers.GetObjectValue(value);
            }
        }

        /// <summary>
        /// Read as the primary countersunk flag. CreateObjects writes it to false whenever the
        /// section name does not begin with "MET", so on such members the saved value is cleared.
        /// It also takes effect only when StandardCleat is true.
        /// </summary>
        [DispId(4)]
        public bool UseRCR
        {
            get
            {
                return Conversions.ToBoolean(RuntimeHelpers.GetObjectValue(base["UseRCR"].Value));
            }
            set
            {
                base["UseRCR"].Value = RuntimeHelpers.GetObjectValue(value);
            }
        }

        /// <summary>
        /// Despite the m_ prefix this is a saved joint property, not a field. Query stores the
        /// selected end as an integer, and CreateObjects treats 1 and 2 as the two ends, casting
        /// the value back to eBeamEnd for the physical system, shortening and notch calls.
        /// </summary>
        [DispId(5)]
        public int m_BeamEnd
        {
            get
            {
                return Conversions.ToInteger(RuntimeHelpers.GetObjectValue(base["m_BeamEnd"].Value));
            }
            set
            {
                base["m_BeamEnd"].Value = RuntimeHelpers.GetObjectValue(value);
            }
        }

        /// <summary>
        /// Backed by the "MainMember" entry rather than a key matching its own name. That entry is
        /// the only one registered with kPrimaryMatch, so the value left here drives template
        /// matching; after Query and after CreateObjects that value is the profile key.
        /// </summary>
        [DispId(6)]
        public string m_MainMemberName
        {
            get
            {
                return Conversions.ToString(RuntimeHelpers.GetObjectValue(base["MainMember"].Value));
            }
            set
            {
                base["MainMember"].Value = RuntimeHelpers.GetObjectValue(value);
            }
        }

        /// <summary>
        /// Stored as the integers 1 and 0 rather than as a boolean, matching the integer default 0
        /// given in SupplyProperties.
        /// </summary>
        [DispId(7)]
        public bool WCPExist
        {
            get
            {
                bool result;
                // Visual Basic object comparison against 1 with binary text mode: a stored 1 gives
                // true, and 0 or any other stored value gives false.
                if (Operators.ConditionalCompareObjectEqual(base["WCPExist"].Value, 1, false))
                {
                    result = true;
                }
                else
                {
                    result = false;
                }
                return result;
            }
            set
            {
                // Writing 1 or 0 keeps the stored form the getter expects, so a set followed by a
                // get round-trips.
                if (value)
                {
                    base["WCPExist"].Value = RuntimeHelpers.GetObjectValue(1);
                }
                else
                {
                    base["WCPExist"].Value = RuntimeHelpers.GetObjectValue(0);
                }
            }
        }

        /// <summary>
        /// CreateObjects compares this, case-sensitively, with "Enddiststd", "EnddistNonStd" and
        /// "Clearance" to place the shortening plane. Any other value, including the empty default,
        /// leaves the plane at the gauge-line position.
        /// </summary>
        [DispId(8)]
        public string SecEndSetout
        {
            get
            {
                return Conversions.ToString(RuntimeHelpers.GetObjectValue(base["SecEndSetout"].Value));
            }
            set
            {
                base["SecEndSetout"].Value = RuntimeHelpers.GetObjectValue(value);
            }
        }

        /// <summary>
        /// Used only in the "Clearance" setout. There the plane moves this far along the end
        /// system's X axis from the end reference point, with the sign negated at end 1.
        /// </summary>
        [DispId(9)]
        public int Clearance
        {
            get
            {
                return Conversions.ToInteger(RuntimeHelpers.GetObjectValue(base["Clearance"].Value));
            }
            set
            {
                base["Clearance"].Value = RuntimeHelpers.GetObjectValue(value);
            }
        }

        /// <summary>
        /// Used only in the "EnddistNonStd" setout, where the plane is pulled back from the
        /// gauge-line position by this distance, opposite to the gauge offset.
        /// </summary>
        [DispId(10)]
        public int EndDist_Base
        {
            get
            {
                return Conversions.ToInteger(RuntimeHelpers.GetObjectValue(base["EndDist_Base"].Value));
            }
            set
            {
                base["EndDist_Base"].Value = RuntimeHelpers.GetObjectValue(value);
            }
        }

        /// <summary>
        /// The user's request for countersunk secondary bolts. CreateObjects works on a local copy
        /// that is forced false when the primary countersunk flag, SwapCleatSide or SwapCleatOrient
        /// is set. The BoltInvert test, however, reads this property directly.
        /// </summary>
        [DispId(11)]
        public bool UseCSKBoltSec
        {
            get
            {
                return Conversions.ToBoolean(RuntimeHelpers.GetObjectValue(base["UseCSKBoltSec"].Value));
            }
            set
            {
                base["UseCSKBoltSec"].Value = RuntimeHelpers.GetObjectValue(value);
            }
        }

        [DispId(12)]
        public string AutoFormDirection
        {
            get
            {
                return Conversions.ToString(RuntimeHelpers.GetObjectValue(base["AutoFormDirection"].Value));
            }
            set
            {
                base["AutoFormDirection"].Value = RuntimeHelpers.GetObjectValue(value);
            }
        }

        [DispId(13)]
        public string BoltArrangement
        {
            get
            {
                return Conversions.ToString(RuntimeHelpers.GetObjectValue(base["BoltArrangement"].Value));
            }
            set
            {
                base["BoltArrangement"].Value = RuntimeHelpers.GetObjectValue(value);
            }
        }

        [DispId(14)]
        public string TypePBoltDiameter
        {
            get
            {
                return Conversions.ToString(RuntimeHelpers.GetObjectValue(base["TypePBoltDiameter"].Value));
            }
            set
            {
                base["TypePBoltDiameter"].Value = RuntimeHelpers.GetObjectValue(value);
            }
        }

        [DispId(15)]
        public string TypePBoltCentres
        {
            get
            {
                return Conversions.ToString(RuntimeHelpers.GetObjectValue(base["TypePBoltCentres"].Value));
            }
            set
            {
                base["TypePBoltCentres"].Value = RuntimeHelpers.GetObjectValue(value);
            }
        }

        [DispId(16)]
        public string TypeWNumberOfBolts
        {
            get
            {
                return Conversions.ToString(RuntimeHelpers.GetObjectValue(base["TypeWNumberOfBolts"].Value));
            }
            set
            {
                base["TypeWNumberOfBolts"].Value = RuntimeHelpers.GetObjectValue(value);
            }
        }

        /// <summary>
        /// Bolt type for the main-side bolt pattern, passed to CreateBoltInfinitMid together with
        /// FixingBoltGrade.
        /// </summary>
        [DispId(17)]
        public string FixingBoltType
        {
            get
            {
                return Conversions.ToString(RuntimeHelpers.GetObjectValue(base["FixingBoltType"].Value));
            }
            set
            {
                base["FixingBoltType"].Value = RuntimeHelpers.GetObjectValue(value);
            }
        }

        [DispId(18)]
        public string FixingBoltGrade
        {
            get
            {
                return Conversions.ToString(RuntimeHelpers.GetObjectValue(base["FixingBoltGrade"].Value));
            }
            set
            {
                base["FixingBoltGrade"].Value = RuntimeHelpers.GetObjectValue(value);
            }
        }

        /// <summary>
        /// Becomes the main bolt's ScrewLength and sets BindingLengthAddition to this length minus
        /// the binding length; a length of 40 with a binding of 8 adds 32.
        /// </summary>
        [DispId(19)]
        public int FixingBoltLength
        {
            get
            {
                return Conversions.ToInteger(RuntimeHelpers.GetObjectValue(base["FixingBoltLength"].Value));
            }
            set
            {
                base["FixingBoltLength"].Value = RuntimeHelpers.GetObjectValue(value);
            }
        }

        /// <summary>
        /// Replaces the CleatMatch packer thickness when the plate name is "none" on a non-"ULT"
        /// section, and so also becomes the hooking plate's thickness.
        /// </summary>
        [DispId(20)]
        public double HPlateThickness
        {
            get
            {
                return Conversions.ToDouble(RuntimeHelpers.GetObjectValue(base["HPlateThickness"].Value));
            }
            set
            {
                base["HPlateThickness"].Value = RuntimeHelpers.GetObjectValue(value);
            }
        }

        /// <summary>
        /// Width of the rectangular hooking plate.
        /// </summary>
        [DispId(21)]
        public double HPlateWidth
        {
            get
            {
                return Conversions.ToDouble(RuntimeHelpers.GetObjectValue(base["HPlateWidth"].Value));
            }
            set
            {
                base["HPlateWidth"].Value = RuntimeHelpers.GetObjectValue(value);
            }
        }

        /// <summary>
        /// Added at both ends of the hooking plate, beyond the gauge-line span, to give its length.
        /// </summary>
        [DispId(22)]
        public double HPlateEndDistance
        {
            get
            {
                return Conversions.ToDouble(RuntimeHelpers.GetObjectValue(base["HPlateEndDistance"].Value));
            }
            set
            {
                base["HPlateEndDistance"].Value = RuntimeHelpers.GetObjectValue(value);
            }
        }

        /// <summary>
        /// Together with the bolt flange diameter, gives the hole tolerance set on the hooking
        /// plate.
        /// </summary>
        [DispId(23)]
        public double HPlateHoleDia
        {
            get
            {
                return Conversions.ToDouble(RuntimeHelpers.GetObjectValue(base["HPlateHoleDia"].Value));
            }
            set
            {
                base["HPlateHoleDia"].Value = RuntimeHelpers.GetObjectValue(value);
            }
        }

        /// <summary>
        /// Main part prefix for the cleat, applied to both the standard and the alternative cleat.
        /// </summary>
        [DispId(24)]
        public string CleatPrefix
        {
            get
            {
                return Conversions.ToString(RuntimeHelpers.GetObjectValue(base["CleatPrefix"].Value));
            }
            set
            {
                base["CleatPrefix"].Value = RuntimeHelpers.GetObjectValue(value);
            }
        }

        /// <summary>
        /// Main part prefix shared by the packer beam and the hooking plate.
        /// </summary>
        [DispId(25)]
        public string PackPlatePrefix
        {
            get
            {
                return Conversions.ToString(RuntimeHelpers.GetObjectValue(base["PackPlatePrefix"].Value));
            }
            set
            {
                base["PackPlatePrefix"].Value = RuntimeHelpers.GetObjectValue(value);
            }
        }

        [DispId(26)]
        public string Lot_Phase
        {
            get
            {
                return Conversions.ToString(RuntimeHelpers.GetObjectValue(base["Lot_Phase"].Value));
            }
            set
            {
                base["Lot_Phase"].Value = RuntimeHelpers.GetObjectValue(value);
            }
        }

        /// <summary>
        /// The Cleat group (material, coating, name, commodity, model role, others) is applied to
        /// the standard cleat and registered with kDontSave. Commodity is written to ItemNumber
        /// only when it is non-empty.
        /// </summary>
        [DispId(27)]
        public string CleatMaterial
        {
            get
            {
                return Conversions.ToString(RuntimeHelpers.GetObjectValue(base["CleatMaterial"].Value));
            }
            set
            {
                base["CleatMaterial"].Value = RuntimeHelpers.GetObjectValue(value);
            }
        }

        [DispId(28)]
        public string CleatCoating
        {
            get
            {
                return Conversions.ToString(RuntimeHelpers.GetObjectValue(base["CleatCoating"].Value));
            }
            set
            {
                base["CleatCoating"].Value = RuntimeHelpers.GetObjectValue(value);
            }
        }

        [DispId(29)]
        public string CleatName
        {
            get
            {
                return Conversions.ToString(RuntimeHelpers.GetObjectValue(base["CleatName"].Value));
            }
            set
            {
                base["CleatName"].Value = RuntimeHelpers.GetObjectValue(value);
            }
        }

        [DispId(30)]
        public string CleatCommodity
        {
            get
            {
                return Conversions.ToString(RuntimeHelpers.GetObjectValue(base["CleatCommodity"].Value));
            }
            set
            {
                base["CleatCommodity"].Value = RuntimeHelpers.GetObjectValue(value);
            }
        }

        /// <summary>
        /// Role name for the standard cleat beam.
        /// </summary>
        [DispId(31)]
        public string CleatModelRole
        {
            get
            {
                return Conversions.ToString(RuntimeHelpers.GetObjectValue(base["CleatModelRole"].Value));
            }
            set
            {
                base["CleatModelRole"].Value = RuntimeHelpers.GetObjectValue(value);
            }
        }

        [DispId(32)]
        public string CleatOthers
        {
            get
            {
                return Conversions.ToString(RuntimeHelpers.GetObjectValue(base["CleatOthers"].Value));
            }
            set
            {
                base["CleatOthers"].Value = RuntimeHelpers.GetObjectValue(value);
            }
        }

        [DispId(33)]
        public string SpecialPartMaterial
        {
            get
            {
                return Conversions.ToString(RuntimeHelpers.GetObjectValue(base["SpecialPartMaterial"].Value));
            }
            set
            {
                base["SpecialPartMaterial"].Value = RuntimeHelpers.GetObjectValue(value);
            }
        }

        [DispId(34)]
        public string SpecialPartCoating
        {
            get
            {
                return Conversions.ToString(RuntimeHelpers.GetObjectValue(base["SpecialPartCoating"].Value));
            }
            set
            {
                base["SpecialPartCoating"].Value = RuntimeHelpers.GetObjectValue(value);
            }
        }

        [DispId(35)]
        public string SpecialPartName
        {
            get
            {
                return Conversions.ToString(RuntimeHelpers.GetObjectValue(base["SpecialPartName"].Value));
            }
            set
            {
                base["SpecialPartName"].Value = RuntimeHelpers.GetObjectValue(value);
            }
        }

        [DispId(36)]
        public string SpecialPartCommodity
        {
            get
            {
                return Conversions.ToString(RuntimeHelpers.GetObjectValue(base["SpecialPartCommodity"].Value));
            }
            set
            {
                base["SpecialPartCommodity"].Value = RuntimeHelpers.GetObjectValue(value);
            }
        }

        [DispId(37)]
        public string SpecialPartModelRole
        {
            get
            {
                return Conversions.ToString(RuntimeHelpers.GetObjectValue(base["SpecialPartModelRole"].Value));
            }
            set
            {
                base["SpecialPartModelRole"].Value = RuntimeHelpers.GetObjectValue(value);
            }
        }

        [DispId(38)]
        public string SpecialPartOthers
        {
            get
            {
                return Conversions.ToString(RuntimeHelpers.GetObjectValue(base["SpecialPartOthers"].Value));
            }
            set
            {
                base["SpecialPartOthers"].Value = RuntimeHelpers.GetObjectValue(value);
            }
        }

        /// <summary>
        /// The FormedEnd values dress the welded formed end built when WCPExist is true.
        /// </summary>
        [DispId(39)]
        public string FormedEndMaterial
        {
            get
            {
                return Conversions.ToString(RuntimeHelpers.GetObjectValue(base["FormedEndMaterial"].Value));
            }
            set
            {
                base["FormedEndMaterial"].Value = RuntimeHelpers.GetObjectValue(value);
            }
        }

        [DispId(40)]
        public string FormedEndCoating
        {
            get
            {
                return Conversions.ToString(RuntimeHelpers.GetObjectValue(base["FormedEndCoating"].Value));
            }
            set
            {
                base["FormedEndCoating"].Value = RuntimeHelpers.GetObjectValue(value);
            }
        }

        [DispId(41)]
        public string FormedEndName
        {
            get
            {
                return Conversions.ToString(RuntimeHelpers.GetObjectValue(base["FormedEndName"].Value));
            }
            set
            {
                base["FormedEndName"].Value = RuntimeHelpers.GetObjectValue(value);
            }
        }

        [DispId(42)]
        public string FormedEndCommodity
        {
            get
            {
                return Conversions.ToString(RuntimeHelpers.GetObjectValue(base["FormedEndCommodity"].Value));
            }
            set
            {
                base["FormedEndCommodity"].Value = RuntimeHelpers.GetObjectValue(value);
            }
        }

        /// <summary>
        /// Role name for the formed end beam.
        /// </summary>
        [DispId(43)]
        public string FormedEndModelRole
        {
            get
            {
                return Conversions.ToString(RuntimeHelpers.GetObjectValue(base["FormedEndModelRole"].Value));
            }
            set
            {
                base["FormedEndModelRole"].Value = RuntimeHelpers.GetObjectValue(value);
            }
        }

        [DispId(44)]
        public string FormedEndOthers
        {
            get
            {
                return Conversions.ToString(RuntimeHelpers.GetObjectValue(base["FormedEndOthers"].Value));
            }
            set
            {
                base["FormedEndOthers"].Value = RuntimeHelpers.GetObjectValue(value);
            }
        }

        /// <summary>
        /// The PackPlate values dress the packer, which is built as a straight beam from
        /// CleatMatch.PlateClassName and PlateName.
        /// </summary>
        [DispId(45)]
        public string PackPlateMaterial
        {
            get
            {
                return Conversions.ToString(RuntimeHelpers.GetObjectValue(base["PackPlateMaterial"].Value));
            }
            set
            {
                base["PackPlateMaterial"].Value = RuntimeHelpers.GetObjectValue(value);
            }
        }

        [DispId(46)]
        public string PackPlateCoating
        {
            get
            {
                return Conversions.ToString(RuntimeHelpers.GetObjectValue(base["PackPlateCoating"].Value));
            }
            set
            {
                base["PackPlateCoating"].Value = RuntimeHelpers.GetObjectValue(value);
            }
        }

        [DispId(47)]
        public string PackPlateName
        {
            get
            {
                return Conversions.ToString(RuntimeHelpers.GetObjectValue(base["PackPlateName"].Value));
            }
            set
            {
                base["PackPlateName"].Value = RuntimeHelpers.GetObjectValue(value);
            }
        }

        [DispId(48)]
        public string PackPlateCommodity
        {
            get
            {
                return Conversions.ToString(RuntimeHelpers.GetObjectValue(base["PackPlateCommodity"].Value));
            }
            set
            {
                base["PackPlateCommodity"].Value = RuntimeHelpers.GetObjectValue(value);
            }
        }

        /// <summary>
        /// Role name for the packer beam.
        /// </summary>
        [DispId(49)]
        public string PackPlateModelRole
        {
            get
            {
                return Conversions.ToString(RuntimeHelpers.GetObjectValue(base["PackPlateModelRole"].Value));
            }
            set
            {
                base["PackPlateModelRole"].Value = RuntimeHelpers.GetObjectValue(value);
            }
        }

        [DispId(50)]
        public string PackPlateOthers
        {
            get
            {
                return Conversions.ToString(RuntimeHelpers.GetObjectValue(base["PackPlateOthers"].Value));
            }
            set
            {
                base["PackPlateOthers"].Value = RuntimeHelpers.GetObjectValue(value);
            }
        }

        /// <summary>
        /// Type for the secondary bolts. When the local countersunk flag is set on a non-WCP
        /// member, "CSK" is used instead.
        /// </summary>
        [DispId(51)]
        public string BoltType
        {
            get
            {
                return Conversions.ToString(RuntimeHelpers.GetObjectValue(base["BoltType"].Value));
            }
            set
            {
                base["BoltType"].Value = RuntimeHelpers.GetObjectValue(value);
            }
        }

        /// <summary>
        /// Grade for the secondary bolts; the main-side bolts use FixingBoltGrade.
        /// </summary>
        [DispId(52)]
        public string BoltGrade
        {
            get
            {
                return Conversions.ToString(RuntimeHelpers.GetObjectValue(base["BoltGrade"].Value));
            }
            set
            {
                base["BoltGrade"].Value = RuntimeHelpers.GetObjectValue(value);
            }
        }

        /// <summary>
        /// BoltSet for both the secondary and the main-side bolt patterns.
        /// </summary>
        [DispId(53)]
        public string BoltAssembly
        {
            get
            {
                return Conversions.ToString(RuntimeHelpers.GetObjectValue(base["BoltAssembly"].Value));
            }
            set
            {
                base["BoltAssembly"].Value = RuntimeHelpers.GetObjectValue(value);
            }
        }

        /// <summary>
        /// Coating for both bolt patterns.
        /// </summary>
        [DispId(54)]
        public string BoltCoating
        {
            get
            {
                return Conversions.ToString(RuntimeHelpers.GetObjectValue(base["BoltCoating"].Value));
            }
            set
            {
                base["BoltCoating"].Value = RuntimeHelpers.GetObjectValue(value);
            }
        }

        /// <summary>
        /// Base of both bolt role names, suffixed "#1" for the secondary pattern and "#2" for the
        /// main-side pattern.
        /// </summary>
        [DispId(55)]
        public string BoltModelRole
        {
            get
            {
                return Conversions.ToString(RuntimeHelpers.GetObjectValue(base["BoltModelRole"].Value));
            }
            set
            {
                base["BoltModelRole"].Value = RuntimeHelpers.GetObjectValue(value);
            }
        }

        /// <summary>
        /// Set by CreateObjects from whether the section name begins with "MET"; when it comes out
        /// false, UseRCR is also cleared.
        /// </summary>
        [DispId(56)]
        public bool MetsecExist
        {
            get
            {
                return Conversions.ToBoolean(RuntimeHelpers.GetObjectValue(base["MetsecExist"].Value));
            }
            set
            {
                base["MetsecExist"].Value = RuntimeHelpers.GetObjectValue(value);
            }
        }

        /// <summary>
        /// The NSPackPlate values dress the rectangular hooking plate, whose role name is the fixed
        /// "Plate".
        /// </summary>
        [DispId(57)]
        public string NSPackPlateMaterial
        {
            get
            {
                return Conversions.ToString(RuntimeHelpers.GetObjectValue(base["NSPackPlateMaterial"].Value));
            }
            set
            {
                base["NSPackPlateMaterial"].Value = RuntimeHelpers.GetObjectValue(value);
            }
        }

        [DispId(58)]
        public string NSPackPlateCoating
        {
            get
            {
                return Conversions.ToString(RuntimeHelpers.GetObjectValue(base["NSPackPlateCoating"].Value));
            }
            set
            {
                base["NSPackPlateCoating"].Value = RuntimeHelpers.GetObjectValue(value);
            }
        }

        [DispId(59)]
        public string NSPackPlateName
        {
            get
            {
                return Conversions.ToString(RuntimeHelpers.GetObjectValue(base["NSPackPlateName"].Value));
            }
            set
            {
                base["NSPackPlateName"].Value = RuntimeHelpers.GetObjectValue(value);
            }
        }

        [DispId(60)]
        public string NSPackPlateCommodity
        {
            get
            {
                return Conversions.ToString(RuntimeHelpers.GetObjectValue(base["NSPackPlateCommodity"].Value));
            }
            set
            {
                base["NSPackPlateCommodity"].Value = RuntimeHelpers.GetObjectValue(value);
            }
        }

        [DispId(61)]
        public string NSPackPlateModelRole
        {
            get
            {
                return Conversions.ToString(RuntimeHelpers.GetObjectValue(base["NSPackPlateModelRole"].Value));
            }
            set
            {
                base["NSPackPlateModelRole"].Value = RuntimeHelpers.GetObjectValue(value);
            }
        }

        [DispId(62)]
        public string NSPackPlateOthers
        {
            get
            {
                return Conversions.ToString(RuntimeHelpers.GetObjectValue(base["NSPackPlateOthers"].Value));
            }
            set
            {
                base["NSPackPlateOthers"].Value = RuntimeHelpers.GetObjectValue(value);
            }
        }

        /// <summary>
        /// Held as text but converted with Conversions.ToInteger to the eWeldType enum for the
        /// upper seam, so it must contain an integer value. The same holds for the other UW_ and
        /// LW_ text properties and their enums.
        /// </summary>
        [DispId(63)]
        public string UW_WeldType
        {
            get
            {
                return Conversions.ToString(RuntimeHelpers.GetObjectValue(base["UW_WeldType"].Value));
            }
            set
            {
                base["UW_WeldType"].Value = RuntimeHelpers.GetObjectValue(value);
            }
        }

        [DispId(64)]
        public string UW_SurfaceShape
        {
            get
            {
                return Conversions.ToString(RuntimeHelpers.GetObjectValue(base["UW_SurfaceShape"].Value));
            }
            set
            {
                base["UW_SurfaceShape"].Value = RuntimeHelpers.GetObjectValue(value);
            }
        }

        [DispId(65)]
        public string UW_WeldPreparation
        {
            get
            {
                return Conversions.ToString(RuntimeHelpers.GetObjectValue(base["UW_WeldPreparation"].Value));
            }
            set
            {
                base["UW_WeldPreparation"].Value = RuntimeHelpers.GetObjectValue(value);
            }
        }

        /// <summary>
        /// Upper seam thickness for the welded secondary connection.
        /// </summary>
        [DispId(66)]
        public double UW_Thickness
        {
            get
            {
                return Conversions.ToDouble(RuntimeHelpers.GetObjectValue(base["UW_Thickness"].Value));
            }
            set
            {
                base["UW_Thickness"].Value = RuntimeHelpers.GetObjectValue(value);
            }
        }

        /// <summary>
        /// Lower seam settings, used the same way as the UW_ group.
        /// </summary>
        [DispId(67)]
        public string LW_WeldType
        {
            get
            {
                return Conversions.ToString(RuntimeHelpers.GetObjectValue(base["LW_WeldType"].Value));
            }
            set
            {
                base["LW_WeldType"].Value = RuntimeHelpers.GetObjectValue(value);
            }
        }

        [DispId(68)]
        public string LW_SurfaceShape
        {
            get
            {
                return Conversions.ToString(RuntimeHelpers.GetObjectValue(base["LW_SurfaceShape"].Value));
            }
            set
            {
                base["LW_SurfaceShape"].Value = RuntimeHelpers.GetObjectValue(value);
            }
        }

        [DispId(69)]
        public string LW_WeldPreparation
        {
            get
            {
                return Conversions.ToString(RuntimeHelpers.GetObjectValue(base["LW_WeldPreparation"].Value));
            }
            set
            {
                base["LW_WeldPreparation"].Value = RuntimeHelpers.GetObjectValue(value);
            }
        }

        [DispId(70)]
        public double LW_Thickness
        {
            get
            {
                return Conversions.ToDouble(RuntimeHelpers.GetObjectValue(base["LW_Thickness"].Value));
            }
            set
            {
                base["LW_Thickness"].Value = RuntimeHelpers.GetObjectValue(value);
            }
        }

        /// <summary>
        /// Passed as the last argument of both the upper and the lower ChangeSeamType calls.
        /// </summary>
        [DispId(71)]
        public double LW_DistFromUpper
        {
            get
            {
                return Conversions.ToDouble(RuntimeHelpers.GetObjectValue(base["LW_DistFromUpper"].Value));
            }
            set
            {
                base["LW_DistFromUpper"].Value = RuntimeHelpers.GetObjectValue(value);
            }
        }

        [DispId(72)]
        public string WeldLocation
        {
            get
            {
                return Conversions.ToString(RuntimeHelpers.GetObjectValue(base["WeldLocation"].Value));
            }
            set
            {
                base["WeldLocation"].Value = RuntimeHelpers.GetObjectValue(value);
            }
        }

        /// <summary>
        /// WeldSingleLength, WeldContinuous and WeldText are passed together to ChangeWeldInfos on
        /// the secondary weld.
        /// </summary>
        [DispId(73)]
        public double WeldSingleLength
        {
            get
            {
                return Conversions.ToDouble(RuntimeHelpers.GetObjectValue(base["WeldSingleLength"].Value));
            }
            set
            {
                base["WeldSingleLength"].Value = RuntimeHelpers.GetObjectValue(value);
            }
        }

        [DispId(74)]
        public int WeldContinuous
        {
            get
            {
                return Conversions.ToInteger(RuntimeHelpers.GetObjectValue(base["WeldContinuous"].Value));
            }
            set
            {
                base["WeldContinuous"].Value = RuntimeHelpers.GetObjectValue(value);
            }
        }

        [DispId(75)]
        public string WeldText
        {
            get
            {
                return Conversions.ToString(RuntimeHelpers.GetObjectValue(base["WeldText"].Value));
            }
            set
            {
                base["WeldText"].Value = RuntimeHelpers.GetObjectValue(value);
            }
        }

        /// <summary>
        /// User-entered main-bolt diameter for a non-standard cleat. When StandardCleat is true,
        /// CreateObjects overwrites it with CleatMatch.BoltWebDia.
        /// </summary>
        [DispId(76)]
        public double FixingBoltDiameter
        {
            get
            {
                return Conversions.ToDouble(RuntimeHelpers.GetObjectValue(base["FixingBoltDiameter"].Value));
            }
            set
            {
                base["FixingBoltDiameter"].Value = RuntimeHelpers.GetObjectValue(value);
            }
        }

        /// <summary>
        /// For a non-standard cleat this is the main-bolt gauge. Together with two EdgeDistance
        /// margins it is also the cleat length: centres 100 and edge 30 give a 160 cleat.
        /// </summary>
        [DispId(77)]
        public double FixingBoltCentres
        {
            get
            {
                return Conversions.ToDouble(RuntimeHelpers.GetObjectValue(base["FixingBoltCentres"].Value));
            }
            set
            {
                base["FixingBoltCentres"].Value = RuntimeHelpers.GetObjectValue(value);
            }
        }

        /// <summary>
        /// Chooses CleatMatch sizes when true, or the user-entered class, size, centres, edge
        /// distance and back marks when false, throughout CreateObjects. It also gates the primary
        /// countersunk flag.
        /// </summary>
        [DispId(78)]
        public bool StandardCleat
        {
            get
            {
                return Conversions.ToBoolean(RuntimeHelpers.GetObjectValue(base["StandardCleat"].Value));
            }
            set
            {
                base["StandardCleat"].Value = RuntimeHelpers.GetObjectValue(value);
            }
        }

        /// <summary>
        /// Profile class and size used to create the non-standard cleat beam.
        /// </summary>
        [DispId(79)]
        public string TrimmerBaseCleatClass
        {
            get
            {
                return Conversions.ToString(RuntimeHelpers.GetObjectValue(base["TrimmerBaseCleatClass"].Value));
            }
            set
            {
                base["TrimmerBaseCleatClass"].Value = RuntimeHelpers.GetObjectValue(value);
            }
        }

        [DispId(80)]
        public string TrimmerBaseCleatSize
        {
            get
            {
                return Conversions.ToString(RuntimeHelpers.GetObjectValue(base["TrimmerBaseCleatSize"].Value));
            }
            set
            {
                base["TrimmerBaseCleatSize"].Value = RuntimeHelpers.GetObjectValue(value);
            }
        }

        /// <summary>
        /// Margin beyond the outer main bolts at each end of a non-standard cleat.
        /// </summary>
        [DispId(81)]
        public double EdgeDistance
        {
            get
            {
                return Conversions.ToDouble(RuntimeHelpers.GetObjectValue(base["EdgeDistance"].Value));
            }
            set
            {
                base["EdgeDistance"].Value = RuntimeHelpers.GetObjectValue(value);
            }
        }

        /// <summary>
        /// Used in place of CleatMatch.CltGuageLineWeb for a non-standard cleat. It offsets the
        /// secondary bolts, packer, hooking plate and shortening along the beam axis.
        /// </summary>
        [DispId(82)]
        public double VerticalBackMark
        {
            get
            {
                return Conversions.ToDouble(RuntimeHelpers.GetObjectValue(base["VerticalBackMark"].Value));
            }
            set
            {
                base["VerticalBackMark"].Value = RuntimeHelpers.GetObjectValue(value);
            }
        }

        /// <summary>
        /// Used in place of CleatMatch.CltGuageLineFlang for a non-standard cleat, to offset the
        /// main-side bolts.
        /// </summary>
        [DispId(83)]
        public double BackMark
        {
            get
            {
                return Conversions.ToDouble(RuntimeHelpers.GetObjectValue(base["BackMark"].Value));
            }
            set
            {
                base["BackMark"].Value = RuntimeHelpers.GetObjectValue(value);
            }
        }

        /// <summary>
        /// Puts the cleat on the other face. It skips the web-thickness offset, flips the packer
        /// and hooking-plate offsets, swaps the cleat's start and end, and forces the secondary
        /// countersunk flag off.
        /// </summary>
        [DispId(84)]
        public bool SwapCleatSide
        {
            get
            {
                return Conversions.ToBoolean(RuntimeHelpers.GetObjectValue(base["SwapCleatSide"].Value));
            }
            set
            {
                base["SwapCleatSide"].Value = RuntimeHelpers.GetObjectValue(value);
            }
        }

        /// <summary>
        /// For a non-standard cleat, turns the cleat system about X and swaps the cleat points. It
        /// also forces the secondary countersunk flag off.
        /// </summary>
        [DispId(85)]
        public bool SwapCleatOrient
        {
            get
            {
                return Conversions.ToBoolean(RuntimeHelpers.GetObjectValue(base["SwapCleatOrient"].Value));
            }
            set
            {
                base["SwapCleatOrient"].Value = RuntimeHelpers.GetObjectValue(value);
            }
        }

        /// <summary>
        /// The CleatAlt values dress the non-standard cleat created from TrimmerBaseCleatClass and
        /// TrimmerBaseCleatSize.
        /// </summary>
        [DispId(86)]
        public string CleatAltMaterial
        {
            get
            {
                return Conversions.ToString(RuntimeHelpers.GetObjectValue(base["CleatAltMaterial"].Value));
            }
            set
            {
                base["CleatAltMaterial"].Value = RuntimeHelpers.GetObjectValue(value);
            }
        }

        [DispId(87)]
        public string CleatAltCoating
        {
            get
            {
                return Conversions.ToString(RuntimeHelpers.GetObjectValue(base["CleatAltCoating"].Value));
            }
            set
            {
                base["CleatAltCoating"].Value = RuntimeHelpers.GetObjectValue(value);
            }
        }

        [DispId(88)]
        public string CleatAltName
        {
            get
            {
                return Conversions.ToString(RuntimeHelpers.GetObjectValue(base["CleatAltName"].Value));
            }
            set
            {
                base["CleatAltName"].Value = RuntimeHelpers.GetObjectValue(value);
            }
        }

        [DispId(89)]
        public string CleatAltCommodity
        {
            get
            {
                return Conversions.ToString(RuntimeHelpers.GetObjectValue(base["CleatAltCommodity"].Value));
            }
            set
            {
                base["CleatAltCommodity"].Value = RuntimeHelpers.GetObjectValue(value);
            }
        }

        /// <summary>
        /// Role name for the non-standard cleat beam.
        /// </summary>
        [DispId(90)]
        public string CleatAltModelRole
        {
            get
            {
                return Conversions.ToString(RuntimeHelpers.GetObjectValue(base["CleatAltModelRole"].Value));
            }
            set
            {
                base["CleatAltModelRole"].Value = RuntimeHelpers.GetObjectValue(value);
            }
        }

        [DispId(91)]
        public string CleatAltOthers
        {
            get
            {
                return Conversions.ToString(RuntimeHelpers.GetObjectValue(base["CleatAltOthers"].Value));
            }
            set
            {
                base["CleatAltOthers"].Value = RuntimeHelpers.GetObjectValue(value);
            }
        }

        [DispId(92)]
        public string BoltFixingAssembly
        {
            get
            {
                return Conversions.ToString(RuntimeHelpers.GetObjectValue(base["BoltFixingAssembly"].Value));
            }
            set
            {
                base["BoltFixingAssembly"].Value = RuntimeHelpers.GetObjectValue(value);
            }
        }

        [DispId(93)]
        public string BoltFixingCoating
        {
            get
            {
                return Conversions.ToString(RuntimeHelpers.GetObjectValue(base["BoltFixingCoating"].Value));
            }
            set
            {
                base["BoltFixingCoating"].Value = RuntimeHelpers.GetObjectValue(value);
            }
        }

        [DispId(94)]
        public string BoltFixingModelRole
        {
            get
            {
                return Conversions.ToString(RuntimeHelpers.GetObjectValue(base["BoltFixingModelRole"].Value));
            }
            set
            {
                base["BoltFixingModelRole"].Value = RuntimeHelpers.GetObjectValue(value);
            }
        }

        /// <summary>
        /// Creates the TrimmerConnection helper first and calls SupplyProperties last, so every
        /// property entry exists before an accessor is used. The number assigned to
        /// ApplicationPrompt is reused as the dialog main title, and the defaults and template
        /// table names are handed to the base rule.
        /// </summary>
        public TrimmerConnectionBaseCleat()
        {
            m_TCObject = new TrimmerConnection();
            base.ApplicationPrompt = 91035;
            base.Dialogs.MainTitle = base.ApplicationPrompt;
            base.Version = 3;
            base.DefaultsTableName = "UK2_DFT_TrimmerConnection";
            base.TemplateTableName = "UK2_TPT_TrimmerConnection_BaseCleat";
            SupplyProperties();
        }

        /// <summary>
        /// Registers each entry with a name, default value, persistency, an integer from 1 to 3,
        /// null and two flags. The default's type fixes what the accessors convert from: 0d for
        /// doubles, false for booleans, and the integer 0 for WCPExist and equalAngle.
        /// </summary>
        protected override void SupplyProperties()
        {
            base.SupplyProperties();
            JointPropertyList props = base.JointProperties;
            props.Add("MainMember", "", ePersistency.kSaveWithJoint, 1, null, false, true, eTemplateMatching.kPrimaryMatch);
            props.Add("WCPExist", 0, ePersistency.kSaveWithJoint, 1, null, false, false);
            props.Add("equalAngle", 0, ePersistency.kSaveWithJoint, 2, null, false, false);
            props.Add("SecEndSetout", "", ePersistency.kSaveWithJoint, 1, null, true, true);
            props.Add("Clearance", 0, ePersistency.kSaveWithJoint, 1, null, true, true);
            props.Add("EndDist_Base", 0, ePersistency.kSaveWithJoint, 1, null, true, true);
            props.Add("UseCSKBoltSec", false, ePersistency.kSaveWithJoint, 1, null, true, true);
            props.Add("UseRCR", false, ePersistency.kSaveWithJoint, 1, null, true, true);
            props.Add("BoltInvert", false, ePersistency.kSaveWithJoint, 1, null, false, false);
            props.Add("VerticalBackMark", 0d, ePersistency.kSaveWithJoint, 2, null, true, true);
            props.Add("AutoFormDirection", "", ePersistency.kSaveWithJoint, 1, null, true, true);
            props.Add("BoltArrangement", "", ePersistency.kSaveWithJoint, 1, null, true, true);
            props.Add("TypePBoltDiameter", "", ePersistency.kSaveWithJoint, 1, null, true, true);
            props.Add("TypePBoltCentres", "", ePersistency.kSaveWithJoint, 1, null, true, true);
            props.Add("TypeWNumberOfBolts", "", ePersistency.kSaveWithJoint, 1, null, true, true);
            props.Add("FixingBoltType", "", ePersistency.kSaveWithJoint, 1, null, true, true);
            props.Add("FixingBoltGrade", "", ePersistency.kSaveWithJoint, 1, null, true, true);
            props.Add("FixingBoltLength", 0, ePersistency.kSaveWithJoint, 1, null, true, true);
            props.Add("FixingBoltDiameter", 0d, ePersistency.kSaveWithJoint, 2, null, true, true);
            props.Add("BoltFixingAssembly", "", ePersistency.kSaveWithJoint, 1, null, true, true);
            props.Add("FixingBoltCentres", 0d, ePersistency.kSaveWithJoint, 2, null, true, true);
            props.Add("EdgeDistance", 0d, ePersistency.kSaveWithJoint, 2, null, true, true);
            props.Add("BackMark", 0d, ePersistency.kSaveWithJoint, 2, null, true, true);
            props.Add("StandardCleat", false, ePersistency.kSaveWithJoint, 2, null, true, true);
            props.Add("TrimmerBaseCleatClass", "", ePersistency.kSaveWithJoint, 3, null, true, true);
            props.Add("TrimmerBaseCleatSize", "", ePersistency.kSaveWithJoint, 3, null, true, true);
            props.Add("SwapCleatSide", false, ePersistency.kSaveWithJoint, 2, null, true, true);
            props.Add("SwapCleatOrient", false, ePersistency.kSaveWithJoint, 2, null, true, true);
            // From here most descriptive entries (prefixes, materials, names, bolt and weld
            // settings) use kDontSave, unlike the geometric and choice entries above, which use
            // kSaveWithJoint.
            props.Add("CleatPrefix", "", ePersistency.kDontSave, 1, null, true, false);
            props.Add("PackPlatePrefix", "", ePersistency.kDontSave, 1, null, true, false);
            props.Add("Lot_Phase", "", ePersistency.kDontSave, 1, null, true, false);
            props.Add("CleatMaterial", "", ePersistency.kDontSave, 1, null, true, false);
            props.Add("CleatCoating", "", ePersistency.kDontSave, 1, null, true, false);
            props.Add("CleatName", "", ePersistency.kDontSave, 1, null, true, false);
            props.Add("CleatCommodity", "", ePersistency.kDontSave, 1, null, true, false);
            props.Add("CleatModelRole", "", ePersistency.kDontSave, 1, null, true, false);
            props.Add("CleatOthers", "", ePersistency.kDontSave, 1, null, true, false);
            props.Add("SpecialPartMaterial", "", ePersistency.kDontSave, 1, null, true, false);
            props.Add("SpecialPartCoating", "", ePersistency.kDontSave, 1, null, true, false);
            props.Add("SpecialPartName", "", ePersistency.kDontSave, 1, null, true, false);
            props.Add("SpecialPartCommodity", "", ePersistency.kDontSave, 1, null, true, false);
            props.Add("SpecialPartModelRole", "", ePersistency.kDontSave, 1, null, true, false);
            props.Add("SpecialPartOthers", "", ePersistency.kDontSave, 1, null, true, false);
            props.Add("FormedEndMaterial", "", ePersistency.kDontSave, 1, null, true, false);
            props.Add("FormedEndCoating", "", ePersistency.kDontSave, 1, null, true, false);
            props.Add("FormedEndName", "", ePersistency.kDontSave, 1, null, true, false);
            props.Add("FormedEndCommodity", "", ePersistency.kDontSave, 1, null, true, false);
            props.Add("FormedEndModelRole", "", ePersistency.kDontSave, 1, null, true, false);
            props.Add("FormedEndOthers", "", ePersistency.kDontSave, 1, null, true, false);
            props.Add("PackPlateMaterial", "", ePersistency.kDontSave, 1, null, true, false);
            props.Add("PackPlateCoating", "", ePersistency.kDontSave, 1, null, true, false);
            props.Add("PackPlateName", "", ePersistency.kDontSave, 1, null, true, false);
            props.Add("PackPlateCommodity", "", ePersistency.kDontSave, 1, null, true, false);
            props.Add("PackPlateModelRole", "", ePersistency.kDontSave, 1, null, true, false);
            props.Add("PackPlateOthers", "", ePersistency.kDontSave, 1, null, true, false);
            props.Add("BoltType", "", ePersistency.kDontSave, 1, null, true, false);
            props.Add("BoltGrade", "", ePersistency.kDontSave, 1, null, true, false);
            props.Add("BoltAssembly", "", ePersistency.kDontSave, 1, null, true, false);
            props.Add("BoltCoating", "", ePersistency.kDontSave, 1, null, true, false);
            props.Add("BoltModelRole", "", ePersistency.kDontSave, 1, null, true, false);
            props.Add("CleatAltMaterial", "", ePersistency.kDontSave, 1, null, true, false);
            props.Add("CleatAltCoating", "", ePersistency.kDontSave, 1, null, true, false);
            props.Add("CleatAltName", "", ePersistency.kDontSave, 1, null, true, false);
            props.Add("CleatAltCommodity", "", ePersistency.kDontSave, 1, null, true, false);
            props.Add("CleatAltModelRole", "", ePersistency.kDontSave, 1, null, true, false);
            props.Add("CleatAltOthers", "", ePersistency.kDontSave, 1, null, true, false);
            props.Add("BoltFixingCoating", "", ePersistency.kDontSave, 1, null, true, false);
            props.Add("BoltFixingModelRole", "", ePersistency.kDontSave, 1, null, true, false);
            // The hooking plate dimensions use kSaveWithJoint even though they sit among kDontSave
            // entries.
            props.Add("HPlateThickness", 0d, ePersistency.kSaveWithJoint, 1, null, true, true);
            props.Add("HPlateWidth", 0d, ePersistency.kSaveWithJoint, 1, null, true, true);
            props.Add("HPlateEndDistance", 0d, ePersistency.kSaveWithJoint, 1, null, true, true);
            props.Add("HPlateHoleDia", 0d, ePersistency.kSaveWithJoint, 1, null, true, true);
            props.Add("NSPackPlateMaterial", "", ePersistency.kDontSave, 1, null, true, false);
            props.Add("NSPackPlateCoating", "", ePersistency.kDontSave, 1, null, true, false);
            props.Add("NSPackPlateName", "", ePersistency.kDontSave, 1, null, true, false);
            props.Add("NSPackPlateCommodity", "", ePersistency.kDontSave, 1, null, true, false);
            props.Add("NSPackPlateModelRole", "", ePersistency.kDontSave, 1, null, true, false);
            props.Add("NSPackPlateOthers", "", ePersistency.kDontSave, 1, null, true, false);
            props.Add("UW_WeldType", "", ePersistency.kDontSave, 1, null, true, false);
            props.Add("UW_SurfaceShape", "", ePersistency.kDontSave, 1, null, true, false);
            props.Add("UW_WeldPreparation", "", ePersistency.kDontSave, 1, null, true, false);
            props.Add("UW_Thickness", 0d, ePersistency.kDontSave, 1, null, true, false);
            props.Add("LW_WeldType", "", ePersistency.kDontSave, 1, null, true, false);
            props.Add("LW_SurfaceShape", "", ePersistency.kDontSave, 1, null, true, false);
            props.Add("LW_WeldPreparation", "", ePersistency.kDontSave, 1, null, true, false);
            props.Add("LW_Thickness", 0d, ePersistency.kDontSave, 1, null, true, false);
            props.Add("LW_DistFromUpper", 0d, ePersistency.kDontSave, 1, null, true, false);
            props.Add("WeldLocation", "", ePersistency.kDontSave, 1, null, true, false);
            props.Add("WeldSingleLength", 0d, ePersistency.kDontSave, 1, null, true, false);
            props.Add("WeldContinuous", 0, ePersistency.kDontSave, 1, null, true, false);
            props.Add("WeldText", "", ePersistency.kDontSave, 1, null, true, false);
            // These three entries are written by Query or CreateObjects and are saved with the
            // joint.
            props.Add("m_BeamEnd", 0, ePersistency.kSaveWithJoint, 1, null, false, false);
            props.Add("PackPlateTabExist", false, ePersistency.kSaveWithJoint, 1, null, false, false);
            props.Add("MetsecExist", false, ePersistency.kSaveWithJoint, 1, null, false, false);
        }

        /// <summary>
        /// Repeats beam-and-end selection until validation passes or the user declines to retry. It
        /// then stores the member, end and profile key and checks the template table; any failure
        /// ends in CancelRuleException.
        /// </summary>
        [DispId(95)]
        public override void Query(AstUI pAstUI)
        {
            // Filled by reference in the selection call and converted into m_BeamEnd only after
            // the loop, so the end kept is the one from the last, accepted pick.
            eBeamEnd tempEnd = default(eBeamEnd);
            try
            {
                base.Query(pAstUI);
                string notvalidationMsg = "";
                string errorMsgBoxCaption = "";
                // Receives the member only once it validates, so it ends with exactly one object.
                AstObjectsArr inputObjects = base.ThisJoint.CreateObjectsArray();
                bool MainmemberIntersectCorrectly = false;

                // Each pass asks for a beam and an end. After a failed validation the message box
                // offers two buttons, and only Button1 starts another pass; any other choice
                // leaves the loop with the flag false.
                do
                {
                    eClassType classID = eClassType.kBeamClass;

                    // The current member is passed in by reference and replaced by the pick, so a
                    // retry overwrites the previous choice.
                    AstSTEELAUTOMATIONLib.IAstObject RefObj = m_Main_Member;
                    GeneralHelpers.SelectSingleBeamWihtEnd(ref pAstUI, ref classID, ref RefObj, ref tempEnd, 91034, true);

                    m_Main_Member = (StraightBeam)RefObj;

                    // The profile key, not the section name, is stored as the main member name
                    // here.
                    m_MainMemberName = m_Main_Member.getProfType().getKey();

                    // Exact, case-sensitive match on the whole section name; any other section,
                    // including one that merely starts with that text, sets WCPExist false.
                    if (Operators.CompareString(m_Main_Member.getProfType().getSectionName(), "HIS WCP", false) == 0)
                    {
                        WCPExist = true;
                    }
                    else
                    {
                        WCPExist = false;
                    }
                    // On success the member is kept and the loop ends through break, so the retry
                    // message box is not shown.
                    if (validation(m_Main_Member, ref errorMsgBoxCaption, ref notvalidationMsg) == true)
                    {
                        inputObjects.Add(m_Main_Member);
                        MainmemberIntersectCorrectly = true;
                        break;
                    }
                }
                while (ASMessageBox.Show(notvalidationMsg + "\r\n" + GeneralHelpers.DatabaseUtilities.GetGUIString(83562), errorMsgBoxCaption, System.Windows.Forms.MessageBoxIcon.Exclamation, GeneralHelpers.DatabaseUtilities.GetGUIString(83567), GeneralHelpers.DatabaseUtilities.GetGUIString(83568), "") == ASMessageBoxResults.Button1);

                // The flag can be false here only when the user declined to retry.
                if (!MainmemberIntersectCorrectly)
                {
                    // Thrown inside the try, so the catch below displays its message and throws a
                    // fresh CancelRuleException.
                    throw new CancelRuleException();
                }

                // The selected end is stored as its integer value, which CreateObjects compares
                // with 1 and 2.
                m_BeamEnd = (int)tempEnd;

                // CreateObjects reads index 0 of this array back as the main member.
                base.ThisJoint.InputObjects = inputObjects;

                // Called after m_MainMemberName holds the profile key, the property registered for
                // primary template matching.
                CheckTemplateTable();
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception e = ex;
                // Any exception, including the cancellation above, is shown through the joint
                // before the rule is cancelled.
                base.ThisJoint.DisplayStringMessage(e.Message, false);
                throw new CancelRuleException();
            }
        }

        [DispId(96)]
        public override bool GetFeatureName(ref string FeatureName)
        {
            // Reports the fixed feature name "HSConnections" and always returns true.
            FeatureName = "HSConnections";
            return true;
        }

        /// <summary>
        /// Builds the connection from the saved input and properties. It validates, looks up
        /// CleatMatch, derives base points P1 and P2 and the end systems, then creates the packer
        /// or hooking plate, the formed end or cleat, the shortening, the secondary bolts or weld,
        /// and the main-side bolts. Bolts and welds connect to parts made earlier, so that order
        /// matters. Any exception becomes a CancelRuleException.
        /// </summary>
        [DispId(97)]
        public override void CreateObjects()
        {
            base.CreateObjects();

            // Local working copies of the countersunk flags. UseCSKBoltSec itself is never written
            // in this method, while UseRCR can be.
            bool S_UseCSKBoltSec;
            bool S_UseCSKBoltPri;

            string S_Err;
            CS3d PCSATEnd;
            CS3d ES;
            CS3d PCS_CLeat;
            Point3d BoltPos;
            Point3d PM;
            Point3d P1;
            Point3d P2;
            Vector3d Normal;
            // Assigned only on the cleat path; the formed-end path uses bmMem instead.
            StraightBeam bmClt = default(StraightBeam);
            string ScrewType;

            // Hold the packer beam or hooking plate, if one is created, so the secondary bolt can
            // connect to it and change its holes later.
            StraightBeam temp_bmClt = default(StraightBeam);
            plate temp_plate = default(plate);

            try
            {
                // S_UseCSKBoltPri starts from UseRCR but is recomputed below, after UseRCR may
                // have been cleared.
                S_UseCSKBoltSec = UseCSKBoltSec;
                S_UseCSKBoltPri = UseRCR;
                S_Err = "";
                // A fresh array for each run, so objects from a previous run are not carried over.
                m_ResultObjects = base.ThisJoint.CreateObjectsArray();

                // The only input object, stored there by Query.
                m_Main_Member = (StraightBeam)base.ThisJoint.InputObjects[0];

                // The section name is held here for the WCP test; it is replaced by the profile
                // key further down.
                m_MainMemberName = m_Main_Member.getProfType().getSectionName();

                StraightBeam SecBeam = m_Main_Member;

                string errorMsgBoxCaption = "";

                // On failure the error text is shown in a plain message box and the run is
                // cancelled, which passes through the catch below.
                if( validation(SecBeam, ref errorMsgBoxCaption, ref S_Err) == false)
                {
                    Interaction.MsgBox(S_Err);
                    throw new CancelRuleException();
                }

                m_MainMemberName = m_Main_Member.getProfType().getSectionName();

                // Recomputed on every run from the current section name, using the same exact test
                // as Query.
                if (Operators.CompareString(m_MainMemberName, "HIS WCP", false) == 0)
                {
                    WCPExist = true;
                }
                else
                {
                    WCPExist = false;
                }

                // The final value of m_MainMemberName is the profile key, the same as Query
                // stores.
                m_MainMemberName = m_Main_Member.getProfType().getKey();
                PCSATEnd = new  CS3dClass();
                ES = new  CS3dClass();
                PCS_CLeat = new CS3dClass();
                BoltPos = new  Point3dClass();
                PM = new  Point3dClass();
                P1 = new  Point3dClass();
                P2 = new  Point3dClass();
                Normal = new  Vector3dClass();
                // Passed to getCleat, which receives the main member for both member arguments.
                // Every CleatMatch value read below is read after this call.
                ScrewType = "Short";

                CleatMatch.getCleat(m_Main_Member, m_Main_Member, ScrewType);
                // Packer thickness from the lookup; it is replaced by HPlateThickness in the
                // "none" plate case.
                double PPThick = CleatMatch.PPThickness;

                // Three-character prefix test on the section name; the same form decides
                // ultRolledSection further down.
                if (Operators.CompareString(m_Main_Member.getProfType().getSectionName().Substring(0, 3), "MET", false) == 0)
                {
                    MetsecExist = true;
                }
                else
                {
                    MetsecExist = false;
                    // Clears the saved property, so a member without the "MET" prefix never keeps
                    // primary countersunk bolts.
                    UseRCR = false;
                }

                // Net rule: the primary flag is true only for a standard cleat on a "MET" section
                // with UseRCR set, so a non-standard cleat always gives false.
                if (StandardCleat == true)
                {
                    S_UseCSKBoltPri = UseRCR;
                }
                else
                {
                    S_UseCSKBoltPri = false; ;
                }

                // The secondary flag keeps the user's UseCSKBoltSec only when the primary flag and
                // both swap flags are false; any one of them forces it off.
                if (S_UseCSKBoltPri == true | SwapCleatSide == true)
                {
                    S_UseCSKBoltSec = false;
                }
                else
                {
                    S_UseCSKBoltSec = UseCSKBoltSec;
                }

                if (SwapCleatOrient == true)
                {
                    S_UseCSKBoltSec = false;
                }


                // The physical system at the selected end supplies the Z axis used to lay out P1
                // and P2. PCS_CLeat starts as a copy of it for the packer.
                PCSATEnd = (CS3d)m_Main_Member.get_PhysicalCSAt((AstSTEELAUTOMATIONLib.eBeamEnd)m_BeamEnd);
                PCS_CLeat.setFrom(PCSATEnd);

                AstSTEELAUTOMATIONLib.IPoint3d RefPoint = (AstSTEELAUTOMATIONLib.IPoint3d)PM;
                AstSTEELAUTOMATIONLib.IVector3d RefVector = (AstSTEELAUTOMATIONLib.IVector3d)Normal;
                // Lower-left reference axis of the member: PM receives its point and Normal the
                // vector returned with it.
                m_Main_Member.getRefAxisWCS(eProfRefAxis.kLowerLeft, out RefPoint, out RefVector);
                Normal = (Vector3d)RefVector;
                PM = (Point3d)RefPoint;
                    
                Point3d PM_1 = new Point3dClass();
                PM_1.setFrom(PM);

                // At end 1 the reference point is used as it is; at end 2 it is shifted by Normal.
                // BoltPos starts from the same point.
                if (m_BeamEnd == 1)
                {
                    PCSATEnd.Origin = PM_1;
                }
                else
                {
                    PM_1.Add(Normal);
                    PCSATEnd.Origin = PM_1;
                }
                BoltPos.setFrom(PM_1);
                Vector3d Xvec = new Vector3dClass();

                // Profile height, used to drop P1 and P2 below the end origin before their
                // individual offsets.
                double SecProfDepth = m_Main_Member.getProfType().getGeometricalData(eProfCommonData.kProfHeight);

                // Both points start one profile height along -Z from the origin; then P1 moves
                // back by the top span and P2 by the bottom span. In a non-standard example with
                // height 200, centres 100 and edge 30, P1 ends at -200+180=-20 and P2 at
                // -200+20=-180 along Z. They are then 160 apart (centres plus two edge distances),
                // centred on mid-depth.
                Xvec.setFrom(PCSATEnd.ZAxis);
                Xvec.Normalize();
                Xvec.Multiply(-1d);
                Xvec.Multiply(SecProfDepth);
                P1.setFrom(PCSATEnd.Origin);
                P2.setFrom(PCSATEnd.Origin);
                P1.Add(Xvec);
                P2.Add(Xvec);
                Xvec.Normalize();
                Xvec.Multiply(-1d);
                if (StandardCleat == true)
                {
                    // Standard case: the top span is the upper gauge line plus the top end
                    // distance from CleatMatch.
                    Xvec.Multiply(CleatMatch.GaugeLineWeb2 + CleatMatch.EndDistTop);
                }
                else
                {
                    Xvec.Multiply(SecProfDepth / 2d + FixingBoltCentres / 2d + EdgeDistance);
                }
                P1.Add(Xvec);
                Xvec.Normalize();
                if (StandardCleat == true)
                {
                    // Standard case: the bottom span is the lower gauge line minus the bottom end
                    // distance. The cleat length is then GaugeLineWeb2 - GaugeLineWeb1 +
                    // EndDistTop + EndDistBot.
                    Xvec.Multiply(CleatMatch.GaugeLineWeb1 - CleatMatch.EndDistBot);
                }
                else
                {
                    Xvec.Multiply(SecProfDepth / 2d - FixingBoltCentres / 2d - EdgeDistance);
                }
                P2.Add(Xvec);

                // Copies taken before the web-thickness shift and the point swaps. Their midpoint
                // anchors the hooking plate and the primary weld.
                Point3d HfHook_P1 = new Point3dClass();
                Point3d HfHook_P2 = new Point3dClass();

                HfHook_P1.setFrom(P1);
                HfHook_P2.setFrom(P2);

                CS3d SysCs = new CS3dClass();

                // The end system, moved to the chosen origin, replaces PCSATEnd and also supplies
                // the Y axis used for side offsets.
                SysCs = (CS3d)m_Main_Member.getSysCSEnd();

                SysCs.Origin = PCSATEnd.Origin;

                PCSATEnd.setFrom(SysCs);

                Vector3d Yvec = new Vector3dClass();

                // Half turns about Z are applied for a mirrored section and for end 1; when both
                // apply they add up to a full turn.
                if (m_Main_Member.CrossSectionMirrored == true)
                {
                    PCSATEnd.RotateCSAroundZ(Math.PI);
                }

                if (m_BeamEnd == 1)
                {
                    PCSATEnd.RotateCSAroundZ(Math.PI);
                }

                // A quarter turn about Y gives the system the standard cleat beam is created in.
                PCSATEnd.RotateCSAroundY(Math.PI / 2d);
                Yvec.setFrom(SysCs.YAxis);
                Yvec.Normalize();

                // Moves both points across the web by its thickness; with SwapCleatSide they stay
                // on the reference face.
                if (SwapCleatSide == false)
                {
                    Yvec.Multiply(CleatMatch.SecMemThick);
                    P2.Add(Yvec);
                    P1.Add(Yvec);
                }

                // Point order is reversed at end 2 and again for a mirrored section, so a mirrored
                // member at end 2 keeps the original order.
                if (m_BeamEnd == 2)
                {
                    Point3d PZY = new Point3dClass();
                    PZY.setFrom(P1);
                    P1.setFrom(P2);
                    P2.setFrom(PZY);
                }


                if (m_Main_Member.CrossSectionMirrored == true)
                {
                    Point3d PZY = new Point3dClass();
                    PZY.setFrom(P1);
                    P1.setFrom(P2);
                    P2.setFrom(PZY);
                }

                bool ultRolledSection = false;

                // Sections starting with "ULT" are treated separately when making packers and
                // hooking plates.
                if (Operators.CompareString(m_Main_Member.getProfType().getSectionName().Substring(0, 3), "ULT", false) == 0)
                {
                    ultRolledSection = true;
                }
                else
                {
                    ultRolledSection = false;
                }

                // On a non-"ULT" section with plate name "none", HPlateThickness replaces the
                // looked-up packer thickness.
                if (Operators.CompareString(CleatMatch.PlateName, "none", false) == 0 & !ultRolledSection)
                {
                    PPThick = HPlateThickness;
                    PackPlateTabExist = true;
                }
                else
                {
                    PackPlateTabExist = false;
                }

                // A packer or hooking plate is considered only for a non-WCP member with
                // countersunk secondary bolts.
                if (!WCPExist)
                {
                    if (S_UseCSKBoltSec == true)
                    {
                        // For "ULT" with plate name "none" no part is made; the cleat points only
                        // move by the packer thickness along Y.
                        if (Operators.CompareString(CleatMatch.PlateName, "none", false) == 0 & ultRolledSection == true)
                        {
                            Vector3d TempVarvector = new Vector3dClass();
                            TempVarvector.setFrom(SysCs.YAxis);
                            TempVarvector.Normalize();
                            TempVarvector.Multiply(PPThick);

                            P1.Add(TempVarvector);
                            P2.Add(TempVarvector);
                        }
                        else
                        {
                            
                            //  PACKER PLATE
                            
                            Point3d PPS = new Point3dClass();
                            Point3d PPE = new Point3dClass();
                            Vector3d TempVar = new Vector3dClass();

                            TempVar.setFrom(SysCs.YAxis);
                            TempVar.Normalize();

                            // The cleat points move by the packer thickness, toward the other side
                            // when SwapCleatSide is set, so the cleat sits on the packer.
                            if (SwapCleatSide)
                            {
                                TempVar.Multiply((-1) * PPThick);
                            }
                            else
                            {
                                TempVar.Multiply(PPThick);
                            }

                            P1.Add(TempVar);
                            P2.Add(TempVar);

                            Point3d tempPM = new Point3dClass();
                            tempPM.setFrom(PM);

                            // Same end rule as for the cleat points: the reference point at end 1,
                            // shifted by Normal at end 2.
                            if (m_BeamEnd == 1)
                            {
                                PCS_CLeat.Origin = tempPM;
                            }
                            else
                            {
                                tempPM.Add(Normal);
                                PCS_CLeat.Origin = tempPM;
                            }
                            Vector3d temp_Erection_Normal = new Vector3dClass();

                            temp_Erection_Normal.setFrom(PCS_CLeat.ZAxis);

                            temp_Erection_Normal.Normalize();
                            temp_Erection_Normal.Multiply(-1);
                            temp_Erection_Normal.Multiply(SecProfDepth);

                            PPS.setFrom(PCS_CLeat.Origin);
                            PPE.setFrom(PCS_CLeat.Origin);

                            PPS.Add(temp_Erection_Normal);
                            PPE.Add(temp_Erection_Normal);

                            temp_Erection_Normal.Normalize();

                            temp_Erection_Normal.Multiply(-1);
                            temp_Erection_Normal.Multiply((CleatMatch.GaugeLineWeb2 + CleatMatch.PPBotEndDist));

                            PPS.Add(temp_Erection_Normal);

                            temp_Erection_Normal.Normalize();

                            temp_Erection_Normal.Multiply((CleatMatch.GaugeLineWeb1 - CleatMatch.PPBotEndDist));

                            PPE.Add(temp_Erection_Normal);

                            // The end system, moved to the packer origin, becomes PCS_CLeat.
                            CS3d tempCSys = new CS3dClass();

                            tempCSys = (CS3d)m_Main_Member.getSysCSEnd();

                            tempCSys.Origin = PCS_CLeat.Origin;
                            PCS_CLeat.setFrom(tempCSys);

                            Vector3d TempVer_1 = new Vector3dClass();

                            // For a mirrored section the Y axis is negated here, unlike the half
                            // turn about Z applied to PCSATEnd.
                            if (m_Main_Member.CrossSectionMirrored == true)
                            {
                                TempVer_1.setFrom(PCS_CLeat.YAxis);

                                TempVer_1.Multiply((Double)(-1));

                                PCS_CLeat.YAxis = TempVer_1;
                            }

                            if (m_BeamEnd == 1)
                            {
                                PCS_CLeat.RotateCSAroundZ(Math.PI);
                            }

                            PCS_CLeat.RotateCSAroundY(Math.PI / 2d);

                            // Same web-thickness shift as for the cleat points, skipped when
                            // SwapCleatSide is set.
                            if (SwapCleatSide == false)
                            {
                                TempVer_1.setFrom(tempCSys.YAxis);

                                TempVer_1.Normalize();
                                TempVer_1.Multiply(CleatMatch.SecMemThick);

                                PPE.Add(TempVer_1);
                                PPS.Add(TempVer_1);
                            }

                            // Packer points are swapped at end 1, whereas the cleat points were
                            // swapped at end 2; a mirrored section swaps them once more.
                            if (m_BeamEnd == 1)
                            {
                                Point3d TempPoint = new Point3dClass();

                                TempPoint.setFrom(PPS);
                                PPS.setFrom(PPE);
                                PPE.setFrom(TempPoint);
                            }

                            if (m_Main_Member.CrossSectionMirrored == true)
                            {
                                Point3d TempPoint = new Point3dClass();

                                TempPoint.setFrom(PPS);
                                PPS.setFrom(PPE);
                                PPE.setFrom(TempPoint);
                            }

                            // Moves the packer along the beam axis to the web gauge line,
                            // CltGuageLineWeb or VerticalBackMark, negated at end 1.
                            Vector3d Xvec_1 = new Vector3dClass();
                            Xvec_1.setFrom(tempCSys.XAxis);
                            Xvec_1.Normalize();

                            if (m_BeamEnd == 1)
                            {
                                if (StandardCleat == true)
                                {
                                    Xvec_1.Multiply(-CleatMatch.CltGuageLineWeb);
                                }
                                else
                                {
                                    Xvec_1.Multiply(-VerticalBackMark);
                                }
                            }
                            else
                            {
                                if (StandardCleat == true)
                                {
                                    Xvec_1.Multiply(CleatMatch.CltGuageLineWeb);
                                }
                                else
                                {
                                    Xvec_1.Multiply(VerticalBackMark);
                                }
                            }
                            PPE.Add(Xvec_1);
                            PPS.Add(Xvec_1);

                            // Half the packer thickness along Y, negated with SwapCleatSide, puts
                            // the packer's system line midway through its thickness.
                            Xvec_1.setFrom(tempCSys.YAxis);
                            Xvec_1.Normalize();
                            if (SwapCleatSide == true)
                            {
                                Xvec_1.Multiply((-PPThick) / 2d);
                            }
                            else
                            {
                                Xvec_1.Multiply(PPThick / 2d);
                            }
                            PPS.Add(Xvec_1);
                            PPE.Add(Xvec_1);
                            
                            
                            // PACKER PLATE
                            

                            ES.setFrom(tempCSys);
                            // ES is the end system turned a quarter turn about Z and is used to
                            // create the packer beam.
                            ES.RotateCSAroundZ(Math.PI / 2d);

                            // With plate name "none" on a non-"ULT" section, a rectangular hooking
                            // plate is made instead of a packer beam.
                            if (Operators.CompareString(CleatMatch.PlateName, "none", false) == 0 & ultRolledSection == false)
                            {

                                //  Hooking Plate for Ult sections
                                

                                double temp_HPlateLength = CleatMatch.GaugeLineWeb2 - CleatMatch.GaugeLineWeb1 + HPlateEndDistance + HPlateEndDistance;

                                // The length computed above is the gauge-line span plus
                                // HPlateEndDistance at each end: 110 - 40 + 25 + 25 = 120. Width
                                // comes from HPlateWidth, and thickness from PPThick, which this
                                // case has set to HPlateThickness.
                                double temp_HPlateWidth = (double)HPlateWidth;

                                double temp_HPlateThick = PPThick;

                                CS3d temp_HpLtCs_2 = new CS3dClass();

                                Vector3d temp_Plate_Normal = new Vector3dClass();

                                // Plate system: the end system turned a quarter turn about X, then
                                // a quarter turn about Z.
                                temp_HpLtCs_2 = (CS3d)m_Main_Member.getSysCSEnd();

                                temp_HpLtCs_2.RotateCSAroundX(Math.PI / 2d);

                                temp_HpLtCs_2.RotateCSAroundZ(Math.PI / 2d);

                                // Centred between the unshifted cleat points.
                                Point3d temp_Erection_Position = GeometryHelpers.RelativePoint(HfHook_P1, HfHook_P2, 0.5);

                                temp_Plate_Normal.setFrom(temp_HpLtCs_2.YAxis);

                                // The gauge offset along the plate's Y axis is positive at end 1
                                // when unmirrored and at end 2 when mirrored, and negative
                                // otherwise. Its size is CltGuageLineWeb or VerticalBackMark.
                                if (m_BeamEnd == 1)
                                {
                                    if (m_Main_Member.CrossSectionMirrored == true)
                                    {
                                        if (StandardCleat == true)
                                        {
                                            temp_Plate_Normal.Multiply((-1) * CleatMatch.CltGuageLineWeb);
                                        }
                                        else
                                        {
                                            temp_Plate_Normal.Multiply((-1) * VerticalBackMark);
                                        }
                                    }
                                    else
                                    {
                                        if (StandardCleat == true)
                                        {
                                            temp_Plate_Normal.Multiply(CleatMatch.CltGuageLineWeb);
                                        }
                                        else
                                        {
                                            temp_Plate_Normal.Multiply(VerticalBackMark);
                                        }
                                    }
                                }
                                else
                                {
                                    if (m_Main_Member.CrossSectionMirrored == true)
                                    {
                                        if (StandardCleat == true)
                                        {
                                            temp_Plate_Normal.Multiply(CleatMatch.CltGuageLineWeb);
                                        }
                                        else
                                        {
                                            temp_Plate_Normal.Multiply(VerticalBackMark);
                                        }
                                    }
                                    else
                                    {
                                        if (StandardCleat == true)
                                        {
                                            temp_Plate_Normal.Multiply(-CleatMatch.CltGuageLineWeb);
                                        }
                                        else
                                        {
                                            temp_Plate_Normal.Multiply(-VerticalBackMark);
                                        }
                                    }
                                }
                                temp_Erection_Position.Add(temp_Plate_Normal);

                                temp_Plate_Normal.setFrom(temp_HpLtCs_2.ZAxis);

                                temp_Plate_Normal.Normalize();

                                // Then the plate moves across the web along its Z axis by web plus
                                // plate thickness, negated for an unmirrored section; with
                                // SwapCleatSide there is no shift.
                                if (m_Main_Member.CrossSectionMirrored == true)
                                {
                                    if (SwapCleatSide == true)
                                    {
                                        temp_Plate_Normal.Multiply(0);
                                    }
                                    else
                                    {
                                        temp_Plate_Normal.Multiply(CleatMatch.SecMemThick + PPThick);
                                    }
                                }
                                else
                                {
                                    if (SwapCleatSide == true)
                                    {
                                        temp_Plate_Normal.Multiply(0);
                                    }
                                    else
                                    {
                                        temp_Plate_Normal.Multiply((-1) * CleatMatch.SecMemThick - PPThick);
                                    }
                                }

                                temp_Erection_Position.Add(temp_Plate_Normal);

                                temp_HpLtCs_2.Origin = temp_Erection_Position;

                                // Plain plate role with three attributes set to 1 before the plate
                                // is created.
                                Role temp_role_2 = ConstructionHelpers.ConstructRole("Plate", eClassType.kPlateClass);

                                temp_role_2.set_Attribute(eAttributeCodes.ltAttributeLOffsetFromWP, 1);
                                temp_role_2.set_Attribute(eAttributeCodes.ltAttributeHiddenInPlanBDimensions, 1);
                                temp_role_2.set_Attribute(eAttributeCodes.ltAttributeHiddenInSideBDimensions, 1);

                                temp_plate = (plate)base.ThisJoint.CreatePlateRectangular(temp_role_2, temp_HPlateLength, temp_HPlateWidth, temp_HPlateThick, (AstSTEELAUTOMATIONLib.ICS3d)temp_HpLtCs_2);

                                temp_plate.Material = NSPackPlateMaterial;
                                temp_plate.Coating = NSPackPlateCoating;
                                temp_plate.Denotation = NSPackPlateName;
                                // ItemNumber is set only for a non-empty commodity; every part
                                // created here follows the same rule.
                                if (Operators.CompareString(NSPackPlateCommodity, "", false) != 0)
                                {
                                    temp_plate.ItemNumber = NSPackPlateCommodity;
                                }
                                temp_plate.Note = NSPackPlateOthers;
                                temp_plate.MainPartPrefix = PackPlatePrefix;
                                m_ResultObjects.Add(temp_plate);
                            }
                            else
                            {
                                // The packer beam runs from PPE to PPS in the ES system, using the
                                // looked-up plate class and name.
                                Role TempRol = ConstructionHelpers.ConstructRole(PackPlateModelRole, eClassType.kBeamStraightClass);
                                TrimmerConnection.EnableBeamAttributes(ref TempRol);
                                temp_bmClt = base.ThisJoint.CreateStraightBeam(CleatMatch.PlateClassName, CleatMatch.PlateName, TempRol, (AstSTEELAUTOMATIONLib.IPoint3d)PPE, (AstSTEELAUTOMATIONLib.IPoint3d)PPS, (AstSTEELAUTOMATIONLib.ICS3d)ES);
                                temp_bmClt.Material = PackPlateMaterial;
                                temp_bmClt.Coating = PackPlateCoating;
                                temp_bmClt.Denotation = PackPlateName;
                                if (Operators.CompareString(PackPlateCommodity, "", false) != 0)
                                {
                                    temp_bmClt.ItemNumber = PackPlateCommodity;
                                }
                                temp_bmClt.Note = PackPlateOthers;
                                temp_bmClt.MainPartPrefix = PackPlatePrefix;

                                m_ResultObjects.Add(temp_bmClt);
                            }
                        }
                    }
                }

                // Declared outside the branch so the main-side bolts can connect to the formed
                // end.
                StraightBeam bmMem = default(StraightBeam);
                // For a WCP member a formed end is welded on and notched, instead of a cleat and
                // shortening.
                if (WCPExist)
                {
                    Point3d TempPM = new Point3dClass();
                    Point3d TempPECS = new Point3dClass();
                    CS3d er = new CS3dClass();
                    // Start from P1 and P2, each moved by -SecMemThick times the end system's Y
                    // axis.
                    TempPM.setFrom(P1);
                    TempPECS.setFrom(P2);

                    er = (CS3d)m_Main_Member.getSysCSEnd();

                    Vector3d tempV2 = new Vector3dClass();

                    tempV2.setFrom(er.YAxis);
                    tempV2.Multiply(-CleatMatch.SecMemThick);

                    TempPM.Add(tempV2);
                    TempPECS.Add(tempV2);


                    // Swaps the references, so TempPM now holds the shifted P2 and TempPECS the
                    // shifted P1.
                    Point3d TempPVar = new Point3dClass();

                    TempPVar = TempPM;

                    TempPM = TempPECS;

                    TempPECS = TempPVar;

                    // Half turn about Z at end 1.
                    if (m_BeamEnd == 1)
                        er.RotateCSAroundZ(Math.PI);

                    Point3d tempStart = new Point3dClass();
                    Point3d tempEnd = new Point3dClass();

                    tempStart.setFrom(TempPM);
                    tempEnd.setFrom(TempPECS);

                    Role TempRol = ConstructionHelpers.ConstructRole(FormedEndModelRole, eClassType.kBeamStraightClass);
                    TrimmerConnection.EnableBeamAttributes(ref TempRol);
                    // The formed end runs from tempEnd (shifted P1) to tempStart (shifted P2),
                    // with the CleatMatch class and section, in system er.
                    bmMem = base.ThisJoint.CreateStraightBeam(CleatMatch.ClassName, CleatMatch.SectionName, TempRol, (AstSTEELAUTOMATIONLib.IPoint3d)tempEnd, (AstSTEELAUTOMATIONLib.IPoint3d)tempStart, (AstSTEELAUTOMATIONLib.ICS3d)er);
                    
                    bmMem.Material = FormedEndMaterial;
                    bmMem.Coating = FormedEndCoating;
                    bmMem.Denotation = FormedEndName;
                    if (Operators.CompareString(FormedEndCommodity, "", false) != 0)
                    {
                        bmMem.ItemNumber = FormedEndCommodity;
                    }
                    bmMem.Note = FormedEndOthers;
                    // Fixed X offset of 2 and the lower-left reference axis.
                    bmMem.BeamOffsetX = 2d;
                    bmMem.SetBeamRefAxis(eProfRefAxis.kLowerLeft);

                    m_ResultObjects.Add(bmMem);
                    // Weld point when unmirrored: tempEnd at end 1 and TempPM (the same position
                    // as tempStart) at end 2. When mirrored it is TempPM at end 1 and tempEnd at
                    // end 2.
                    Point3d TempP1 = new Point3dClass();

                    if (m_BeamEnd == 1)
                    {
                        TempP1.setFrom(tempEnd);
                    }
                    else
                    {
                        TempP1.setFrom(TempPM);
                    }
                    if (m_Main_Member.CrossSectionMirrored == true)
                    {
                        TempP1.setFrom(TempPM);
                    }
                    if (m_Main_Member.CrossSectionMirrored == true & m_BeamEnd == 2)
                    {
                        TempP1.setFrom(tempEnd);
                    }

                    Vector3d tempV1 = new Vector3dClass();

                    CS3d tempV = new CS3dClass();

                    tempV = (CS3d)m_Main_Member.getSysCSEnd();

                    tempV1.setFrom(tempV.YAxis);
                    // Then shifted by SecMemThick along +Y, reversing the -Y shift given to the
                    // formed-end points.
                    tempV1.Multiply(CleatMatch.SecMemThick);

                    TempP1.Add(tempV1);

                    Role TempRol1 = ConstructionHelpers.ConstructRole("weld", eClassType.kWeldPattern);

                    // A 6 fillet weld in system er, joining the main member and the formed end in
                    // the shop.
                    Weld TempWld = base.ThisJoint.CreateWeld(TempRol1, eWeldType.kFilletWeld, 6d, (AstSTEELAUTOMATIONLib.IPoint3d)TempP1, (AstSTEELAUTOMATIONLib.ICS3d)er);

                    AstObjectsArr tempAr = base.ThisJoint.CreateObjectsArray();
                    tempAr.Add(m_Main_Member);
                    tempAr.Add(bmMem);
                    TempWld.Connect(tempAr, eAssembleLocation.kInShop);

                    m_ResultObjects.Add(TempWld);

                    CS3d temp_csWeld = new CS3dClass();
                    Point3d ptWeld_p1 = new Point3dClass();
                    Point3d ptWeld_p2 = new Point3dClass();
                    Vector3d vcLTempX = new Vector3dClass();
                    Vector3d vcTempZ = new Vector3dClass();

                    new Vector3dClass();
                    // The weld system's X axis points out of the member through the selected end:
                    // start minus end at end 1, end minus start at end 2.
                    ptWeld_p1 = GeometryHelpers.CrossSectionCentre((Beam)m_Main_Member, AstSTEELAUTOMATIONLib.eBeamEnd.kBeamStart);
                    ptWeld_p2 = GeometryHelpers.CrossSectionCentre((Beam)m_Main_Member, AstSTEELAUTOMATIONLib.eBeamEnd.kBeamEnd);

                    if (m_BeamEnd == 1)
                    {
                        vcLTempX = ptWeld_p1.Subtract(ptWeld_p2);
                    }
                    else
                    {
                        vcLTempX = ptWeld_p2.Subtract(ptWeld_p1);
                    }
                    vcLTempX.Normalize();
                    temp_csWeld.XAxis = vcLTempX;
                    // Y is the end system's Z axis, and Z completes the system as X cross Y.
                    vcTempZ.setFrom((Vector3d)m_Main_Member.getSysCSEnd().ZAxis);
                    temp_csWeld.YAxis = vcTempZ;
                    temp_csWeld.ZAxis = temp_csWeld.XAxis.CrossProduct(temp_csWeld.YAxis);

                    Point3d Wstrt = new Point3dClass();
                    Vector3d TMP = new Vector3dClass();

                    // First notch corner: tempEnd for end 1 unmirrored and end 2 mirrored,
                    // tempStart for the other two cases.
                    Wstrt.setFrom(tempEnd);

                    if (m_BeamEnd == 1) {
                        Wstrt.setFrom(tempEnd);
                    }
                    if (m_Main_Member.CrossSectionMirrored == true & m_BeamEnd == 1) {
                        Wstrt.setFrom(tempStart);
                    }

                    if (m_BeamEnd == 2) {
                        Wstrt.setFrom(tempStart);
                    }
                    if (m_Main_Member.CrossSectionMirrored == true & m_BeamEnd == 2) {
                        Wstrt.setFrom(tempEnd);
                    }

                    // The corner moves 6 along -X, into the member, so the notch starts inside the
                    // end.
                    double t1 = 6d;

                    TMP.setFrom(temp_csWeld.XAxis);
                    TMP.Normalize();
                    TMP.Multiply(-t1);

                    Wstrt.Add(TMP);

                    temp_csWeld.Origin = Wstrt;

                    // First notch, 6 wide along X and 25 deep along Y in this system.
                    CreateContour(m_Main_Member, t1, 25d, temp_csWeld, (AstSTEELAUTOMATIONLib.eBeamEnd)m_BeamEnd);

                    // The second notch uses the opposite point in every case: tempStart for end 1
                    // unmirrored and end 2 mirrored, tempEnd otherwise.
                    if ((m_Main_Member.CrossSectionMirrored == true | m_BeamEnd == 2)) {
                        Wstrt.setFrom(tempEnd);
                    }
                    else {
                        Wstrt.setFrom(tempStart);
                    }

                    if (m_BeamEnd ==2 & m_Main_Member.CrossSectionMirrored == true) {
                        Wstrt.setFrom(tempStart);
                    }

                    TMP.setFrom(temp_csWeld.XAxis);

                    TMP.Normalize();
                    TMP.Multiply(-6d);

                    Wstrt.Add(TMP);

                    temp_csWeld.Origin = Wstrt;

                    // A half turn about X flips local Y, so this rectangle extends the other way
                    // from its corner.
                    temp_csWeld.RotateCSAroundX(Math.PI);

                    CreateContour(m_Main_Member, 6d, 25d, temp_csWeld, (AstSTEELAUTOMATIONLib.eBeamEnd)m_BeamEnd); 
                }
                else
                {
                    // Cleat branch, taken for every non-WCP member.
                    Point3d TMP_p1 = new Point3dClass();
                    Point3d TMP_p2 = new Point3dClass();
                    Point3d TMP_cs = new Point3dClass();

                    TMP_p1.setFrom(P1);
                    TMP_p2.setFrom(P2);
                    // SwapCleatSide reverses the cleat's start and end.
                    if (SwapCleatSide == true)
                    {
                        TMP_cs.setFrom(TMP_p1);
                        TMP_p1.setFrom(TMP_p2);
                        TMP_p2.setFrom(TMP_cs);
                    }

                    Role TempRol_1;

                    // Standard cleat: class and section come from CleatMatch, created in PCSATEnd.
                    if (StandardCleat == true)
                    {
                        TempRol_1 = ConstructionHelpers.ConstructRole(CleatModelRole, eClassType.kBeamStraightClass);
                        bmClt = base.ThisJoint.CreateStraightBeam(CleatMatch.ClassName, CleatMatch.SectionName, TempRol_1, (AstSTEELAUTOMATIONLib.IPoint3d)TMP_p1, (AstSTEELAUTOMATIONLib.IPoint3d)TMP_p2, (AstSTEELAUTOMATIONLib.ICS3d)PCSATEnd);
                        bmClt.Material = CleatMaterial;
                        bmClt.Coating = CleatCoating;
                        bmClt.Denotation = CleatName;
                        if (Operators.CompareString(CleatCommodity, "", false) != 0)
                        {
                            bmClt.ItemNumber = CleatCommodity;
                        }
                        bmClt.Note = CleatOthers;
                        bmClt.MainPartPrefix = CleatPrefix;
                    }
                    else
                    {
                        // Non-standard cleat: user class and size, created in a copy of PCSATEnd
                        // that SwapCleatOrient may turn.
                        TempRol_1 = ConstructionHelpers.ConstructRole(CleatAltModelRole, eClassType.kBeamStraightClass);

                        CS3d tempG = new CS3dClass();
                        tempG.setFrom(PCSATEnd);

                        // Each orient case swaps the points. The turn about X is a quarter turn at
                        // end 1 on the normal side and at end 2 on the swapped side, and a half
                        // plus a quarter turn in the other two cases.
                        if (SwapCleatOrient == true)
                        {
                            if (m_BeamEnd == 1 && !SwapCleatSide && SwapCleatOrient == true)
                            {
                                tempG.RotateCSAroundX(Math.PI / 2d);

                                Point3d TempVar = new Point3dClass();

                                TempVar.setFrom(TMP_p1);
                                TMP_p1.setFrom(TMP_p2);
                                TMP_p2.setFrom(TempVar);
                            }
                            if (m_BeamEnd == 1 & SwapCleatSide == true & SwapCleatOrient == true) {
                                tempG.RotateCSAroundX(Math.PI);
                                tempG.RotateCSAroundX(Math.PI / 2d);

                                Point3d TempVar = new Point3dClass();

                                TempVar.setFrom(TMP_p1);
                                TMP_p1.setFrom(TMP_p2);
                                TMP_p2.setFrom(TempVar);
                            }
                            if (m_BeamEnd == 2 & !SwapCleatSide & SwapCleatOrient == true) {
                                tempG.RotateCSAroundX(Math.PI);
                                tempG.RotateCSAroundX(Math.PI / 2d);

                                Point3d TempVar = new Point3dClass();

                                TempVar.setFrom(TMP_p1);
                                TMP_p1.setFrom(TMP_p2);
                                TMP_p2.setFrom(TempVar);
                            }
                            if (m_BeamEnd == 2 & SwapCleatSide & SwapCleatOrient == true) {
                                tempG.RotateCSAroundX(Math.PI / 2d);

                                Point3d TempVar = new Point3dClass();

                                TempVar.setFrom(TMP_p1);
                                TMP_p1.setFrom(TMP_p2);
                                TMP_p2.setFrom(TempVar);
                            }
                        }

                        bmClt = base.ThisJoint.CreateStraightBeam(TrimmerBaseCleatClass, TrimmerBaseCleatSize, TempRol_1, (AstSTEELAUTOMATIONLib.IPoint3d)TMP_p1, (AstSTEELAUTOMATIONLib.IPoint3d)TMP_p2, (AstSTEELAUTOMATIONLib.ICS3d)tempG);

                        // Height and width of the created profile decide equalAngle.
                        double ch = bmClt.getProfType().getGeometricalData(eProfCommonData.kProfHeight);
                        double cb = bmClt.getProfType().getGeometricalData(eProfCommonData.kWidth);

                        if (ch == cb) {
                            equalAngle = true;
                        }
                        else
                        {
                            equalAngle = false;
                        }
                        
                        bmClt.Material = CleatAltMaterial;
                        bmClt.Coating = CleatAltCoating;
                        bmClt.Denotation = CleatAltName;
                        if (Operators.CompareString(CleatAltCommodity, "", false) != 0)
                        {
                            bmClt.ItemNumber = CleatAltCommodity;
                        }
                        bmClt.Note = CleatAltOthers;
                        bmClt.MainPartPrefix = CleatPrefix;
                    }

                    // Both cleat types take the lower-left reference axis and join the results.
                    bmClt.SetBeamRefAxis(eProfRefAxis.kLowerLeft);
                    m_ResultObjects.Add(bmClt);
                }
                // Each non-WCP member gets an end shortening at a plane normal to the end system's
                // X axis.
                if (!WCPExist)
                {
                    CS3d csCleat = new CS3dClass();
                    plane FW_Pln;
                    Point3d pCLmPos = new Point3dClass();
                    Vector3d tStCutVec = new Vector3dClass();
                    Point3d tCLmPos = new Point3dClass();
                    // Copied before BoltPos receives the gauge offset, so the Clearance setout
                    // measures from the reference point itself.
                    tCLmPos.setFrom(BoltPos);

                    csCleat = (CS3d)m_Main_Member.getSysCSEnd();

                    tStCutVec.setFrom(csCleat.XAxis);

                    // Gauge offset along X, CltGuageLineWeb or VerticalBackMark, negated at end 1.
                    if (StandardCleat == true)
                    {
                        if (m_BeamEnd == 1)
                        {
                            tStCutVec.Multiply(-1 * CleatMatch.CltGuageLineWeb);
                        }
                        else
                        {
                            tStCutVec.Multiply(CleatMatch.CltGuageLineWeb);
                        }
                    }
                    else
                    {
                        if (m_BeamEnd == 1)
                        {
                            tStCutVec.Multiply(-VerticalBackMark);
                        }
                        else
                        {
                            tStCutVec.Multiply(VerticalBackMark);
                        }
                    }

                    BoltPos.Add(tStCutVec);

                    // For "Enddiststd" the plane moves back against the gauge offset by
                    // SecMemEndDist. A gauge of 60 and an end distance of 35 leave the plane 25
                    // from the reference point, on the gauge side.
                    if (Operators.CompareString(SecEndSetout, "Enddiststd", false) == 0)
                    {
                        tStCutVec.Normalize();
                        tStCutVec.Multiply(-1d);

                        tStCutVec.Multiply(CleatMatch.SecMemEndDist);
                        BoltPos.Add(tStCutVec);

                    }

                    // For "EnddistNonStd" the same pull-back uses EndDist_Base.
                    if (Operators.CompareString(SecEndSetout, "EnddistNonStd", false) == 0)
                    {
                        tStCutVec.Normalize();
                        tStCutVec.Multiply((Double)(-1) * EndDist_Base);
                        BoltPos.Add(tStCutVec);
                    }

                    // For "Clearance" the plane sits at the reference point plus Clearance along
                    // X, negated at end 1; a Clearance of 10 at end 2 places it 10 along +X.
                    if (Operators.CompareString(SecEndSetout, "Clearance", false) == 0)
                    {

                        Vector3d tCVec = new Vector3dClass();

                        tCVec.setFrom(csCleat.XAxis);

                        tCVec.Normalize();

                        if (m_BeamEnd == 1)
                        {
                            tCVec.Multiply((Double)(0 - Clearance));
                        }
                        else
                        {
                            tCVec.Multiply(Clearance);
                        }

                        tCLmPos.Add(tCVec);

                        pCLmPos.setFrom(tCLmPos);
                    }
                    else
                    {
                        // Every other setout uses BoltPos as adjusted above.
                        pCLmPos.setFrom(BoltPos);
                    }

                    FW_Pln = new planeClass();

                    FW_Pln.CreateFromPointAndNormal(pCLmPos, csCleat.XAxis);

                    BeamShortening bmsh = default(BeamShortening);

                    // The shortening is made at the selected end, cast back from m_BeamEnd.
                    bmsh = m_Main_Member.addBeamShortening((AstSTEELAUTOMATIONLib.eBeamEnd)m_BeamEnd, (AstSTEELAUTOMATIONLib.IPlane)FW_Pln);

                    m_ResultObjects.Add(bmsh);

                }
                // Runs only when the lookup reports bolts on the secondary member: bolts without
                // the primary countersunk flag, otherwise a shop weld.
                if (CleatMatch.BoltExistOnSecondary == true)
                {
                    if (!S_UseCSKBoltPri)
                    {
                        SysCs = (CS3d)m_Main_Member.getSysCSEnd();
                        Bolt bolt;
                        // The bolt system starts at the midpoint of the final cleat points.
                        Point3d temp_Bolt_Origin = GeometryHelpers.RelativePoint(P1, P2, 0.5);
                        SysCs.Origin = temp_Bolt_Origin;

                        Role Bol_role = ConstructionHelpers.ConstructRole(BoltModelRole + "#1", eClassType.kInfinitmidScrewBoltPattern);

                        TrimmerConnection.EnableBoltAttributes(ref Bol_role);
                        Vector3d Bolt_Pos = new Vector3dClass();
                        double TMPGLW;
                        // Same gauge sign rule as for the shortening: negative at end 1.
                        if (StandardCleat == true)
                        {
                            if (m_BeamEnd == 1)
                            {
                                TMPGLW = -1 * CleatMatch.CltGuageLineWeb;
                            }
                            else
                            {
                                TMPGLW = CleatMatch.CltGuageLineWeb;
                            }
                        }
                        else
                        {
                            if (m_BeamEnd == 1)
                            {
                                TMPGLW = -1 * VerticalBackMark;
                            }
                            else
                            {
                                TMPGLW = VerticalBackMark;
                            }
                        }

                        // The system is translated by the vector (TMPGLW, 0, 0).
                        Bolt_Pos.Create(TMPGLW, 0d, 0d);
                        SysCs.TranslateCS(Bolt_Pos);

                        string TmpBoltType;
                        // "CSK" replaces BoltType only when the local countersunk flag is set on a
                        // non-WCP member.
                        if (S_UseCSKBoltSec == true & !WCPExist)
                        {
                            TmpBoltType = "CSK";
                        }
                        else
                        {
                            TmpBoltType = BoltType;
                        }
                        // A quarter turn about X. BoltInvert adds two more quarter turns, flipping
                        // the bolt direction, unless UseCSKBoltSec is set.
                        SysCs.RotateCSAroundX(Math.PI / 2d);

                        if (BoltInvert == true & UseCSKBoltSec == false)
                        {
                            SysCs.RotateCSAroundX(Math.PI / 2d);
                            SysCs.RotateCSAroundX(Math.PI / 2d);
                        }
                        // The bolt span equals the gauge-line distance GaugeLineWeb2 -
                        // GaugeLineWeb1, with BoltFlangeDia as the diameter.
                        bolt = base.ThisJoint.CreateBoltInfinitMid(Bol_role, BoltGrade, TmpBoltType, 0d, CleatMatch.GaugeLineWeb2 - CleatMatch.GaugeLineWeb1, 1d, 2d, CleatMatch.BoltFlangeDia, (AstSTEELAUTOMATIONLib.ICS3d)SysCs);
                        bolt.BoltSet = BoltAssembly;
                        bolt.Coating = BoltCoating;
                        bolt.AssemblyLocation = eAssembleLocation.kOnSite;
                        bolt.BoltSet = BoltAssembly;
                        // Hole tolerance 2 applies to every connected part before the changes
                        // below.
                        bolt.SetHoleTolerance(2d, true);

                        // Connected parts in order: the main member, then the packer beam or
                        // hooking plate when the countersunk copy flag is set, then the cleat.
                        AstObjectsArr TempAr = base.ThisJoint.CreateObjectsArray();
                        TempAr.Add(m_Main_Member);
                        if (S_UseCSKBoltSec == true & Operators.CompareString(CleatMatch.PlateName, "none", false) != 0)
                        {
                            TempAr.Add(temp_bmClt);
                        }
                        if (S_UseCSKBoltSec == true & Operators.CompareString(CleatMatch.PlateName, "none", false) == 0 & !ultRolledSection)
                        {
                            TempAr.Add(temp_plate);
                        }
                        TempAr.Add(bmClt);

                        bolt.Connect(TempAr, eAssembleLocation.kOnSite);

                        m_ResultObjects.Add(bolt);

                        // Packer holes are widened to CleatMatch.PPHoledia; the tolerance is that
                        // hole size minus the bolt diameter.
                        if (S_UseCSKBoltSec == true & Operators.CompareString(CleatMatch.PlateName, "none", false) != 0)
                        {
                            BoltHoleDefinition temp_holedef = base.ThisJoint.CreateBoltHoleParameter();
                            temp_holedef.HoleTolerance = CleatMatch.PPHoledia - CleatMatch.BoltFlangeDia;
                            bolt.ChangeHole(temp_bmClt, temp_holedef);
                        }

                        if (S_UseCSKBoltSec == true & Operators.CompareString(CleatMatch.PlateName, "none", false) == 0 & !ultRolledSection)
                        {
                            BoltHoleDefinition temp_holedef = base.ThisJoint.CreateBoltHoleParameter();
                            // With HPlateHoleDia 22 and a 12 bolt, the plate hole tolerance is 22 - 12 = 10.
                            temp_holedef.HoleTolerance = (Double)HPlateHoleDia - CleatMatch.BoltFlangeDia;
                            bolt.ChangeHole(temp_plate, temp_holedef);
                        }
                    }
                    else
                    {
                        // Primary countersunk case: a shop fillet weld joins the cleat and the
                        // main member instead of bolts.
                        CS3d ces = new CS3dClass();
                        ces = (CS3d)m_Main_Member.getSysCSEnd();

                        ces.RotateCSAroundX(Math.PI / 2d);
                        ces.RotateCSAroundZ(Math.PI / 2d);
                        // The weld origin starts midway between the unshifted cleat points.
                        Point3d temp_Weld_Origin = GeometryHelpers.RelativePoint(HfHook_P1, HfHook_P2, 0.5);

                        Vector3d p3 = new Vector3dClass();
                        p3.setFrom(ces.YAxis);

                        // Offset by CleatHeight along the rotated Y axis: positive at end 1
                        // unmirrored and end 2 mirrored, negative otherwise.
                        if (m_BeamEnd == 1)
                        {
                            if (m_Main_Member.CrossSectionMirrored == true)
                            {
                                p3.Multiply(-1 * CleatMatch.CleatHeight);
                            }
                            else
                            {
                                p3.Multiply(CleatMatch.CleatHeight);
                            }
                        }
                        else
                        {
                            if (m_Main_Member.CrossSectionMirrored == true)
                            {
                                p3.Multiply(CleatMatch.CleatHeight);
                            }
                            else
                            {
                                p3.Multiply(-1 * CleatMatch.CleatHeight);
                            }
                        }

                        temp_Weld_Origin.Add(p3);

                        p3.setFrom(ces.ZAxis);

                        p3.Normalize();

                        // Then moved across the web by SecMemThick along Z, negated unless
                        // mirrored.
                        if (m_Main_Member.CrossSectionMirrored == true)
                        {
                            p3.Multiply(CleatMatch.SecMemThick);
                        }
                        else
                        {
                            p3.Multiply(-1 * CleatMatch.SecMemThick);
                        }
                        temp_Weld_Origin.Add(p3);

                        Point3d Weld_P = new Point3dClass();
                        Weld_P.setFrom(temp_Weld_Origin);
                        Role tLmrole = ConstructionHelpers.ConstructRole("Weld", eClassType.kAstWeldLevel1, true);

                        Weld tLmWeld = base.ThisJoint.CreateWeld(tLmrole, eWeldType.kFilletWeld, 6d, (AstSTEELAUTOMATIONLib.IPoint3d)Weld_P, (AstSTEELAUTOMATIONLib.ICS3d)ces);
                        tLmWeld.AssemblyLocation = eAssembleLocation.kInShop;
                        // Seam types, surfaces and preparations are the integer values of the UW_
                        // and LW_ texts cast to the weld enums. ToInteger throws on non-numeric
                        // text, which the catch turns into a cancellation.
                        tLmWeld.ChangeSeamType(eWeldSeam.kUpperSeam, (eWeldType)Conversions.ToInteger(UW_WeldType), (eWeldSurface)Conversions.ToInteger(UW_SurfaceShape), (eWeldSeamExecType)Conversions.ToInteger(UW_WeldPreparation), UW_Thickness, LW_DistFromUpper);
                        tLmWeld.ChangeSeamType(eWeldSeam.kLowerSeam, (eWeldType)Conversions.ToInteger(LW_WeldType), (eWeldSurface)Conversions.ToInteger(LW_SurfaceShape), (eWeldSeamExecType)Conversions.ToInteger(LW_WeldPreparation), LW_Thickness, LW_DistFromUpper);
                        tLmWeld.ChangeWeldInfos(WeldSingleLength, WeldContinuous, WeldText);

                        // The weld connects only the main member and the cleat.
                        AstObjectsArr TempAr = base.ThisJoint.CreateObjectsArray();
                        TempAr.Add(m_Main_Member);
                        TempAr.Add(bmClt);
                        tLmWeld.Connect(TempAr, eAssembleLocation.kInShop);
                        m_ResultObjects.Add(tLmWeld);
                    }
                }
                // Main-side bolts, made only when the lookup reports bolts on the main member.
                if (CleatMatch.BoltExistOnMain == true)
                {
                    Bolt bolt;
                    Role Bol_role = ConstructionHelpers.ConstructRole(BoltModelRole + "#2", eClassType.kInfinitmidScrewBoltPattern);

                    TrimmerConnection.EnableBoltAttributes(ref Bol_role);

                    // The three prefix attributes of this role are set to 0.
                    Bol_role.set_Attribute(eAttributeCodes.ltAttributeDenotationPrefix, 0);
                    Bol_role.set_Attribute(eAttributeCodes.ltAttributeMainpartPrefix, 0);
                    Bol_role.set_Attribute(eAttributeCodes.ltAttributeSecpartPrefix, 0);

                    CS3d ces = new CS3dClass();
                    ces = (CS3d)m_Main_Member.getSysCSEnd();

                    // Quarter turns about Y and then Z; the origin is set further down.
                    ces.RotateCSAroundY(Math.PI / 2d);
                    ces.RotateCSAroundZ(Math.PI / 2d);

                    // The bolt origin starts at the midpoint of the final cleat points.
                    Point3d temp_Bolt_Origin = GeometryHelpers.RelativePoint(P1, P2, 0.5);

                    Vector3d p3 = new Vector3dClass();
                    p3.setFrom(ces.XAxis);
                    p3.Normalize();

                    // Offset along X by the flange gauge, CltGuageLineFlang or BackMark for a
                    // non-standard cleat. It is positive when mirroring and SwapCleatSide are both
                    // on or both off, and negative when they differ.
                    if (StandardCleat == true)
                    {
                        if (m_Main_Member.CrossSectionMirrored == true)
                        {
                            if (SwapCleatSide == true)
                            {
                                p3.Multiply(CleatMatch.CltGuageLineFlang);
                            }
                            else
                            {
                                p3.Multiply(-1 * CleatMatch.CltGuageLineFlang);
                            }
                        }
                        else
                        {
                            if (SwapCleatSide == true)
                            {
                                p3.Multiply(-1 * CleatMatch.CltGuageLineFlang);
                            }
                            else
                            {
                                p3.Multiply(CleatMatch.CltGuageLineFlang);
                            }
                        }
                    }
                    else
                    {
                        if (m_Main_Member.CrossSectionMirrored == true)
                        {
                            if (SwapCleatSide == true)
                            {
                                p3.Multiply((double)BackMark);
                            }
                            else
                            {
                                p3.Multiply((double)(-BackMark));
                            }
                        }
                        else
                        {
                            if (SwapCleatSide == true)
                            {
                                p3.Multiply((double)(-BackMark));
                            }
                            else
                            {
                                p3.Multiply(BackMark);
                            }
                        }
                    }

                    temp_Bolt_Origin.Add(p3);

                    ces.Origin = temp_Bolt_Origin;
                    // Half turn about Y at end 1.
                    if (m_BeamEnd == 1)
                    {
                        ces.RotateCSAroundY(Math.PI);
                    }
                    double TempDia;
                    // Standard cleats take the diameter from CleatMatch and write it back into
                    // FixingBoltDiameter, so the saved value follows the lookup.
                    if (StandardCleat == true)
                    {
                        TempDia = CleatMatch.BoltWebDia;
                        FixingBoltDiameter = CleatMatch.BoltWebDia;
                    }
                    else
                    {
                        TempDia = FixingBoltDiameter;
                    }
                    double Tempgauge;
                    // Gauge is the gauge-line distance for a standard cleat and FixingBoltCentres
                    // otherwise.
                    if (StandardCleat == true)
                    {
                        Tempgauge = CleatMatch.GaugeLineWeb2 - CleatMatch.GaugeLineWeb1;
                    }
                    else
                    {
                        Tempgauge = FixingBoltCentres;
                    }
                    bolt = base.ThisJoint.CreateBoltInfinitMid(Bol_role, FixingBoltGrade, FixingBoltType, 0d, Tempgauge, 1d, 2d, TempDia, (AstSTEELAUTOMATIONLib.ICS3d)ces);
                    bolt.BoltSet = BoltAssembly;
                    bolt.Coating = BoltCoating;
                    bolt.AssemblyLocation = eAssembleLocation.kOnSite;
                    bolt.BoltSet = BoltAssembly;
                    bolt.SetHoleTolerance(2d, true);

                    // Connects only the formed end or the cleat; the binding length is taken from
                    // that part's kWeb value before Connect.
                    AstObjectsArr TempAr = base.ThisJoint.CreateObjectsArray();
                    if (WCPExist)
                    {
                        TempAr.Add(bmMem);
                        bolt.BindingLength = bmMem.getProfType().getGeometricalData(eProfCommonData.kWeb);
                    }
                    else
                    {
                        TempAr.Add(bmClt);
                        bolt.BindingLength = bmClt.getProfType().getGeometricalData(eProfCommonData.kWeb);
                    }
                    
                    bolt.Connect(TempAr, eAssembleLocation.kOnSite);
                    // The addition uses BindingLength as it reads after Connect; a length of 40
                    // with a binding of 8 gives 32, and ScrewLength is then set to
                    // FixingBoltLength.
                    bolt.BindingLengthAddition = FixingBoltLength - bolt.BindingLength;
                    bolt.ScrewLength = FixingBoltLength;
                    m_ResultObjects.Add(bolt);

                    // The first array entry is the formed end or the cleat, not the main member,
                    // and it is what the countersunk hole change receives.
                    AstSTEELAUTOMATIONLib.IAstObject Main_Obj = TempAr[0];

                    CreateASObjects.ChangeBoltHolesToCSK(ref bolt, ref Main_Obj, base.ThisJoint);
                }
                // The created list is handed to the joint before SaveData, and the displays
                // refresh afterwards.
                base.ThisJoint.CreatedObjects = m_ResultObjects;
                base.ThisJoint.SaveData(this);
                base.Dialogs.UpdateDisplays();
            }
            catch (Exception ex)
            {
                // Every exception is turned into a CancelRuleException here; unlike Query, this
                // catch shows no message.
                ProjectData.SetProjectError(ex);
                Exception e = ex;
                throw new CancelRuleException();
            }
        }

        /// <summary>
        /// Sets the prompt and title again as in the constructor, sets the first page bitmap and
        /// adds five property pages in order, then calls the base implementation. Any exception is
        /// shown through the joint and becomes a CancelRuleException.
        /// </summary>
        [DispId(98)]
        public override void GetUserPages(RulePageArray pagesRet, PropertySheetData pPropSheetData)
        {
            try
            {
                base.ApplicationPrompt = 91035;
                base.Dialogs.MainTitle = base.ApplicationPrompt;
                base.Dialogs.FirstPageBitmap = 21510;
                base.Dialogs.Add(new SettingOutBaseCleatPage(), 91013);
                base.Dialogs.Add(new PackerBasePage(), 91032);
                base.Dialogs.Add(new AutoFormBaseCleatPage(), 91024);
                base.Dialogs.Add(new FixingBoltsPage(), 71082);
                base.Dialogs.Add(new CleatPage(), 83477);
                base.GetUserPages(pagesRet, pPropSheetData);
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                Exception e = ex;
                base.ThisJoint.DisplayStringMessage(e.Message, false);
                throw new CancelRuleException();
            }
        }

        /// <summary>
        /// Returns true when m_TCObject accepts the member. Otherwise it fills the caption and an
        /// error text built from two GUI strings around the section name, and returns false. The
        /// ref strings are written only on failure, so on success callers keep what they passed in.
        /// </summary>
        public bool validation(StraightBeam MainMember, [Optional] [DefaultParameterValue("")] ref string ErrorMsgBoxCaption, [Optional][DefaultParameterValue("")] ref string ErrorString)
        {
            bool functionReturnValue;
            string mN = MainMember.getProfType().getSectionName();
            if (!m_TCObject.MemberAvailability(MainMember))
            {
                ErrorMsgBoxCaption = ASBaseLibrary.GeneralHelpers.DatabaseUtilities.GetGUIString(83563);
                ErrorString = ASBaseLibrary.GeneralHelpers.DatabaseUtilities.GetGUIString(83039) + " " + mN + " " + ASBaseLibrary.GeneralHelpers.DatabaseUtilities.GetGUIString(91037);
                functionReturnValue = false;
            }
            else
            {
                functionReturnValue = true;
            }
            return functionReturnValue;
        }

        /// <summary>
        /// Builds a Width by Depth rectangle with one corner at the local origin of CS, maps it
        /// through CS.Matrix3d, and cuts it as a contour notch at the given end of SecMem with the
        /// "Not_Visible" role. The notch is added to m_ResultObjects, so that array must already
        /// exist.
        /// </summary>
        private void CreateContour(StraightBeam SecMem, double Width, double Depth, CS3d CS, eBeamEnd tempEnd)
        {
            Role TempRol;
            BeamMultiContourNotch TempCont;
            Point3dArray TempPntArr = new Point3dArrayClass();
            Point3d TP1 = new Point3dClass();
            Point3d TP2 = new Point3dClass();
            Point3d TP3 = new Point3dClass();
            Point3d TP4 = new Point3dClass();

            // Corners are listed in order round the rectangle, so 6 by 25 gives (0,0), (6,0),
            // (6,25), (0,25) and the polygon closes without crossing itself.
            TP1.Create(0d, 0d, 0d);
            TP2.Create(Width, 0d, 0d);
            TP3.Create(Width, Depth, 0d);
            TP4.Create(0d, Depth, 0d);

            TP1.TransformBy(CS.Matrix3d);
            TP2.TransformBy(CS.Matrix3d);
            TP3.TransformBy(CS.Matrix3d);
            TP4.TransformBy(CS.Matrix3d);

            TempPntArr.Add(TP1);
            TempPntArr.Add(TP2);
            TempPntArr.Add(TP3);
            TempPntArr.Add(TP4);

            AugPolygon3d TempCountor = new AugPolygon3dClass();
            TempCountor.AppendVertices(TempPntArr);
            TempRol = ASBaseLibrary.ConstructionHelpers.ConstructRole("Not_Visible", eClassType.kBeamMultiContourNotch);
            TempCont = (BeamMultiContourNotch)SecMem.addBeamMultiContourNotch(TempRol, tempEnd, (AstSTEELAUTOMATIONLib.IAugPolygon3d)TempCountor);

            m_ResultObjects.Add(TempCont);
        }

        /// <summary>
        /// Dual COM interface whose DispIds 1 to 99 mirror the class members. A new member needs
        /// the same DispId here and on the class, and validation receives its DispId 99 only here.
        /// </summary>
        [ComVisible(true), InterfaceType(ComInterfaceType.InterfaceIsDual), Guid("5527e4f2-42a6-4227-b363-1215d1381141")]
        public interface _TrimmerConnectionBaseCleat
        {
            [DispId(1)]
            bool BoltInvert { [DispId(1)] get; [DispId(1)] set; }
            [DispId(2)]
            bool equalAngle { [DispId(2)] get; [DispId(2)] set; }
            [DispId(3)]
            bool PackPlateTabExist { [DispId(3)] get; [DispId(3)] set; }
            [DispId(4)]
            bool UseRCR { [DispId(4)] get; [DispId(4)] set; }
            [DispId(5)]
            int m_BeamEnd { [DispId(5)] get; [DispId(5)] set; }
            [DispId(6)]
            string m_MainMemberName { [DispId(6)] get; [DispId(6)] set; }
            [DispId(7)]
            bool WCPExist { [DispId(7)] get; [DispId(7)] set; }
            [DispId(8)]
            string SecEndSetout { [DispId(8)] get; [DispId(8)] set; }
            [DispId(9)]
            int Clearance { [DispId(9)] get; [DispId(9)] set; }
            [DispId(10)]
            int EndDist_Base { [DispId(10)] get; [DispId(10)] set; }
            [DispId(11)]
            bool UseCSKBoltSec { [DispId(11)] get; [DispId(11)] set; }
            [DispId(12)]
            string AutoFormDirection { [DispId(12)] get; [DispId(12)] set; }
            [DispId(13)]
            string BoltArrangement { [DispId(13)] get; [DispId(13)] set; }
            [DispId(14)]
            string TypePBoltDiameter { [DispId(14)] get; [DispId(14)] set; }
            [DispId(15)]
            string TypePBoltCentres { [DispId(15)] get; [DispId(15)] set; }
            [DispId(16)]
            string TypeWNumberOfBolts { [DispId(16)] get; [DispId(16)] set; }
            [DispId(17)]
            string FixingBoltType { [DispId(17)] get; [DispId(17)] set; }
            [DispId(18)]
            string FixingBoltGrade { [DispId(18)] get; [DispId(18)] set; }
            [DispId(19)]
            int FixingBoltLength { [DispId(19)] get; [DispId(19)] set; }
            [DispId(20)]
            double HPlateThickness { [DispId(20)] get; [DispId(20)] set; }
            [DispId(21)]
            double HPlateWidth { [DispId(21)] get; [DispId(21)] set; }
            [DispId(22)]
            double HPlateEndDistance { [DispId(22)] get; [DispId(22)] set; }
            [DispId(23)]
            double HPlateHoleDia { [DispId(23)] get; [DispId(23)] set; }
            [DispId(24)]
            string CleatPrefix { [DispId(24)] get; [DispId(24)] set; }
            [DispId(25)]
            string PackPlatePrefix { [DispId(25)] get; [DispId(25)] set; }
            [DispId(26)]
            string Lot_Phase { [DispId(26)] get; [DispId(26)] set; }
            [DispId(27)]
            string CleatMaterial { [DispId(27)] get; [DispId(27)] set; }
            [DispId(28)]
            string CleatCoating { [DispId(28)] get; [DispId(28)] set; }
            [DispId(29)]
            string CleatName { [DispId(29)] get; [DispId(29)] set; }
            [DispId(30)]
            string CleatCommodity { [DispId(30)] get; [DispId(30)] set; }
            [DispId(31)]
            string CleatModelRole { [DispId(31)] get; [DispId(31)] set; }
            [DispId(32)]
            string CleatOthers { [DispId(32)] get; [DispId(32)] set; }
            [DispId(33)]
            string SpecialPartMaterial { [DispId(33)] get; [DispId(33)] set; }
            [DispId(34)]
            string SpecialPartCoating { [DispId(34)] get; [DispId(34)] set; }
            [DispId(35)]
            string SpecialPartName { [DispId(35)] get; [DispId(35)] set; }
            [DispId(36)]
            string SpecialPartCommodity { [DispId(36)] get; [DispId(36)] set; }
            [DispId(37)]
            string SpecialPartModelRole { [DispId(37)] get; [DispId(37)] set; }
            [DispId(38)]
            string SpecialPartOthers { [DispId(38)] get; [DispId(38)] set; }
            [DispId(39)]
            string FormedEndMaterial { [DispId(39)] get; [DispId(39)] set; }
            [DispId(40)]
            string FormedEndCoating { [DispId(40)] get; [DispId(40)] set; }
            [DispId(41)]
            string FormedEndName { [DispId(41)] get; [DispId(41)] set; }
            [DispId(42)]
            string FormedEndCommodity { [DispId(42)] get; [DispId(42)] set; }
            [DispId(43)]
            string FormedEndModelRole { [DispId(43)] get; [DispId(43)] set; }
            [DispId(44)]
            string FormedEndOthers { [DispId(44)] get; [DispId(44)] set; }
            [DispId(45)]
            string PackPlateMaterial { [DispId(45)] get; [DispId(45)] set; }
            [DispId(46)]
            string PackPlateCoating { [DispId(46)] get; [DispId(46)] set; }
            [DispId(47)]
            string PackPlateName { [DispId(47)] get; [DispId(47)] set; }
            [DispId(48)]
            string PackPlateCommodity { [DispId(48)] get; [DispId(48)] set; }
            [DispId(49)]
            string PackPlateModelRole { [DispId(49)] get; [DispId(49)] set; }
            [DispId(50)]
            string PackPlateOthers { [DispId(50)] get; [DispId(50)] set; }
            [DispId(51)]
            string BoltType { [DispId(51)] get; [DispId(51)] set; }
            [DispId(52)]
            string BoltGrade { [DispId(52)] get; [DispId(52)] set; }
            [DispId(53)]
            string BoltAssembly { [DispId(53)] get; [DispId(53)] set; }
            [DispId(54)]
            string BoltCoating { [DispId(54)] get; [DispId(54)] set; }
            [DispId(55)]
            string BoltModelRole { [DispId(55)] get; [DispId(55)] set; }
            [DispId(56)]
            bool MetsecExist { [DispId(56)] get; [DispId(56)] set; }
            [DispId(57)]
            string NSPackPlateMaterial { [DispId(57)] get; [DispId(57)] set; }
            [DispId(58)]
            string NSPackPlateCoating { [DispId(58)] get; [DispId(58)] set; }
            [DispId(59)]
            string NSPackPlateName { [DispId(59)] get; [DispId(59)] set; }
            [DispId(60)]
            string NSPackPlateCommodity { [DispId(60)] get; [DispId(60)] set; }
            [DispId(61)]
            string NSPackPlateModelRole { [DispId(61)] get; [DispId(61)] set; }
            [DispId(62)]
            string NSPackPlateOthers { [DispId(62)] get; [DispId(62)] set; }
            [DispId(63)]
            string UW_WeldType { [DispId(63)] get; [DispId(63)] set; }
            [DispId(64)]
            string UW_SurfaceShape { [DispId(64)] get; [DispId(64)] set; }
            [DispId(65)]
            string UW_WeldPreparation { [DispId(65)] get; [DispId(65)] set; }
            [DispId(66)]
            double UW_Thickness { [DispId(66)] get; [DispId(66)] set; }
            [DispId(67)]
            string LW_WeldType { [DispId(67)] get; [DispId(67)] set; }
            [DispId(68)]
            string LW_SurfaceShape { [DispId(68)] get; [DispId(68)] set; }
            [DispId(69)]
            string LW_WeldPreparation { [DispId(69)] get; [DispId(69)] set; }
            [DispId(70)]
            double LW_Thickness { [DispId(70)] get; [DispId(70)] set; }
            [DispId(71)]
            double LW_DistFromUpper { [DispId(71)] get; [DispId(71)] set; }
            [DispId(72)]
            string WeldLocation { [DispId(72)] get; [DispId(72)] set; }
            [DispId(73)]
            double WeldSingleLength { [DispId(73)] get; [DispId(73)] set; }
            [DispId(74)]
            int WeldContinuous { [DispId(74)] get; [DispId(74)] set; }
            [DispId(75)]
            string WeldText { [DispId(75)] get; [DispId(75)] set; }
            [DispId(76)]
            double FixingBoltDiameter { [DispId(76)] get; [DispId(76)] set; }
            [DispId(77)]
            double FixingBoltCentres { [DispId(77)] get; [DispId(77)] set; }
            [DispId(78)]
            bool StandardCleat { [DispId(78)] get; [DispId(78)] set; }
            [DispId(79)]
            string TrimmerBaseCleatClass { [DispId(79)] get; [DispId(79)] set; }
            [DispId(80)]
            string TrimmerBaseCleatSize { [DispId(80)] get; [DispId(80)] set; }
            [DispId(81)]
            double EdgeDistance { [DispId(81)] get; [DispId(81)] set; }
            [DispId(82)]
            double VerticalBackMark { [DispId(82)] get; [DispId(82)] set; }
            [DispId(83)]
            double BackMark { [DispId(83)] get; [DispId(83)] set; }
            [DispId(84)]
            bool SwapCleatSide { [DispId(84)] get; [DispId(84)] set; }
            [DispId(85)]
            bool SwapCleatOrient { [DispId(85)] get; [DispId(85)] set; }
            [DispId(86)]
            string CleatAltMaterial { [DispId(86)] get; [DispId(86)] set; }
            [DispId(87)]
            string CleatAltCoating { [DispId(87)] get; [DispId(87)] set; }
            [DispId(88)]
            string CleatAltName { [DispId(88)] get; [DispId(88)] set; }
            [DispId(89)]
            string CleatAltCommodity { [DispId(89)] get; [DispId(89)] set; }
            [DispId(90)]
            string CleatAltModelRole { [DispId(90)] get; [DispId(90)] set; }
            [DispId(91)]
            string CleatAltOthers { [DispId(91)] get; [DispId(91)] set; }
            [DispId(92)]
            string BoltFixingAssembly { [DispId(92)] get; [DispId(92)] set; }
            [DispId(93)]
            string BoltFixingCoating { [DispId(93)] get; [DispId(93)] set; }
            [DispId(94)]
            string BoltFixingModelRole { [DispId(94)] get; [DispId(94)] set; }

            /// <summary>
            /// DispIds 95 to 98 match those on the class overrides.
            /// </summary>
            [DispId(95)]
            void Query(AstUI pAstUI);
            [DispId(96)]
            bool GetFeatureName(ref string FeatureName);
            [DispId(97)]
            void CreateObjects();
            [DispId(98)]
            void GetUserPages(RulePageArray pagesRet, PropertySheetData pPropSheetData);
            [DispId(99)]
            bool validation(StraightBeam MainMember, [Optional] [DefaultParameterValue("")] ref string ErrorMsgBoxCaption, [Optional] [DefaultParameterValue("")] ref string ErrorString);
        }
    }
}

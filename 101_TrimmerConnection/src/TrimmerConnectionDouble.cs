/*
 * Defines a COM-visible rule object that keeps its settings as named entries in the base rule
 * class's indexed property set and exposes each entry as a typed property. The constructor creates
 * a TrimmerConnection helper, sets the prompt number, the dialog title, the base version and the
 * defaults and template table names, and only then calls SupplyProperties, so that call sees all
 * of them. Every getter reads base[key].Value and converts it with the Visual Basic Conversions or
 * Operators helpers, and every setter writes back under the same key. Nothing is cached, so a
 * value set through one property is seen at once by any later read of that key. The beam,
 * object-array, move and thickness fields sit outside that store and live only on this instance.
 */
namespace TrimmerConnection
{
    using ASBaseLibrary;
    using AstSTEELAUTOMATIONLib;
    using Microsoft.VisualBasic;
    using Microsoft.VisualBasic.CompilerServices;
    using System;
    using System.Runtime.InteropServices;

    [Guid("0443d1e4-ea85-41a5-b17d-36f2809fb57a"), ClassInterface(ClassInterfaceType.None), ComClass("0443d1e4-ea85-41a5-b17d-36f2809fb57a", "c71468c7-7059-4de8-bcc4-3661baf0cae3", "6b7bbd66-ef3e-4a5a-a53c-cec5733af92a")]
    public partial class TrimmerConnectionDouble: ASRuleBase, TrimmerConnectionDouble._TrimmerConnectionDouble
    {
        /// <summary>
        /// ClassId and EventsId repeat the first and third GUIDs given in the Guid and ComClass
        /// attributes above, so a change to one of them must be made in both places or the
        /// constants will name a different COM identity than the one registered.
        /// </summary>
        public const string ClassId = "0443d1e4-ea85-41a5-b17d-36f2809fb57a";
        public const string EventsId = "6b7bbd66-ef3e-4a5a-a53c-cec5733af92a";
        /// <summary>
        /// Rule version numbers kept as constants; the constructor assigns base.Version = 5
        /// directly and does not read either of these.
        /// </summary>
        private const int RULE_FIRST_VERSION = 1;
        private const int CURRENT_RULE_VERSION = 2;
        /// <summary>
        /// Typed beam references for the main member and the two secondary members, held only on
        /// this instance; the member names kept in the property set (MainMemberName,
        /// SecMember1Name, SecMember2Name) are separate strings and are not updated by assigning
        /// these fields.
        /// </summary>
        private StraightBeam m_Main_Member;
        private StraightBeam m_Secondary_Member1;
        private StraightBeam m_Secondary_Member2;
        /// <summary>
        /// Object arrays for the rule's results and inputs, private to the instance and not written
        /// to the named property set.
        /// </summary>
        private AstObjectsArr m_ResultObjects;
        private AstObjectsArr m_InputObjects;
        /// <summary>
        /// Helper object created once per rule instance in the constructor and owned by it; it is
        /// never replaced in the code shown here.
        /// </summary>
        private TrimmerConnection m_TCObject;
        /// <summary>
        /// Unlike the properties below, these public fields do not go through the base indexer, so
        /// they are not part of the named property set: their values exist only in memory on this
        /// object and start as null, false or 0.0.
        /// </summary>
        public AstObjectsArr BoltsArray;
        public bool Move;
        public bool MoveFirst;
        public bool MoveSecon;
        public double MoveDist;
        /// <summary>
        /// Two thickness values with default (private) access that start at 0.0 and are not backed
        /// by the property set.
        /// </summary>
        double thick1;
        double thick2;
        /// <summary>
        /// InterfaceId repeats the second GUID in the ComClass attribute, the one for the class's
        /// COM interface; keep the two identical.
        /// </summary>
        public const string InterfaceId = "c71468c7-7059-4de8-bcc4-3661baf0cae3";

        /// <summary>
        /// Order matters here: the helper is created first, then the prompt and title, then version
        /// and table names, and SupplyProperties runs last so it works against the tables and
        /// version already assigned.
        /// </summary>
        public TrimmerConnectionDouble()
        {

            m_TCObject = new TrimmerConnection();

            // Prompt number used as the rule's application prompt; the next line copies the same
            // number into the dialog title, so both always show the same prompt id.
            ApplicationPrompt = 91030;

            Dialogs.MainTitle = ApplicationPrompt;

            //=================
            // Tables Section
            //=================
            base.Version = 5;
            // Defaults table shared by name with other trimmer connection rules, while the
            // template table name below is specific to this double variant; both must be set
            // before SupplyProperties is called.
            base.DefaultsTableName = "UK2_DFT_TrimmerConnection";
            base.TemplateTableName = "UK2_TPT_TrimmerConnection_Double";

            // Called last, after the version and both table names are in place.
            SupplyProperties();

        }

        //cleat

        public string CleatAltMaterial
        {
            // Pattern used by every string property in this class: read the entry named by the key
            // from the base indexer and convert its Value with Conversions.ToString; numbers and
            // booleans stored there come back as their text, and a null Value comes back as null
            // rather than an empty string.
            get
            {
                return Conversions.ToString(base["CleatAltMaterial"].Value);
            }

            set
            {
                // Setters store the value as given, with no validation or trimming; the getter's
                // conversion runs only on read.
                base["CleatAltMaterial"].Value = value;
            }
        }

        public string CleatAltCoating
        {
            get
            {
                return Conversions.ToString(base["CleatAltCoating"].Value);
            }

            set
            {
                base["CleatAltCoating"].Value = value;
            }
        }

        public string CleatAltName
        {
            get
            {
                return Conversions.ToString(base["CleatAltName"].Value);
            }

            set
            {
                base["CleatAltName"].Value = value;
            }
        }

        public string CleatAltCommodity
        {
            get
            {
                return Conversions.ToString(base["CleatAltCommodity"].Value);
            }

            set
            {
                base["CleatAltCommodity"].Value = value;
            }
        }

        public string CleatAltModelRole
        {
            get
            {
                return Conversions.ToString(base["CleatAltModelRole"].Value);
            }

            set
            {
                base["CleatAltModelRole"].Value = value;
            }
        }

        public string CleatAltOthers
        {
            get
            {
                return Conversions.ToString(base["CleatAltOthers"].Value);
            }

            set
            {
                base["CleatAltOthers"].Value = value;
            }
        }

        /// <summary>
        /// Boolean properties use Conversions.ToBoolean, so a stored number reads true when
        /// non-zero and false when zero (0 gives false, -1 or 2 give true), a null Value reads
        /// false, and text such as "True" or "False" is parsed; text that is neither a boolean nor
        /// a number throws InvalidCastException.
        /// </summary>
        public bool IsEqualAngle
        {
            get
            {
                return Conversions.ToBoolean(base["IsEqualAngle"].Value);
            }

            set
            {
                base["IsEqualAngle"].Value = value;
            }
        }

        /// <summary>
        /// Same pattern as IsEqualAngle but under its own key ending in 2; the two keys are
        /// independent entries, so setting one never changes the other.
        /// </summary>
        public bool IsEqualAngle2
        {
            get
            {
                return Conversions.ToBoolean(base["IsEqualAngle2"].Value);
            }

            set
            {
                base["IsEqualAngle2"].Value = value;
            }
        }

        public bool StandardCleat
        {
            get
            {
                return Conversions.ToBoolean(base["StandardCleat"].Value);
            }

            set
            {
                base["StandardCleat"].Value = value;
            }
        }

        /// <summary>
        /// Cleat class and size are kept as text under their own keys; a caller that needs a number
        /// must convert the value itself.
        /// </summary>
        public string TrimmerCleatClass
        {
            get
            {
                return Conversions.ToString(base["TrimmerCleatClass"].Value);
            }

            set
            {
                base["TrimmerCleatClass"].Value = value;
            }
        }

        public string TrimmerCleatSize
        {
            get
            {
                return Conversions.ToString(base["TrimmerCleatSize"].Value);
            }

            set
            {
                base["TrimmerCleatSize"].Value = value;
            }
        }

        /// <summary>
        /// SwapCleatSide and SwapCleatOrient are separate boolean entries, and SwapCleatOrient2
        /// below is a third, independent one; none of these setters touches any other key.
        /// </summary>
        public bool SwapCleatSide
        {
            get
            {
                return Conversions.ToBoolean(base["SwapCleatSide"].Value);
            }

            set
            {
                base["SwapCleatSide"].Value = value;
            }
        }

        public bool SwapCleatOrient
        {
            get
            {
                return Conversions.ToBoolean(base["SwapCleatOrient"].Value);
            }

            set
            {
                base["SwapCleatOrient"].Value = value;
            }
        }

        public double OffsetCleat
        {
            get
            {
                return Conversions.ToDouble(base["OffsetCleat"].Value);
            }

            set
            {
                base["OffsetCleat"].Value = value;
            }
        }

        public double EdgeDistanceTop
        {
            get
            {
                return Conversions.ToDouble(base["EdgeDistanceTop"].Value);
            }

            set
            {
                base["EdgeDistanceTop"].Value = value;
            }
        }

        public double EdgeDistanceBottom
        {
            get
            {
                return Conversions.ToDouble(base["EdgeDistanceBottom"].Value);
            }

            set
            {
                base["EdgeDistanceBottom"].Value = value;
            }
        }

        /// <summary>
        /// Second cleat class and size, stored under keys that differ from TrimmerCleatClass and
        /// TrimmerCleatSize only by the trailing 2.
        /// </summary>
        public string TrimmerCleatClass2
        {
            get
            {
                return Conversions.ToString(base["TrimmerCleatClass2"].Value);
            }

            set
            {
                base["TrimmerCleatClass2"].Value = value;
            }
        }

        public string TrimmerCleatSize2
        {
            get
            {
                return Conversions.ToString(base["TrimmerCleatSize2"].Value);
            }

            set
            {
                base["TrimmerCleatSize2"].Value = value;
            }
        }

        public bool SwapCleatOrient2
        {
            get
            {
                return Conversions.ToBoolean(base["SwapCleatOrient2"].Value);
            }

            set
            {
                base["SwapCleatOrient2"].Value = value;
            }
        }

        /// <summary>
        /// Four independent bolt inversion flags, two for the main side and two for the secondary
        /// side, each stored under a key matching its property name.
        /// </summary>
        public bool BoltInvertMain1
        {
            get
            {
                return Conversions.ToBoolean(base["BoltInvertMain1"].Value);
            }

            set
            {
                base["BoltInvertMain1"].Value = value;
            }
        }

        public bool BoltInvertMain2
        {
            get
            {
                return Conversions.ToBoolean(base["BoltInvertMain2"].Value);
            }

            set
            {
                base["BoltInvertMain2"].Value = value;
            }
        }

        public bool BoltInvertSec1
        {
            get
            {
                return Conversions.ToBoolean(base["BoltInvertSec1"].Value);
            }

            set
            {
                base["BoltInvertSec1"].Value = value;
            }
        }

        public bool BoltInvertSec2
        {
            get
            {
                return Conversions.ToBoolean(base["BoltInvertSec2"].Value);
            }

            set
            {
                base["BoltInvertSec2"].Value = value;
            }
        }

        public string MainMemberName
        {
            get
            {
                // The key "MainMember" differs from the property name MainMemberName, so renaming
                // the property leaves the stored key unchanged, and code that reads the property
                // set by key must use "MainMember".
                return Conversions.ToString(base["MainMember"].Value);
            }

            set
            {
                base["MainMember"].Value = value;
            }
        }

        public string SecMember1Name
        {
            get
            {
                // Stored under "SecondaryMember1", not under the property name.
                return Conversions.ToString(base["SecondaryMember1"].Value);
            }

            set
            {
                base["SecondaryMember1"].Value = value;
            }
        }

        public string SecMember2Name
        {
            get
            {
                // Stored under "SecondaryMember2", not under the property name.
                return Conversions.ToString(base["SecondaryMember2"].Value);
            }

            set
            {
                base["SecondaryMember2"].Value = value;
            }
        }

        public bool HotRolledExist
        {
            get
            {
                // Unlike the ToBoolean properties, this reads true only when the stored value
                // compares equal to 1 through the Visual Basic object comparison (binary text
                // compare); a stored 0 or 2 reads false, and so does null, whereas ToBoolean would
                // turn 2 into true.
                return Operators.ConditionalCompareObjectEqual(base["HotRolledExist"].Value, 1, false);
            }

            set
            {
                // The setter writes the integers 1 or 0 rather than a boolean, so a value written
                // here reads back through the getter's equality test with 1 unchanged.
                if (value)
                {
                    base["HotRolledExist"].Value = 1;
                }
                else
                {
                    base["HotRolledExist"].Value = 0;
                }
            }
        }

        public bool WCPExist1
        {
            get
            {
                // Same 1-or-0 encoding as HotRolledExist: only a stored value equal to 1 reads
                // true.
                return Operators.ConditionalCompareObjectEqual(base["WCPExist1"].Value, 1, false);
            }

            set
            {
                if (value)
                {
                    base["WCPExist1"].Value = 1;
                }
                else
                {
                    base["WCPExist1"].Value = 0;
                }
            }
        }

        public bool WCPExist2
        {
            get
            {
                // Same 1-or-0 encoding for the second entry; it is independent of WCPExist1.
                return Operators.ConditionalCompareObjectEqual(base["WCPExist2"].Value, 1, false);
            }

            set
            {
                if (value)
                {
                    // Writing 1 and 0 keeps the stored form consistent with what the getter tests.
                    base["WCPExist2"].Value = 1;
                }
                else
                {
                    base["WCPExist2"].Value = 0;
                }

            }
        }

        public string SecEndSetout1
        {
            get
            {
                // The key has no trailing 1 ("SecEndSetout"), while the second setout uses
                // "SecEndSetout2"; the value is read and written as text.
                return Conversions.ToString(base["SecEndSetout"].Value);
            }

            set
            {
                base["SecEndSetout"].Value = value;
            }
        }

        public int Clearance1
        {
            get
            {
                // Conversions.ToInteger rounds non-integral values to the nearest even integer, so
                // a stored 2.5 reads as 2 and 3.5 reads as 4; a null Value reads as 0 and
                // non-numeric text throws InvalidCastException.
                return Conversions.ToInteger(base["Clearance"].Value);
            }

            set
            {
                // Stored under "Clearance" with no trailing 1.
                base["Clearance"].Value = value;
            }
        }

        public string EndDistance1
        {
            get
            {
                // Read under "EndDist" as text, while EndDistance2 below reads "EndDist2" through
                // Conversions.ToInteger, so the two end distances reach callers as different
                // types.
                return Conversions.ToString(base["EndDist"].Value);
            }

            set
            {
                base["EndDist"].Value = value;
            }
        }

        public bool UseCSKBoltSec
        {
            get
            {
                // Countersunk bolt flag for the first secondary side, read with ToBoolean, so any
                // non-zero stored number counts as true.
                return Conversions.ToBoolean(base["UseCSKBoltSec"].Value);
            }

            set
            {
                base["UseCSKBoltSec"].Value = value;
            }
        }

        public bool UseRCR
        {
            get
            {
                // Stored as an ordinary boolean entry with no 1-or-0 normalisation, unlike the
                // HotRolledExist-style properties.
                return Conversions.ToBoolean(base["UseRCR"].Value);
            }

            set
            {
                base["UseRCR"].Value = value;
            }
        }

        public string SecEndSetout2
        {
            get
            {
                return Conversions.ToString(base["SecEndSetout2"].Value);
            }

            set
            {
                base["SecEndSetout2"].Value = value;
            }
        }

        public int Clearance2
        {
            get
            {
                // Same integer rounding as Clearance1, under the key "Clearance2".
                return Conversions.ToInteger(base["Clearance2"].Value);
            }

            set
            {
                base["Clearance2"].Value = value;
            }
        }

        public int EndDistance2
        {
            get
            {
                // Integer read of "EndDist2": a stored 12.5 reads as 12 after rounding to even,
                // and 13.5 reads as 14.
                return Conversions.ToInteger(base["EndDist2"].Value);
            }

            set
            {
                base["EndDist2"].Value = value;
            }
        }

        public bool UseCSKBoltSec2
        {
            get
            {
                // Second countersunk bolt flag, independent of UseCSKBoltSec.
                return Conversions.ToBoolean(base["UseCSKBoltSec2"].Value);
            }

            set
            {
                base["UseCSKBoltSec2"].Value = value;
            }
        }

        public double FixingBoltCentres
        {
            get
            {
                // Bolt centres held as a double; a stored integer converts without loss.
                return Conversions.ToDouble(base["FixingBoltCentres"].Value);
            }

            set
            {
                base["FixingBoltCentres"].Value = value;
            }
        }

        public double BackMarkSecondary2
        {
            get
            {
                // Back marks for the second secondary, first secondary and main member are three
                // separate double entries; keys follow the property names.
                return Conversions.ToDouble(base["BackMarkSecondary2"].Value);
            }

            set
            {
                base["BackMarkSecondary2"].Value = value;
            }
        }

        public double BackMarkSecondary
        {
            get
            {
                return Conversions.ToDouble(base["BackMarkSecondary"].Value);
            }

            set
            {
                base["BackMarkSecondary"].Value = value;
            }
        }

        public double BackMarkMain
        {
            get
            {
                return Conversions.ToDouble(base["BackMarkMain"].Value);
            }

            set
            {
                base["BackMarkMain"].Value = value;
            }
        }

        public double HPlateThickness
        {
            get
            {
                // The four HPlate values (thickness, width, end distance, hole diameter) are
                // independent doubles; no setter checks them against each other, so for example a
                // hole diameter larger than the width is stored as given.
                return Conversions.ToDouble(base["HPlateThickness"].Value);
            }

            set
            {
                base["HPlateThickness"].Value = value;
            }
        }

        public double HPlateWidth
        {
            get
            {
                return Conversions.ToDouble(base["HPlateWidth"].Value);
            }

            set
            {
                base["HPlateWidth"].Value = value;
            }
        }

        public double HPlateEndDistance
        {
            get
            {
                return Conversions.ToDouble(base["HPlateEndDistance"].Value);
            }

            set
            {
                base["HPlateEndDistance"].Value = value;
            }
        }

        public double HPlateHoleDia
        {
            get
            {
                return Conversions.ToDouble(base["HPlateHoleDia"].Value);
            }

            set
            {
                base["HPlateHoleDia"].Value = value;
            }
        }

        public string AutoFormDirection
        {
            get
            {
                // Kept as text; any meaning of the stored string is left to the code that reads
                // it.
                return Conversions.ToString(base["AutoFormDirection"].Value);
            }

            set
            {
                base["AutoFormDirection"].Value = value;
            }
        }

        public string BoltArrangement
        {
            get
            {
                // Bolt arrangement is stored as text and nothing here limits it to a fixed set of
                // values.
                return Conversions.ToString(base["BoltArrangement"].Value);
            }

            set
            {
                base["BoltArrangement"].Value = value;
            }
        }

        public string TypePBoltDiameter
        {
            get
            {
                // Although the name suggests numbers, diameter, centres and bolt count for the
                // typed arrangements are read as strings, so a stored 20 comes back as "20" and
                // callers must parse it themselves.
                return Conversions.ToString(base["TypePBoltDiameter"].Value);
            }

            set
            {
                base["TypePBoltDiameter"].Value = value;
            }
        }

        public string TypePBoltCentres
        {
            get
            {
                return Conversions.ToString(base["TypePBoltCentres"].Value);
            }

            set
            {
                base["TypePBoltCentres"].Value = value;
            }
        }

        public string TypeWNumberOfBolts
        {
            get
            {
                return Conversions.ToString(base["TypeWNumberOfBolts"].Value);
            }

            set
            {
                base["TypeWNumberOfBolts"].Value = value;
            }
        }

        public string CleatPrefix
        {
            get
            {
                // Prefixes for cleat and pack plate parts, stored as plain text with no formatting
                // applied.
                return Conversions.ToString(base["CleatPrefix"].Value);
            }

            set
            {
                base["CleatPrefix"].Value = value;
            }
        }

        public string PackPlatePrefix
        {
            get
            {
                return Conversions.ToString(base["PackPlatePrefix"].Value);
            }

            set
            {
                base["PackPlatePrefix"].Value = value;
            }
        }

        public string Lot_Phase
        {
            get
            {
                // Stored under the key "Lot_Phase", spelled exactly as the property name.
                return Conversions.ToString(base["Lot_Phase"].Value);
            }

            set
            {
                base["Lot_Phase"].Value = value;
            }
        }

        public string CleatMaterial
        {
            get
            {
                // Start of a six-entry group (material, coating, name, commodity, model role,
                // others) for cleats; the CleatAlt group at the top of the class uses separate
                // keys, so setting one group never changes the other.
                return Conversions.ToString(base["CleatMaterial"].Value);
            }

            set
            {
                base["CleatMaterial"].Value = value;
            }
        }

        public string CleatCoating
        {
            get
            {
                return Conversions.ToString(base["CleatCoating"].Value);
            }

            set
            {
                base["CleatCoating"].Value = value;
            }
        }

        public string CleatName
        {
            get
            {
                return Conversions.ToString(base["CleatName"].Value);
            }

            set
            {
                base["CleatName"].Value = value;
            }
        }

        public string CleatCommodity
        {
            get
            {
                return Conversions.ToString(base["CleatCommodity"].Value);
            }

            set
            {
                base["CleatCommodity"].Value = value;
            }
        }

        public string CleatModelRole
        {
            get
            {
                return Conversions.ToString(base["CleatModelRole"].Value);
            }

            set
            {
                base["CleatModelRole"].Value = value;
            }
        }

        public string CleatOthers
        {
            get
            {
                return Conversions.ToString(base["CleatOthers"].Value);
            }

            set
            {
                base["CleatOthers"].Value = value;
            }
        }

        public string SpecialPartMaterial
        {
            get
            {
                // Same six-entry pattern for special parts, each under a key that matches its
                // property name.
                return Conversions.ToString(base["SpecialPartMaterial"].Value);
            }

            set
            {
                base["SpecialPartMaterial"].Value = value;
            }
        }

        public string SpecialPartCoating
        {
            get
            {
                return Conversions.ToString(base["SpecialPartCoating"].Value);
            }

            set
            {
                base["SpecialPartCoating"].Value = value;
            }
        }

        public string SpecialPartName
        {
            get
            {
                return Conversions.ToString(base["SpecialPartName"].Value);
            }

            set
            {
                base["SpecialPartName"].Value = value;
            }
        }

        public string SpecialPartCommodity
        {
            get
            {
                return Conversions.ToString(base["SpecialPartCommodity"].Value);
            }

            set
            {
                base["SpecialPartCommodity"].Value = value;
            }
        }

        public string SpecialPartModelRole
        {
            get
            {
                return Conversions.ToString(base["SpecialPartModelRole"].Value);
            }

            set
            {
                base["SpecialPartModelRole"].Value = value;
            }
        }

        public string SpecialPartOthers
        {
            get
            {
                return Conversions.ToString(base["SpecialPartOthers"].Value);
            }

            set
            {
                base["SpecialPartOthers"].Value = value;
            }
        }

        public string FormedEndMaterial
        {
            get
            {
                // Same six-entry pattern for formed ends.
                return Conversions.ToString(base["FormedEndMaterial"].Value);
            }

            set
            {
                base["FormedEndMaterial"].Value = value;
            }
        }

        public string FormedEndCoating
        {
            get
            {
                return Conversions.ToString(base["FormedEndCoating"].Value);
            }

            set
            {
                base["FormedEndCoating"].Value = value;
            }
        }

        public string FormedEndName
        {
            get
            {
                return Conversions.ToString(base["FormedEndName"].Value);
            }

            set
            {
                base["FormedEndName"].Value = value;
            }
        }

        public string FormedEndCommodity
        {
            get
            {
                return Conversions.ToString(base["FormedEndCommodity"].Value);
            }

            set
            {
                base["FormedEndCommodity"].Value = value;
            }
        }

        public string FormedEndModelRole
        {
            get
            {
                return Conversions.ToString(base["FormedEndModelRole"].Value);
            }

            set
            {
                base["FormedEndModelRole"].Value = value;
            }
        }

        public string FormedEndOthers
        {
            get
            {
                return Conversions.ToString(base["FormedEndOthers"].Value);
            }

            set
            {
                base["FormedEndOthers"].Value = value;
            }
        }

        public string PackPlateMaterial
        {
            get
            {
                // Same six-entry pattern for pack plates; the NSPackPlate group below is stored
                // under different keys and is independent of this one.
                return Conversions.ToString(base["PackPlateMaterial"].Value);
            }

            set
            {
                base["PackPlateMaterial"].Value = value;
            }
        }

        public string PackPlateCoating
        {
            get
            {
                return Conversions.ToString(base["PackPlateCoating"].Value);
            }

            set
            {
                base["PackPlateCoating"].Value = value;
            }
        }

        public string PackPlateName
        {
            get
            {
                return Conversions.ToString(base["PackPlateName"].Value);
            }

            set
            {
                base["PackPlateName"].Value = value;
            }
        }

        public string PackPlateCommodity
        {
            get
            {
                return Conversions.ToString(base["PackPlateCommodity"].Value);
            }

            set
            {
                base["PackPlateCommodity"].Value = value;
            }
        }

        public string PackPlateModelRole
        {
            get
            {
                return Conversions.ToString(base["PackPlateModelRole"].Value);
            }

            set
            {
                base["PackPlateModelRole"].Value = value;
            }
        }

        public string PackPlateOthers
        {
            get
            {
                return Conversions.ToString(base["PackPlateOthers"].Value);
            }

            set
            {
                base["PackPlateOthers"].Value = value;
            }
        }

        public string BoltType
        {
            get
            {
                // Bolt type, grade, assembly, coating and model role are each plain text entries;
                // none is checked against the others when set.
                return Conversions.ToString(base["BoltType"].Value);
            }

            set
            {
                base["BoltType"].Value = value;
            }
        }

        public string BoltGrade
        {
            get
            {
                return Conversions.ToString(base["BoltGrade"].Value);
            }

            set
            {
                base["BoltGrade"].Value = value;
            }
        }

        public string BoltAssembly
        {
            get
            {
                return Conversions.ToString(base["BoltAssembly"].Value);
            }

            set
            {
                base["BoltAssembly"].Value = value;
            }
        }

        public string BoltCoating
        {
            get
            {
                return Conversions.ToString(base["BoltCoating"].Value);
            }

            set
            {
                base["BoltCoating"].Value = value;
            }
        }

        public string BoltModelRole
        {
            get
            {
                return Conversions.ToString(base["BoltModelRole"].Value);
            }

            set
            {
                base["BoltModelRole"].Value = value;
            }
        }

        public string NSPackPlateMaterial
        {
            get
            {
                // Six-entry group under keys beginning with NS, separate from the PackPlate group
                // above.
                return Conversions.ToString(base["NSPackPlateMaterial"].Value);
            }

            set
            {
                base["NSPackPlateMaterial"].Value = value;
            }
        }

        public string NSPackPlateCoating
        {
            get
            {
                return Conversions.ToString(base["NSPackPlateCoating"].Value);
            }

            set
            {
                base["NSPackPlateCoating"].Value = value;
            }
        }

        public string NSPackPlateName
        {
            get
            {
                return Conversions.ToString(base["NSPackPlateName"].Value);
            }

            set
            {
                base["NSPackPlateName"].Value = value;
            }
        }

        public string NSPackPlateCommodity
        {
            get
            {
                return Conversions.ToString(base["NSPackPlateCommodity"].Value);
            }

            set
            {
                base["NSPackPlateCommodity"].Value = value;
            }
        }

        public string NSPackPlateModelRole
        {
            get
            {
                return Conversions.ToString(base["NSPackPlateModelRole"].Value);
            }

            set
            {
                base["NSPackPlateModelRole"].Value = value;
            }
        }

        public string NSPackPlateOthers
        {
            get
            {
                return Conversions.ToString(base["NSPackPlateOthers"].Value);
            }

            set
            {
                base["NSPackPlateOthers"].Value = value;
            }
        }

        public string UW_WeldType
        {
            get
            {
                // Entries beginning with UW_ and LW_ form two parallel groups of weld type,
                // surface shape and preparation as text, with thickness as a double; each key is
                // independent.
                return Conversions.ToString(base["UW_WeldType"].Value);
            }

            set
            {
                base["UW_WeldType"].Value = value;
            }
        }

        public string UW_SurfaceShape
        {
            get
            {
                return Conversions.ToString(base["UW_SurfaceShape"].Value);
            }

            set
            {
                base["UW_SurfaceShape"].Value = value;
            }
        }

        public string UW_WeldPreparation
        {
            get
            {
                return Conversions.ToString(base["UW_WeldPreparation"].Value);
            }

            set
            {
                base["UW_WeldPreparation"].Value = value;
            }
        }

        public double UW_Thickness
        {
            get
            {
                return Conversions.ToDouble(base["UW_Thickness"].Value);
            }

            set
            {
                base["UW_Thickness"].Value = value;
            }
        }

        public string LW_WeldType
        {
            get
            {
                return Conversions.ToString(base["LW_WeldType"].Value);
            }

            set
            {
                base["LW_WeldType"].Value = value;
            }
        }

        public string LW_SurfaceShape
        {
            get
            {
                return Conversions.ToString(base["LW_SurfaceShape"].Value);
            }

            set
            {
                base["LW_SurfaceShape"].Value = value;
            }
        }

        public string LW_WeldPreparation
        {
            get
            {
                return Conversions.ToString(base["LW_WeldPreparation"].Value);
            }

            set
            {
                base["LW_WeldPreparation"].Value = value;
            }
        }

        public double LW_Thickness
        {
            get
            {
                // Lower weld thickness, independent of UW_Thickness.
                return Conversions.ToDouble(base["LW_Thickness"].Value);
            }

            set
            {
                base["LW_Thickness"].Value = value;
            }
        }

        public double LW_DistFromUpper
        {
            get
            {
                // Distance of the lower weld from the upper one, a double that reads as 0.0 when
                // unset.
                return Conversions.ToDouble(base["LW_DistFromUpper"].Value);
            }

            set
            {
                base["LW_DistFromUpper"].Value = value;
            }
        }

        public string WeldLocation
        {
            get
            {
                // Weld location kept as text.
                return Conversions.ToString(base["WeldLocation"].Value);
            }

            set
            {
                base["WeldLocation"].Value = value;
            }
        }

        public double WeldSingleLength
        {
            get
            {
                // Single weld length as a double, with 0.0 when the entry is null.
                return Conversions.ToDouble(base["WeldSingleLength"].Value);
            }

            set
            {
                base["WeldSingleLength"].Value = value;
            }
        }

        public int WeldContinuous
        {
            get
            {
                // Read as an integer rather than a boolean, so it goes through ToInteger's
                // round-to-even rule: a stored 0.5 reads as 0 and 1.5 reads as 2.
                return Conversions.ToInteger(base["WeldContinuous"].Value);
            }

            set
            {
                base["WeldContinuous"].Value = value;
            }
        }

        public string WeldText
        {
            get
            {
                // Free weld text, returned exactly as stored.
                return Conversions.ToString(base["WeldText"].Value);
            }

            set
            {
                base["WeldText"].Value = value;
            }
        }

        public bool MetsecExist
        {
            get
            {
                // Read with ToBoolean rather than the equal-to-1 test used by HotRolledExist, so a
                // stored 2 reads true here but would read false under that test.
                return Conversions.ToBoolean(base["MetsecExist"].Value);
            }

            set
            {
                base["MetsecExist"].Value = value;
            }
        }

        public bool PackPlateTabExist
        {
            get
            {
                // Plain boolean entry; a null Value reads false.
                return Conversions.ToBoolean(base["PackPlateTabExist"].Value);
            }

            set
            {
                // The setter stores the boolean as given, without the 1-or-0 encoding used by
                // HotRolledExist and WCPExist.
                base["PackPlateTabExist"].Value = value;
            }
        }
    }
}

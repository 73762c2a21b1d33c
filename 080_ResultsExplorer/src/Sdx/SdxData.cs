/*
 * Holds the static lookup tables and small helpers that move between this program's numeric
 * physical result codes and the Revit ResultsBuilder LinearResultType and SurfaceResultType
 * members. From a physical code, the tables give its group membership, its measure, a display name
 * and a Revit result type. From a measure, Units gives unit labels with their conversion factors.
 * Result family names, in the ToString form of the Revit enums, lead back to physical codes. Two
 * switches reduce a _BOTTOM or _TOP code to its base code or report which side it is, and a small
 * family of overloads builds result file names. All state is static and built once, when the type
 * is initialised.
 */
using Autodesk.Revit.DB.ResultsBuilder;
using System;
using System.Collections.Generic;
using System.Linq;
using static ResultsExplorer.Sdx.SdxData;


namespace ResultsExplorer.Sdx
{
  
    /// <summary>
    /// Because the class is static, every table below is created once, on the first touch of the
    /// type, and every caller shares it. The dictionaries are filled by collection initializers,
    /// which call Add. A repeated key in any of them therefore throws ArgumentException during type
    /// initialization, and that shows up as a TypeInitializationException on the first access to
    /// any SdxData member, not only the table with the duplicate.
    /// </summary>
    public static class SdxData
    {
        /// <summary>
        /// Ordered list of identifier strings whose positions serve as version numbers: GetVersion
        /// returns a string's index, and GetCurrentGuid returns the last entry. With the two
        /// entries written here, the first yields 0 and the second 1. Appending keeps earlier
        /// numbers stable, while inserting in the middle or reordering changes the number reported
        /// for existing identifiers. The field is a mutable internal list, so any code in the
        /// assembly that adds to or clears it changes both methods' results at run time.
        /// </summary>
        internal static List<string> sdxGuid = new List<string> { "7D525CA8-E6EB-4241-ABE8-AC9BA67FB90C", "160848A3-DC4C-4AFB-8DE2-A930D5C12EF8"};

        /// <summary>
        /// The members carry no explicit values, so they are numbered from 0 in declaration order,
        /// NONE being 0 and DEFORMATION 4. Inserting a member in the middle renumbers every member
        /// after it, which matters wherever these numbers are stored or cast from integers.
        /// </summary>
        public enum EDisplaType
        {
            NONE,
            VECTOR,
            DIAGRAM,
            MAP,
            DEFORMATION,
        }

        /// <summary>
        /// Negative codes, kept apart from the positive EPhysical range. They fall into three
        /// families by hundreds: -100 on its own, and the -200 and -300 families. In the last two,
        /// the base is followed by three direction members that count down from it: X is base minus
        /// 1, Y base minus 2 and Z base minus 3, so -300 is followed by -301, -302 and -303.
        /// </summary>
        public enum EFalsePhysical
        {
            /// <summary>
            /// Zero is the default of any enum, so a field of this type that was never assigned
            /// reads as I_FLS_NULL.
            /// </summary>
            I_FLS_NULL = 0,
            I_FLS_SPAN_DIRECTION = -100,
            I_FLS_GLOBAL_SYSTEM = -200,
            I_FLS_GLOBAL_SYSTEM_DIR_X = -201,
            I_FLS_GLOBAL_SYSTEM_DIR_Y = -202,
            I_FLS_GLOBAL_SYSTEM_DIR_Z = -203,
            I_FLS_LOCAL_SYSTEM = -300,
            I_FLS_LOCAL_SYSTEM_DIR_X = -301,
            I_FLS_LOCAL_SYSTEM_DIR_Y = -302,
            I_FLS_LOCAL_SYSTEM_DIR_Z = -303,
        }

        /// <summary>
        /// Result groups with explicit values 0 to 17, used as keys of the physical table. Only
        /// eight groups have a list there: reactions, bar results, surface results, deformation and
        /// the four LTD groups. Looking up any other group through the Physical indexer throws
        /// KeyNotFoundException, while TryGetValue reports false and leaves the out list null.
        /// </summary>
        public enum EGroup
        {
            /// <summary>
            /// I_VG_NULL is the default value of the type and has no list in the physical table.
            /// </summary>
            I_VG_NULL = 0,
            I_VG_REACTIONS = 1,
            I_VG_RESULT_BAR = 2,
            I_VG_RESULT_SURFACE = 3,
            /// <summary>
            /// Reinforcement results have no list of their own in the physical table. The bar
            /// reinforcement codes sit in the I_VG_RESULT_BAR list, and the four surface area codes
            /// sit in the I_VG_RESULT_SURFACE list.
            /// </summary>
            I_VG_RESULT_REINFORCEMENT = 4,
            I_VG_RESULT_DEFORMATION = 5,
            I_VG_OTHER = 6,
            /// <summary>
            /// The four LTD groups, values 7 to 10, each own a two-member list in the physical
            /// table, and none of those codes has a bottom or top variant.
            /// </summary>
            I_VG_LTD_BAR = 7,
            I_VG_LTD_SURF = 8,
            I_VG_LTD_LIVE_LOAD_REDUCTION = 9,
            I_VG_LTD_REACTIONS = 10,
            I_VG_RESULT_SURFACE_PRIN = 11,
            I_VG_RESULT_SURFACE_UPPER = 12,
            I_VG_RESULT_SURFACE_LOWER = 13,
            I_VG_WALL_CORE = 14,
            I_VG_RESULT_CIRCLE = 15,
            I_VG_RESULT_LINE = 16,
            I_VG_RESULTS_IN_MESSAGES = 17,
        }

        /// <summary>
        /// Measure codes whose integer values are the keys of the units table. That table is keyed
        /// by int, not by this enum, so a lookup has to cast, as in
        /// Units[(int)EMeasure.I_UT_FORCE]. The values are explicit and far apart, so they cannot
        /// be used as array indexes or counted through with a loop.
        /// </summary>
        public enum EMeasure
        {
            /// <summary>
            /// I_UT_NULL, I_UT_ALL, I_UT_OTHER_VECTOR and I_UT_OTHER_SCALAR have no table in Units,
            /// so indexing Units with any of their integer values throws KeyNotFoundException.
            /// </summary>
            I_UT_NULL = 0,
            /// <summary>
            /// PhysicalMeasure sends every bar force code ending in FX, FY or FZ (base, bottom or
            /// top) to I_UT_FORCE, every bar MX, MY or MZ code to I_UT_MOMENT, and every bar stress
            /// code to I_UT_STRESS.
            /// </summary>
            I_UT_FORCE = 7,
            I_UT_MOMENT = 8,
            I_UT_STRESS = 9,
            /// <summary>
            /// The I_EVT node displacement U codes map to I_UT_DISPLACEMENT. Both the node R codes
            /// and the bar rotation codes map to I_UT_ROTATION, whose table converts from radians:
            /// 0.01 rad times 57.295779513 gives about 0.573 in the "°" unit.
            /// </summary>
            I_UT_DISPLACEMENT = 100,
            I_UT_ROTATION = 101,
            /// <summary>
            /// Surface codes use the LINEAR measures. NXX, NYY, NXY, QXX and QYY map to
            /// I_UT_LINEAR_FORCE, MXX, MYY and MXY to I_UT_LINEAR_MOMENT, and the S and T codes to
            /// I_UT_LINEAR_STRESS.
            /// </summary>
            I_UT_LINEAR_FORCE = 107,
            I_UT_LINEAR_MOMENT = 108,
            I_UT_LINEAR_STRESS = 109,
            I_UT_ALL = 1000,
            /// <summary>
            /// Only the I_EVT_REACTION codes use these two measures, the F components with
            /// REACTION_FORCE and the M components with REACTION_MOMENT. Their unit tables repeat
            /// the factors of I_UT_FORCE and I_UT_MOMENT.
            /// </summary>
            I_UT_REACTION_FORCE = 1007,
            I_UT_REACTION_MOMENT = 1008,
            /// <summary>
            /// The four bar reinforcement codes share REINF_AREA_BAR, the four surface area codes
            /// share REINF_AREA_SURFACE, and only I_REINF_BAR_TRANS_DENSITY uses
            /// REINF_TRANS_DENSITY.
            /// </summary>
            I_UT_REINF_AREA_BAR = 1009,
            I_UT_REINF_AREA_SURFACE = 1010,
            I_UT_REINF_TRANS_DENSITY = 1011,
            /// <summary>
            /// Each LTD physical code has its own measure here, for example I_LTD_LOAD_BAR_FZ with
            /// I_UT_LTD_LINEAR_BAR and I_LTD_POINT_LOAD_SURF_FZ with I_UT_LTD_CONCENTRATED_SURFACE.
            /// The two reduction measures have single-entry unit tables, "-" and "%", both with
            /// factor 1.
            /// </summary>
            I_UT_LTD_LINEAR_BAR = 1500,
            I_UT_LTD_CONCENTRATED_BAR = 1501,
            I_UT_LTD_LINEAR_SURFACE = 1502,
            I_UT_LTD_CONCENTRATED_SURFACE = 1503,
            I_UT_LTD_REDUCTION_FACTOR = 1504,
            I_UT_LTD_REDUCTION_PERCENTAGE = 1505,
            I_UT_LTD_LINEAR_REACTIONS = 1506,
            I_UT_LTD_CONCENTRATED_REACTIONS = 1507,
            /// <summary>
            /// Bar displacement, surface node displacement and deformation all carry the same six
            /// length factors as I_UT_DISPLACEMENT, so a converted value does not depend on which
            /// of these measures a code went through.
            /// </summary>
            I_UT_BAR_DISPLACEMENT = 2000,
            I_UT_SURFACE_NODE_DISPLACEMENT = 3000,
            I_UT_DEFORMATION = 3500,
            I_UT_OTHER_BAR = 4000,
            I_UT_OTHER_SURFACE = 5000,
            /// <summary>
            /// PhysicalMeasure maps I_RES_OTHER_NODE to this member and I_RES_OTHER_SCALAR to the
            /// next one. Units holds no table for either, so a conversion that goes from one of
            /// those two codes through its measure into Units finds nothing.
            /// </summary>
            I_UT_OTHER_VECTOR = 6000,
            I_UT_OTHER_SCALAR = 7000,
        }
    
        /// <summary>
        /// Multiplying a length in feet by this factor gives metres, so 10 ft times 0.3048 is 3.048
        /// m, and dividing goes back. Its reciprocal is the "ft" factor 3.280839895 in the length
        /// unit tables.
        /// </summary>
        public const double FeetToMeters = 0.3048;
        /// <summary>
        /// Extension without the dot. GetResultFileName puts the dot in its format string, so a
        /// leading dot added here would produce names ending in "..xml".
        /// </summary>
        public const string ExtensionXml = "xml";

        /// <summary>
        /// Physical result codes. Most families take three consecutive values: the base, base plus
        /// 1 for _BOTTOM and base plus 2 for _TOP, such as I_EVT_FORCE_BAR_FX at 170, 171 and 172.
        /// The two envelope helpers below name members case by case rather than doing this
        /// arithmetic, so a new triplet needs labels in both switches. The integer value of a code
        /// is also the second part of every result file name.
        /// </summary>
        public enum EPhysical
        {
            /// <summary>
            /// I_NULL is both the default of the enum and what GetResultFromIdEnvelope returns for
            /// any code it does not reduce. It has no entry in any table of this class.
            /// </summary>
            I_NULL = 0,
            /// <summary>
            /// Reaction triplets run from 109 to 126, three force components followed by three
            /// moment components. PhysicaName names every one of them just "Force" or "Moment",
            /// whatever the direction or side, so the name alone cannot tell FX from FZ.
            /// </summary>
            I_EVT_REACTION_FX = 109,
            I_EVT_REACTION_FX_BOTTOM = 110,
            I_EVT_REACTION_FX_TOP = 111,
            I_EVT_REACTION_FY = 112,
            I_EVT_REACTION_FY_BOTTOM = 113,
            I_EVT_REACTION_FY_TOP = 114,
            I_EVT_REACTION_FZ = 115,
            I_EVT_REACTION_FZ_BOTTOM = 116,
            I_EVT_REACTION_FZ_TOP = 117,
            I_EVT_REACTION_MX = 118,
            I_EVT_REACTION_MX_BOTTOM = 119,
            I_EVT_REACTION_MX_TOP = 120,
            I_EVT_REACTION_MY = 121,
            I_EVT_REACTION_MY_BOTTOM = 122,
            I_EVT_REACTION_MY_TOP = 123,
            I_EVT_REACTION_MZ = 124,
            I_EVT_REACTION_MZ_BOTTOM = 125,
            I_EVT_REACTION_MZ_TOP = 126,
            /// <summary>
            /// Node displacement triplets run from 141 to 158. The U members are named
            /// "Displacement" and the R members "Rotation". The three R base codes are also the
            /// targets of the surface DisplacementNodeRx, Ry and Rz results, in both directions.
            /// </summary>
            I_EVT_DISPLACEMENT_NODE_UX = 141,
            I_EVT_DISPLACEMENT_NODE_UX_BOTTOM = 142,
            I_EVT_DISPLACEMENT_NODE_UX_TOP = 143,
            I_EVT_DISPLACEMENT_NODE_UY = 144,
            I_EVT_DISPLACEMENT_NODE_UY_BOTTOM = 145,
            I_EVT_DISPLACEMENT_NODE_UY_TOP = 146,
            I_EVT_DISPLACEMENT_NODE_UZ = 147,
            I_EVT_DISPLACEMENT_NODE_UZ_BOTTOM = 148,
            I_EVT_DISPLACEMENT_NODE_UZ_TOP = 149,
            I_EVT_DISPLACEMENT_NODE_RX = 150,
            I_EVT_DISPLACEMENT_NODE_RX_BOTTOM = 151,
            I_EVT_DISPLACEMENT_NODE_RX_TOP = 152,
            I_EVT_DISPLACEMENT_NODE_RY = 153,
            I_EVT_DISPLACEMENT_NODE_RY_BOTTOM = 154,
            I_EVT_DISPLACEMENT_NODE_RY_TOP = 155,
            I_EVT_DISPLACEMENT_NODE_RZ = 156,
            I_EVT_DISPLACEMENT_NODE_RZ_BOTTOM = 157,
            I_EVT_DISPLACEMENT_NODE_RZ_TOP = 158,
            /// <summary>
            /// Bar displacement triplets run from 161 to 169 and are measured with
            /// I_UT_BAR_DISPLACEMENT. This block has no R members: bar rotations have their own
            /// block, at 190.
            /// </summary>
            I_EVT_DISPLACEMENT_BAR_UX = 161,
            I_EVT_DISPLACEMENT_BAR_UX_BOTTOM = 162,
            I_EVT_DISPLACEMENT_BAR_UX_TOP = 163,
            I_EVT_DISPLACEMENT_BAR_UY = 164,
            I_EVT_DISPLACEMENT_BAR_UY_BOTTOM = 165,
            I_EVT_DISPLACEMENT_BAR_UY_TOP = 166,
            I_EVT_DISPLACEMENT_BAR_UZ = 167,
            I_EVT_DISPLACEMENT_BAR_UZ_BOTTOM = 168,
            I_EVT_DISPLACEMENT_BAR_UZ_TOP = 169,
            /// <summary>
            /// Bar internal force triplets run from 170 to 187. For example, an id of 175 is
            /// I_EVT_FORCE_BAR_FY_TOP. GetResultFromIdEnvelope reduces it to 173,
            /// I_EVT_FORCE_BAR_FY, and GetEnvelopeTypeFromPhysical reports I_ENV_TOP for it.
            /// </summary>
            I_EVT_FORCE_BAR_FX = 170,
            I_EVT_FORCE_BAR_FX_BOTTOM = 171,
            I_EVT_FORCE_BAR_FX_TOP = 172,
            I_EVT_FORCE_BAR_FY = 173,
            I_EVT_FORCE_BAR_FY_BOTTOM = 174,
            I_EVT_FORCE_BAR_FY_TOP = 175,
            I_EVT_FORCE_BAR_FZ = 176,
            I_EVT_FORCE_BAR_FZ_BOTTOM = 177,
            I_EVT_FORCE_BAR_FZ_TOP = 178,
            I_EVT_FORCE_BAR_MX = 179,
            I_EVT_FORCE_BAR_MX_BOTTOM = 180,
            I_EVT_FORCE_BAR_MX_TOP = 181,
            I_EVT_FORCE_BAR_MY = 182,
            I_EVT_FORCE_BAR_MY_BOTTOM = 183,
            I_EVT_FORCE_BAR_MY_TOP = 184,
            I_EVT_FORCE_BAR_MZ = 185,
            I_EVT_FORCE_BAR_MZ_BOTTOM = 186,
            I_EVT_FORCE_BAR_MZ_TOP = 187,
            /// <summary>
            /// Bar rotation triplets run from 190 to 198. Neither envelope switch lists their
            /// _BOTTOM or _TOP members, so for ids 191, 192 and so on, GetResultFromIdEnvelope
            /// returns I_NULL and GetEnvelopeTypeFromPhysical returns I_ENV_UNKNOWN.
            /// </summary>
            I_EVT_ROTATION_BAR_RX = 190,
            I_EVT_ROTATION_BAR_RX_BOTTOM = 191,
            I_EVT_ROTATION_BAR_RX_TOP = 192,
            I_EVT_ROTATION_BAR_RY = 193,
            I_EVT_ROTATION_BAR_RY_BOTTOM = 194,
            I_EVT_ROTATION_BAR_RY_TOP = 195,
            I_EVT_ROTATION_BAR_RZ = 196,
            I_EVT_ROTATION_BAR_RZ_BOTTOM = 197,
            I_EVT_ROTATION_BAR_RZ_TOP = 198,

            /// <summary>
            /// These two are single codes with no side variants. They appear in the bar name tables
            /// and in PhysicaName, but not in PhysicalMeasure or in any group list, so a measure
            /// lookup for them finds nothing.
            /// </summary>
            I_BAR_REACTION_KY = 199,
            I_BAR_REACTION_KZ = 200,
            /// <summary>
            /// Bar stress triplets run from 210 to 236, nine families in all. The base members take
            /// their names from LinearResultType.ToString, such as "BarStressSMax", while their
            /// variants use fixed strings such as "Smax_Bottom".
            /// </summary>
            I_EVT_STRESS_BAR_SMAX = 210,
            I_EVT_STRESS_BAR_SMAX_BOTTOM = 211,
            I_EVT_STRESS_BAR_SMAX_TOP = 212,
            I_EVT_STRESS_BAR_SMIN = 213,
            I_EVT_STRESS_BAR_SMIN_BOTTOM = 214,
            I_EVT_STRESS_BAR_SMIN_TOP = 215,
            I_EVT_STRESS_BAR_SMAX_MY = 216,
            I_EVT_STRESS_BAR_SMAX_MY_BOTTOM = 217,
            I_EVT_STRESS_BAR_SMAX_MY_TOP = 218,
            I_EVT_STRESS_BAR_SMAX_MZ = 219,
            I_EVT_STRESS_BAR_SMAX_MZ_BOTTOM = 220,
            I_EVT_STRESS_BAR_SMAX_MZ_TOP = 221,
            I_EVT_STRESS_BAR_SMIN_MY = 222,
            I_EVT_STRESS_BAR_SMIN_MY_BOTTOM = 223,
            I_EVT_STRESS_BAR_SMIN_MY_TOP = 224,
            I_EVT_STRESS_BAR_SMIN_MZ = 225,
            I_EVT_STRESS_BAR_SMIN_MZ_BOTTOM = 226,
            I_EVT_STRESS_BAR_SMIN_MZ_TOP = 227,
            I_EVT_STRESS_BAR_SFX = 228,
            I_EVT_STRESS_BAR_SFX_BOTTOM = 229,
            I_EVT_STRESS_BAR_SFX_TOP = 230,
            I_EVT_STRESS_BAR_SHEAR_Y = 231,
            I_EVT_STRESS_BAR_SHEAR_Y_BOTTOM = 232,
            I_EVT_STRESS_BAR_SHEAR_Y_TOP = 233,
            I_EVT_STRESS_BAR_SHEAR_Z = 234,
            I_EVT_STRESS_BAR_SHEAR_Z_BOTTOM = 235,
            I_EVT_STRESS_BAR_SHEAR_Z_TOP = 236,

            /// <summary>
            /// Surface membrane force and moment triplets run from 492 to 509. No members are
            /// declared for 510 to 518. Casting such a number to EPhysical still succeeds in C# and
            /// yields an unnamed value, which every switch here sends to its default branch.
            /// </summary>
            I_FRT_DETAILED_NXX = 492,
            I_FRT_DETAILED_NXX_BOTTOM = 493,
            I_FRT_DETAILED_NXX_TOP = 494,
            I_FRT_DETAILED_NYY = 495,
            I_FRT_DETAILED_NYY_BOTTOM = 496,
            I_FRT_DETAILED_NYY_TOP = 497,
            I_FRT_DETAILED_NXY = 498,
            I_FRT_DETAILED_NXY_BOTTOM = 499,
            I_FRT_DETAILED_NXY_TOP = 500,
            I_FRT_DETAILED_MXX = 501,
            I_FRT_DETAILED_MXX_BOTTOM = 502,
            I_FRT_DETAILED_MXX_TOP = 503,
            I_FRT_DETAILED_MYY = 504,
            I_FRT_DETAILED_MYY_BOTTOM = 505,
            I_FRT_DETAILED_MYY_TOP = 506,
            I_FRT_DETAILED_MXY = 507,
            I_FRT_DETAILED_MXY_BOTTOM = 508,
            I_FRT_DETAILED_MXY_TOP = 509,

            /// <summary>
            /// The surface Q, S and T triplets continue from 519 to 539 without gaps. The Q members
            /// are measured with I_UT_LINEAR_FORCE and the S and T members with I_UT_LINEAR_STRESS.
            /// </summary>
            I_FRT_DETAILED_QXX = 519,
            I_FRT_DETAILED_QXX_BOTTOM = 520,
            I_FRT_DETAILED_QXX_TOP = 521,
            I_FRT_DETAILED_QYY = 522,
            I_FRT_DETAILED_QYY_BOTTOM = 523,
            I_FRT_DETAILED_QYY_TOP = 524,
            I_FRT_DETAILED_SXX = 525,
            I_FRT_DETAILED_SXX_BOTTOM = 526,
            I_FRT_DETAILED_SXX_TOP = 527,
            I_FRT_DETAILED_SYY = 528,
            I_FRT_DETAILED_SYY_BOTTOM = 529,
            I_FRT_DETAILED_SYY_TOP = 530,
            I_FRT_DETAILED_SXY = 531,
            I_FRT_DETAILED_SXY_BOTTOM = 532,
            I_FRT_DETAILED_SXY_TOP = 533,
            I_FRT_DETAILED_TXX = 534,
            I_FRT_DETAILED_TXX_BOTTOM = 535,
            I_FRT_DETAILED_TXX_TOP = 536,
            I_FRT_DETAILED_TYY = 537,
            I_FRT_DETAILED_TYY_BOTTOM = 538,
            I_FRT_DETAILED_TYY_TOP = 539,

            /// <summary>
            /// LTD load and reduction codes, with no side variants. Each belongs to exactly one LTD
            /// group list, and I_LTD_REDUCTION_PERCENTAGE is the only one reached in the bar name
            /// table through a literal string instead of an enum ToString.
            /// </summary>
            I_LTD_LOAD_BAR_FZ = 902,
            I_LTD_POINT_LOAD_BAR_FZ = 1002,
            I_LTD_REDUCTION_FACTORS = 1003,
            I_LTD_REDUCTION_PERCENTAGE = 1004,

            /// <summary>
            /// I_LTD_REACTIONS_LINEAR is reached from BarReactionsLinear in the bar table and from
            /// SurfaceReactionsLinear in the surface table, and it maps back to both of them in the
            /// two reverse tables. I_LTD_REACTIONS_POINT has no key in either forward table, and it
            /// maps to SurfaceReactionFz in the surface reverse table.
            /// </summary>
            I_LTD_REACTIONS_POINT = 1005,
            I_LTD_REACTIONS_LINEAR = 1006,
            I_LTD_LOAD_SURF_FZ = 1012,
            I_LTD_POINT_LOAD_SURF_FZ = 1015,

            /// <summary>
            /// The three principal UG codes appear only in PhysicalMeasure, as
            /// I_UT_SURFACE_NODE_DISPLACEMENT, and in PhysicaName, as "UX", "UY" and "UZ". No group
            /// list or Revit result table holds them.
            /// </summary>
            I_FRT_PRINCIPAL_UGX = 1302,
            I_FRT_PRINCIPAL_UGY = 1303,
            I_FRT_PRINCIPAL_UGZ = 1304,
            /// <summary>
            /// Surface node displacement triplets run from 1501 to 1509. Their names carry a "Node"
            /// prefix, such as "NodeUx_Top", so they differ from the bar names "Ux" and "Ux_Top".
            /// </summary>
            I_FRT_DISPLACEMENT_NODE_UX = 1501,
            I_FRT_DISPLACEMENT_NODE_UX_BOTTOM = 1502,
            I_FRT_DISPLACEMENT_NODE_UX_TOP = 1503,
            I_FRT_DISPLACEMENT_NODE_UY = 1504,
            I_FRT_DISPLACEMENT_NODE_UY_BOTTOM = 1505,
            I_FRT_DISPLACEMENT_NODE_UY_TOP = 1506,
            I_FRT_DISPLACEMENT_NODE_UZ = 1507,
            I_FRT_DISPLACEMENT_NODE_UZ_BOTTOM = 1508,
            I_FRT_DISPLACEMENT_NODE_UZ_TOP = 1509,
            /// <summary>
            /// Soil reaction KZ is a key in both surface tables, but it has no group list, measure
            /// or display name.
            /// </summary>
            I_FRT_DETAILED_SOIL_REACTION_KZ = 1510,

            /// <summary>
            /// The surface area codes 2001 to 2004 do not follow the triplet rule. Top and bottom
            /// are separate codes with no base, in the order AX_TOP, AY_TOP, AX_BOTTOM, AY_BOTTOM.
            /// The envelope switches do not list them, so their side shows only in the name, such
            /// as "AxxTop".
            /// </summary>
            I_AREA_AX_TOP = 2001,
            I_AREA_AY_TOP = 2002,
            I_AREA_AX_BOTTOM = 2003,
            I_AREA_AY_BOTTOM = 2004,
            /// <summary>
            /// Bar reinforcement codes 3001 to 3005. All except I_REINF_BAR_TRANS_DENSITY are
            /// measured with I_UT_REINF_AREA_BAR. The side words in the first four are part of the
            /// base code itself, not envelope variants.
            /// </summary>
            I_REINF_BAR_AS_BOTTOM = 3001,
            I_REINF_BAR_AS_TOP = 3002,
            I_REINF_BAR_AS_LEFT = 3003,
            I_REINF_BAR_AS_RIGHT = 3004,
            I_REINF_BAR_TRANS_DENSITY = 3005,
            /// <summary>
            /// I_RES_DEFORMATION is the only member of the deformation group and maps to
            /// I_UT_DEFORMATION. The four I_RES_OTHER codes map to the four I_UT_OTHER measures,
            /// but they have no display name and belong to no group list.
            /// </summary>
            I_RES_DEFORMATION = 3500,
            I_RES_OTHER_NODE = 4000,
            I_RES_OTHER_BAR = 5000,
            I_RES_OTHER_SURF = 6000,
            I_RES_OTHER_SCALAR = 7000,
        }

        /// <summary>
        /// Negative codes in sign-ordered pairs: each odd magnitude is a TOP member and the next
        /// even one its BOTTOM, as with -3 and -4. Neither helper below reads or returns this enum;
        /// they use EEnvelopeType.
        /// </summary>
        public enum EEnvelope
        {
            I_ENV_NULL = 0,
            I_ENV_SIMPLECASE_TOP = -1,
            I_ENV_SIMPLECASE_BOTTOM = -2,
            I_ENV_COMBINATION_ULS_TOP = -3,
            I_ENV_COMBINATION_ULS_BOTTOM = -4,
            I_ENV_COMBINATION_SLS_TOP = -5,
            I_ENV_COMBINATION_SLS_BOTTOM = -6,
        }

        /// <summary>
        /// Return type of GetEnvelopeTypeFromPhysical. The members are implicitly 0, 1 and 2, so
        /// I_ENV_UNKNOWN is also the default of the type and the method's starting value.
        /// </summary>
        public enum EEnvelopeType
        {
            I_ENV_UNKNOWN,
            I_ENV_BOTTOM,
            I_ENV_TOP
        }

        /// <summary>
        /// Maps each group to its physical codes, with the list order as written. Besides the
        /// reaction triplets, the reactions list carries the node displacement and rotation
        /// triplets. The bar list carries the bar reinforcement codes, and the surface list carries
        /// the four area codes. The Physical property returns this same dictionary and its lists,
        /// not copies, so a change made through it is seen by every caller.
        /// </summary>
        private static Dictionary<EGroup, List<EPhysical>> physical = new Dictionary<EGroup, List<EPhysical>>()
        {
            { EGroup.I_VG_RESULT_BAR, new List<EPhysical>()
                {EPhysical.I_EVT_FORCE_BAR_FX, EPhysical.I_EVT_FORCE_BAR_FX_BOTTOM,
                    EPhysical.I_EVT_FORCE_BAR_FX_TOP,  EPhysical.I_EVT_FORCE_BAR_FY,
                    EPhysical.I_EVT_FORCE_BAR_FY_BOTTOM,  EPhysical.I_EVT_FORCE_BAR_FY_TOP,
                    EPhysical.I_EVT_FORCE_BAR_FZ,  EPhysical.I_EVT_FORCE_BAR_FZ_BOTTOM,
                    EPhysical.I_EVT_FORCE_BAR_FZ_TOP, EPhysical.I_EVT_FORCE_BAR_MX, 
                    EPhysical.I_EVT_FORCE_BAR_MX_BOTTOM,  EPhysical.I_EVT_FORCE_BAR_MX_TOP,
                    EPhysical.I_EVT_FORCE_BAR_MY ,  EPhysical.I_EVT_FORCE_BAR_MY_BOTTOM,
                    EPhysical.I_EVT_FORCE_BAR_MY_TOP, EPhysical.I_EVT_FORCE_BAR_MZ, 
                    EPhysical.I_EVT_FORCE_BAR_MZ_BOTTOM, EPhysical.I_EVT_FORCE_BAR_MZ_TOP,
                    EPhysical.I_EVT_DISPLACEMENT_BAR_UX, EPhysical.I_EVT_DISPLACEMENT_BAR_UX_BOTTOM,
                    EPhysical.I_EVT_DISPLACEMENT_BAR_UX_TOP,  EPhysical.I_EVT_DISPLACEMENT_BAR_UY ,
                    EPhysical.I_EVT_DISPLACEMENT_BAR_UY_BOTTOM,  EPhysical.I_EVT_DISPLACEMENT_BAR_UY_TOP ,
                    EPhysical.I_EVT_DISPLACEMENT_BAR_UZ,  EPhysical.I_EVT_DISPLACEMENT_BAR_UZ_BOTTOM,
                    EPhysical.I_EVT_DISPLACEMENT_BAR_UZ_TOP, EPhysical.I_EVT_ROTATION_BAR_RX, 
                    EPhysical.I_EVT_ROTATION_BAR_RX_BOTTOM,  EPhysical.I_EVT_ROTATION_BAR_RX_TOP ,
                    EPhysical.I_EVT_ROTATION_BAR_RY, EPhysical.I_EVT_ROTATION_BAR_RY_BOTTOM,
                    EPhysical.I_EVT_ROTATION_BAR_RY_TOP,  EPhysical.I_EVT_ROTATION_BAR_RZ, 
                    EPhysical.I_EVT_ROTATION_BAR_RZ_BOTTOM,  EPhysical.I_EVT_ROTATION_BAR_RZ_TOP, 
                    EPhysical.I_EVT_STRESS_BAR_SMAX, EPhysical.I_EVT_STRESS_BAR_SMAX_BOTTOM, 
                    EPhysical.I_EVT_STRESS_BAR_SMAX_TOP,  EPhysical.I_EVT_STRESS_BAR_SMIN,
                    EPhysical.I_EVT_STRESS_BAR_SMIN_BOTTOM,  EPhysical.I_EVT_STRESS_BAR_SMIN_TOP, 
                    EPhysical.I_EVT_STRESS_BAR_SMAX_MY,  EPhysical.I_EVT_STRESS_BAR_SMAX_MY_BOTTOM,
                    EPhysical.I_EVT_STRESS_BAR_SMAX_MY_TOP, EPhysical.I_EVT_STRESS_BAR_SMAX_MZ, 
                    EPhysical.I_EVT_STRESS_BAR_SMAX_MZ_BOTTOM,  EPhysical.I_EVT_STRESS_BAR_SMAX_MZ_TOP,
                    EPhysical.I_EVT_STRESS_BAR_SMIN_MY, EPhysical.I_EVT_STRESS_BAR_SMIN_MY_BOTTOM,
                    EPhysical.I_EVT_STRESS_BAR_SMIN_MY_TOP,  EPhysical.I_EVT_STRESS_BAR_SMIN_MZ, 
                    EPhysical.I_EVT_STRESS_BAR_SMIN_MZ_BOTTOM,  EPhysical.I_EVT_STRESS_BAR_SMIN_MZ_TOP,
                    EPhysical.I_EVT_STRESS_BAR_SFX,  EPhysical.I_EVT_STRESS_BAR_SFX_BOTTOM,
                    EPhysical.I_EVT_STRESS_BAR_SFX_TOP,  EPhysical.I_EVT_STRESS_BAR_SHEAR_Y,
                    EPhysical.I_EVT_STRESS_BAR_SHEAR_Y_BOTTOM, EPhysical.I_EVT_STRESS_BAR_SHEAR_Y_TOP, 
                    EPhysical.I_EVT_STRESS_BAR_SHEAR_Z, EPhysical.I_EVT_STRESS_BAR_SHEAR_Z_BOTTOM,
                    EPhysical.I_EVT_STRESS_BAR_SHEAR_Z_TOP, EPhysical.I_REINF_BAR_AS_BOTTOM, 
                    EPhysical.I_REINF_BAR_AS_TOP, EPhysical.I_REINF_BAR_AS_LEFT, EPhysical.I_REINF_BAR_AS_RIGHT,
                    EPhysical.I_REINF_BAR_TRANS_DENSITY
                }
            },
            { EGroup.I_VG_RESULT_SURFACE, new List<EPhysical>()
                {EPhysical.I_FRT_DETAILED_NXX, EPhysical.I_FRT_DETAILED_NXX_BOTTOM, EPhysical.I_FRT_DETAILED_NXX_TOP, 
                    EPhysical.I_FRT_DETAILED_NYY, EPhysical.I_FRT_DETAILED_NYY_BOTTOM, EPhysical.I_FRT_DETAILED_NYY_TOP, 
                    EPhysical.I_FRT_DETAILED_NXY, EPhysical.I_FRT_DETAILED_NXY_BOTTOM,  EPhysical.I_FRT_DETAILED_NXY_TOP,
                    EPhysical.I_FRT_DETAILED_MXX,  EPhysical.I_FRT_DETAILED_MXX_BOTTOM, EPhysical.I_FRT_DETAILED_MXX_TOP,
                    EPhysical.I_FRT_DETAILED_MYY,  EPhysical.I_FRT_DETAILED_MYY_BOTTOM,  EPhysical.I_FRT_DETAILED_MYY_TOP,
                    EPhysical.I_FRT_DETAILED_MXY,  EPhysical.I_FRT_DETAILED_MXY_BOTTOM,  EPhysical.I_FRT_DETAILED_MXY_TOP,
                    EPhysical.I_FRT_DETAILED_QXX,  EPhysical.I_FRT_DETAILED_QXX_BOTTOM,  EPhysical.I_FRT_DETAILED_QXX_TOP,
                    EPhysical.I_FRT_DETAILED_QYY,  EPhysical.I_FRT_DETAILED_QYY_BOTTOM,  EPhysical.I_FRT_DETAILED_QYY_TOP,
                    EPhysical.I_FRT_DISPLACEMENT_NODE_UX,  EPhysical.I_FRT_DISPLACEMENT_NODE_UX_BOTTOM, EPhysical.I_FRT_DISPLACEMENT_NODE_UX_TOP,
                    EPhysical.I_FRT_DISPLACEMENT_NODE_UY,  EPhysical.I_FRT_DISPLACEMENT_NODE_UY_BOTTOM,  EPhysical.I_FRT_DISPLACEMENT_NODE_UY_TOP,
                    EPhysical.I_FRT_DISPLACEMENT_NODE_UZ,  EPhysical.I_FRT_DISPLACEMENT_NODE_UZ_BOTTOM,   EPhysical.I_FRT_DISPLACEMENT_NODE_UZ_TOP,
                     EPhysical.I_FRT_DETAILED_SXX,  EPhysical.I_FRT_DETAILED_SXX_BOTTOM, EPhysical.I_FRT_DETAILED_SXX_TOP,
                    EPhysical.I_FRT_DETAILED_SYY, EPhysical.I_FRT_DETAILED_SYY_BOTTOM, EPhysical.I_FRT_DETAILED_SYY_TOP,
                    EPhysical.I_FRT_DETAILED_SXY, EPhysical.I_FRT_DETAILED_SXY_BOTTOM, EPhysical.I_FRT_DETAILED_SXY_TOP,
                    EPhysical.I_FRT_DETAILED_TXX, EPhysical.I_FRT_DETAILED_TXX_BOTTOM, EPhysical.I_FRT_DETAILED_TXX_TOP,
                    EPhysical.I_FRT_DETAILED_TYY, EPhysical.I_FRT_DETAILED_TYY_BOTTOM, EPhysical.I_FRT_DETAILED_TYY_TOP,
                    EPhysical.I_AREA_AX_BOTTOM, EPhysical.I_AREA_AX_TOP, EPhysical.I_AREA_AY_BOTTOM, EPhysical.I_AREA_AY_TOP
                }
            },
            { EGroup.I_VG_REACTIONS, new List<EPhysical>()
                {EPhysical.I_EVT_REACTION_FX,EPhysical.I_EVT_REACTION_FX_BOTTOM,EPhysical.I_EVT_REACTION_FX_TOP,
                    EPhysical.I_EVT_REACTION_FY,EPhysical.I_EVT_REACTION_FY_BOTTOM,EPhysical.I_EVT_REACTION_FY_TOP,
                    EPhysical.I_EVT_REACTION_FZ,EPhysical.I_EVT_REACTION_FZ_BOTTOM,EPhysical.I_EVT_REACTION_FZ_TOP,
                    EPhysical.I_EVT_REACTION_MX,EPhysical.I_EVT_REACTION_MX_BOTTOM,EPhysical.I_EVT_REACTION_MX_TOP,
                    EPhysical.I_EVT_REACTION_MY,EPhysical.I_EVT_REACTION_MY_BOTTOM,EPhysical.I_EVT_REACTION_MY_TOP,
                    EPhysical.I_EVT_REACTION_MZ,EPhysical.I_EVT_REACTION_MZ_BOTTOM,EPhysical.I_EVT_REACTION_MZ_TOP,
                    EPhysical.I_EVT_DISPLACEMENT_NODE_UX,EPhysical.I_EVT_DISPLACEMENT_NODE_UX_BOTTOM,EPhysical.I_EVT_DISPLACEMENT_NODE_UX_TOP,
                    EPhysical.I_EVT_DISPLACEMENT_NODE_UY,EPhysical.I_EVT_DISPLACEMENT_NODE_UY_BOTTOM,EPhysical.I_EVT_DISPLACEMENT_NODE_UY_TOP,
                    EPhysical.I_EVT_DISPLACEMENT_NODE_UZ,EPhysical.I_EVT_DISPLACEMENT_NODE_UZ_BOTTOM,EPhysical.I_EVT_DISPLACEMENT_NODE_UZ_TOP,
                    EPhysical.I_EVT_DISPLACEMENT_NODE_RX,EPhysical.I_EVT_DISPLACEMENT_NODE_RX_BOTTOM,EPhysical.I_EVT_DISPLACEMENT_NODE_RX_TOP,
                    EPhysical.I_EVT_DISPLACEMENT_NODE_RY,EPhysical.I_EVT_DISPLACEMENT_NODE_RY_BOTTOM,EPhysical.I_EVT_DISPLACEMENT_NODE_RY_TOP,
                    EPhysical.I_EVT_DISPLACEMENT_NODE_RZ,EPhysical.I_EVT_DISPLACEMENT_NODE_RZ_BOTTOM,EPhysical.I_EVT_DISPLACEMENT_NODE_RZ_TOP,
                }
            },
            { EGroup.I_VG_RESULT_DEFORMATION, new List<EPhysical>()
                {EPhysical.I_RES_DEFORMATION}
            },
            { EGroup.I_VG_LTD_BAR, new List<EPhysical>()
                {EPhysical.I_LTD_LOAD_BAR_FZ, EPhysical.I_LTD_POINT_LOAD_BAR_FZ}
            },
            { EGroup.I_VG_LTD_SURF, new List<EPhysical>()
                {EPhysical.I_LTD_LOAD_SURF_FZ, EPhysical.I_LTD_POINT_LOAD_SURF_FZ}
            },
            { EGroup.I_VG_LTD_LIVE_LOAD_REDUCTION, new List<EPhysical>()
                {EPhysical.I_LTD_REDUCTION_FACTORS, EPhysical.I_LTD_REDUCTION_PERCENTAGE}
            },
            { EGroup.I_VG_LTD_REACTIONS, new List<EPhysical>()
                {EPhysical.I_LTD_REACTIONS_POINT, EPhysical.I_LTD_REACTIONS_LINEAR}
            },
        };

        /// <summary>
        /// Result family to EPhysical for linear elements.
        /// </summary>
        private static Dictionary<string, EPhysical> resultBarToPhysical = new Dictionary<string, EPhysical>()
        {
            {LinearResultType.BarForceFx.ToString(), EPhysical.I_EVT_FORCE_BAR_FX},
            {LinearResultType.BarForceFy.ToString(), EPhysical.I_EVT_FORCE_BAR_FY},
            {LinearResultType.BarForceFz.ToString(), EPhysical.I_EVT_FORCE_BAR_FZ},
            {LinearResultType.BarForceMx.ToString(), EPhysical.I_EVT_FORCE_BAR_MX},
            {LinearResultType.BarForceMy.ToString(), EPhysical.I_EVT_FORCE_BAR_MY},
            {LinearResultType.BarForceMz.ToString(), EPhysical.I_EVT_FORCE_BAR_MZ},
            {LinearResultType.BarDisplacementUx.ToString(), EPhysical.I_EVT_DISPLACEMENT_BAR_UX},
            {LinearResultType.BarDisplacementUy.ToString(), EPhysical.I_EVT_DISPLACEMENT_BAR_UY},
            {LinearResultType.BarDisplacementUz.ToString(), EPhysical.I_EVT_DISPLACEMENT_BAR_UZ},
            {LinearResultType.BarRotationRx.ToString(), EPhysical.I_EVT_ROTATION_BAR_RX},
            {LinearResultType.BarRotationRy.ToString(), EPhysical.I_EVT_ROTATION_BAR_RY},
            {LinearResultType.BarRotationRz.ToString(), EPhysical.I_EVT_ROTATION_BAR_RZ},
            {LinearResultType.BarReinforcementAsPz_Top.ToString(), EPhysical.I_REINF_BAR_AS_TOP},
            {LinearResultType.BarReinforcementAsPz_Bottom.ToString(), EPhysical.I_REINF_BAR_AS_BOTTOM},
            {LinearResultType.BarReinforcementAsLeft.ToString(), EPhysical.I_REINF_BAR_AS_LEFT},
            {LinearResultType.BarReinforcementAsRight.ToString(), EPhysical.I_REINF_BAR_AS_RIGHT},
            {LinearResultType.BarReinforcementTransDensity.ToString(), EPhysical.I_REINF_BAR_TRANS_DENSITY},
            {LinearResultType.BarReactionKy.ToString(), EPhysical.I_BAR_REACTION_KY},
            {LinearResultType.BarReactionKz.ToString(), EPhysical.I_BAR_REACTION_KZ},
            {LinearResultType.BarStressSMax.ToString(), EPhysical.I_EVT_STRESS_BAR_SMAX},
            {LinearResultType.BarStressSMin.ToString(), EPhysical.I_EVT_STRESS_BAR_SMIN},
            {LinearResultType.BarStressSMaxMy.ToString(), EPhysical.I_EVT_STRESS_BAR_SMAX_MY},
            {LinearResultType.BarStressSmaxMz.ToString(), EPhysical.I_EVT_STRESS_BAR_SMAX_MZ},
            {LinearResultType.BarStressSminMy.ToString(), EPhysical.I_EVT_STRESS_BAR_SMIN_MY},
            {LinearResultType.BarStressSminMz.ToString(), EPhysical.I_EVT_STRESS_BAR_SMIN_MZ},
            {LinearResultType.BarStressSFx.ToString(), EPhysical.I_EVT_STRESS_BAR_SFX},
            {LinearResultType.BarStressShearY.ToString(), EPhysical.I_EVT_STRESS_BAR_SHEAR_Y},
            {LinearResultType.BarStressShearZ.ToString(), EPhysical.I_EVT_STRESS_BAR_SHEAR_Z},
            {LinearResultType.BarReactionFx.ToString(), EPhysical.I_EVT_REACTION_FX},
            {LinearResultType.BarReactionFy.ToString(), EPhysical.I_EVT_REACTION_FY},
            {LinearResultType.BarReactionFz.ToString(), EPhysical.I_EVT_REACTION_FZ},
            {LinearResultType.BarReactionMx.ToString(), EPhysical.I_EVT_REACTION_MX},
            {LinearResultType.BarReactionMy.ToString(), EPhysical.I_EVT_REACTION_MY},
            {LinearResultType.BarReactionMz.ToString(), EPhysical.I_EVT_REACTION_MZ},
            {LinearResultType.BarReactionsLinear.ToString(), EPhysical.I_LTD_REACTIONS_LINEAR},
            {LinearResultType.BarLoadFz.ToString(), EPhysical.I_LTD_LOAD_BAR_FZ},
            {LinearResultType.BarPointLoadFz.ToString(), EPhysical.I_LTD_POINT_LOAD_BAR_FZ},
            {LinearResultType.BarReductionFactors.ToString(), EPhysical.I_LTD_REDUCTION_FACTORS},
            {"ReductionPercentage", EPhysical.I_LTD_REDUCTION_PERCENTAGE}
        };

        /// <summary>
        /// Result family to EPhysical for surface elements.
        /// </summary>
        private static Dictionary<string, EPhysical> resultSurfaceToPhysical = new Dictionary<string, EPhysical>()
        {
            {SurfaceResultType.DetailedNxx.ToString(), EPhysical.I_FRT_DETAILED_NXX},
            {SurfaceResultType.DetailedNyy.ToString(), EPhysical.I_FRT_DETAILED_NYY},
            {SurfaceResultType.DetailedNxy.ToString(), EPhysical.I_FRT_DETAILED_NXY},
            {SurfaceResultType.DetailedQxx.ToString(), EPhysical.I_FRT_DETAILED_QXX},
            {SurfaceResultType.DetailedQyy.ToString(), EPhysical.I_FRT_DETAILED_QYY},
            {SurfaceResultType.DetailedMxx.ToString(), EPhysical.I_FRT_DETAILED_MXX},
            {SurfaceResultType.DetailedMyy.ToString(), EPhysical.I_FRT_DETAILED_MYY},
            {SurfaceResultType.DetailedMxy.ToString(), EPhysical.I_FRT_DETAILED_MXY},
            {SurfaceResultType.DisplacementNodeUx.ToString(), EPhysical.I_FRT_DISPLACEMENT_NODE_UX},
            {SurfaceResultType.DisplacementNodeUy.ToString(), EPhysical.I_FRT_DISPLACEMENT_NODE_UY},
            {SurfaceResultType.DisplacementNodeUz.ToString(), EPhysical.I_FRT_DISPLACEMENT_NODE_UZ},
            {SurfaceResultType.DisplacementNodeRx.ToString(), EPhysical.I_EVT_DISPLACEMENT_NODE_RX},
            {SurfaceResultType.DisplacementNodeRy.ToString(), EPhysical.I_EVT_DISPLACEMENT_NODE_RY},
            {SurfaceResultType.DisplacementNodeRz.ToString(), EPhysical.I_EVT_DISPLACEMENT_NODE_RZ},
            {SurfaceResultType.AreaReinforcementAxTop.ToString(), EPhysical.I_AREA_AX_TOP},
            {SurfaceResultType.AreaReinforcementAxBottom.ToString(), EPhysical.I_AREA_AX_BOTTOM},
            {SurfaceResultType.AreaReinforcementAyTop.ToString(), EPhysical.I_AREA_AY_TOP},
            {SurfaceResultType.AreaReinforcementAyBottom.ToString(), EPhysical.I_AREA_AY_BOTTOM},
            {SurfaceResultType.DetailedSxx.ToString(), EPhysical.I_FRT_DETAILED_SXX},
            {SurfaceResultType.DetailedSyy.ToString(), EPhysical.I_FRT_DETAILED_SYY},
            {SurfaceResultType.DetailedSxy.ToString(), EPhysical.I_FRT_DETAILED_SXY},
            {SurfaceResultType.DetailedTxx.ToString(), EPhysical.I_FRT_DETAILED_TXX},
            {SurfaceResultType.DetailedTyy.ToString(), EPhysical.I_FRT_DETAILED_TYY},
            {SurfaceResultType.DetailedSoilReactionKz.ToString(), EPhysical.I_FRT_DETAILED_SOIL_REACTION_KZ},
            {SurfaceResultType.SurfaceReactionFx.ToString(), EPhysical.I_EVT_REACTION_FX},
            {SurfaceResultType.SurfaceReactionFy.ToString(), EPhysical.I_EVT_REACTION_FY},
            {SurfaceResultType.SurfaceReactionFz.ToString(), EPhysical.I_EVT_REACTION_FZ},
            {SurfaceResultType.SurfaceReactionMx.ToString(), EPhysical.I_EVT_REACTION_MX},
            {SurfaceResultType.SurfaceReactionMy.ToString(), EPhysical.I_EVT_REACTION_MY},
            {SurfaceResultType.SurfaceReactionMz.ToString(), EPhysical.I_EVT_REACTION_MZ},
            {SurfaceResultType.SurfaceLoadFz.ToString(), EPhysical.I_LTD_LOAD_SURF_FZ},
            {SurfaceResultType.SurfacePointLoadFz.ToString(), EPhysical.I_LTD_POINT_LOAD_SURF_FZ},
            {SurfaceResultType.SurfaceReactionsLinear.ToString(), EPhysical.I_LTD_REACTIONS_LINEAR}
        };

        /// <summary>
        /// Physical to corresponding Linear result enumeration value.
        /// </summary>
        private static Dictionary<EPhysical, LinearResultType> physicalToLinearResults = new Dictionary<EPhysical, LinearResultType>()
        {
            { EPhysical.I_EVT_FORCE_BAR_FX, LinearResultType.BarForceFx},
            { EPhysical.I_EVT_FORCE_BAR_FY, LinearResultType.BarForceFy},
            { EPhysical.I_EVT_FORCE_BAR_FZ, LinearResultType.BarForceFz},
            { EPhysical.I_EVT_FORCE_BAR_MX, LinearResultType.BarForceMx},
            { EPhysical.I_EVT_FORCE_BAR_MY, LinearResultType.BarForceMy},
            { EPhysical.I_EVT_FORCE_BAR_MZ, LinearResultType.BarForceMz},
            { EPhysical.I_EVT_DISPLACEMENT_BAR_UX, LinearResultType.BarDisplacementUx},
            { EPhysical.I_EVT_DISPLACEMENT_BAR_UY, LinearResultType.BarDisplacementUy},
            { EPhysical.I_EVT_DISPLACEMENT_BAR_UZ, LinearResultType.BarDisplacementUz},
            { EPhysical.I_EVT_ROTATION_BAR_RX, LinearResultType.BarRotationRx},
            { EPhysical.I_EVT_ROTATION_BAR_RY, LinearResultType.BarRotationRy},
            { EPhysical.I_EVT_ROTATION_BAR_RZ, LinearResultType.BarRotationRz},
            { EPhysical.I_REINF_BAR_AS_TOP, LinearResultType.BarReinforcementAsPz_Top},
            { EPhysical.I_REINF_BAR_AS_BOTTOM, LinearResultType.BarReinforcementAsPz_Bottom},
            { EPhysical.I_REINF_BAR_AS_LEFT, LinearResultType.BarReinforcementAsLeft},
           { EPhysical.I_REINF_BAR_AS_RIGHT, LinearResultType.BarReinforcementAsRight},
            { EPhysical.I_REINF_BAR_TRANS_DENSITY, LinearResultType.BarReinforcementTransDensity},
            { EPhysical.I_BAR_REACTION_KY, LinearResultType.BarReactionKy},
            { EPhysical.I_BAR_REACTION_KZ, LinearResultType.BarReactionKz},
            { EPhysical.I_EVT_STRESS_BAR_SMAX, LinearResultType.BarStressSMax},
            { EPhysical.I_EVT_STRESS_BAR_SMIN, LinearResultType.BarStressSMin},
            { EPhysical.I_EVT_STRESS_BAR_SMAX_MY, LinearResultType.BarStressSMaxMy},
            { EPhysical.I_EVT_STRESS_BAR_SMAX_MZ, LinearResultType.BarStressSmaxMz},
            { EPhysical.I_EVT_STRESS_BAR_SMIN_MY, LinearResultType.BarStressSminMy},
            { EPhysical.I_EVT_STRESS_BAR_SMIN_MZ, LinearResultType.BarStressSminMz},
            { EPhysical.I_EVT_STRESS_BAR_SFX, LinearResultType.BarStressSFx},
            { EPhysical.I_EVT_STRESS_BAR_SHEAR_Y, LinearResultType.BarStressShearY},
            { EPhysical.I_EVT_STRESS_BAR_SHEAR_Z, LinearResultType.BarStressShearZ},
            { EPhysical.I_EVT_REACTION_FX, LinearResultType.BarReactionFx},
            { EPhysical.I_EVT_REACTION_FY, LinearResultType.BarReactionFy},
            { EPhysical.I_EVT_REACTION_FZ, LinearResultType.BarReactionFz},
            { EPhysical.I_EVT_REACTION_MX, LinearResultType.BarReactionMx},
            { EPhysical.I_EVT_REACTION_MY, LinearResultType.BarReactionMy},
            { EPhysical.I_EVT_REACTION_MZ, LinearResultType.BarReactionMz},
            { EPhysical.I_LTD_REACTIONS_LINEAR, LinearResultType.BarReactionsLinear},
            { EPhysical.I_LTD_LOAD_BAR_FZ, LinearResultType.BarLoadFz},
            { EPhysical.I_LTD_POINT_LOAD_BAR_FZ, LinearResultType.BarPointLoadFz},
            { EPhysical.I_LTD_REDUCTION_FACTORS, LinearResultType.BarReductionFactors},
            { EPhysical.I_LTD_REDUCTION_PERCENTAGE, LinearResultType.BarReductionFactors },
        };

        /// <summary>
        /// Physical to SurfaceResultType conversion table.
        /// </summary>
        private static Dictionary<EPhysical, SurfaceResultType> physicalToSurfaceResults = new Dictionary<EPhysical, SurfaceResultType>()
        {
            { EPhysical.I_FRT_DETAILED_NXX, SurfaceResultType.DetailedNxx},
            { EPhysical.I_FRT_DETAILED_NYY, SurfaceResultType.DetailedNyy},
            { EPhysical.I_FRT_DETAILED_NXY, SurfaceResultType.DetailedNxy},
            { EPhysical.I_FRT_DETAILED_QXX, SurfaceResultType.DetailedQxx},
            { EPhysical.I_FRT_DETAILED_QYY, SurfaceResultType.DetailedQyy},
            { EPhysical.I_FRT_DETAILED_MXX, SurfaceResultType.DetailedMxx},
            { EPhysical.I_FRT_DETAILED_MYY, SurfaceResultType.DetailedMyy},
            { EPhysical.I_FRT_DETAILED_MXY, SurfaceResultType.DetailedMxy},
            { EPhysical.I_FRT_DISPLACEMENT_NODE_UX, SurfaceResultType.DisplacementNodeUx},
            { EPhysical.I_FRT_DISPLACEMENT_NODE_UY, SurfaceResultType.DisplacementNodeUy},
            { EPhysical.I_FRT_DISPLACEMENT_NODE_UZ, SurfaceResultType.DisplacementNodeUz},
            { EPhysical.I_EVT_DISPLACEMENT_NODE_RX, SurfaceResultType.DisplacementNodeRx},
            { EPhysical.I_EVT_DISPLACEMENT_NODE_RY, SurfaceResultType.DisplacementNodeRy},
            { EPhysical.I_EVT_DISPLACEMENT_NODE_RZ, SurfaceResultType.DisplacementNodeRz},
            { EPhysical.I_FRT_DETAILED_SXX, SurfaceResultType.DetailedSxx},
            { EPhysical.I_FRT_DETAILED_SYY, SurfaceResultType.DetailedSyy},
            { EPhysical.I_FRT_DETAILED_SXY, SurfaceResultType.DetailedSxy},
            { EPhysical.I_FRT_DETAILED_TXX, SurfaceResultType.DetailedTxx},
            { EPhysical.I_FRT_DETAILED_TYY, SurfaceResultType.DetailedTyy},
            { EPhysical.I_AREA_AX_TOP, SurfaceResultType.AreaReinforcementAxTop},
            { EPhysical.I_AREA_AX_BOTTOM, SurfaceResultType.AreaReinforcementAxBottom},
            { EPhysical.I_AREA_AY_TOP, SurfaceResultType.AreaReinforcementAyTop},
            { EPhysical.I_AREA_AY_BOTTOM, SurfaceResultType.AreaReinforcementAyBottom},
            { EPhysical.I_FRT_DETAILED_SOIL_REACTION_KZ, SurfaceResultType.DetailedSoilReactionKz},
            { EPhysical.I_EVT_REACTION_FX, SurfaceResultType.SurfaceReactionFx},
            { EPhysical.I_EVT_REACTION_FY, SurfaceResultType.SurfaceReactionFy},
            { EPhysical.I_EVT_REACTION_FZ, SurfaceResultType.SurfaceReactionFz},
            { EPhysical.I_EVT_REACTION_MX, SurfaceResultType.SurfaceReactionMx},
            { EPhysical.I_EVT_REACTION_MY, SurfaceResultType.SurfaceReactionMy},
            { EPhysical.I_EVT_REACTION_MZ, SurfaceResultType.SurfaceReactionMz},
            { EPhysical.I_LTD_REACTIONS_POINT, SurfaceResultType.SurfaceReactionFz},
            { EPhysical.I_LTD_LOAD_SURF_FZ, SurfaceResultType.SurfaceLoadFz},
            { EPhysical.I_LTD_POINT_LOAD_SURF_FZ, SurfaceResultType.SurfacePointLoadFz},
            { EPhysical.I_LTD_REACTIONS_LINEAR, SurfaceResultType.SurfaceReactionsLinear}
        };

        /// <summary>
        /// Acceptable units and conversion factor (compared to SI, e.g. m, N) for IMeasure.idMeasure
        /// </summary>
        private static Dictionary<int, Dictionary<string, double>> units = new Dictionary<int, Dictionary<string, double>>()
        {
            {
                (int) EMeasure.I_UT_DEFORMATION,
                new Dictionary<string, double>()
                {
                    { "m", 1 },
                    { "dm", 10 },
                    { "cm", 100 },
                    { "mm", 1000 },
                    { "ft", 3.280839895 },
                    { "in", 39.37007874 }
                }
            },
            {
                (int) EMeasure.I_UT_DISPLACEMENT,
                new Dictionary<string, double>()
                {
                    { "m", 1 },
                    { "dm", 10 },
                    { "cm", 100 },
                    { "mm", 1000 },
                    { "ft", 3.280839895 },
                    { "in", 39.37007874 }
                }
            },
            {
                (int) EMeasure.I_UT_BAR_DISPLACEMENT,
                new Dictionary<string, double>()
                {
                    { "m", 1 },
                    { "dm", 10 },
                    { "cm", 100 },
                    { "mm", 1000 },
                    { "ft", 3.280839895 },
                    { "in", 39.37007874 }
                }
            },
            {
                (int) EMeasure.I_UT_SURFACE_NODE_DISPLACEMENT,
                new Dictionary<string, double>()
                {
                    { "m", 1 },
                    { "dm", 10 },
                    { "cm", 100 },
                    { "mm", 1000 },
                    { "ft", 3.280839895 },
                    { "in", 39.37007874 }
                }
            },
            {
                (int) EMeasure.I_UT_ROTATION,
                new Dictionary<string, double>()
                {
                    { "rad", 1 },
                    { "°", 57.295779513 },
                    { "grad", 63.661977237 }
                }
            },
            {
                (int) EMeasure.I_UT_STRESS,
                new Dictionary<string, double>()
                {
                    { "Pa", 1e06 },
                    { "kPa", 1e3 },
                    { "MPa", 1e0 },
                    { "psi", 145.03773801 },
                    { "bar", 10 },
                    { "N/m²", 1e06 },
                    { "daN/m²", 1e5 },
                    { "kN/m²", 1e3 },
                    { "MN/m²", 1e0 },
                    { "kN/cm²", 0.09999999999999999 },
                    { "N/mm²", 1e0 },
                    { "kN/mm²", 1e-3 },
                    { "ksf", 20.885434273 },
                    { "kgf/m²", 101971.6213 },
                    { "Tf/m²", 101.97162130000001 },
                    { "psf", 20885.434273 },
                    { "ksi", 0.14503773801 }
                }
            },
            {
                (int) EMeasure.I_UT_REACTION_FORCE,
                new Dictionary<string, double>()
                {
                    { "N", 1 },
                    { "daN", 0.1 },
                    { "kN", 1e-3 },
                    { "MN", 1e-6 },
                    { "kip", 0.00022480894387 },
                    { "kgf", 0.1019716213 },
                    { "Tf", 0.0001019716213 },
                    { "lb", 0.22480894387 }
                }
            },
            {
                (int) EMeasure.I_UT_REACTION_MOMENT,
                new Dictionary<string, double>()
                {
                    { "N-m", 1 },
                    { "daN-m", 0.1 },
                    { "kN-m", 1e-3 },
                    { "MN-m", 1e-6 },
                    { "kip-ft", 0.0007375621518015117 },
                    { "kgf-m", 0.1019716213 },
                    { "Tf-m", 0.0001019716213 },
                    { "lb-ft", 0.7375621518015117 }
                }
            },
            {
                (int) EMeasure.I_UT_FORCE,
                new Dictionary<string, double>()
                {
                    { "N", 1 },
                    { "daN", 0.1 },
                    { "kN", 1e-3 },
                    { "MN", 1e-6 },
                    { "kip", 0.00022480894387 },
                    { "kgf", 0.1019716213 },
                    { "Tf", 0.0001019716213 },
                    { "lb", 0.22480894387 }
                }
            },
            {
                (int) EMeasure.I_UT_MOMENT,
                new Dictionary<string, double>()
                {
                    { "N-m", 1 },
                    { "daN-m", 0.1 },
                    { "kN-m", 1e-3 },
                    { "MN-m", 1e-6 },
                    { "kip-ft", 0.0007375621518015117 },
                    { "kgf-m", 0.1019716213 },
                    { "Tf-m", 0.0001019716213 },
                    { "lb-ft", 0.7375621518015117 }
                }
            },
            {
                (int) EMeasure.I_UT_LINEAR_FORCE,
                new Dictionary<string, double>()
                {
                    { "N/m", 1 },
                    { "daN/m", 0.1 },
                    { "kN/m", 1e-3 },
                    { "MN/m", 1e-6 },
                    { "kip/ft", 6.852176609185009e-05 },
                    { "kgf/m", 0.1019716213 },
                    { "Tf/m", 0.0001019716213 },
                    { "lb/ft", 0.06852176609185008 },
                    { "kip/in", 5.710147174320841e-06 }
                }
            },
            {
                (int) EMeasure.I_UT_LTD_LINEAR_BAR,
                new Dictionary<string, double>()
                {
                    { "N/m", 1 },
                    { "daN/m", 0.1 },
                    { "kN/m", 1e-3 },
                    { "MN/m", 1e-6 },
                    { "kip/ft", 6.852176609185009e-05 },
                    { "kgf/m", 0.1019716213 },
                    { "Tf/m", 0.0001019716213 },
                    { "lb/ft", 0.06852176609185008 },
                    { "kip/in", 5.710147174320841e-06 }
                }
            },
            {
                (int) EMeasure.I_UT_LTD_CONCENTRATED_BAR,
                new Dictionary<string, double>()
                {
                    { "N", 1 },
                    { "daN", 0.1 },
                    { "kN", 1e-3 },
                    { "MN", 1e-6 },
                    { "kip", 0.00022480894387 },
                    { "kgf", 0.1019716213 },
                    { "Tf", 0.0001019716213 },
                    { "lb", 0.22480894387 }
                }
            },
            {
                (int) EMeasure.I_UT_LTD_LINEAR_SURFACE,
                new Dictionary<string, double>()
                {
                    { "N/m", 1 },
                    { "daN/m", 0.1 },
                    { "kN/m", 1e-3 },
                    { "MN/m", 1e-6 },
                    { "kip/ft", 6.852176609185009e-05 },
                    { "kgf/m", 0.1019716213 },
                    { "Tf/m", 0.0001019716213 },
                    { "lb/ft", 0.06852176609185008 },
                    { "kip/in", 5.710147174320841e-06 }
                }
            },
            {
                (int) EMeasure.I_UT_LTD_CONCENTRATED_SURFACE,
                new Dictionary<string, double>()
                {
                    { "N", 1 },
                    { "daN", 0.1 },
                    { "kN", 1e-3 },
                    { "MN", 1e-6 },
                    { "kip", 0.00022480894387 },
                    { "kgf", 0.1019716213 },
                    { "Tf", 0.0001019716213 },
                    { "lb", 0.22480894387 }
                }
            },
            {
                (int) EMeasure.I_UT_LTD_REDUCTION_FACTOR,
                new Dictionary<string, double>()
                {
                    { "-", 1 }
                }
            },
            {
                (int) EMeasure.I_UT_LTD_REDUCTION_PERCENTAGE,
                new Dictionary<string, double>()
                {
                    { "%", 1 }
                }
            },
            {
                (int) EMeasure.I_UT_LTD_CONCENTRATED_REACTIONS,
                new Dictionary<string, double>()
                {
                    { "N", 1 },
                    { "daN", 0.1 },
                    { "kN", 1e-3 },
                    { "MN", 1e-6 },
                    { "kip", 0.00022480894387 },
                    { "kgf", 0.1019716213 },
                    { "Tf", 0.0001019716213 },
                    { "lb", 0.22480894387 }
                }
            },
            {
                (int) EMeasure.I_UT_LTD_LINEAR_REACTIONS,
                new Dictionary<string, double>()
                {
                    { "N/m", 1 },
                    { "daN/m", 0.1 },
                    { "kN/m", 1e-3 },
                    { "MN/m", 1e-6 },
                    { "kip/ft", 6.852176609185009e-05 },
                    { "kgf/m", 0.1019716213 },
                    { "Tf/m", 0.0001019716213 },
                    { "lb/ft", 0.06852176609185008 },
                    { "kip/in", 5.710147174320841e-06 }
                }
            },
            {
                (int) EMeasure.I_UT_LINEAR_MOMENT,
                new Dictionary<string, double>()
                {
                    { "N-m/m", 1 },
                    { "daN-m/m", 0.1 },
                    { "kN-m/m", 1e-3 },
                    { "MN-m/m", 1e-6 },
                    { "kip-ft/ft", 0.00022480894387 },
                    { "kgf-m/m", 0.1019716213 },
                    { "Tf-m/m", 0.0001019716213 },
                    { "lb-ft/ft", 0.22480894387 }
                }
            },
            {
                (int) EMeasure.I_UT_LINEAR_STRESS,
                new Dictionary<string, double>()
                {

                    { "Pa", 1e06 },
                    { "kPa", 1e3 },
                    { "MPa", 1e0 },
                    { "psi", 145.03773801 },
                    { "bar", 10 },
                    { "N/m²", 1e06 },
                    { "daN/m²", 1e5 },
                    { "kN/m²", 1e3 },
                    { "MN/m²", 1e0 },
                    { "kN/cm²", 0.09999999999999999 },
                    { "N/mm²", 1e0 },
                    { "kN/mm²", 1e-3 },
                    { "ksf", 20.885434273 },
                    { "kgf/m²", 101971.6213 },
                    { "Tf/m²", 101.97162130000001 },
                    { "psf", 20885.434273 },
                    { "ksi", 0.14503773801 }
                }
            },
            {
                (int) EMeasure.I_UT_REINF_AREA_BAR,
                new Dictionary<string, double>()
                {
                    { "SF", 10.7639104167 }, //m2
                    { "in²", 1550.0031000062 },
                    { "cm²", 10000 },
                    { "mm²", 1e06 }
                }
            },
            {
                (int) EMeasure.I_UT_REINF_AREA_SURFACE,
                new Dictionary<string, double>()
                {
                    { "ft²/ft", 3.280839895013123 },
                    { "in²/ft", 472.44094488188983 },
                    { "mm²/m", 1e06 },
                    { "cm²/m", 10000 },
                    { "m²/m", 1 }
                }
            },
            {
                (int) EMeasure.I_UT_REINF_TRANS_DENSITY,
                new Dictionary<string, double>()
                {
                    { "ft²/ft", 3.280839895013123 },
                    { "in²/ft", 472.44094488188983 },
                    { "mm²/m", 1e06 },
                    { "cm²/m", 10000 },
                    { "m²/m", 1 }
                }
            },
            {
                (int) EMeasure.I_UT_OTHER_BAR,
                new Dictionary<string, double>()
                {
                    { "m", 1 },
                    { "dm", 10 },
                    { "cm", 100 },
                    { "mm", 1000 },
                    { "ft", 3.280839895 },
                    { "in", 39.37007874 }
                }
            },
            {
                (int) EMeasure.I_UT_OTHER_SURFACE,
                new Dictionary<string, double>()
                {
                    { "N/m", 1 },
                    { "daN/m", 0.1 },
                    { "kN/m", 1e-3 },
                    { "MN/m", 1e-6 },
                    { "kip/ft", 6.852176609185009e-05 },
                    { "kgf/m", 0.1019716213 },
                    { "Tf/m", 0.0001019716213 },
                    { "lb/ft", 0.06852176609185008 },
                    { "kip/in", 5.710147174320841e-06 }
                }
            }
        };

        /// <summary>
        /// Physical values per result group.
        /// </summary>
        public static Dictionary<EGroup, List<EPhysical>> Physical => physical;

        /// <summary>
        /// Returns the same dictionary instance. It is keyed by the integer value of an EMeasure,
        /// and each entry maps a unit label to a factor that converts by multiplication from the
        /// table's base unit. For lengths the base is the metre, so 0.015 m times 1000 ("mm") gives
        /// 15. In both stress tables the factor 1 falls on "MPa", "MN/m²" and "N/mm²", so 2.5 times
        /// 1e3 ("kPa") gives 2500. Labels match by ordinal equality, so case and symbols such as
        /// "°" and "²" must match exactly.
        /// </summary>
        public static Dictionary<int, Dictionary<string, double>> Units => units;

        /// <summary>
        /// Physical to corresponding Measure enumeration value.
        /// </summary>
        private static Dictionary<EPhysical, EMeasure> physicalMeasure = new Dictionary<EPhysical, EMeasure>()
        {
            { EPhysical.I_RES_OTHER_BAR, EMeasure.I_UT_OTHER_BAR},
            { EPhysical.I_RES_OTHER_SURF, EMeasure.I_UT_OTHER_SURFACE},
            { EPhysical.I_RES_OTHER_NODE, EMeasure.I_UT_OTHER_VECTOR},
            { EPhysical.I_RES_OTHER_SCALAR, EMeasure.I_UT_OTHER_SCALAR},
            { EPhysical.I_RES_DEFORMATION, EMeasure.I_UT_DEFORMATION},
            { EPhysical.I_EVT_REACTION_FX, EMeasure.I_UT_REACTION_FORCE},
            { EPhysical.I_EVT_REACTION_FX_BOTTOM, EMeasure.I_UT_REACTION_FORCE},
            { EPhysical.I_EVT_REACTION_FX_TOP, EMeasure.I_UT_REACTION_FORCE},
            { EPhysical.I_EVT_REACTION_FY, EMeasure.I_UT_REACTION_FORCE},
            { EPhysical.I_EVT_REACTION_FY_BOTTOM, EMeasure.I_UT_REACTION_FORCE},
            { EPhysical.I_EVT_REACTION_FY_TOP, EMeasure.I_UT_REACTION_FORCE},
            { EPhysical.I_EVT_REACTION_FZ, EMeasure.I_UT_REACTION_FORCE},
            { EPhysical.I_EVT_REACTION_FZ_BOTTOM, EMeasure.I_UT_REACTION_FORCE},
            { EPhysical.I_EVT_REACTION_FZ_TOP, EMeasure.I_UT_REACTION_FORCE},
            { EPhysical.I_EVT_REACTION_MX, EMeasure.I_UT_REACTION_MOMENT},
            { EPhysical.I_EVT_REACTION_MX_BOTTOM, EMeasure.I_UT_REACTION_MOMENT},
            { EPhysical.I_EVT_REACTION_MX_TOP, EMeasure.I_UT_REACTION_MOMENT},
            { EPhysical.I_EVT_REACTION_MY, EMeasure.I_UT_REACTION_MOMENT},
            { EPhysical.I_EVT_REACTION_MY_BOTTOM, EMeasure.I_UT_REACTION_MOMENT},
            { EPhysical.I_EVT_REACTION_MY_TOP, EMeasure.I_UT_REACTION_MOMENT},
            { EPhysical.I_EVT_REACTION_MZ, EMeasure.I_UT_REACTION_MOMENT},
            { EPhysical.I_EVT_REACTION_MZ_BOTTOM, EMeasure.I_UT_REACTION_MOMENT},
            { EPhysical.I_EVT_REACTION_MZ_TOP, EMeasure.I_UT_REACTION_MOMENT},
            { EPhysical.I_EVT_DISPLACEMENT_NODE_UX, EMeasure.I_UT_DISPLACEMENT},
            { EPhysical.I_EVT_DISPLACEMENT_NODE_UX_BOTTOM, EMeasure.I_UT_DISPLACEMENT},
            { EPhysical.I_EVT_DISPLACEMENT_NODE_UX_TOP, EMeasure.I_UT_DISPLACEMENT},
            { EPhysical.I_EVT_DISPLACEMENT_NODE_UY, EMeasure.I_UT_DISPLACEMENT},
            { EPhysical.I_EVT_DISPLACEMENT_NODE_UY_BOTTOM, EMeasure.I_UT_DISPLACEMENT},
            { EPhysical.I_EVT_DISPLACEMENT_NODE_UY_TOP, EMeasure.I_UT_DISPLACEMENT},
            { EPhysical.I_EVT_DISPLACEMENT_NODE_UZ, EMeasure.I_UT_DISPLACEMENT},
            { EPhysical.I_EVT_DISPLACEMENT_NODE_UZ_BOTTOM, EMeasure.I_UT_DISPLACEMENT},
            { EPhysical.I_EVT_DISPLACEMENT_NODE_UZ_TOP, EMeasure.I_UT_DISPLACEMENT},
            { EPhysical.I_EVT_DISPLACEMENT_NODE_RX, EMeasure.I_UT_ROTATION},
            { EPhysical.I_EVT_DISPLACEMENT_NODE_RX_BOTTOM, EMeasure.I_UT_ROTATION},
            { EPhysical.I_EVT_DISPLACEMENT_NODE_RX_TOP, EMeasure.I_UT_ROTATION},
            { EPhysical.I_EVT_DISPLACEMENT_NODE_RY, EMeasure.I_UT_ROTATION},
            { EPhysical.I_EVT_DISPLACEMENT_NODE_RY_BOTTOM, EMeasure.I_UT_ROTATION},
            { EPhysical.I_EVT_DISPLACEMENT_NODE_RY_TOP, EMeasure.I_UT_ROTATION},
            { EPhysical.I_EVT_DISPLACEMENT_NODE_RZ, EMeasure.I_UT_ROTATION},
            { EPhysical.I_EVT_DISPLACEMENT_NODE_RZ_BOTTOM, EMeasure.I_UT_ROTATION},
            { EPhysical.I_EVT_DISPLACEMENT_NODE_RZ_TOP, EMeasure.I_UT_ROTATION},
            { EPhysical.I_EVT_FORCE_BAR_FX, EMeasure.I_UT_FORCE },
            { EPhysical.I_EVT_FORCE_BAR_FX_BOTTOM, EMeasure.I_UT_FORCE},
            { EPhysical.I_EVT_FORCE_BAR_FX_TOP, EMeasure.I_UT_FORCE},
            { EPhysical.I_EVT_FORCE_BAR_FY, EMeasure.I_UT_FORCE},
            { EPhysical.I_EVT_FORCE_BAR_FY_BOTTOM, EMeasure.I_UT_FORCE},
            { EPhysical.I_EVT_FORCE_BAR_FY_TOP, EMeasure.I_UT_FORCE},
            { EPhysical.I_EVT_FORCE_BAR_FZ, EMeasure.I_UT_FORCE},
            { EPhysical.I_EVT_FORCE_BAR_FZ_BOTTOM, EMeasure.I_UT_FORCE},
            { EPhysical.I_EVT_FORCE_BAR_FZ_TOP, EMeasure.I_UT_FORCE},
            { EPhysical.I_EVT_FORCE_BAR_MX, EMeasure.I_UT_MOMENT},
            { EPhysical.I_EVT_FORCE_BAR_MX_BOTTOM, EMeasure.I_UT_MOMENT},
            { EPhysical.I_EVT_FORCE_BAR_MX_TOP, EMeasure.I_UT_MOMENT},
            { EPhysical.I_EVT_FORCE_BAR_MY, EMeasure.I_UT_MOMENT},
            { EPhysical.I_EVT_FORCE_BAR_MY_BOTTOM, EMeasure.I_UT_MOMENT},
            { EPhysical.I_EVT_FORCE_BAR_MY_TOP, EMeasure.I_UT_MOMENT},
            { EPhysical.I_EVT_FORCE_BAR_MZ, EMeasure.I_UT_MOMENT},
            { EPhysical.I_EVT_FORCE_BAR_MZ_BOTTOM, EMeasure.I_UT_MOMENT},
            { EPhysical.I_EVT_FORCE_BAR_MZ_TOP, EMeasure.I_UT_MOMENT},
            { EPhysical.I_EVT_STRESS_BAR_SMAX, EMeasure.I_UT_STRESS},
            { EPhysical.I_EVT_STRESS_BAR_SMAX_BOTTOM, EMeasure.I_UT_STRESS},
            { EPhysical.I_EVT_STRESS_BAR_SMAX_TOP, EMeasure.I_UT_STRESS},
            { EPhysical.I_EVT_STRESS_BAR_SMIN, EMeasure.I_UT_STRESS},
            { EPhysical.I_EVT_STRESS_BAR_SMIN_BOTTOM, EMeasure.I_UT_STRESS},
            { EPhysical.I_EVT_STRESS_BAR_SMIN_TOP, EMeasure.I_UT_STRESS},
            { EPhysical.I_EVT_STRESS_BAR_SMAX_MY, EMeasure.I_UT_STRESS},
            { EPhysical.I_EVT_STRESS_BAR_SMAX_MY_BOTTOM, EMeasure.I_UT_STRESS},
            { EPhysical.I_EVT_STRESS_BAR_SMAX_MY_TOP, EMeasure.I_UT_STRESS},
            { EPhysical.I_EVT_STRESS_BAR_SMAX_MZ, EMeasure.I_UT_STRESS},
            { EPhysical.I_EVT_STRESS_BAR_SMAX_MZ_BOTTOM, EMeasure.I_UT_STRESS},
            { EPhysical.I_EVT_STRESS_BAR_SMAX_MZ_TOP, EMeasure.I_UT_STRESS},
            { EPhysical.I_EVT_STRESS_BAR_SMIN_MY, EMeasure.I_UT_STRESS},
            { EPhysical.I_EVT_STRESS_BAR_SMIN_MY_BOTTOM, EMeasure.I_UT_STRESS},
            { EPhysical.I_EVT_STRESS_BAR_SMIN_MY_TOP, EMeasure.I_UT_STRESS},
            { EPhysical.I_EVT_STRESS_BAR_SMIN_MZ, EMeasure.I_UT_STRESS},
            { EPhysical.I_EVT_STRESS_BAR_SMIN_MZ_BOTTOM, EMeasure.I_UT_STRESS},
            { EPhysical.I_EVT_STRESS_BAR_SMIN_MZ_TOP, EMeasure.I_UT_STRESS},
            { EPhysical.I_EVT_STRESS_BAR_SFX, EMeasure.I_UT_STRESS},
            { EPhysical.I_EVT_STRESS_BAR_SFX_BOTTOM, EMeasure.I_UT_STRESS},
            { EPhysical.I_EVT_STRESS_BAR_SFX_TOP, EMeasure.I_UT_STRESS},
            { EPhysical.I_EVT_STRESS_BAR_SHEAR_Y, EMeasure.I_UT_STRESS},
            { EPhysical.I_EVT_STRESS_BAR_SHEAR_Y_BOTTOM, EMeasure.I_UT_STRESS},
            { EPhysical.I_EVT_STRESS_BAR_SHEAR_Y_TOP, EMeasure.I_UT_STRESS},
            { EPhysical.I_EVT_STRESS_BAR_SHEAR_Z, EMeasure.I_UT_STRESS},
            { EPhysical.I_EVT_STRESS_BAR_SHEAR_Z_BOTTOM, EMeasure.I_UT_STRESS},
            { EPhysical.I_EVT_STRESS_BAR_SHEAR_Z_TOP, EMeasure.I_UT_STRESS},
            { EPhysical.I_EVT_DISPLACEMENT_BAR_UX, EMeasure.I_UT_BAR_DISPLACEMENT},
            { EPhysical.I_EVT_DISPLACEMENT_BAR_UX_BOTTOM, EMeasure.I_UT_BAR_DISPLACEMENT},
            { EPhysical.I_EVT_DISPLACEMENT_BAR_UX_TOP, EMeasure.I_UT_BAR_DISPLACEMENT},
            { EPhysical.I_EVT_DISPLACEMENT_BAR_UY, EMeasure.I_UT_BAR_DISPLACEMENT},
            { EPhysical.I_EVT_DISPLACEMENT_BAR_UY_BOTTOM, EMeasure.I_UT_BAR_DISPLACEMENT},
            { EPhysical.I_EVT_DISPLACEMENT_BAR_UY_TOP, EMeasure.I_UT_BAR_DISPLACEMENT},
            { EPhysical.I_EVT_DISPLACEMENT_BAR_UZ, EMeasure.I_UT_BAR_DISPLACEMENT},
            { EPhysical.I_EVT_DISPLACEMENT_BAR_UZ_BOTTOM, EMeasure.I_UT_BAR_DISPLACEMENT},
            { EPhysical.I_EVT_DISPLACEMENT_BAR_UZ_TOP, EMeasure.I_UT_BAR_DISPLACEMENT},
            { EPhysical.I_EVT_ROTATION_BAR_RX, EMeasure.I_UT_ROTATION},
            { EPhysical.I_EVT_ROTATION_BAR_RX_BOTTOM, EMeasure.I_UT_ROTATION},
            { EPhysical.I_EVT_ROTATION_BAR_RX_TOP, EMeasure.I_UT_ROTATION},
            { EPhysical.I_EVT_ROTATION_BAR_RY, EMeasure.I_UT_ROTATION},
            { EPhysical.I_EVT_ROTATION_BAR_RY_BOTTOM, EMeasure.I_UT_ROTATION},
            { EPhysical.I_EVT_ROTATION_BAR_RY_TOP, EMeasure.I_UT_ROTATION},
            { EPhysical.I_EVT_ROTATION_BAR_RZ, EMeasure.I_UT_ROTATION},
            { EPhysical.I_EVT_ROTATION_BAR_RZ_BOTTOM, EMeasure.I_UT_ROTATION},
            { EPhysical.I_EVT_ROTATION_BAR_RZ_TOP, EMeasure.I_UT_ROTATION},
            { EPhysical.I_FRT_DETAILED_NXX, EMeasure.I_UT_LINEAR_FORCE },
            { EPhysical.I_FRT_DETAILED_NXX_BOTTOM, EMeasure.I_UT_LINEAR_FORCE},
            { EPhysical.I_FRT_DETAILED_NXX_TOP, EMeasure.I_UT_LINEAR_FORCE},
            { EPhysical.I_FRT_DETAILED_NYY, EMeasure.I_UT_LINEAR_FORCE},
            { EPhysical.I_FRT_DETAILED_NYY_BOTTOM, EMeasure.I_UT_LINEAR_FORCE},
            { EPhysical.I_FRT_DETAILED_NYY_TOP, EMeasure.I_UT_LINEAR_FORCE},
            { EPhysical.I_FRT_DETAILED_NXY, EMeasure.I_UT_LINEAR_FORCE},
            { EPhysical.I_FRT_DETAILED_NXY_BOTTOM, EMeasure.I_UT_LINEAR_FORCE},
            { EPhysical.I_FRT_DETAILED_NXY_TOP, EMeasure.I_UT_LINEAR_FORCE},
            { EPhysical.I_FRT_DETAILED_QXX, EMeasure.I_UT_LINEAR_FORCE},
            { EPhysical.I_FRT_DETAILED_QXX_BOTTOM, EMeasure.I_UT_LINEAR_FORCE},
            { EPhysical.I_FRT_DETAILED_QXX_TOP, EMeasure.I_UT_LINEAR_FORCE},
            { EPhysical.I_FRT_DETAILED_QYY, EMeasure.I_UT_LINEAR_FORCE},
            { EPhysical.I_FRT_DETAILED_QYY_BOTTOM, EMeasure.I_UT_LINEAR_FORCE},
            { EPhysical.I_FRT_DETAILED_QYY_TOP, EMeasure.I_UT_LINEAR_FORCE},
            { EPhysical.I_FRT_DETAILED_MXX, EMeasure.I_UT_LINEAR_MOMENT},
            { EPhysical.I_FRT_DETAILED_MXX_BOTTOM, EMeasure.I_UT_LINEAR_MOMENT},
            { EPhysical.I_FRT_DETAILED_MXX_TOP, EMeasure.I_UT_LINEAR_MOMENT},
            { EPhysical.I_FRT_DETAILED_MYY, EMeasure.I_UT_LINEAR_MOMENT},
            { EPhysical.I_FRT_DETAILED_MYY_BOTTOM, EMeasure.I_UT_LINEAR_MOMENT},
            { EPhysical.I_FRT_DETAILED_MYY_TOP, EMeasure.I_UT_LINEAR_MOMENT},
            { EPhysical.I_FRT_DETAILED_MXY, EMeasure.I_UT_LINEAR_MOMENT},
            { EPhysical.I_FRT_DETAILED_MXY_BOTTOM, EMeasure.I_UT_LINEAR_MOMENT},
            { EPhysical.I_FRT_DETAILED_MXY_TOP, EMeasure.I_UT_LINEAR_MOMENT},
            { EPhysical.I_FRT_DETAILED_SXX, EMeasure.I_UT_LINEAR_STRESS},
            { EPhysical.I_FRT_DETAILED_SXX_BOTTOM, EMeasure.I_UT_LINEAR_STRESS},
            { EPhysical.I_FRT_DETAILED_SXX_TOP, EMeasure.I_UT_LINEAR_STRESS},
            { EPhysical.I_FRT_DETAILED_SYY, EMeasure.I_UT_LINEAR_STRESS},
            { EPhysical.I_FRT_DETAILED_SYY_BOTTOM, EMeasure.I_UT_LINEAR_STRESS},
            { EPhysical.I_FRT_DETAILED_SYY_TOP, EMeasure.I_UT_LINEAR_STRESS},
            { EPhysical.I_FRT_DETAILED_SXY, EMeasure.I_UT_LINEAR_STRESS},
            { EPhysical.I_FRT_DETAILED_SXY_BOTTOM, EMeasure.I_UT_LINEAR_STRESS},
            { EPhysical.I_FRT_DETAILED_SXY_TOP, EMeasure.I_UT_LINEAR_STRESS},
            { EPhysical.I_FRT_DETAILED_TXX, EMeasure.I_UT_LINEAR_STRESS},
            { EPhysical.I_FRT_DETAILED_TXX_BOTTOM, EMeasure.I_UT_LINEAR_STRESS},
            { EPhysical.I_FRT_DETAILED_TXX_TOP, EMeasure.I_UT_LINEAR_STRESS},
            { EPhysical.I_FRT_DETAILED_TYY, EMeasure.I_UT_LINEAR_STRESS},
            { EPhysical.I_FRT_DETAILED_TYY_BOTTOM, EMeasure.I_UT_LINEAR_STRESS},
            { EPhysical.I_FRT_DETAILED_TYY_TOP, EMeasure.I_UT_LINEAR_STRESS},
            { EPhysical.I_FRT_PRINCIPAL_UGX, EMeasure.I_UT_SURFACE_NODE_DISPLACEMENT},
            { EPhysical.I_FRT_PRINCIPAL_UGY, EMeasure.I_UT_SURFACE_NODE_DISPLACEMENT},
            { EPhysical.I_FRT_PRINCIPAL_UGZ, EMeasure.I_UT_SURFACE_NODE_DISPLACEMENT},
            { EPhysical.I_FRT_DISPLACEMENT_NODE_UX, EMeasure.I_UT_SURFACE_NODE_DISPLACEMENT},
            { EPhysical.I_FRT_DISPLACEMENT_NODE_UX_BOTTOM, EMeasure.I_UT_SURFACE_NODE_DISPLACEMENT},
            { EPhysical.I_FRT_DISPLACEMENT_NODE_UX_TOP, EMeasure.I_UT_SURFACE_NODE_DISPLACEMENT},
            { EPhysical.I_FRT_DISPLACEMENT_NODE_UY, EMeasure.I_UT_SURFACE_NODE_DISPLACEMENT},
            { EPhysical.I_FRT_DISPLACEMENT_NODE_UY_BOTTOM, EMeasure.I_UT_SURFACE_NODE_DISPLACEMENT},
            { EPhysical.I_FRT_DISPLACEMENT_NODE_UY_TOP, EMeasure.I_UT_SURFACE_NODE_DISPLACEMENT},
            { EPhysical.I_FRT_DISPLACEMENT_NODE_UZ, EMeasure.I_UT_SURFACE_NODE_DISPLACEMENT},
            { EPhysical.I_FRT_DISPLACEMENT_NODE_UZ_BOTTOM, EMeasure.I_UT_SURFACE_NODE_DISPLACEMENT},
            { EPhysical.I_FRT_DISPLACEMENT_NODE_UZ_TOP, EMeasure.I_UT_SURFACE_NODE_DISPLACEMENT},
            { EPhysical.I_REINF_BAR_AS_TOP, EMeasure.I_UT_REINF_AREA_BAR},
            { EPhysical.I_REINF_BAR_AS_BOTTOM, EMeasure.I_UT_REINF_AREA_BAR},
            { EPhysical.I_REINF_BAR_AS_LEFT, EMeasure.I_UT_REINF_AREA_BAR},
            { EPhysical.I_REINF_BAR_AS_RIGHT, EMeasure.I_UT_REINF_AREA_BAR},
            { EPhysical.I_REINF_BAR_TRANS_DENSITY, EMeasure.I_UT_REINF_TRANS_DENSITY},
            { EPhysical.I_AREA_AX_BOTTOM, EMeasure.I_UT_REINF_AREA_SURFACE},
            { EPhysical.I_AREA_AX_TOP, EMeasure.I_UT_REINF_AREA_SURFACE},
            { EPhysical.I_AREA_AY_BOTTOM, EMeasure.I_UT_REINF_AREA_SURFACE},
            { EPhysical.I_AREA_AY_TOP, EMeasure.I_UT_REINF_AREA_SURFACE},
            { EPhysical.I_LTD_REACTIONS_LINEAR, EMeasure.I_UT_LTD_LINEAR_REACTIONS},
            { EPhysical.I_LTD_REACTIONS_POINT, EMeasure.I_UT_LTD_CONCENTRATED_REACTIONS},
            { EPhysical.I_LTD_LOAD_BAR_FZ, EMeasure.I_UT_LTD_LINEAR_BAR},
            { EPhysical.I_LTD_POINT_LOAD_BAR_FZ, EMeasure.I_UT_LTD_CONCENTRATED_BAR},
            { EPhysical.I_LTD_REDUCTION_FACTORS, EMeasure.I_UT_LTD_REDUCTION_FACTOR},
            { EPhysical.I_LTD_REDUCTION_PERCENTAGE, EMeasure.I_UT_LTD_REDUCTION_PERCENTAGE},
            { EPhysical.I_LTD_LOAD_SURF_FZ, EMeasure.I_UT_LTD_LINEAR_SURFACE},
            { EPhysical.I_LTD_POINT_LOAD_SURF_FZ, EMeasure.I_UT_LTD_CONCENTRATED_SURFACE} };

        /// <summary>
        /// Names for surface and linear Powerview result groups.
        /// </summary>
        private static Dictionary<EPhysical, string> physicalName = new Dictionary<EPhysical, string>() {
            { EPhysical.I_EVT_REACTION_FX, "Force" },
            { EPhysical.I_EVT_REACTION_FX_BOTTOM, "Force" },
            { EPhysical.I_EVT_REACTION_FX_TOP, "Force" },
            { EPhysical.I_EVT_REACTION_FY, "Force" },
            { EPhysical.I_EVT_REACTION_FY_BOTTOM, "Force" },
            { EPhysical.I_EVT_REACTION_FY_TOP, "Force" },
            { EPhysical.I_EVT_REACTION_FZ, "Force" },
            { EPhysical.I_EVT_REACTION_FZ_BOTTOM, "Force" },
            { EPhysical.I_EVT_REACTION_FZ_TOP, "Force" },
            { EPhysical.I_EVT_REACTION_MX, "Moment" },
            { EPhysical.I_EVT_REACTION_MX_BOTTOM, "Moment" },
            { EPhysical.I_EVT_REACTION_MX_TOP, "Moment" },
            { EPhysical.I_EVT_REACTION_MY, "Moment" },
            { EPhysical.I_EVT_REACTION_MY_BOTTOM, "Moment" },
            { EPhysical.I_EVT_REACTION_MY_TOP, "Moment" },
            { EPhysical.I_EVT_REACTION_MZ, "Moment" },
            { EPhysical.I_EVT_REACTION_MZ_BOTTOM, "Moment" },
            { EPhysical.I_EVT_REACTION_MZ_TOP, "Moment" },
            { EPhysical.I_EVT_DISPLACEMENT_NODE_UX, "Displacement" },
            { EPhysical.I_EVT_DISPLACEMENT_NODE_UX_BOTTOM, "Displacement" },
            { EPhysical.I_EVT_DISPLACEMENT_NODE_UX_TOP, "Displacement" },
            { EPhysical.I_EVT_DISPLACEMENT_NODE_UY, "Displacement" },
            { EPhysical.I_EVT_DISPLACEMENT_NODE_UY_BOTTOM, "Displacement" },
            { EPhysical.I_EVT_DISPLACEMENT_NODE_UY_TOP, "Displacement" },
            { EPhysical.I_EVT_DISPLACEMENT_NODE_UZ, "Displacement" },
            { EPhysical.I_EVT_DISPLACEMENT_NODE_UZ_BOTTOM, "Displacement" },
            { EPhysical.I_EVT_DISPLACEMENT_NODE_UZ_TOP, "Displacement" },
            { EPhysical.I_EVT_DISPLACEMENT_NODE_RX, "Rotation" },
            { EPhysical.I_EVT_DISPLACEMENT_NODE_RX_BOTTOM, "Rotation" },
            { EPhysical.I_EVT_DISPLACEMENT_NODE_RX_TOP, "Rotation" },
            { EPhysical.I_EVT_DISPLACEMENT_NODE_RY, "Rotation" },
            { EPhysical.I_EVT_DISPLACEMENT_NODE_RY_BOTTOM, "Rotation" },
            { EPhysical.I_EVT_DISPLACEMENT_NODE_RY_TOP, "Rotation" },
            { EPhysical.I_EVT_DISPLACEMENT_NODE_RZ, "Rotation" },
            { EPhysical.I_EVT_DISPLACEMENT_NODE_RZ_BOTTOM, "Rotation" },
            { EPhysical.I_EVT_DISPLACEMENT_NODE_RZ_TOP, "Rotation" },
            { EPhysical.I_EVT_FORCE_BAR_FX, "Fx" },
            { EPhysical.I_EVT_FORCE_BAR_FX_BOTTOM, "Fx_Bottom" },
            { EPhysical.I_EVT_FORCE_BAR_FX_TOP, "Fx_Top" },
            { EPhysical.I_EVT_FORCE_BAR_FY, "Fy" },
            { EPhysical.I_EVT_FORCE_BAR_FY_BOTTOM, "Fy_Bottom" },
            { EPhysical.I_EVT_FORCE_BAR_FY_TOP, "Fy_Top" },
            { EPhysical.I_EVT_FORCE_BAR_FZ, "Fz" },
            { EPhysical.I_EVT_FORCE_BAR_FZ_BOTTOM, "Fz_Bottom" },
            { EPhysical.I_EVT_FORCE_BAR_FZ_TOP, "Fz_Top" },
            { EPhysical.I_EVT_FORCE_BAR_MX, "Mx" },
            { EPhysical.I_EVT_FORCE_BAR_MX_BOTTOM, "Mx_Bottom" },
            { EPhysical.I_EVT_FORCE_BAR_MX_TOP, "Mx_Top" },
            { EPhysical.I_EVT_FORCE_BAR_MY, "My" },
            { EPhysical.I_EVT_FORCE_BAR_MY_BOTTOM, "My_Bottom" },
            { EPhysical.I_EVT_FORCE_BAR_MY_TOP, "My_Top" },
            { EPhysical.I_EVT_FORCE_BAR_MZ, "Mz" },
            { EPhysical.I_EVT_FORCE_BAR_MZ_BOTTOM, "Mz_Bottom" },
            { EPhysical.I_EVT_FORCE_BAR_MZ_TOP, "Mz_Top" },
            { EPhysical.I_EVT_DISPLACEMENT_BAR_UX, "Ux" },
            { EPhysical.I_EVT_DISPLACEMENT_BAR_UX_BOTTOM, "Ux_Bottom" },
            { EPhysical.I_EVT_DISPLACEMENT_BAR_UX_TOP, "Ux_Top" },
            { EPhysical.I_EVT_DISPLACEMENT_BAR_UY, "Uy" },
            { EPhysical.I_EVT_DISPLACEMENT_BAR_UY_BOTTOM, "Uy_Bottom" },
            { EPhysical.I_EVT_DISPLACEMENT_BAR_UY_TOP, "Uy_Top" },
            { EPhysical.I_EVT_DISPLACEMENT_BAR_UZ, "Uz" },
            { EPhysical.I_EVT_DISPLACEMENT_BAR_UZ_BOTTOM, "Uz_Bottom" },
            { EPhysical.I_EVT_DISPLACEMENT_BAR_UZ_TOP, "Uz_Top" },
            { EPhysical.I_EVT_ROTATION_BAR_RX, "Rx" },
            { EPhysical.I_EVT_ROTATION_BAR_RX_BOTTOM, "Rx_Bottom" },
            { EPhysical.I_EVT_ROTATION_BAR_RX_TOP, "Rx_Top" },
            { EPhysical.I_EVT_ROTATION_BAR_RY, "Ry" },
            { EPhysical.I_EVT_ROTATION_BAR_RY_BOTTOM, "Ry_Bottom" },
            { EPhysical.I_EVT_ROTATION_BAR_RY_TOP, "Ry_Top" },
            { EPhysical.I_EVT_ROTATION_BAR_RZ, "Rz" },
            { EPhysical.I_EVT_ROTATION_BAR_RZ_BOTTOM, "Rz_Bottom" },
            { EPhysical.I_EVT_ROTATION_BAR_RZ_TOP, "Rz_Top" },
            { EPhysical.I_EVT_STRESS_BAR_SMAX, LinearResultType.BarStressSMax.ToString() },
            { EPhysical.I_EVT_STRESS_BAR_SMAX_BOTTOM, "Smax_Bottom" },
            { EPhysical.I_EVT_STRESS_BAR_SMAX_TOP, "Smax_Top" },
            { EPhysical.I_EVT_STRESS_BAR_SMIN, LinearResultType.BarStressSMin.ToString() },
            { EPhysical.I_EVT_STRESS_BAR_SMIN_BOTTOM, "Smin_Bottom" },
            { EPhysical.I_EVT_STRESS_BAR_SMIN_TOP, "Smin_Top" },
            { EPhysical.I_EVT_STRESS_BAR_SMAX_MY, LinearResultType.BarStressSMaxMy.ToString() },
            { EPhysical.I_EVT_STRESS_BAR_SMAX_MY_BOTTOM, "SmaxMy_Bottom" },
            { EPhysical.I_EVT_STRESS_BAR_SMAX_MY_TOP, "SmaxMy_Top" },
            { EPhysical.I_EVT_STRESS_BAR_SMIN_MY, LinearResultType.BarStressSminMy.ToString()},
            { EPhysical.I_EVT_STRESS_BAR_SMIN_MY_BOTTOM, "SminMy_Bottom" },
            { EPhysical.I_EVT_STRESS_BAR_SMIN_MY_TOP, "SminMy_Top" },
            { EPhysical.I_EVT_STRESS_BAR_SMAX_MZ, LinearResultType.BarStressSmaxMz.ToString() },
            { EPhysical.I_EVT_STRESS_BAR_SMAX_MZ_BOTTOM, "SmaxMz_Bottom" },
            { EPhysical.I_EVT_STRESS_BAR_SMAX_MZ_TOP, "SmaxMz_Top" },
            { EPhysical.I_EVT_STRESS_BAR_SMIN_MZ, LinearResultType.BarStressSminMz.ToString() },
            { EPhysical.I_EVT_STRESS_BAR_SMIN_MZ_BOTTOM, "SminMz_Bottom" },
            { EPhysical.I_EVT_STRESS_BAR_SMIN_MZ_TOP, "SminMz_Top" },
            { EPhysical.I_EVT_STRESS_BAR_SFX, LinearResultType.BarStressSFx.ToString() },
            { EPhysical.I_EVT_STRESS_BAR_SFX_BOTTOM, "SFx_Bottom" },
            { EPhysical.I_EVT_STRESS_BAR_SFX_TOP, "SFx_Top" },
            { EPhysical.I_EVT_STRESS_BAR_SHEAR_Y, LinearResultType.BarStressShearY.ToString() },
            { EPhysical.I_EVT_STRESS_BAR_SHEAR_Y_BOTTOM, "ShearY_Bottom" },
            { EPhysical.I_EVT_STRESS_BAR_SHEAR_Y_TOP, "ShearY_Top" },
            { EPhysical.I_EVT_STRESS_BAR_SHEAR_Z, LinearResultType.BarStressShearZ.ToString() },
            { EPhysical.I_EVT_STRESS_BAR_SHEAR_Z_BOTTOM, "ShearZ_Bottom" },
            { EPhysical.I_EVT_STRESS_BAR_SHEAR_Z_TOP, "ShearZ_Top" },
            { EPhysical.I_BAR_REACTION_KY, LinearResultType.BarReactionKy.ToString() },
            { EPhysical.I_BAR_REACTION_KZ, LinearResultType.BarReactionKz.ToString() },
            { EPhysical.I_FRT_DETAILED_NXX, "Fxx" },
            { EPhysical.I_FRT_DETAILED_NXX_BOTTOM, "Fxx_Bottom" },
            { EPhysical.I_FRT_DETAILED_NXX_TOP, "Fxx_Top" },
            { EPhysical.I_FRT_DETAILED_NYY, "Fyy" },
            { EPhysical.I_FRT_DETAILED_NYY_BOTTOM, "Fyy_Bottom" },
            { EPhysical.I_FRT_DETAILED_NYY_TOP, "Fyy_Top" },
            { EPhysical.I_FRT_DETAILED_NXY, "Fxy" },
            { EPhysical.I_FRT_DETAILED_NXY_BOTTOM, "Fxy_Bottom" },
            { EPhysical.I_FRT_DETAILED_NXY_TOP, "Fxy_Top" },
            { EPhysical.I_FRT_DETAILED_QXX, "Qxx" },
            { EPhysical.I_FRT_DETAILED_QXX_BOTTOM, "Qxx_Bottom" },
            { EPhysical.I_FRT_DETAILED_QXX_TOP, "Qxx_Top" },
            { EPhysical.I_FRT_DETAILED_QYY, "Qyy" },
            { EPhysical.I_FRT_DETAILED_QYY_BOTTOM, "Qyy_Bottom" },
            { EPhysical.I_FRT_DETAILED_QYY_TOP, "Qyy_Top" },
            { EPhysical.I_FRT_DETAILED_MXX, "Mxx" },
            { EPhysical.I_FRT_DETAILED_MXX_BOTTOM, "Mxx_Bottom" },
            { EPhysical.I_FRT_DETAILED_MXX_TOP, "Mxx_Top" },
            { EPhysical.I_FRT_DETAILED_MYY, "Myy" },
            { EPhysical.I_FRT_DETAILED_MYY_BOTTOM, "Myy_Bottom" },
            { EPhysical.I_FRT_DETAILED_MYY_TOP, "Myy_Top" },
            { EPhysical.I_FRT_DETAILED_MXY, "Mxy" },
            { EPhysical.I_FRT_DETAILED_MXY_BOTTOM, "Mxy_Bottom" },
            { EPhysical.I_FRT_DETAILED_MXY_TOP, "Mxy_Top" },
            { EPhysical.I_FRT_DETAILED_SXX, SurfaceResultType.DetailedSxx.ToString() },
            { EPhysical.I_FRT_DETAILED_SXX_BOTTOM, "Sxx_Bottom" },
            { EPhysical.I_FRT_DETAILED_SXX_TOP, "Sxx_Top" },
            { EPhysical.I_FRT_DETAILED_SYY, SurfaceResultType.DetailedSyy.ToString() },
            { EPhysical.I_FRT_DETAILED_SYY_BOTTOM, "Syy_Bottom" },
            { EPhysical.I_FRT_DETAILED_SYY_TOP, "Syy_Top" },
            { EPhysical.I_FRT_DETAILED_SXY, SurfaceResultType.DetailedSxy.ToString() },
            { EPhysical.I_FRT_DETAILED_SXY_BOTTOM, "Sxy_Bottom" },
            { EPhysical.I_FRT_DETAILED_SXY_TOP, "Sxy_Top" },
            { EPhysical.I_FRT_DETAILED_TXX, SurfaceResultType.DetailedTxx.ToString() },
            { EPhysical.I_FRT_DETAILED_TXX_BOTTOM, "Txx_Bottom" },
            { EPhysical.I_FRT_DETAILED_TXX_TOP, "Txx_Top" },
            { EPhysical.I_FRT_DETAILED_TYY, SurfaceResultType.DetailedTyy.ToString() },
            { EPhysical.I_FRT_DETAILED_TYY_BOTTOM, "Tyy_Bottom" },
            { EPhysical.I_FRT_DETAILED_TYY_TOP, "Tyy_Top" },
            { EPhysical.I_FRT_PRINCIPAL_UGX, "UX" },
            { EPhysical.I_FRT_PRINCIPAL_UGY, "UY" },
            { EPhysical.I_FRT_PRINCIPAL_UGZ, "UZ" },
            { EPhysical.I_FRT_DISPLACEMENT_NODE_UX, "NodeUx" },
            { EPhysical.I_FRT_DISPLACEMENT_NODE_UX_BOTTOM, "NodeUx_Bottom" },
            { EPhysical.I_FRT_DISPLACEMENT_NODE_UX_TOP, "NodeUx_Top" },
            { EPhysical.I_FRT_DISPLACEMENT_NODE_UY, "NodeUy" },
            { EPhysical.I_FRT_DISPLACEMENT_NODE_UY_BOTTOM, "NodeUy_Bottom" },
            { EPhysical.I_FRT_DISPLACEMENT_NODE_UY_TOP, "NodeUy_Top" },
            { EPhysical.I_FRT_DISPLACEMENT_NODE_UZ, "NodeUz" },
            { EPhysical.I_FRT_DISPLACEMENT_NODE_UZ_BOTTOM, "NodeUz_Bottom" },
            { EPhysical.I_FRT_DISPLACEMENT_NODE_UZ_TOP, "NodeUz_Top" },
            { EPhysical.I_REINF_BAR_AS_TOP, "AsTop" },
            { EPhysical.I_REINF_BAR_AS_BOTTOM, "AsBottom" },
            { EPhysical.I_REINF_BAR_AS_LEFT, "AsLeft" },
            { EPhysical.I_REINF_BAR_AS_RIGHT, "AsRight" },
            { EPhysical.I_REINF_BAR_TRANS_DENSITY, "TransDensity" },
            { EPhysical.I_AREA_AX_BOTTOM, "AxxBottom" },
            { EPhysical.I_AREA_AX_TOP, "AxxTop" },
            { EPhysical.I_AREA_AY_BOTTOM, "AyyBottom" },
            { EPhysical.I_AREA_AY_TOP, "AyyTop" },
            { EPhysical.I_LTD_REACTIONS_LINEAR, LinearResultType.BarReactionsLinear.ToString() },
            { EPhysical.I_LTD_REACTIONS_POINT, "Force" },
            { EPhysical.I_LTD_LOAD_BAR_FZ, LinearResultType.BarLoadFz.ToString() },
            { EPhysical.I_LTD_POINT_LOAD_BAR_FZ, LinearResultType.BarPointLoadFz.ToString() },
            { EPhysical.I_LTD_REDUCTION_FACTORS, LinearResultType.BarReductionFactors.ToString() },
            { EPhysical.I_LTD_REDUCTION_PERCENTAGE, "ReductionPercentage" },
            { EPhysical.I_LTD_LOAD_SURF_FZ, SurfaceResultType.SurfaceLoadFz.ToString()+"surf" },
            { EPhysical.I_LTD_POINT_LOAD_SURF_FZ, SurfaceResultType.SurfacePointLoadFz.ToString() +"surf"},
        };

        /// <summary>
        /// The shared physical-to-measure table. Every bottom and top variant maps to the same
        /// measure as its base, so a measure lookup needs no reduction first. Combined with Units
        /// it gives the factors for a code: I_EVT_FORCE_BAR_FX_TOP gives I_UT_FORCE, value 7, and
        /// Units[7]["kN"] is 1e-3, so 12000 becomes 12. The indexer throws KeyNotFoundException for
        /// codes missing here, such as I_BAR_REACTION_KY or I_FRT_DETAILED_SOIL_REACTION_KZ.
        /// </summary>
        public static Dictionary<EPhysical, EMeasure> PhysicalMeasure => physicalMeasure;

        /// <summary>
        /// Display names per physical code, returned as the same shared dictionary. The names are
        /// not unique: every reaction code is "Force" or "Moment", and I_LTD_REACTIONS_POINT is
        /// also "Force", so turning the values into keys would throw on a duplicate. Several names
        /// come from LinearResultType or SurfaceResultType ToString and so follow those members'
        /// names. The two surface LTD load names append "surf" to theirs.
        /// </summary>
        public static Dictionary<EPhysical, string> PhysicaName => physicalName;

        /// <summary>
        /// Maps the ToString text of a LinearResultType member to its base physical code, plus the
        /// literal key "ReductionPercentage". Keys compare ordinally, so "barforcefx" finds
        /// nothing. Only base codes appear as values, never _BOTTOM or _TOP, so a result found here
        /// is of the same kind as GetResultFromIdEnvelope output. The bar reaction names lead to
        /// the same I_EVT_REACTION codes as the surface reaction names.
        /// </summary>
        public static Dictionary<string, EPhysical> ResultBarToPhysical => resultBarToPhysical;

        /// <summary>
        /// The same pattern for SurfaceResultType names. Surface node rotations lead to the
        /// I_EVT_DISPLACEMENT_NODE_R codes, not to an FRT code. The surface reaction names share
        /// their I_EVT_REACTION codes with the bar table, so one physical code can come from either
        /// element kind, and going back needs the element kind to pick the reverse table.
        /// </summary>
        public static Dictionary<string, EPhysical> ResultSurfaceToPhysical => resultSurfaceToPhysical;

        /// <summary>
        /// Reverse table from a base physical code to LinearResultType. It is not an exact inverse
        /// of ResultBarToPhysical, because both reduction codes map to BarReductionFactors, so the
        /// round trip from "ReductionPercentage" comes back as BarReductionFactors. Bottom and top
        /// variants are absent and have to be reduced first: 181 becomes I_EVT_FORCE_BAR_MX through
        /// GetResultFromIdEnvelope, and that maps to BarForceMx.
        /// </summary>
        public static Dictionary<EPhysical, LinearResultType> PhysicalTooLinearResult => physicalToLinearResults;

        /// <summary>
        /// Reverse table from a physical code to SurfaceResultType. I_EVT_REACTION_FZ and
        /// I_LTD_REACTIONS_POINT both give SurfaceReactionFz, and going back from that name through
        /// ResultSurfaceToPhysical yields I_EVT_REACTION_FZ only. The reaction codes and
        /// I_LTD_REACTIONS_LINEAR are also keys of PhysicalTooLinearResult, so those two lookups
        /// disagree on purpose by element kind.
        /// </summary>
        public static Dictionary<EPhysical, SurfaceResultType> PhysicalToSurfaceResult => physicalToSurfaceResults;

        /// <summary>
        /// Sdx version linked to the Plugin
        /// </summary>
        /// <param name="guid"></param>
        /// <returns></returns>
        public static int GetVersion(string guid)
        {
            // List<string>.Contains compares with ordinal string equality, so the identifier must
            // match exactly in case and spelling, and anything else returns -1. A null argument is
            // never found in the list as written, so it also gives -1 rather than throwing.
            if (sdxGuid.Contains(guid))
            {
                // IndexOf returns the first matching position, so with the list as written the
                // first entry yields 0 and the second 1. The version number is only this position.
                return sdxGuid.IndexOf(guid);
            }
            else return -1;
        }

        /// <summary>
        /// Guid of the current sdx version.
        /// </summary>
        /// <returns></returns>
        public static string GetCurrentGuid()
        {
            // Enumerable.Last returns the final list entry, the second of the two written above,
            // and it throws InvalidOperationException only if the list has been emptied.
            // GetVersion applied to this result equals the list count minus one, which is 1 here.
            return sdxGuid.Last();
        }

        /// <summary>
        /// Sdx file name.
        /// </summary>
        /// <param name="idLoadCase"></param>
        /// <param name="physical"></param>
        /// <returns>Sdx file naem.</returns>
        public static string GetResultFileName(string idLoadCase, EPhysical physical)
        {
            // Casting to int makes the file name carry the number, not the member name:
            // I_EVT_FORCE_BAR_FX_TOP contributes 172, not "I_EVT_FORCE_BAR_FX_TOP". An undeclared
            // value cast into the enum passes through unchanged.
            string str = GetResultFileName(idLoadCase, (int)physical);
            return str;
        }

        /// <summary>
        /// Sdx file name.
        /// </summary>
        /// <param name="idLoadCase"></param>
        /// <param name="idPhysical"></param>
        /// <returns>Sdx file naem.</returns>
        public static string GetResultFileName(string idLoadCase, int idPhysical)
        {
            // Formats the number as decimal text and hands it to the string overload, so all three
            // overloads end in the same single format call and produce identical names for the
            // same code.
            string str = GetResultFileName(idLoadCase, idPhysical.ToString());
            return str;
        }

        /// <summary>
        /// Sdx file name.
        /// </summary>
        /// <param name="idLoadCase"></param>
        /// <param name="idPhysical"></param>
        /// <returns>Sdx file naem.</returns>
        public static string GetResultFileName(string idLoadCase, string idPhysical)
        {
            // Joins the load case and the physical id with an underscore, then adds a dot and the
            // extension: ("3", "172") gives "3_172.xml". string.Format treats a null argument as
            // empty text, so a null load case gives "_172.xml" instead of throwing. No directory
            // part is added; the caller supplies any path.
            string str = string.Format("{0}_{1}.{2}", idLoadCase, idPhysical, ExtensionXml);
            return str;
        }

        /// <summary>
        /// Result type part of the file name of the result file from idphysical
        /// idphysical = resulttype + _bottom or _top if its an envelope
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static EPhysical GetResultFromIdEnvelope(int id)
        {
            // The cast accepts any integer, named or not, so no range check happens, and ids such
            // as 515 reach the default branch. Only _BOTTOM and _TOP codes are reduced. A base
            // code such as 170 is not a case either, so it comes back as I_NULL rather than as
            // itself.
            EPhysical physical = (EPhysical)id;
            switch (physical)
            {
                // Each pair of labels lists the bottom and top variant of one family and assigns
                // that family's base. In every pair the base is one and two below them (109 for
                // 110 and 111), though the switch names members instead of computing id minus 1 or
                // minus 2.
                case EPhysical.I_EVT_REACTION_FX_BOTTOM:
                case EPhysical.I_EVT_REACTION_FX_TOP:
                    physical = EPhysical.I_EVT_REACTION_FX;
                    break;
                case EPhysical.I_EVT_REACTION_FY_BOTTOM:
                case EPhysical.I_EVT_REACTION_FY_TOP:
                    physical = EPhysical.I_EVT_REACTION_FY;
                    break;
                case EPhysical.I_EVT_REACTION_FZ_BOTTOM:
                case EPhysical.I_EVT_REACTION_FZ_TOP:
                    physical = EPhysical.I_EVT_REACTION_FZ;
                    break;
                case EPhysical.I_EVT_REACTION_MX_BOTTOM:
                case EPhysical.I_EVT_REACTION_MX_TOP:
                    physical = EPhysical.I_EVT_REACTION_MX;
                    break;
                case EPhysical.I_EVT_REACTION_MY_BOTTOM:
                case EPhysical.I_EVT_REACTION_MY_TOP:
                    physical = EPhysical.I_EVT_REACTION_MY;
                    break;
                case EPhysical.I_EVT_REACTION_MZ_BOTTOM:
                case EPhysical.I_EVT_REACTION_MZ_TOP:
                    physical = EPhysical.I_EVT_REACTION_MZ;
                    break;
                // Node rotation pairs reduce to the I_EVT_DISPLACEMENT_NODE_R bases, the same
                // codes the surface tables use for node rotations.
                case EPhysical.I_EVT_DISPLACEMENT_NODE_UX_BOTTOM:
                case EPhysical.I_EVT_DISPLACEMENT_NODE_UX_TOP:
                    physical = EPhysical.I_EVT_DISPLACEMENT_NODE_UX;
                    break;
                case EPhysical.I_EVT_DISPLACEMENT_NODE_UY_BOTTOM:
                case EPhysical.I_EVT_DISPLACEMENT_NODE_UY_TOP:
                    physical = EPhysical.I_EVT_DISPLACEMENT_NODE_UY;
                    break;
                case EPhysical.I_EVT_DISPLACEMENT_NODE_UZ_BOTTOM:
                case EPhysical.I_EVT_DISPLACEMENT_NODE_UZ_TOP:
                    physical = EPhysical.I_EVT_DISPLACEMENT_NODE_UZ;
                    break;
                case EPhysical.I_EVT_DISPLACEMENT_NODE_RX_BOTTOM:
                case EPhysical.I_EVT_DISPLACEMENT_NODE_RX_TOP:
                    physical = EPhysical.I_EVT_DISPLACEMENT_NODE_RX;
                    break;
                case EPhysical.I_EVT_DISPLACEMENT_NODE_RY_BOTTOM:
                case EPhysical.I_EVT_DISPLACEMENT_NODE_RY_TOP:
                    physical = EPhysical.I_EVT_DISPLACEMENT_NODE_RY;
                    break;
                case EPhysical.I_EVT_DISPLACEMENT_NODE_RZ_BOTTOM:
                case EPhysical.I_EVT_DISPLACEMENT_NODE_RZ_TOP:
                    physical = EPhysical.I_EVT_DISPLACEMENT_NODE_RZ;
                    break;
                // The bar displacement pairs come next. The bar rotation pairs, 191 and 192 and so
                // on, have no label in this switch, so they reach the default.
                case EPhysical.I_EVT_DISPLACEMENT_BAR_UX_BOTTOM:
                case EPhysical.I_EVT_DISPLACEMENT_BAR_UX_TOP:
                    physical = EPhysical.I_EVT_DISPLACEMENT_BAR_UX;
                    break;
                case EPhysical.I_EVT_DISPLACEMENT_BAR_UY_BOTTOM:
                case EPhysical.I_EVT_DISPLACEMENT_BAR_UY_TOP:
                    physical = EPhysical.I_EVT_DISPLACEMENT_BAR_UY;
                    break;
                case EPhysical.I_EVT_DISPLACEMENT_BAR_UZ_BOTTOM:
                case EPhysical.I_EVT_DISPLACEMENT_BAR_UZ_TOP:
                    physical = EPhysical.I_EVT_DISPLACEMENT_BAR_UZ;
                    break;
                // Bar force pairs, for example 186 (MZ_BOTTOM) and 187 (MZ_TOP), both become 185,
                // which is a key of PhysicalTooLinearResult.
                case EPhysical.I_EVT_FORCE_BAR_FX_BOTTOM:
                case EPhysical.I_EVT_FORCE_BAR_FX_TOP:
                    physical = EPhysical.I_EVT_FORCE_BAR_FX;
                    break;
                case EPhysical.I_EVT_FORCE_BAR_FY_BOTTOM:
                case EPhysical.I_EVT_FORCE_BAR_FY_TOP:
                    physical = EPhysical.I_EVT_FORCE_BAR_FY;
                    break;
                case EPhysical.I_EVT_FORCE_BAR_FZ_BOTTOM:
                case EPhysical.I_EVT_FORCE_BAR_FZ_TOP:
                    physical = EPhysical.I_EVT_FORCE_BAR_FZ;
                    break;
                case EPhysical.I_EVT_FORCE_BAR_MX_BOTTOM:
                case EPhysical.I_EVT_FORCE_BAR_MX_TOP:
                    physical = EPhysical.I_EVT_FORCE_BAR_MX;
                    break;
                case EPhysical.I_EVT_FORCE_BAR_MY_BOTTOM:
                case EPhysical.I_EVT_FORCE_BAR_MY_TOP:
                    physical = EPhysical.I_EVT_FORCE_BAR_MY;
                    break;
                case EPhysical.I_EVT_FORCE_BAR_MZ_BOTTOM:
                case EPhysical.I_EVT_FORCE_BAR_MZ_TOP:
                    physical = EPhysical.I_EVT_FORCE_BAR_MZ;
                    break;
                // All nine bar stress families are covered, so every stress variant reduces to a
                // base code that the linear result tables hold.
                case EPhysical.I_EVT_STRESS_BAR_SMAX_BOTTOM:
                case EPhysical.I_EVT_STRESS_BAR_SMAX_TOP:
                    physical = EPhysical.I_EVT_STRESS_BAR_SMAX;
                    break;
                case EPhysical.I_EVT_STRESS_BAR_SMIN_BOTTOM:
                case EPhysical.I_EVT_STRESS_BAR_SMIN_TOP:
                    physical = EPhysical.I_EVT_STRESS_BAR_SMIN;
                    break;
                case EPhysical.I_EVT_STRESS_BAR_SMAX_MY_BOTTOM:
                case EPhysical.I_EVT_STRESS_BAR_SMAX_MY_TOP:
                    physical = EPhysical.I_EVT_STRESS_BAR_SMAX_MY;
                    break;
                case EPhysical.I_EVT_STRESS_BAR_SMIN_MY_BOTTOM:
                case EPhysical.I_EVT_STRESS_BAR_SMIN_MY_TOP:
                    physical = EPhysical.I_EVT_STRESS_BAR_SMIN_MY;
                    break;
                case EPhysical.I_EVT_STRESS_BAR_SMAX_MZ_BOTTOM:
                case EPhysical.I_EVT_STRESS_BAR_SMAX_MZ_TOP:
                    physical = EPhysical.I_EVT_STRESS_BAR_SMAX_MZ;
                    break;
                case EPhysical.I_EVT_STRESS_BAR_SMIN_MZ_BOTTOM:
                case EPhysical.I_EVT_STRESS_BAR_SMIN_MZ_TOP:
                    physical = EPhysical.I_EVT_STRESS_BAR_SMIN_MZ;
                    break;
                case EPhysical.I_EVT_STRESS_BAR_SFX_BOTTOM:
                case EPhysical.I_EVT_STRESS_BAR_SFX_TOP:
                    physical = EPhysical.I_EVT_STRESS_BAR_SFX;
                    break;
                case EPhysical.I_EVT_STRESS_BAR_SHEAR_Y_BOTTOM:
                case EPhysical.I_EVT_STRESS_BAR_SHEAR_Y_TOP:
                    physical = EPhysical.I_EVT_STRESS_BAR_SHEAR_Y;
                    break;
                case EPhysical.I_EVT_STRESS_BAR_SHEAR_Z_BOTTOM:
                case EPhysical.I_EVT_STRESS_BAR_SHEAR_Z_TOP:
                    physical = EPhysical.I_EVT_STRESS_BAR_SHEAR_Z;
                    break;
                // Surface force, moment and Q pairs. The unnamed numbers 510 to 518 between
                // MXY_TOP and QXX have no labels and go to the default.
                case EPhysical.I_FRT_DETAILED_NXX_BOTTOM:
                case EPhysical.I_FRT_DETAILED_NXX_TOP:
                    physical = EPhysical.I_FRT_DETAILED_NXX;
                    break;
                case EPhysical.I_FRT_DETAILED_NYY_BOTTOM:
                case EPhysical.I_FRT_DETAILED_NYY_TOP:
                    physical = EPhysical.I_FRT_DETAILED_NYY;
                    break;
                case EPhysical.I_FRT_DETAILED_NXY_BOTTOM:
                case EPhysical.I_FRT_DETAILED_NXY_TOP:
                    physical = EPhysical.I_FRT_DETAILED_NXY;
                    break;
                case EPhysical.I_FRT_DETAILED_MXX_BOTTOM:
                case EPhysical.I_FRT_DETAILED_MXX_TOP:
                    physical = EPhysical.I_FRT_DETAILED_MXX;
                    break;
                case EPhysical.I_FRT_DETAILED_MYY_BOTTOM:
                case EPhysical.I_FRT_DETAILED_MYY_TOP:
                    physical = EPhysical.I_FRT_DETAILED_MYY;
                    break;
                case EPhysical.I_FRT_DETAILED_MXY_BOTTOM:
                case EPhysical.I_FRT_DETAILED_MXY_TOP:
                    physical = EPhysical.I_FRT_DETAILED_MXY;
                    break;
                case EPhysical.I_FRT_DETAILED_QXX_BOTTOM:
                case EPhysical.I_FRT_DETAILED_QXX_TOP:
                    physical = EPhysical.I_FRT_DETAILED_QXX;
                    break;
                case EPhysical.I_FRT_DETAILED_QYY_BOTTOM:
                case EPhysical.I_FRT_DETAILED_QYY_TOP:
                    physical = EPhysical.I_FRT_DETAILED_QYY;
                    break;
                // The surface node displacement pairs in the 1500 range reduce to their FRT bases,
                // not to the I_EVT node codes, so surface node and structural node displacements
                // stay distinct.
                case EPhysical.I_FRT_DISPLACEMENT_NODE_UX_BOTTOM:
                case EPhysical.I_FRT_DISPLACEMENT_NODE_UX_TOP:
                    physical = EPhysical.I_FRT_DISPLACEMENT_NODE_UX;
                    break;
                case EPhysical.I_FRT_DISPLACEMENT_NODE_UY_BOTTOM:
                case EPhysical.I_FRT_DISPLACEMENT_NODE_UY_TOP:
                    physical = EPhysical.I_FRT_DISPLACEMENT_NODE_UY;
                    break;
                case EPhysical.I_FRT_DISPLACEMENT_NODE_UZ_BOTTOM:
                case EPhysical.I_FRT_DISPLACEMENT_NODE_UZ_TOP:
                    physical = EPhysical.I_FRT_DISPLACEMENT_NODE_UZ;
                    break;
                // The S and T pairs are the last families reduced. Their bases map to DetailedSxx
                // through DetailedTyy in the surface reverse table.
                case EPhysical.I_FRT_DETAILED_SXX_BOTTOM:
                case EPhysical.I_FRT_DETAILED_SXX_TOP:
                    physical = EPhysical.I_FRT_DETAILED_SXX;
                    break;
                case EPhysical.I_FRT_DETAILED_SYY_BOTTOM:
                case EPhysical.I_FRT_DETAILED_SYY_TOP:
                    physical = EPhysical.I_FRT_DETAILED_SYY;
                    break;
                case EPhysical.I_FRT_DETAILED_SXY_BOTTOM:
                case EPhysical.I_FRT_DETAILED_SXY_TOP:
                    physical = EPhysical.I_FRT_DETAILED_SXY;
                    break;
                case EPhysical.I_FRT_DETAILED_TXX_BOTTOM:
                case EPhysical.I_FRT_DETAILED_TXX_TOP:
                    physical = EPhysical.I_FRT_DETAILED_TXX;
                    break;
                case EPhysical.I_FRT_DETAILED_TYY_BOTTOM:
                case EPhysical.I_FRT_DETAILED_TYY_TOP:
                    physical = EPhysical.I_FRT_DETAILED_TYY;
                    break;
                // Everything else ends here as I_NULL: base codes, codes without variants such as
                // the LTD, area and reinforcement ones, bar rotation variants and undeclared
                // numbers.
                default:
                    physical = EPhysical.I_NULL;
                    break;
            }

            return physical;
        }

        /// <summary>
        /// Envelope type (bottom or top) of a physical value.
        /// </summary>
        /// <param name="physical"></param>
        /// <returns>Envelope type.</returns>
        public static EEnvelopeType GetEnvelopeTypeFromPhysical(EPhysical physical)
        {
            // Starts as I_ENV_UNKNOWN and keeps that value unless a label below matches. The two
            // label lists cover the same 46 families as GetResultFromIdEnvelope, so where that
            // method returns a base code this one returns BOTTOM or TOP, and where that one
            // returns I_NULL this one returns UNKNOWN.
            EEnvelopeType envelopeType = EEnvelopeType.I_ENV_UNKNOWN;
            switch (physical)
            {
                // Bottom variants, each the base-plus-1 member of its triplet, such as 110 for
                // reaction FX or 1502 for surface node UX.
                case EPhysical.I_EVT_REACTION_FX_BOTTOM:
                case EPhysical.I_EVT_REACTION_FY_BOTTOM:
                case EPhysical.I_EVT_REACTION_FZ_BOTTOM:
                case EPhysical.I_EVT_REACTION_MX_BOTTOM:
                case EPhysical.I_EVT_REACTION_MY_BOTTOM:
                case EPhysical.I_EVT_REACTION_MZ_BOTTOM:
                case EPhysical.I_EVT_DISPLACEMENT_NODE_UX_BOTTOM:
                case EPhysical.I_EVT_DISPLACEMENT_NODE_UY_BOTTOM:
                case EPhysical.I_EVT_DISPLACEMENT_NODE_UZ_BOTTOM:
                case EPhysical.I_EVT_DISPLACEMENT_NODE_RX_BOTTOM:
                case EPhysical.I_EVT_DISPLACEMENT_NODE_RY_BOTTOM:
                case EPhysical.I_EVT_DISPLACEMENT_NODE_RZ_BOTTOM:
                case EPhysical.I_EVT_DISPLACEMENT_BAR_UX_BOTTOM:
                case EPhysical.I_EVT_DISPLACEMENT_BAR_UY_BOTTOM:
                case EPhysical.I_EVT_DISPLACEMENT_BAR_UZ_BOTTOM:
                case EPhysical.I_EVT_FORCE_BAR_FX_BOTTOM:
                case EPhysical.I_EVT_FORCE_BAR_FY_BOTTOM:
                case EPhysical.I_EVT_FORCE_BAR_FZ_BOTTOM:
                case EPhysical.I_EVT_FORCE_BAR_MX_BOTTOM:
                case EPhysical.I_EVT_FORCE_BAR_MY_BOTTOM:
                case EPhysical.I_EVT_FORCE_BAR_MZ_BOTTOM:
                case EPhysical.I_EVT_STRESS_BAR_SMAX_BOTTOM:
                case EPhysical.I_EVT_STRESS_BAR_SMIN_BOTTOM:
                case EPhysical.I_EVT_STRESS_BAR_SMAX_MY_BOTTOM:
                case EPhysical.I_EVT_STRESS_BAR_SMAX_MZ_BOTTOM:
                case EPhysical.I_EVT_STRESS_BAR_SMIN_MY_BOTTOM:
                case EPhysical.I_EVT_STRESS_BAR_SMIN_MZ_BOTTOM:
                case EPhysical.I_EVT_STRESS_BAR_SFX_BOTTOM:
                case EPhysical.I_EVT_STRESS_BAR_SHEAR_Y_BOTTOM:
                case EPhysical.I_EVT_STRESS_BAR_SHEAR_Z_BOTTOM:
                case EPhysical.I_FRT_DETAILED_NXX_BOTTOM:
                case EPhysical.I_FRT_DETAILED_NYY_BOTTOM:
                case EPhysical.I_FRT_DETAILED_NXY_BOTTOM:
                case EPhysical.I_FRT_DETAILED_MXX_BOTTOM:
                case EPhysical.I_FRT_DETAILED_MYY_BOTTOM:
                case EPhysical.I_FRT_DETAILED_MXY_BOTTOM:
                case EPhysical.I_FRT_DETAILED_QXX_BOTTOM:
                case EPhysical.I_FRT_DETAILED_QYY_BOTTOM:
                case EPhysical.I_FRT_DETAILED_SXX_BOTTOM:
                case EPhysical.I_FRT_DETAILED_SYY_BOTTOM:
                case EPhysical.I_FRT_DETAILED_SXY_BOTTOM:
                case EPhysical.I_FRT_DETAILED_TXX_BOTTOM:
                case EPhysical.I_FRT_DETAILED_TYY_BOTTOM:
                case EPhysical.I_FRT_DISPLACEMENT_NODE_UX_BOTTOM:
                case EPhysical.I_FRT_DISPLACEMENT_NODE_UY_BOTTOM:
                case EPhysical.I_FRT_DISPLACEMENT_NODE_UZ_BOTTOM:
                    envelopeType = EEnvelopeType.I_ENV_BOTTOM;
                    break;

                // Top variants, each the base-plus-2 member, such as 111 or 1503. The bottom and
                // top lists match member for member, so adding a family means adding one label to
                // each list and one pair to GetResultFromIdEnvelope.
                case EPhysical.I_EVT_REACTION_FX_TOP:
                case EPhysical.I_EVT_REACTION_FY_TOP:
                case EPhysical.I_EVT_REACTION_FZ_TOP:
                case EPhysical.I_EVT_REACTION_MX_TOP:
                case EPhysical.I_EVT_REACTION_MY_TOP:
                case EPhysical.I_EVT_REACTION_MZ_TOP:
                case EPhysical.I_EVT_DISPLACEMENT_NODE_UX_TOP:
                case EPhysical.I_EVT_DISPLACEMENT_NODE_UY_TOP:
                case EPhysical.I_EVT_DISPLACEMENT_NODE_UZ_TOP:
                case EPhysical.I_EVT_DISPLACEMENT_NODE_RX_TOP:
                case EPhysical.I_EVT_DISPLACEMENT_NODE_RY_TOP:
                case EPhysical.I_EVT_DISPLACEMENT_NODE_RZ_TOP:
                case EPhysical.I_EVT_DISPLACEMENT_BAR_UX_TOP:
                case EPhysical.I_EVT_DISPLACEMENT_BAR_UY_TOP:
                case EPhysical.I_EVT_DISPLACEMENT_BAR_UZ_TOP:
                case EPhysical.I_EVT_FORCE_BAR_FX_TOP:
                case EPhysical.I_EVT_FORCE_BAR_FY_TOP:
                case EPhysical.I_EVT_FORCE_BAR_FZ_TOP:
                case EPhysical.I_EVT_FORCE_BAR_MX_TOP:
                case EPhysical.I_EVT_FORCE_BAR_MY_TOP:
                case EPhysical.I_EVT_FORCE_BAR_MZ_TOP:
                case EPhysical.I_EVT_STRESS_BAR_SMAX_TOP:
                case EPhysical.I_EVT_STRESS_BAR_SMIN_TOP:
                case EPhysical.I_EVT_STRESS_BAR_SMAX_MY_TOP:
                case EPhysical.I_EVT_STRESS_BAR_SMAX_MZ_TOP:
                case EPhysical.I_EVT_STRESS_BAR_SMIN_MY_TOP:
                case EPhysical.I_EVT_STRESS_BAR_SMIN_MZ_TOP:
                case EPhysical.I_EVT_STRESS_BAR_SFX_TOP:
                case EPhysical.I_EVT_STRESS_BAR_SHEAR_Y_TOP:
                case EPhysical.I_EVT_STRESS_BAR_SHEAR_Z_TOP:
                case EPhysical.I_FRT_DETAILED_NXX_TOP:
                case EPhysical.I_FRT_DETAILED_NYY_TOP:
                case EPhysical.I_FRT_DETAILED_NXY_TOP:
                case EPhysical.I_FRT_DETAILED_MXX_TOP:
                case EPhysical.I_FRT_DETAILED_MYY_TOP:
                case EPhysical.I_FRT_DETAILED_MXY_TOP:
                case EPhysical.I_FRT_DETAILED_QXX_TOP:
                case EPhysical.I_FRT_DETAILED_QYY_TOP:
                case EPhysical.I_FRT_DETAILED_SXX_TOP:
                case EPhysical.I_FRT_DETAILED_SYY_TOP:
                case EPhysical.I_FRT_DETAILED_SXY_TOP:
                case EPhysical.I_FRT_DETAILED_TXX_TOP:
                case EPhysical.I_FRT_DETAILED_TYY_TOP:
                case EPhysical.I_FRT_DISPLACEMENT_NODE_UX_TOP:
                case EPhysical.I_FRT_DISPLACEMENT_NODE_UY_TOP:
                case EPhysical.I_FRT_DISPLACEMENT_NODE_UZ_TOP:
                    envelopeType = EEnvelopeType.I_ENV_TOP;
                    break;
            }
            // No default branch is needed, because the initial value already stands for every
            // unlisted code.
            return envelopeType;
        }

        /// <summary>
        /// Nested class of short tag strings, one per named item of the stored result data. They
        /// are compile-time constants, so any other assembly that uses them has the string copied
        /// in when it is built and keeps the old text until it is rebuilt after a change here.
        /// </summary>
        public static class Node
        {
            /// <summary>
            /// The version tag is a plain string and is separate from the identifier list used by
            /// GetVersion and GetCurrentGuid.
            /// </summary>
            public const string Version = "ver";

            /// <summary>
            /// Most table-level tags share the "s_" prefix: model, data, elements, tree, results,
            /// merged and cases, and the units table at the end. PointsTable, "pts", is the only
            /// table tag without the prefix.
            /// </summary>
            public const string ModelData = "s_model";

            public const string MainData = "s_data";

            public const string ElementsTable = "s_elem";

            public const string TreeTable = "s_tree";

            public const string PointsTable = "pts";

            public const string ResultTable = "s_res";

            public const string MergedTable = "s_merged";

            /// <summary>
            /// Element tag; ElementsTable above uses a different string, "s_elem", so the two are
            /// not interchangeable.
            /// </summary>
            public const string Element = "el";

            /// <summary>
            /// Several identifier tags begin with "id" ("idrsa", "idc", "idr", "idrst" and "idp"),
            /// and Id is the bare "id". Matching therefore has to compare the whole tag, because a
            /// prefix test for "id" would accept all of them.
            /// </summary>
            public const string IdRobot = "idrsa";

            public const string IdCalc = "idc";

            public const string IdRelative = "idr";

            public const string Id = "id";

            public const string IdRevit = "idrst";

            /// <summary>
            /// Lcs groups an origin tag and three axis tags. The axis tags "ax", "ay" and "az"
            /// differ from the coordinate tags "x", "y" and "z" further down, so axis and
            /// coordinate values cannot be confused by tag.
            /// </summary>
            public const string Lcs = "lcs";

            public const string LcsOrigin = "org";

            public const string LcsX = "ax";

            public const string LcsY = "ay";

            public const string LcsZ = "az";

            /// <summary>
            /// Point and IdPoint tags. IdPoint, "idp", is one of the "id"-prefixed tags, so it must
            /// be matched exactly, like the identifiers above.
            /// </summary>
            public const string Point = "pt";

            public const string IdPoint = "idp";

            // Coordinates in csv always in meters.
            public const string CoordX = "x";

            // Coordinates in csv always in meters.
            public const string CoordY = "y";

            // Coordinates in csv always in meters.
            public const string CoordZ = "z";

            /// <summary>
            /// The vector tag "vec" and the flag tags "isv" and "isenv". The single-letter Value
            /// tag "v" differs from "vec" only by length, so comparisons must be exact.
            /// </summary>
            public const string Vector = "vec";

            public const string IsVector = "isv";

            public const string IsEnvelope = "isenv";

            /// <summary>
            /// The case table and single-case tags. Their load case identifiers are of the same
            /// kind as the first argument that GetResultFileName joins into "case_physical.xml".
            /// </summary>
            public const string CaseTable = "s_case";

            public const string Case = "lc";

            /// <summary>
            /// File name tag. The only file-name builder in this class is GetResultFileName, which
            /// yields names like "3_172.xml".
            /// </summary>
            public const string FileName = "fn";

            public const string Name = "name";

            /// <summary>
            /// Tags for a unit label and a coefficient. The Units table above pairs unit labels
            /// with multiplicative factors, and its labels, such as "kN" or "N/mm²", are
            /// case-sensitive strings.
            /// </summary>
            public const string Unit = "unit";

            public const string Coeff = "cf";

            /// <summary>
            /// Tags for the minimum and maximum of a value range, kept as two separate tags.
            /// </summary>
            public const string ValueMin = "min";

            public const string ValueMax = "max";

            /// <summary>
            /// Index tag "idx". It does not start with "id" followed by another letter set used
            /// above, but it still shares the "id" start, so prefix tests would catch it too.
            /// </summary>
            public const string Index = "idx";

            /// <summary>
            /// ResultsInfo, "resinf", and Result, "res", share a start, and ResultTable is "s_res".
            /// Only exact comparison keeps these three apart.
            /// </summary>
            public const string ResultsInfo = "resinf";

            public const string Result = "res";

            /// <summary>
            /// Quantity type tag, a three-letter string like most item tags in this class.
            /// </summary>
            public const string QuantityType = "qnt";

            /// <summary>
            /// The value tag "v" and the extreme tag "ex" are the shortest tags here. "v" is also
            /// the first letter of "vec" and "ver", so it is safe to tell apart only by an exact
            /// match.
            /// </summary>
            public const string Value = "v";

            public const string Extreme = "ex";

            /// <summary>
            /// res file only (external)
            /// </summary>
            public const string UnitsTable = "s_unit";
        }

    }
}

/*
 * Provides the shared base for roof anti-sag rules. It registers the joint properties that hold
 * roof layout, cantilever, bolt and weld settings, and exposes them as typed properties. It also
 * supplies the geometry and table helpers that derived rules call. Purlins are ordered by their
 * distance across the roof from the lowest one, checked against the cold-rolled member table, and
 * used to build the roof system coordinate system. Cantilever checks and eaves cleat sorting write
 * SettingOut, RoofBaySpan, RoofSystemType and RoofCondition, so anything reading those values
 * depends on them having run. Static lookups fill eaves brace and strut records from accessory
 * tables, then resolve each stored section key to a section and class name in a second pass.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using static ASBaseLibrary.GeneralHelpers;
using DSCODBCCOMLib;
using DSCGEOMCOMLib;
using AstSTEELAUTOMATIONLib;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System.Windows.Forms;

namespace ASBaseLibrary
{
    /// <summary>
    /// Derives from ASRuleBase and holds two kinds of state. Plain fields keep geometry and table
    /// records found during a run. Properties go through the string indexer to named joint
    /// properties, so each name used there must match one added in SupplyProperties.
    /// </summary>
    public class RoofAntiSagBase1 : ASRuleBase
    {
        /// <summary>
        /// Section names allowed for eaves brace cleats; ValidateEavesCleats checks each cleat's
        /// section name against this list through RoofApexTieBase1.FindSection.
        /// </summary>
        public string[] m_EavesBraceCleats;
        /// <summary>
        /// When true, SortingEavesCleats turns the sorted cleat distances into SettingOut values
        /// and sets RoofSystemType to UserDefined; the constructor sets it to true.
        /// </summary>
        private bool m_IsEbCleatsRowsApplyToRoof;
        private bool m_IsLowerEavesStiffenerSelectionRequired;
        private bool m_IsUpperEavesStiffenerSelectionRequired;
        /// <summary>
        /// When true, CantileverValidations also switches RoofCondition to Cantilever; the
        /// constructor sets it to true.
        /// </summary>
        private bool m_IsCantileverRoofConditionTobeChange;
        /// <summary>
        /// Four setting-out slots, allocated with length 4 in the constructor.
        /// </summary>
        protected double[] m_SettingOut;
        protected long m_PurlinCount;
        protected long m_RowCount;
        protected int m_NumberOfRows;
        protected bool[,] m_IsDiagonalBrace;
        private bool m_AllowSelectingMixedSections;
        private string m_ReferenceProfileHint;


        private AstObjectsArr m_ResultObjects;
        /// <summary>
        /// Passed by reference into SetupCS from PurlinsValidation, so SetupCS may replace it with
        /// a new array whose first element is the rafter at the lower x of the system.
        /// </summary>
        private AstObjectsArr m_Rafters;
        private AstSTEELAUTOMATIONLib.IBeam m_Rafter1;
        private AstSTEELAUTOMATIONLib.IBeam m_Rafter2;
        private bool m_IsCurvedRoof;
        /// <summary>
        /// PurlinsValidation builds the system CS from the first two entries of this array, not
        /// from its Members argument, so the order of these entries matters.
        /// </summary>
        private AstObjectsArr m_Purlins;
        /// <summary>
        /// Serves as the second member for SetupCS when there is only one purlin and IsEavesBeam is
        /// set. When not null, its table row and X axis are checked in PurlinsValidation.
        /// </summary>
        private StraightBeam m_EavesBeam;
        /// <summary>
        /// When not null, only its X axis direction is checked in PurlinsValidation.
        /// </summary>
        private StraightBeam m_RidgeEavesBeam;
        private AstObjectsArr m_LowerEavesBraceCleats;
        private AstObjectsArr m_UpperEavesBraceCleats;

        /// <summary>
        /// Third search criterion for every member table lookup in PurlinsValidation.
        /// </summary>
        private string m_ManufacturerName;
        /// <summary>
        /// Filled by PurlinsValidation from the reference purlin's table row with height,
        /// thickness, gauge lines and standard key; a ProfileHint match can later overwrite the
        /// gauge data and key.
        /// </summary>
        private ColdRolledMember m_PurlinData;
        /// <summary>
        /// Roof system CS built by SetupCS. Y runs across the members with a non-negative z
        /// component, Z is normal to the roof and points away from the first rafter, and X is Y
        /// cross Z. The origin lies in the first rafter's plane, half a purlin depth from the first
        /// purlin's centre toward the rafter.
        /// </summary>
        private CS3d m_SystemCS;
        protected Role m_StrutRole;
        protected Role m_SagBarRole;
        protected Role m_EavesBraceRole;
        protected Role m_EavesBraceCleatRole;
        protected Role m_EavesBraceBW1Role;
        protected Role m_EavesStiffenerCleatRole;
        protected Role m_FBCleatRole;
        protected Role m_StrutEndCleatRole;
        protected Role m_DiagonalBraceStadardRole;
        protected Role m_DiagonalBraceHeavyRole;
        protected Role m_StrutBoltsRole;
        protected Role m_EavesBraceBolts1Role;
        protected Role m_EavesBraceBolts2Role;
        protected Role m_EavesBoltsRole;
        protected Role m_EavesStiffBoltsRole;
        protected Role m_DiagonalBraceBoltsRole;
        protected Role m_WeldRole;
        protected Bolt[,] m_StrutFixingBolts;
        protected ColdRolledStrut m_StrutData;
        protected ColdRolledStrut m_DBStrutData;
        protected ColdRolledStrut m_AdjDbStrutData;
        protected EavesBrace m_EavesBrace;
        protected EavesBrace m_RidgeEaves;
        protected DiagonalBrace m_DiagonalBrace;
        private bool m_UserDefinedControlInBase;
        private bool m_LowerHotRolledEavesIsValid = false;
        protected bool LowerHotRolledEavesIsValid
        {
            get { return this.m_LowerHotRolledEavesIsValid; }
            set { this.m_LowerHotRolledEavesIsValid = value; }
        }


        protected bool UserDefinedControlInBase
        {
            get { return m_UserDefinedControlInBase; }
            set { m_UserDefinedControlInBase = value; }
        }
        protected bool IsEbCleatsRowsApplyToRoof
        {
            get { return m_IsEbCleatsRowsApplyToRoof; }
            set { m_IsEbCleatsRowsApplyToRoof = value; }
        }
        public bool IsCurvedRoof
        {
            get { return m_IsCurvedRoof; }
            set { m_IsCurvedRoof = value; }
        }
        public AstObjectsArr Rafters
        {
            get { return m_Rafters; }
            set { m_Rafters = value; }
        }
        public string ReferenceProfileHint
        {
            get { return m_ReferenceProfileHint; }
            set { m_ReferenceProfileHint = value; }
        }
        public bool AllowSelectingMixedSections
        {
            get { return m_AllowSelectingMixedSections; }
            set { m_AllowSelectingMixedSections = value; }
        }

        protected bool IsCantileverRoofConditionTobeChange
        {
            get { return m_IsCantileverRoofConditionTobeChange; }
            set { m_IsCantileverRoofConditionTobeChange = value; }
        }

        protected AstObjectsArr LowerEavesBraceCleats
        {
            get { return m_LowerEavesBraceCleats; }
            set { m_LowerEavesBraceCleats = value; }
        }
        protected AstObjectsArr UpperEavesBraceCleats
        {
            get { return m_UpperEavesBraceCleats; }
            set { m_UpperEavesBraceCleats = value; }
        }
        protected bool IsLowerEavesStiffenerSelectionRequired
        {
            get { return m_IsLowerEavesStiffenerSelectionRequired; }
            set { m_IsLowerEavesStiffenerSelectionRequired = value; }
        }
        protected bool IsUpperEavesStiffenerSelectionRequired
        {
            get { return m_IsUpperEavesStiffenerSelectionRequired; }
            set { m_IsUpperEavesStiffenerSelectionRequired = value; }
        }

        /// <summary>
        /// Has no setter, so only this class can replace the array.
        /// </summary>
        protected AstObjectsArr ResultObjects
        {
            get { return m_ResultObjects; }
        }
        protected CS3d SystemCS
        {
            get { return m_SystemCS; }
            set { m_SystemCS = value; }
        }
        protected ColdRolledMember PurlinData
        {
            get { return m_PurlinData; }
            set { m_PurlinData = value; }
        }
        protected StraightBeam RidgeEavesBeam
        {
            get { return m_RidgeEavesBeam; }
            set { m_RidgeEavesBeam = value; }
        }
        protected StraightBeam EavesBeam
        {
            get { return m_EavesBeam; }
            set { m_EavesBeam = value; }
        }
        protected AstObjectsArr Purlins
        {
            get { return m_Purlins; }
            set { m_Purlins = value; }
        }
        protected string ManufacturerName
        {
            get { return m_ManufacturerName; }
            set { m_ManufacturerName = value; }
        }
        protected AstSTEELAUTOMATIONLib.IBeam Rafter1
        {
            get { return m_Rafter1; }
            set { m_Rafter1 = value; }
        }
        protected AstSTEELAUTOMATIONLib.IBeam Rafter2
        {
            get { return m_Rafter2; }
            set { m_Rafter2 = value; }
        }
        /// <summary>
        /// Each typed wrapper reads its joint property through the indexer and converts the stored
        /// object with the VB Conversions helpers, so a stored value of the wrong kind throws on
        /// read rather than giving a default.
        /// </summary>
        public string RoofSystemType
        {
            get { return Conversions.ToString(this["RoofSystemType"].Value); }
            set { this["RoofSystemType"].Value = value; }
        }
        /// <summary>
        /// Written by CantileverValidations and SortingEavesCleats; registered with a default of
        /// 1000, while SettingOut2 to SettingOut4 default to 0.
        /// </summary>
        public double SettingOut1
        {
            get { return Conversions.ToDouble(this["SettingOut1"].Value); }
            set { this["SettingOut1"].Value = value; }
        }
        public double SettingOut2
        {
            get { return Conversions.ToDouble(this["SettingOut2"].Value); }
            set { this["SettingOut2"].Value = value; }
        }
        public double SettingOut3
        {
            get { return Conversions.ToDouble(this["SettingOut3"].Value); }
            set { this["SettingOut3"].Value = value; }
        }
        public double SettingOut4
        {
            get { return Conversions.ToDouble(this["SettingOut4"].Value); }
            set { this["SettingOut4"].Value = value; }
        }
        public string RoofCondition
        {
            get { return Conversions.ToString(this["RoofCondition"].Value); }
            set { this["RoofCondition"].Value = value; }
        }
        /// <summary>
        /// Stored under CantileverPurlinRestraintPosition. CantileverValidations sets it to Left or
        /// Right, then reads it back to decide which side's distance goes into SettingOut1 or
        /// SettingOut2.
        /// </summary>
        public string CantileverPosition
        {
            get { return Conversions.ToString(this["CantileverPurlinRestraintPosition"].Value); }
            set { this["CantileverPurlinRestraintPosition"].Value = value; }
        }
        /// <summary>
        /// Kept non-negative by the NonNegativeValidation given in SupplyProperties.
        /// CantileverValidations adds it to the rafter width for the stub threshold and subtracts
        /// it from the nearest end distance.
        /// </summary>
        public double CantileverOffset
        {
            get { return Conversions.ToDouble(this["CantileverPurlinRestraintOffset"].Value); }
            set { this["CantileverPurlinRestraintOffset"].Value = value; }
        }
        /// <summary>
        /// FirstRafter and SecondRafter are registered with primary template matching and Purlin
        /// with secondary; here they are only read and written as text.
        /// </summary>
        public string FirstRafterName
        {
            get { return Conversions.ToString(this["FirstRafter"].Value); }
            set { this["FirstRafter"].Value = value; }
        }
        public string SecondRafterName
        {
            get { return Conversions.ToString(this["SecondRafter"].Value); }
            set { this["SecondRafter"].Value = value; }
        }
        public string PurlinName
        {
            get { return Conversions.ToString(this["Purlin"].Value); }
            set { this["Purlin"].Value = value; }
        }
        public string TypeName
        {
            get { return Conversions.ToString(this["Type"].Value); }
            set { this["Type"].Value = value; }
        }
        public int NumberOfLowerEbCleats
        {
            get { return Conversions.ToInteger(this["NumberOfLowerEbCleats"].Value); }
            set { this["NumberOfLowerEbCleats"].Value = value; }
        }
        public int NumberOfUpperEbCleats
        {
            get { return Conversions.ToInteger(this["NumberOfUpperEbCleats"].Value); }
            set { this["NumberOfUpperEbCleats"].Value = value; }
        }

        public int NumberOfRows
        {
            get { return Conversions.ToInteger(this["NumberOfRows"].Value); }
            set { this["NumberOfRows"].Value = value; }
        }
        public int NumberOfPurlins
        {
            get { return Conversions.ToInteger(this["NumberOfPurlins"].Value); }
            set { this["NumberOfPurlins"].Value = value; }
        }
        /// <summary>
        /// Stored as the integer 0 or 1. The getter compares the stored object with 1 using VB
        /// object equality, so any other value reads as false; the setter writes only 1 or 0.
        /// </summary>
        public bool IsEavesBeam
        {
            get
            {
                bool returnValue = false;
                if (Conversions.ToBoolean(Operators.ConditionalCompareObjectEqual(this["IsEavesBeam"].Value, 1, false)))
                {
                    returnValue = true;
                }
                else
                {
                    returnValue = false;
                }
                return returnValue;
            }
            set
            {
                if (value)
                {
                    this["IsEavesBeam"].Value = 1;
                }
                else
                {
                    this["IsEavesBeam"].Value = 0;
                }
            }
        }
        /// <summary>
        /// Uses the same 0 or 1 encoding and comparison with 1 as IsEavesBeam.
        /// </summary>
        public bool IsRidgeEavesBeam
        {
            get
            {
                bool returnValue = false;
                if (Conversions.ToBoolean(Operators.ConditionalCompareObjectEqual(this["IsRidgeEavesBeam"].Value, 1, false)))
                {
                    returnValue = true;
                }
                else
                {
                    returnValue = false;
                }
                return returnValue;
            }
            set
            {
                if (value)
                {
                    this["IsRidgeEavesBeam"].Value = 1;
                }
                else
                {
                    this["IsRidgeEavesBeam"].Value = 0;
                }
            }
        }
        /// <summary>
        /// Uses the same 0 or 1 encoding and comparison with 1 as IsEavesBeam.
        /// </summary>
        public bool IsRidgeHotRolled
        {
            get
            {
                bool returnValue = false;
                if (Conversions.ToBoolean(Operators.ConditionalCompareObjectEqual(this["IsRidgeHotRolled"].Value, 1, false)))
                {
                    returnValue = true;
                }
                else
                {
                    returnValue = false;
                }
                return returnValue;
            }
            set
            {
                if (value)
                {
                    this["IsRidgeHotRolled"].Value = 1;
                }
                else
                {
                    this["IsRidgeHotRolled"].Value = 0;
                }
            }
        }
        /// <summary>
        /// Unlike the neighbouring flags, this one is stored as a boolean and read with
        /// Conversions.ToBoolean, which matches the false default registered in SupplyProperties.
        /// </summary>
        public bool IsBottomEavesHotRolled
        {
            get
            {
                return Conversions.ToBoolean(this["IsBottomEavesHotRolled"].Value);
            }
            set
            {
                this["IsBottomEavesHotRolled"].Value = value;
            }
        }
        /// <summary>
        /// Read by PurlinsValidation and passed into SetupCS, where true skips the second rafter
        /// check, the possible rafter swap and the RoofBaySpan measurement.
        /// </summary>
        public bool IsCantilever
        {
            get
            {
                bool returnValue = false;
                if (Conversions.ToBoolean(Operators.ConditionalCompareObjectEqual(this["IsCantilever"].Value, 1, false)))
                {
                    returnValue = true;
                }
                else
                {
                    returnValue = false;
                }
                return returnValue;
            }
            set
            {
                if (value)
                {
                    this["IsCantilever"].Value = 1;
                }
                else
                {
                    this["IsCantilever"].Value = 0;
                }
            }
        }
        /// <summary>
        /// Written by SetupCS as the gap between the two rafter planes on a non-cantilever roof,
        /// and by CantileverValidations as SettingOut1 plus SettingOut2.
        /// </summary>
        public double RoofBaySpan
        {
            get { return Conversions.ToDouble(this["RoofBaySpan"].Value); }
            set { this["RoofBaySpan"].Value = value; }
        }
        public int NumberOfRafters
        {
            get { return Conversions.ToInteger(this["NumberOfRafters"].Value); }
            set { this["NumberOfRafters"].Value = value; }
        }
        public int NumberOfEaveBeams
        {
            get { return Conversions.ToInteger(this["NumberOfEavesBeams"].Value); }
            set { this["NumberOfEavesBeams"].Value = value; }
        }
        public int NumberOfRidgeEavesBeams
        {
            get { return Conversions.ToInteger(this["NumberOfRidgeEavesBeams"].Value); }
            set { this["NumberOfRidgeEavesBeams"].Value = value; }
        }
        public double RoofSlope
        {
            get { return Conversions.ToDouble(this["RoofSlope"].Value); }
            set { this["RoofSlope"].Value = value; }
        }
        /// <summary>
        /// Set by CantileverValidations; written as 1 or 0 and read by comparison with 1.
        /// </summary>
        public bool IsCantileverLeftStub
        {
            get
            {
                bool returnValue = false;
                if (Conversions.ToBoolean(Operators.ConditionalCompareObjectEqual(this["IsCantiLeverLeftStub"].Value, 1, false)))
                {
                    returnValue = true;
                }
                else
                {
                    returnValue = false;
                }
                return returnValue;
            }
            set
            {
                if (value)
                {
                    this["IsCantiLeverLeftStub"].Value = 1;
                }
                else
                {
                    this["IsCantiLeverLeftStub"].Value = 0;
                }
            }
        }
        /// <summary>
        /// The getter uses Conversions.ToBoolean rather than a comparison with 1, so any non-zero
        /// number reads as true; the setter still writes 1 or 0.
        /// </summary>
        public bool IsCantileverRightStub
        {
            get
            {
                bool returnValue = false;
                if (Conversions.ToBoolean(this["IsCantiLeverRightStub"].Value))
                {
                    returnValue = true;
                }
                else
                {
                    returnValue = false;
                }
                return returnValue;
            }
            set
            {
                if (value)
                {
                    this["IsCantiLeverRightStub"].Value = 1;
                }
                else
                {
                    this["IsCantiLeverRightStub"].Value = 0;
                }
            }
        }
        /// <summary>
        /// The bolt and weld wrappers from here on map to kDontSave properties, so their values are
        /// not stored with the joint and start from the defaults given in SupplyProperties.
        /// </summary>
        public string BoltType
        {
            get { return Conversions.ToString(this["BoltsType"].Value); }
            set { this["BoltsType"].Value = value; }
        }
        public string BoltGrade
        {
            get { return Conversions.ToString(this["BoltsGrade"].Value); }
            set { this["BoltsGrade"].Value = value; }
        }
        public string BoltAssembly
        {
            get { return Conversions.ToString(this["BoltsAssembly"].Value); }
            set { this["BoltsAssembly"].Value = value; }
        }
        public string BoltCoating
        {
            get { return Conversions.ToString(this["BoltsCoating"].Value); }
            set { this["BoltsCoating"].Value = value; }
        }
        public string BoltRoleName
        {
            get { return Conversions.ToString(this["BoltsModelRoleName"].Value); }
            set { this["BoltsModelRoleName"].Value = value; }
        }
        /// <summary>
        /// Integer-coded weld settings; UpperWeldShape reads UpperWeldSurfaceShape, and the lower
        /// weld wrappers below follow the same pattern.
        /// </summary>
        public int UpperWeldType
        {
            get { return Conversions.ToInteger(this["UpperWeldType"].Value); }
            set { this["UpperWeldType"].Value = value; }
        }
        public int UpperWeldShape
        {
            get { return Conversions.ToInteger(this["UpperWeldSurfaceShape"].Value); }
            set { this["UpperWeldSurfaceShape"].Value = value; }
        }
        public int UpperWeldPreparation
        {
            get { return Conversions.ToInteger(this["UpperWeldPreparation"].Value); }
            set { this["UpperWeldPreparation"].Value = value; }
        }
        public double UpperWeldSize
        {
            get { return Conversions.ToDouble(this["UpperWeldSize"].Value); }
            set { this["UpperWeldSize"].Value = value; }
        }
        public int LowerWeldType
        {
            get { return Conversions.ToInteger(this["LowerWeldType"].Value); }
            set { this["LowerWeldType"].Value = value; }
        }
        public int LowerWeldShape
        {
            get { return Conversions.ToInteger(this["LowerWeldSurfaceShape"].Value); }
            set { this["LowerWeldSurfaceShape"].Value = value; }
        }
        public int LowerWeldPreparation
        {
            get { return Conversions.ToInteger(this["LowerWeldPreparation"].Value); }
            set { this["LowerWeldPreparation"].Value = value; }
        }
        public double LowerWeldSize
        {
            get { return Conversions.ToDouble(this["LowerWeldSize"].Value); }
            set { this["LowerWeldSize"].Value = value; }
        }
        public double LowerWeldUpperDist
        {
            get { return Conversions.ToDouble(this["LowerWeldDistanceFromUpper"].Value); }
            set { this["LowerWeldDistanceFromUpper"].Value = value; }
        }
        public string WeldLocation
        {
            get { return Conversions.ToString(this["WeldLocation"].Value); }
            set { this["WeldLocation"].Value = value; }
        }
        public double WeldSingleLength
        {
            get { return Conversions.ToDouble(this["WeldSingleLength"].Value); }
            set { this["WeldSingleLength"].Value = value; }
        }
        public int WeldContinuous
        {
            get { return Conversions.ToInteger(this["WeldContinuous"].Value); }
            set { this["WeldContinuous"].Value = value; }
        }
        public string WeldText
        {
            get { return Conversions.ToString(this["WeldText"].Value); }
            set { this["WeldText"].Value = value; }
        }

        /// <summary>
        /// Sets field defaults only. Eaves cleat rows drive the roof SettingOut values, cantilever
        /// checks may change RoofCondition, no eaves stiffener selection is requested, and the
        /// lower hot-rolled eaves flag starts false.
        /// </summary>
        public RoofAntiSagBase1()
        {
            this.m_SettingOut = new double[4];
            this.m_IsLowerEavesStiffenerSelectionRequired = false;
            this.m_IsUpperEavesStiffenerSelectionRequired = false;
            this.m_IsCantileverRoofConditionTobeChange = true;
            this.m_IsEbCleatsRowsApplyToRoof = true;
            this.m_UserDefinedControlInBase = true;
            this.m_LowerHotRolledEavesIsValid = false;

        }

        /// <summary>
        /// Properties saved with kSaveWithJoint are stored with the joint, and kDontSave ones are
        /// not saved. SettingOut1 defaults to 1000 and SettingOut2 to SettingOut4 to 0, because settingOut
        /// is reset between the adds.
        /// </summary>
        protected override void SupplyProperties()
        {
            // Registers every joint property the typed wrappers use. A name here must match the
            // string in its wrapper, such as CantileverPurlinRestraintPosition behind
            // CantileverPosition, or the indexer lookup has no matching entry.
            JointPropertyList jointProps = this.JointProperties;

            double settingOut = 1000;
            var _with = jointProps;
            _with.Add("RoofSystemType", "Standard", ePersistency.kSaveWithJoint, 1, null, true, true);
            _with.Add("SettingOut1", settingOut, ePersistency.kSaveWithJoint, 1, null, true, true);
            settingOut = 0;
            _with.Add("SettingOut2", settingOut, ePersistency.kSaveWithJoint, 1, null, true, true);
            _with.Add("SettingOut3", settingOut, ePersistency.kSaveWithJoint, 1, null, true, true);
            // SettingOut4 is added with both trailing flags false, unlike SettingOut1 to
            // SettingOut3, which pass true for both.
            _with.Add("SettingOut4", settingOut, ePersistency.kSaveWithJoint, 1, null, false, false);
            _with.Add("RoofCondition", "Standard", ePersistency.kSaveWithJoint, 1, null, true, true);
            _with.Add("CantileverPurlinRestraintPosition", "Left", ePersistency.kSaveWithJoint, 1, null, false, false);
            // Only the cantilever offset carries a validator; NonNegativeValidation keeps it from
            // going below zero.
            _with.Add("CantileverPurlinRestraintOffset", 150D, ePersistency.kSaveWithJoint, 1, new NonNegativeValidation(), true, true);
            // Rafter and purlin names are tied to template matching: primary for both rafters and
            // secondary for the purlin.
            _with.Add("FirstRafter", "", ePersistency.kSaveWithJoint, 1, null, false, true, eTemplateMatching.kPrimaryMatch);
            _with.Add("SecondRafter", "", ePersistency.kSaveWithJoint, 1, null, false, true, eTemplateMatching.kPrimaryMatch);
            _with.Add("Purlin", "", ePersistency.kSaveWithJoint, 1, null, false, true, eTemplateMatching.kSecondaryMatch);
            _with.Add("Type", "", ePersistency.kSaveWithJoint, 1, null, false, false);
            _with.Add("NumberOfLowerEbCleats", 0, ePersistency.kSaveWithJoint, 2, null, false, false);
            _with.Add("NumberOfUpperEbCleats", 0, ePersistency.kSaveWithJoint, 2, null, false, false);
            _with.Add("NumberOfRows", 1, ePersistency.kSaveWithJoint, 5, null, false, false);
            _with.Add("NumberOfPurlins", 1, ePersistency.kSaveWithJoint, 1, null, false, false);
            // Yes/no flags are added as the integer 0 to match getters that compare the stored
            // value with 1.
            _with.Add("IsEavesBeam", 0, ePersistency.kSaveWithJoint, 1, null, false, false);
            _with.Add("IsRidgeEavesBeam", 0, ePersistency.kSaveWithJoint, 1, null, false, false);
            _with.Add("IsRidgeHotRolled", 0, ePersistency.kSaveWithJoint, 1, null, false, false);
            // The one flag registered as a boolean; its wrapper reads and writes it with boolean
            // conversions.
            _with.Add("IsBottomEavesHotRolled", false, ePersistency.kSaveWithJoint, 7, null, false, false);
            _with.Add("IsCantilever", 0, ePersistency.kSaveWithJoint, 1, null, false, false);
            _with.Add("RoofBaySpan", 0D, ePersistency.kSaveWithJoint, 1, null, false, false);
            _with.Add("NumberOfRafters", 0, ePersistency.kSaveWithJoint, 1, null, false, false);
            _with.Add("NumberOfEavesBeams", 0, ePersistency.kSaveWithJoint, 1, null, false, false);
            _with.Add("NumberOfRidgeEavesBeams", 0, ePersistency.kSaveWithJoint, 1, null, false, false);
            _with.Add("RoofSlope", 0D, ePersistency.kSaveWithJoint, 1, null, false, false);
            _with.Add("IsCantiLeverLeftStub", 0, ePersistency.kSaveWithJoint, 1, null, false, false);
            _with.Add("IsCantiLeverRightStub", 0, ePersistency.kSaveWithJoint, 1, null, false, false);
            // Bolt and weld settings use kDontSave, so they are not stored with the joint and take
            // these defaults when added.
            _with.Add("BoltsType", "SET", ePersistency.kDontSave, 1, null, true, false);
            _with.Add("BoltsGrade", "8.8", ePersistency.kDontSave, 1, null, true, false);
            _with.Add("BoltsAssembly", "Standard", ePersistency.kDontSave, 1, null, true, false);
            _with.Add("BoltsCoating", "BZP", ePersistency.kDontSave, 1, null, true, false);
            _with.Add("BoltsModelRoleName", "Bolt", ePersistency.kDontSave, 1, null, true, false);
            _with.Add("UpperWeldType", 9, ePersistency.kDontSave, 1, null, true, false);
            _with.Add("UpperWeldSurfaceShape", 0, ePersistency.kDontSave, 1, null, true, false);
            _with.Add("UpperWeldPreparation", 0, ePersistency.kDontSave, 1, null, true, false);
            _with.Add("UpperWeldSize", 6D, ePersistency.kDontSave, 1, null, true, false);
            _with.Add("LowerWeldType", 9, ePersistency.kDontSave, 1, null, true, false);
            _with.Add("LowerWeldSurfaceShape", 0, ePersistency.kDontSave, 1, null, true, false);
            _with.Add("LowerWeldPreparation", 0, ePersistency.kDontSave, 1, null, true, false);
            _with.Add("LowerWeldSize", 6D, ePersistency.kDontSave, 1, null, true, false);
            _with.Add("LowerWeldDistanceFromUpper", 0.1D, ePersistency.kDontSave, 1, null, true, false);
            _with.Add("WeldLocation", "Shop", ePersistency.kDontSave, 1, null, true, false);
            _with.Add("WeldSingleLength", 0D, ePersistency.kDontSave, 1, null, true, false);
            _with.Add("WeldContinuous", 0, ePersistency.kDontSave, 1, null, true, false);
            _with.Add("WeldText", "", ePersistency.kDontSave, 1, null, true, false);
        }
        /// <summary>
        /// Walks the cleats in order and returns false at the first one whose section name is not
        /// in m_EavesBraceCleats, leaving that name in sectName for the caller's message. If every
        /// cleat is listed it returns true with sectName holding the last name seen; with no cleats
        /// it returns true and leaves sectName unchanged.
        /// </summary>
        private bool ValidateEavesCleats(AstObjectsArr cleats, ref string sectName)
        {
            foreach(StraightBeam cleat in cleats)
            {
                sectName = cleat.getProfType().getSectionName();
                if (!RoofApexTieBase1.FindSection(sectName, m_EavesBraceCleats))
                    return false;
            }
            return true;
        }
        private void createRole()
        {
        }
        /// <summary>
        /// Decides which side of the rafter can take the cantilever restraint and turns that choice
        /// into setting-out values. Each stub's ends, extended by its length offsets, are expressed
        /// in a CS on the rafter. The nearest left end and the nearest right end are each tested
        /// against CantileverOffset plus the rafter width. Example: offset 150, width 200 and
        /// nearest ends at -1200 and 800 make both sides valid; with IsSetDefault the closer right
        /// side wins, so SettingOut1 becomes 650 and SettingOut2 becomes 99999.
        /// </summary>
        private void CantileverValidations(AstSTEELAUTOMATIONLib.IBeam Rafter, AstObjectsArr Stubs, bool IsSetDefault)
        {
            //Next step is orienting the cs with the cantilever
            CS3d cantileverCS = new CS3d();
            // The rafter's start system CS, passed through GeometryHelpers.SetMirrCS, is the frame
            // in which stub positions are compared.
            cantileverCS = (CS3d)Rafter.getSysCSStart();
            GeometryHelpers.SetMirrCS(Rafter, ref cantileverCS);

            // A half turn about X when Z points down leaves Z with a non-negative z component.
            if (cantileverCS.ZAxis.z < 0)
                cantileverCS.RotateCSAroundX(Math.PI);

            // A half turn about Z when X points down keeps Z unchanged and gives X a non-negative
            // z component.
            if (cantileverCS.XAxis.z < 0)
                cantileverCS.RotateCSAroundZ(Math.PI);

            // A further quarter turn about Z fixes the axis along which the x coordinates below
            // are compared; the sign of x separates the two sides of the rafter.
            cantileverCS.RotateCSAroundZ(-(Math.PI / 2));

            //Cs of bild origin transform to  rafter cs then subctract line axis then check which member is forward than it.
            Point3d[] Bilds;
            Point3d[] Purlins;
            int i = 0;
            Point3d purlinPad = new Point3d();
            Point3d purlinEP = new Point3d();
            Vector3d OffsetDir = new Vector3d();
            // Both arrays get one slot more than the stub count, but only the first Count slots
            // are filled and read.
            Bilds = new Point3d[checked(Conversions.ToInteger(Stubs.Count) + 1)];
            Purlins = new Point3d[checked(Conversions.ToInteger(Stubs.Count) + 1)];
            i = 0;
            foreach (AstSTEELAUTOMATIONLib.StraightBeam goverPurlin in Stubs)
            {
                // Moves the start point back along the stub's X axis by StartLengthOffset, and the
                // end point forward by EndLengthOffset. The ends used therefore include any length
                // offsets. Both points are then expressed in the cantilever CS.
                purlinPad.setFrom(goverPurlin.StartPoint);
                OffsetDir.setFrom(goverPurlin.cs.XAxis);
                OffsetDir.Normalize();
                OffsetDir.Multiply(-goverPurlin.StartLengthOffset);
                purlinPad.Add(OffsetDir);
                purlinPad.TransformBy(cantileverCS.Matrix3d.Inverse);

                purlinEP.setFrom(goverPurlin.EndPoint);
                OffsetDir.setFrom(goverPurlin.cs.XAxis);
                OffsetDir.Normalize();
                OffsetDir.Multiply(goverPurlin.EndLengthOffset);
                purlinEP.Add(OffsetDir);
                purlinEP.TransformBy(cantileverCS.Matrix3d.Inverse);

                Bilds[i] = new Point3d();
                Purlins[i] = new Point3d();

                // Puts the end with the smaller x into Bilds and the other into Purlins, so Bilds
                // holds each stub's left end and Purlins its right end.
                if (purlinPad.x < purlinEP.x)
                {
                    Bilds[i].setFrom(purlinPad);
                    Purlins[i].setFrom(purlinEP);

                }
                else
                {
                    Bilds[i].setFrom(purlinEP);
                    Purlins[i].setFrom(purlinPad);
                }

                i = checked(i + 1);
            }

            // Seeds the search from the first stub, so Stubs must hold at least one beam. The loop
            // then keeps, for each side, the end nearest the rafter by absolute x together with
            // its signed x.
            var minLeftPurlinDist = Math.Abs(Bilds[0].x);
            var minRightPurlinDist = Math.Abs(Purlins[0].x);
            var minLeftDist = Bilds[0].x;
            var minRightDist = Purlins[0].x;
            // Stubs.Count comes back as an object, so the last index is found through late-bound
            // subtraction and converted to an integer.
            var LastPurlin = Conversions.ToInteger(Operators.SubtractObject(Stubs.Count, 1));
            for (i = 1; i <= LastPurlin; i++)
            {
                if (minLeftPurlinDist > Math.Abs(Bilds[i].x))
                {
                    minLeftPurlinDist = Math.Abs(Bilds[i].x);
                    minLeftDist = Bilds[i].x;
                }
                if (minRightPurlinDist > Math.Abs(Purlins[i].x))
                {
                    minRightPurlinDist = Math.Abs(Purlins[i].x);
                    minRightDist = Purlins[i].x;
                }

            }

            // The left side is rejected when its nearest left end is closer than the offset plus
            // the rafter width, or when that end lies at positive x, on the other side of the
            // rafter.
            if (minLeftPurlinDist < (CantileverOffset + Rafter.getProfType().getGeometricalData(AstSTEELAUTOMATIONLib.eProfCommonData.kWidth)) | minLeftDist > 0)
                IsCantileverLeftStub = false;
            else
                IsCantileverLeftStub = true;

            // Mirror rule for the right side: it is rejected when the end is too close or lies at
            // negative x.
            if (minRightPurlinDist < (CantileverOffset + Rafter.getProfType().getGeometricalData(AstSTEELAUTOMATIONLib.eProfCommonData.kWidth)) | minRightDist < 0)
                IsCantileverRightStub = false;
            else
                IsCantileverRightStub = true;

            // When defaults are requested and both sides qualify, the side whose nearest end is
            // closer to the rafter is chosen; a tie goes to Right.
            if (IsSetDefault & IsCantileverLeftStub & IsCantileverRightStub)
            {
                if (minLeftPurlinDist < minRightPurlinDist)
                    CantileverPosition = "Left";
                else
                    CantileverPosition = "Right";
            }

            // These overrides run after the default choice, so a rejected side always moves the
            // restraint to the other side. When both sides are rejected, the second check runs
            // last and the position ends as Left.
            if (!IsCantileverLeftStub)
            {
                CantileverPosition = "Right";
            }
            if (!IsCantileverRightStub)
            {
                CantileverPosition = "Left";
            }

            double tmpOffset;
            // The chosen side's nearest distance minus the offset becomes its setting-out value
            // and the other slot gets 99999. For example, Left with nearest distance 900 and
            // offset 150 gives SettingOut1 99999 and SettingOut2 750.
            if (Operators.CompareString(CantileverPosition, "Left", false) == 0)
            {
                tmpOffset = minLeftPurlinDist - CantileverOffset;
                SettingOut1 = 99999;
                SettingOut2 = tmpOffset;
            }
            else
            {
                tmpOffset = minRightPurlinDist - CantileverOffset;
                SettingOut1 = tmpOffset;
                SettingOut2 = 99999;
            }

            // The span is the sum of both slots, including the 99999 written above; in the opening
            // example, 650 + 99999 gives 100649.
            RoofBaySpan = SettingOut1 + SettingOut2;
            // RoofSystemType is always set to None here, while RoofCondition changes only when
            // IsCantileverRoofConditionTobeChange allows it.
            RoofSystemType = "None";
            if (this.IsCantileverRoofConditionTobeChange)
            {
                RoofCondition = "Cantilever";
            }


        }

        /// <summary>
        /// InField and OutField only forward to the base filer methods, so this class adds nothing
        /// of its own to the stream.
        /// </summary>
        public override void InField(AstSTEELAUTOMATIONLib.IFiler pFiler)
        {
            base.InField(pFiler);
        }

        public override void OutField(AstSTEELAUTOMATIONLib.IFiler pFiler)
        {
            // Call the base:
            base.OutField(pFiler);
        }

        /// <summary>
        /// Builds the roof system CS from two members lying across the rafters: the first two
        /// purlins, or a purlin and the eaves beam. Z comes from the first member's Z axis. Y comes
        /// from the offset between the two members with its along-member and out-of-roof parts
        /// removed. X is their cross product. For a non-cantilever roof it may swap the rafters so
        /// that Rafters[0] sits at the lower x, and it writes RoofBaySpan.
        /// </summary>
        protected virtual CS3d SetupCS(StraightBeam FirstPurlin, StraightBeam SecondPurlin, bool IsCantilever, ref AstObjectsArr Rafters)
        {

            CS3d tmpCS = new CS3d();

            AstSTEELAUTOMATIONLib.IBeam Rafter = (AstSTEELAUTOMATIONLib.IBeam)Rafters[0];
            AstSTEELAUTOMATIONLib.IBeam Rafter2;
            // With a single rafter, the same beam serves as both; on the non-cantilever path this
            // makes the measured span 0.
            if (Conversions.ToBoolean(Operators.ConditionalCompareObjectGreater(Rafters.Count, 1, false)))
            {
                Rafter2 = (AstSTEELAUTOMATIONLib.IBeam)Rafters[1];
            }
            else
            {
                Rafter2 = (AstSTEELAUTOMATIONLib.IBeam)Rafters[0];
            }

            Vector3d SY = new Vector3d();

            //First Purlin
            CS3d FirstPurlinCS = new CS3d();
            // Takes the first member's physical start CS, passes it through SetMirrCS, and moves
            // its origin back by StartLengthOffset to where the member's length really begins.
            FirstPurlinCS.setFrom(FirstPurlin.PhysicalCSStart);
            GeometryHelpers.SetMirrCS(FirstPurlin, ref FirstPurlinCS);
            Vector3d Offs = new Vector3d();
            Offs.setFrom(FirstPurlinCS.XAxis);
            Offs.Normalize();
            Offs.Multiply(-FirstPurlin.StartLengthOffset);
            FirstPurlinCS.Origin.Add(Offs);
            SY.setFrom(FirstPurlinCS.ZAxis);
            SY.Normalize();

            // The sign of SY depends on where the first rafter's start section centre lies in the
            // first member's CS. If it is on the positive Z side, SY is reversed so that it points
            // away from the rafter.
            Point3d Rafter1centre = new Point3d();
            Point3d tmpPoint = GeometryHelpers.CrossSectionCentre(Rafter, eBeamEnd.kBeamStart);
            Rafter1centre.setFrom(tmpPoint);
            Rafter1centre.TransformBy(FirstPurlinCS.Matrix3d.Inverse);
            if (Rafter1centre.z > 0)
                SY.Multiply(-1);

            SY.Normalize();

            //Second Purlin

            CS3d SecondPurlinCS = new CS3d();
            // The second member's start CS, passed through SetMirrCS, supplies the origin used as
            // Pnt2 below.
            SecondPurlinCS.setFrom(SecondPurlin.PhysicalCSStart);
            GeometryHelpers.SetMirrCS(SecondPurlin, ref SecondPurlinCS);
            Offs.setFrom(SecondPurlinCS.XAxis);
            Offs.Normalize();
            Offs.Multiply(-SecondPurlin.StartLengthOffset);
            FirstPurlinCS.Origin.Add(Offs);

            Point3d Pnt1 = new Point3d();
            Point3d Pnt2 = new Point3d();
            Vector3d SX = new Vector3d();

            Pnt1.setFrom(FirstPurlinCS.Origin);
            Pnt2.setFrom(SecondPurlinCS.Origin);
            // SX starts as the vector between the two CS origins. Projecting it onto planes normal
            // to the member X axis and then its Z axis removes the along-member and out-of-roof
            // parts, leaving the spacing direction across the members.
            SX = Pnt2.Subtract(Pnt1);

            plane pl = new plane();
            pl.CreateFromPointAndNormal(FirstPurlinCS.Origin, FirstPurlinCS.XAxis);
            SX.Project(pl);
            SX.Normalize();
            pl.CreateFromPointAndNormal(FirstPurlinCS.Origin, FirstPurlinCS.ZAxis);
            SX.Project(pl);
            SX.Normalize();

            // SZ is a copy of SX, so X of the new CS is SX cross SY. Setting Y to SX and Z to SY
            // then forms a right-handed set.
            Vector3d SZ = new Vector3d();
            SZ.setFrom(SX);
            Vector3d SY1 = new Vector3d();
            SY1.setFrom(SZ.CrossProduct(SY));
            SY1.Normalize();

            tmpCS.XAxis = SY1;
            tmpCS.YAxis = SX;
            tmpCS.ZAxis = SY;

            // If Y points downward, a half turn about Z reverses X and Y so that Y has a
            // non-negative z component.
            if (SX.z < 0)
                tmpCS.RotateCSAroundZ(Math.PI);
            // The origin is the first member's start section centre projected onto the plane
            // through the first rafter's start centre, with X as normal, so it lies in that
            // rafter's plane.
            Point3d P1 = new Point3d();
            Point3d Rafter1Sys = GeometryHelpers.CrossSectionCentre(FirstPurlin, eBeamEnd.kBeamStart);
            plane pl2 = new plane();
            pl2.CreateFromPointAndNormal(tmpPoint, SY1);
            Rafter1Sys.orthoProject(pl2);
            P1.setFrom(Rafter1Sys);
            tmpCS.Origin = P1;

            Point3d P2 = new Point3d();
            // Only a non-cantilever roof looks at the second rafter. If its start centre lies at
            // negative x, it comes before the first rafter, so the origin moves to its plane and
            // Rafters is rebuilt with it first. Through ref, this replaces the caller's array.
            if (!IsCantilever)
            {
                P2 = GeometryHelpers.CrossSectionCentre(Rafter2, eBeamEnd.kBeamStart);
                Rafter1centre.setFrom(P2);
                Rafter1centre.TransformBy(tmpCS.Matrix3d.Inverse);
                if (Rafter1centre.x < 0)
                {
                    pl2.CreateFromPointAndNormal(P2, SY1);
                    Rafter1Sys.orthoProject(pl2);
                    P1.setFrom(Rafter1Sys);
                    tmpCS.Origin = P1;
                    Rafters = ThisJoint.CreateObjectsArray();
                    Rafters.Add(Rafter2);
                    Rafters.Add(Rafter);
                }
                // RoofBaySpan is the distance from the second rafter's centre to its projection on
                // the first rafter's plane, which is the rafter spacing along X. For example,
                // rafters 6000 apart along the members give 6000.
                pl2.CreateFromPointAndNormal(tmpPoint, SY1);
                Point3d P3 = new Point3d();
                P3.setFrom(P2);
                P3.orthoProject(pl2);
                this.RoofBaySpan = P3.DistanceTo(P2);
            }

            // Finally the origin moves half the first member's profile height along negative Z,
            // from its section centre toward the rafter.
            Vector3d cyOffset = new Vector3d();
            cyOffset.setFrom(tmpCS.ZAxis);
            cyOffset.Multiply(FirstPurlin.getProfType().getGeometricalData(AstSTEELAUTOMATIONLib.eProfCommonData.kProfHeight) * -0.5d);
            P1.Add(cyOffset);
            tmpCS.Origin = P1;

            return tmpCS;
        }

        /// <summary>
        /// Projects the point onto the plane and reports it as on the plane only when x, y and z
        /// each change by less than 0.5. With a horizontal plane, for example, a point 0.4 above
        /// passes and one 0.6 above fails.
        /// </summary>
        private static bool IsPointOnPlane(Point3d ReferencePoint, plane SourcePlane)
        {
            bool returnValue;
            Point3d orthoPoint = new Point3d();
            orthoPoint.setFrom(ReferencePoint);
            plane tmpSourcePlane = new plane();
            tmpSourcePlane = SourcePlane;
            orthoPoint.orthoProject(tmpSourcePlane);
            float tolerance = 0.5F;

            //note the upper surface of the purlin will be 'on' the plane, and we want it to be bonafide on.
            if ((Math.Abs(orthoPoint.x - ReferencePoint.x) < tolerance) && (Math.Abs(orthoPoint.y - ReferencePoint.y) < tolerance) && (Math.Abs(orthoPoint.z - ReferencePoint.z) < tolerance))
                returnValue = true;
            else
                returnValue = false;
            return returnValue;
        }

        /// <summary>
        /// Checks the purlins against the member table and against each other, filling PurlinData
        /// and SystemCS along the way. The first member is the reference: its table row gives the
        /// height every purlin must match, and its CS gives the axis directions they must follow. A
        /// failing check adds its message once and the member's 1-based number each time it fails;
        /// any message ends in one COMException with code 999999. A member missing from the table,
        /// or of another section key when mixing is off, throws at once.
        /// </summary>
        protected virtual void PurlinsValidation(AstObjectsArr Members, ref OdbcTable MembersTable, int MemberExistColumnNumber, int EavesMemberExistColumnNumber, bool IsMixingProfiles = false, string ProfileHint = "")
        {
            string numbers = "";
            string message = new string(Conversions.ToCharArrayRankOne(""));
            // Heading placed before the collected messages when the final exception is built.
            string GUIMessage = DatabaseUtilities.GetGUIString(83566);
            object index;
            string SectionName;
            string ClassName;
            StraightBeam Member;
            // Members must hold at least one purlin, because the first one is taken as the
            // reference.
            StraightBeam refferencePurlin = (StraightBeam)Members[0];
            IProfType refferenceProfileType = refferencePurlin.getProfType();
            double puHeight;
            CS3d csA;
            CS3d csB;
            Point3d pointB;
            Vector3d vt;
            plane pl;
            double purlinheight;
            CS3d TempoCS;

            bool MembersError;
            bool CSError;
            bool CSOriginError;
            bool ColdError;
            // Test heads of purlins ---------------------------------------------
            // Warn if heights don't all match
            int Count;
            string refProfSectionClass = "";
            string refProfSectionType = "";
            string refProfSectionKEY;

            var prefSectionName = new string(Conversions.ToCharArrayRankOne(""));
            var prefSectionClass = new string(Conversions.ToCharArrayRankOne(""));
            refferenceProfileType.getSectionClass(out prefSectionClass, out prefSectionName, out refProfSectionKEY);

            // ClassName receives the reference's section name. Together with the reference section
            // key, the manufacturer and a 1 in the exist column, it must find a table row, or the
            // rule stops with an exception.
            ClassName = refferencePurlin.getProfType().getSectionName();
            //now we will get the properties of the best matching profile over the set of suggested profiles, e.g.
            //try and find a member whose width is 150 and the section name E16015, and also look up the depth and thickness for this entry
            MembersTable.AddSearchCriteria(1, refProfSectionKEY);
            MembersTable.AddSearchCriteria(2, ClassName);
            MembersTable.AddSearchCriteria(3, this.ManufacturerName);
            MembersTable.AddSearchCriteria(MemberExistColumnNumber, 1);

            // Search returns a negative index when no row matches all the criteria.
            index = MembersTable.Search();
            if (Conversions.ToBoolean(Operators.ConditionalCompareObjectLess(index, 0, false)))
            {
                message = string.Format(DatabaseUtilities.GetGUIString(83550), ClassName);
                throw new COMException(message, 999999);
            }
            else
            {
                puHeight = Conversions.ToDouble(MembersTable.GetAt(4));

                // Makes the found row current, then copies height, thickness, gauge lines and
                // standard key into a new PurlinData.
                MembersTable.SetCurrentKey(RuntimeHelpers.GetObjectValue(index));
                PurlinData = new ColdRolledMember();
                PurlinData.Height = Conversions.ToDouble(MembersTable.GetAt(4));
                PurlinData.Thickness = Conversions.ToDouble(MembersTable.GetAt(5));
                PurlinData.GaugeLines = Conversions.ToInteger(MembersTable.GetAt(6));
                PurlinData.GaugeLine1 = Conversions.ToDouble(MembersTable.GetAt(7));
                PurlinData.GaugeLine2 = Conversions.ToDouble(MembersTable.GetAt(8));
                PurlinData.StandardKEY = RuntimeHelpers.GetObjectValue(MembersTable.GetAt(13));

                // SetupCS needs two members. It uses the first two of Purlins, or the first purlin
                // with the eaves beam when only one purlin exists and IsEavesBeam is set;
                // otherwise the rule is cancelled. Passing m_Rafters by ref lets SetupCS reorder
                // the rafters here.
                this.m_SystemCS = new DSCGEOMCOMLib.CS3dClass();

                // Now get CS
                if (Conversions.ToBoolean(Operators.ConditionalCompareObjectGreater(this.Purlins.Count, 1, false)))
                {
                    this.m_SystemCS = this.SetupCS((StraightBeam)this.Purlins[0], (StraightBeam)this.Purlins[1], this.IsCantilever, ref this.m_Rafters);
                }
                else if (this.IsEavesBeam)
                {
                    this.m_SystemCS = this.SetupCS((StraightBeam)this.Purlins[0], this.EavesBeam, this.IsCantilever, ref this.m_Rafters);
                }
                else
                {
                    throw new CancelRuleException();
                }

                // csA combines the reference purlin's start section centre with the orientation of
                // its mirrored start system CS; every later member's axes are compared with it.
                csA = new DSCGEOMCOMLib.CS3dClass();
                csA.Origin = GeometryHelpers.CrossSectionCentre(refferencePurlin, AstSTEELAUTOMATIONLib.eBeamEnd.kBeamStart);
                csB = new DSCGEOMCOMLib.CS3dClass();

                csB = (CS3d)refferencePurlin.getSysCSStart();
                GeometryHelpers.SetMirrCS(refferencePurlin, ref csB);
                csA.Matrix3d = csB.Matrix3d;

                // The reference plane goes through the system origin raised puHeight along system
                // Z, with that axis as its normal. Because the origin sits half a depth from the
                // first purlin's centre toward the rafter, the plane lies on that purlin's far
                // face.
                pointB = new DSCGEOMCOMLib.Point3dClass();
                vt = new DSCGEOMCOMLib.Vector3dClass();
                pl = new DSCGEOMCOMLib.planeClass();
                // Get properties for all purlins
                pointB.setFrom(this.SystemCS.Origin);
                vt.setFrom(this.SystemCS.ZAxis);
                vt.Normalize();
                vt.Multiply(puHeight);
                pointB.Add(vt);
                pl.CreateFromPointAndNormal(pointB, vt);

                TempoCS = new DSCGEOMCOMLib.CS3dClass();
                MembersError = false;
                CSError = false;
                CSOriginError = false;
                ColdError = false;
                // Count numbers the members from 1 for the error list.
                Count = 1;

                Point3d pointA = new DSCGEOMCOMLib.Point3dClass();

                foreach (StraightBeam currentMember in Members)
                {
                    Member = (StraightBeam)currentMember;
                    IProfType currProfileType = Member.getProfType();
                    SectionName = new string(Conversions.ToCharArrayRankOne(""));
                    ClassName = new string(Conversions.ToCharArrayRankOne(""));
                    // The member's section key lands in the third output, refProfSectionClass,
                    // which both the table search and the mixing check below use.
                    currProfileType.getSectionClass(out SectionName, out ClassName, out refProfSectionClass);

                    refProfSectionType = Member.getProfType().getSectionName();

                    //now we will get the properties of the best matching profile over the set of suggested profiles, e.g.
                    //try and find a member whose width is 150 and the section name E16015, and also look up the depth and thickness for this entry
                    MembersTable.AddSearchCriteria(1, refProfSectionClass);
                    MembersTable.AddSearchCriteria(2, refProfSectionType);
                    MembersTable.AddSearchCriteria(3, this.ManufacturerName);
                    MembersTable.AddSearchCriteria(MemberExistColumnNumber, 1);

                    index = MembersTable.Search();
                    if (Conversions.ToBoolean(Operators.ConditionalCompareObjectLess(index, 0, false)))
                    {
                        message = string.Format(DatabaseUtilities.GetGUIString(83550), refProfSectionType);
                        throw new COMException(message, 999999);
                    }

                    purlinheight = Conversions.ToDouble(MembersTable.GetAt(4));

                    // With a ProfileHint, the first ProfileHint.Length characters of the row's
                    // standard key are compared with the hint, for example the first 3 for a
                    // 3-character hint. On a match, this member's gauge data and key replace those
                    // in PurlinData. The key must be at least as long as the hint, because
                    // Substring throws otherwise.
                    if (!string.IsNullOrEmpty(ProfileHint))
                    {
                        string sel_profName = Conversions.ToString(MembersTable.GetAt(13));
                        sel_profName = sel_profName.Substring(0, ProfileHint.Length);

                        if (ProfileHint == sel_profName)
                        {
                            PurlinData.GaugeLines = Conversions.ToInteger(MembersTable.GetAt(6));
                            PurlinData.GaugeLine1 = Conversions.ToDouble(MembersTable.GetAt(7));
                            PurlinData.GaugeLine2 = Conversions.ToDouble(MembersTable.GetAt(8));
                            PurlinData.StandardKEY = MembersTable.GetAt(13);
                        }
                    }

                    // Without mixing, every member's section key must equal the reference's, or
                    // the rule stops at once.
                    if (!IsMixingProfiles & refProfSectionKEY != refProfSectionClass)
                    {
                        message = string.Format(DatabaseUtilities.GetGUIString(83550), refProfSectionType);
                        throw new COMException(message, 999999);
                    }

                    #region Validate Purlins

                    // Test depths
                    if (puHeight != purlinheight)
                    {
                        // The first depth mismatch adds the message, and every mismatch adds the
                        // member number. A member failing several checks is listed once per check,
                        // for example "2,2,".
                        if (!MembersError)
                        {
                            MembersError = true;
                            message += "\r\n" + DatabaseUtilities.GetGUIString(83551);
                        }
                        numbers = numbers + Conversions.ToString(Count) + ",";

                    }

                    // Test X and Z axis direction
                    csB = (CS3d)Member.getSysCSStart();
                    // X axes must be parallel to the reference's in either direction, while Z axes
                    // must also point the same way.
                    GeometryHelpers.SetMirrCS(Member, ref csB);
                    TempoCS.Matrix3d = csB.Matrix3d;
                    if (!csA.XAxis.IsParallelWith(TempoCS.XAxis))
                    {
                        if (!CSError)
                        {
                            CSError = true;
                            message += "\r\n" + DatabaseUtilities.GetGUIString(83553);
                        }
                        numbers = numbers + Conversions.ToString(Count) + ",";
                    }

                    if (!csA.ZAxis.IsCodirectionalWith(TempoCS.ZAxis))
                    {
                        if (!ColdError)
                        {
                            ColdError = true;
                            message += "\r\n" + DatabaseUtilities.GetGUIString(83552);
                        }
                        numbers = numbers + Conversions.ToString(Count) + ",";
                    }

                    // Test position of purlins
                    pointA = GeometryHelpers.CrossSectionCentre(Member, eBeamEnd.kBeamMiddle);
                    // Position test: the member's middle section centre, raised half its own depth
                    // along system Z, must lie on the reference plane within 0.5. Purlins of
                    // matching depth therefore have their far faces on one plane.
                    vt.setFrom(SystemCS.ZAxis);
                    vt.Normalize();
                    vt.Multiply(purlinheight / 2);
                    pointA.Add(vt);

                    if (!IsPointOnPlane(pointA, pl))
                    {
                        if (!CSOriginError)
                        {
                            CSOriginError = true;
                            message += "\r\n" + DatabaseUtilities.GetGUIString(83554);
                        }
                        numbers = numbers + Conversions.ToString(Count) + ",";
                    }

                    Count = checked(Count + 1);

                    #endregion
                }

                #region Validate Eaves Beam

                // The eaves beam is looked up with the eaves exist column and only its X axis is
                // checked. Its number in the list is the value Count has after the loop, one past
                // the last purlin, for example 4 with three purlins.
                if (this.EavesBeam != null)
                {
                    Member = this.EavesBeam;
                    IProfType EavesBeamProfileType = Member.getProfType();
                    ClassName = new string(Conversions.ToCharArrayRankOne(""));
                    SectionName = new string(Conversions.ToCharArrayRankOne(""));
                    EavesBeamProfileType.getSectionClass(out ClassName, out SectionName, out refProfSectionClass);
                    refProfSectionType = Member.getProfType().getSectionName();
                    //now we will get the properties of the best matching profile over the set of suggested profiles, e.g.
                    //try and find a member whose width is 150 and the section name E16015, and also look up the depth and thickness for this entry
                    MembersTable.AddSearchCriteria(1, refProfSectionClass);
                    MembersTable.AddSearchCriteria(2, refProfSectionType);
                    MembersTable.AddSearchCriteria(3, this.ManufacturerName);
                    MembersTable.AddSearchCriteria(EavesMemberExistColumnNumber, 1);

                    index = MembersTable.Search();
                    if (Conversions.ToBoolean(Operators.ConditionalCompareObjectLess(index, 0, false)))
                    {
                        message = string.Format(DatabaseUtilities.GetGUIString(83550), refProfSectionType);
                        throw new COMException(message, 999999);
                    }

                    // Test X and Z axis direction
                    csB = (CS3d)Member.getSysCSStart();
                    GeometryHelpers.SetMirrCS(Member, ref csB);
                    TempoCS.Matrix3d = csB.Matrix3d;
                    if (!csA.XAxis.IsParallelWith(TempoCS.XAxis))
                    {
                        if (!CSError)
                        {
                            CSError = true;
                            message += "\r\n" + DatabaseUtilities.GetGUIString(83553);
                        }
                        numbers = numbers + Conversions.ToString(Count) + ",";
                    }
                }
                #endregion

                #region Validate Ridge Eaves Beam CS
                // The ridge eaves beam gets only the X axis test and is numbered with the same
                // value as the eaves beam.
                if (this.RidgeEavesBeam != null)
                {
                    Member = this.RidgeEavesBeam;
                    csB = (CS3d)Member.getSysCSStart();
                    GeometryHelpers.SetMirrCS(Member, ref csB);
                    TempoCS.Matrix3d = csB.Matrix3d;
                    if (!csA.XAxis.IsParallelWith(TempoCS.XAxis))
                    {
                        if (!CSError)
                        {
                            CSError = true;
                            message += "\r\n" + DatabaseUtilities.GetGUIString(83553);
                        }
                        numbers = numbers + Conversions.ToString(Count) + ",";
                    }
                }
                #endregion

                // The exception is built only when some check failed. The trailing comma is
                // trimmed from numbers, and GUIMessage is placed before the collected lines.
                if (message.Length > 0)
                {
                    if (numbers.Length > 0)
                    {
                        // remove extra , at end of string
                        // e.g. "1,2,3,"
                        numbers = numbers.Substring(0, checked(numbers.Length - 1));
                    }
                    message = GUIMessage + message;
                    throw new COMException(message, 999999);
                }
            }
        }

        /// <summary>
        /// Reports whether the accessories table has a row for this member's section key and
        /// section name, with OwnerName as owner and 1 in ExistColumn. It opens its own table
        /// object for the lookup.
        /// </summary>
        internal static bool ColdRolledMemberValidation(StraightBeam ColdRolledMember, int ExistColumn, string OwnerName)
        {
            bool returnvalue;
            string sectionKey = new string(Conversions.ToCharArrayRankOne(""));
            IProfType profileType = ColdRolledMember.getProfType();
            string className;
            var sectionClass = new string(Conversions.ToCharArrayRankOne(""));
            var sectionName = new string(Conversions.ToCharArrayRankOne(""));
            // The section key is the third output of getSectionClass, as in PurlinsValidation.
            profileType.getSectionClass(out sectionName, out sectionClass, out sectionKey);

            className = ColdRolledMember.getProfType().getSectionName();
            OdbcTable MembersTable;
            MembersTable = new DSCODBCCOMLib.OdbcTableClass();

            // Column 1 is matched with the section key, column 2 with the section name and column
            // 3 with the owner.
            MembersTable.SetCurrent("AstorRules.UK_SPT_CR_Accessories");
            MembersTable.AddSearchCriteria(1, sectionKey);
            MembersTable.AddSearchCriteria(2, className);
            MembersTable.AddSearchCriteria(3, OwnerName);
            MembersTable.AddSearchCriteria(ExistColumn, 1);
            if (Conversions.ToBoolean(Operators.ConditionalCompareObjectLess(MembersTable.Search(), 0, false)))
            {
                returnvalue = false;
            }
            else
            {
                returnvalue = true;
            }
            return returnvalue;
        }

        /// <summary>
        /// Orders the cleats by the absolute x of their middle CS origin in thisCS, nearest first,
        /// and rebuilds Cleats in that order. When IsEbCleatsRowsApplyToRoof is set, the first
        /// distance and the next two gaps become SettingOut1 to SettingOut3, and RoofSystemType
        /// becomes UserDefined. Example: distances 1200, 500 and 2700 sort to 500, 1200 and 2700,
        /// giving 500, 700 and 1500.
        /// </summary>
        private void SortingEavesCleats(CS3d thisCS, ref AstObjectsArr Cleats)
        {
            StraightBeam[] cleats = new StraightBeam[checked(Conversions.ToInteger(Operators.SubtractObject(Cleats.Count, 1)) + 1)];
            double[] DistanceList = new double[checked(Conversions.ToInteger(Operators.SubtractObject(Cleats.Count, 1)) + 1)];
            int i = 0;
            StraightBeam currentMember;

            Point3d PointA = new Point3d();
            StraightBeam Member;
            foreach (StraightBeam currentMember1 in Cleats)
            {
                Member = (StraightBeam)currentMember1;
                cleats[i] = Member;
                PointA.setFrom((Point3d)Member.getSysCSMid().Origin);
                PointA.TransformBy(thisCS.Matrix3d.Inverse);
                DistanceList[i] = Math.Abs(PointA.x);
                i = checked(i + 1);
            }

            int k;
            // Count is an object, so the last index is found through late-bound subtraction.
            int lastCleats = Conversions.ToInteger(Operators.SubtractObject(Cleats.Count, 1));
            i = 0;
            // Each pass compares position i with every position from i on and swaps whenever i
            // holds the larger distance, so after pass i the smallest remaining value sits at i.
            // The swap uses sums and differences instead of a temporary, and the cleat array is
            // swapped in step.
            while (i <= lastCleats)
            {
                int lastCleats1 = Conversions.ToInteger(Operators.SubtractObject(Cleats.Count, 1));
                for (k = i; k <= lastCleats1; k++)
                {
                    if (DistanceList[i] > DistanceList[k])
                    {
                        DistanceList[i] = DistanceList[i] + DistanceList[k];
                        DistanceList[k] = DistanceList[i] - DistanceList[k];
                        DistanceList[i] = DistanceList[i] - DistanceList[k];

                        currentMember = cleats[i];
                        cleats[i] = cleats[k];
                        cleats[k] = currentMember;
                    }
                }
                i = checked(i + 1);
            }

            // The caller's array is replaced through ref with a newly created one rather than
            // changed in place.
            Cleats = ThisJoint.CreateObjectsArray();
            var lastCleat = checked(cleats.Length - 1);
            for (i = 0; i <= lastCleat; i = checked(i + 1))
            {
                Cleats.Add(cleats[i]);
            }
            // With one or two cleats only the available values are written. An empty array writes
            // none of them but still sets UserDefined.
            if (this.IsEbCleatsRowsApplyToRoof)
            {
                if (DistanceList.Length > 0)
                {
                    this.SettingOut1 = DistanceList[0];
                }

                if (DistanceList.Length > 1)
                {
                    this.SettingOut2 = DistanceList[1] - DistanceList[0];
                }
                if (DistanceList.Length > 2)
                {
                    this.SettingOut3 = DistanceList[2] - DistanceList[1];
                }
                this.RoofSystemType = "UserDefined";
            }
        }

        /// <summary>
        /// Reorders the members by their distance across the roof from the lowest one, nearest
        /// first, and replaces the caller's array with a new one. The lowest member is the one
        /// whose middle section centre has the smallest z. Distances are the absolute y of each
        /// middle CS origin in the lowest member's middle CS, for example 0, 1800 and 3600 for
        /// three evenly spaced purlins.
        /// </summary>
        private void SortingPurlins(ref AstObjectsArr Members)
        {

            StraightBeam[] tmpMembers = new StraightBeam[checked(Conversions.ToInteger(Operators.SubtractObject(Members.Count, 1)) + 1)];
            double[] DistanceList = new double[checked(Conversions.ToInteger(Operators.SubtractObject(Members.Count, 1)) + 1)];
            Matrix3d CMat = new DSCGEOMCOMLib.Matrix3dClass();
            StraightBeam Member;
            double tmpHeight = double.MaxValue;
            StraightBeam LevelPurlin = null;
            Point3d tmpPoint = new DSCGEOMCOMLib.Point3dClass();
            int i = 0;
            int j;
            StraightBeam currentMember;
            double limit_Value;
            try
            {
                // A later member replaces the current choice only when it is lower by more than
                // 1e-6, so near ties keep the earlier one. Any finite z is below double.MaxValue,
                // so the first member always sets LevelPurlin, provided there is at least one.
                foreach (StraightBeam currentMember1 in Members)
                {
                    Member = (StraightBeam)currentMember1;
                    tmpPoint = GeometryHelpers.CrossSectionCentre(Member, eBeamEnd.kBeamMiddle);

                    limit_Value = 0.000001;
                    if ((tmpHeight - tmpPoint.z) > limit_Value)
                    {
                        tmpHeight = tmpPoint.z;
                        LevelPurlin = Member;
                    }
                }
            }
            finally
            {

            }


            CS3d tempoCS = new DSCGEOMCOMLib.CS3dClass();
            tempoCS.Origin = GeometryHelpers.CrossSectionCentre(LevelPurlin, eBeamEnd.kBeamMiddle);
            // CMat, the lowest member's middle CS matrix, is the frame the distances are measured
            // in, so that member's own distance is 0.
            CMat = (Matrix3d)LevelPurlin.getSysCSMid().Matrix3d;
            Point3d PointA = new DSCGEOMCOMLib.Point3dClass();

            int lastPurlin = Conversions.ToInteger(Operators.SubtractObject(Members.Count, 1));
            for (i = 0; i <= lastPurlin; i = checked(i + 1))
            {
                // getSysCSMid and Origin are called on the array element through VB late binding
                // and are resolved at run time.
                PointA = (Point3d)NewLateBinding.LateGet(NewLateBinding.LateGet(Members[i], null, "getSysCSMid", new object[0], null, null, null), null, "Origin", new object[0], null, null, null);
                PointA.TransformBy(CMat.Inverse);
                DistanceList[i] = Math.Abs(PointA.y);
                tmpMembers[i] = (StraightBeam)Members[i];
            }

            // Uses the same exchange sort as SortingEavesCleats, except that j starts after i and
            // the outer loop stops one short of the end.
            int lastPurlin1 = Conversions.ToInteger(Operators.SubtractObject(Members.Count, 2));
            i = 0;
            while (i <= lastPurlin1)
            {
                int num = checked(i + 1);
                int lastPurlin2 = Conversions.ToInteger(Operators.SubtractObject(Members.Count, 1));
                for (j = num; j <= lastPurlin2; j = checked(j + 1))
                {
                    if (DistanceList[i] > DistanceList[j])
                    {
                        DistanceList[i] = DistanceList[i] + DistanceList[j];
                        DistanceList[j] = DistanceList[i] - DistanceList[j];
                        DistanceList[i] = DistanceList[i] - DistanceList[j];
                        currentMember = tmpMembers[i];
                        tmpMembers[i] = tmpMembers[j];
                        tmpMembers[j] = currentMember;
                    }
                }
                i = checked(i + 1);
            }

            Members = ThisJoint.CreateObjectsArray();
            var lastMembers = checked(tmpMembers.Length - 1);
            for (i = 0; i <= lastMembers; i = checked(i + 1))
            {
                Members.Add(tmpMembers[i]);
            }

        }



        /// <summary>
        /// Fills an eaves brace record from the row that matches its KEY and the tie type; when no
        /// row matches, the record is left untouched. Columns 3 to 31 are copied in order. The five
        /// section fields first hold keys, which the Sections table then turns into a section name
        /// from column 1 and a class name from column 2.
        /// </summary>
        public static void GetEavesBraceData(ref EavesBrace eBrace, string EavesTieType)
        {
            OdbcTable tmpTable;
            tmpTable = new DSCODBCCOMLib.OdbcTableClass();
            // Column 1 is matched with the brace KEY and column 2 with the tie type.
            tmpTable.SetCurrent("AstorRules.UK_SPT_CR_Accessories_EavesBrace");
            tmpTable.AddSearchCriteria(1, eBrace.KEY);
            tmpTable.AddSearchCriteria(2, EavesTieType);
            if (!Conversions.ToBoolean(Operators.ConditionalCompareObjectLess(tmpTable.Search(), 0, false)))
            {
                eBrace.StiffenerSectionName = Conversions.ToString(tmpTable.GetAt(3));// '3
                eBrace.TieSectionName = Conversions.ToString(tmpTable.GetAt(4));// '4
                eBrace.BottomCleatSectionName = Conversions.ToString(tmpTable.GetAt(5));// '5
                eBrace.TopCleatSectoinName = Conversions.ToString(tmpTable.GetAt(6));// '6
                eBrace.StiffenerWeight = Conversions.ToDouble(tmpTable.GetAt(7));// '7
                eBrace.NumberOfEBholes = Conversions.ToInteger(tmpTable.GetAt(8));// '8
                eBrace.WebBendDistance = Conversions.ToDouble(tmpTable.GetAt(9));// '9
                eBrace.StiffenerBottomGap = Conversions.ToDouble(tmpTable.GetAt(10));// '10
                eBrace.BottomCleatThickness = Conversions.ToDouble(tmpTable.GetAt(11));// '11
                eBrace.TopCleatThickness = Conversions.ToDouble(tmpTable.GetAt(12));// '12
                eBrace.BottomPointOffset = Conversions.ToDouble(tmpTable.GetAt(13));// '13
                eBrace.TopPointOffset = Conversions.ToDouble(tmpTable.GetAt(14));// '14
                eBrace.SetoutDistance = Conversions.ToDouble(tmpTable.GetAt(15));// '15
                eBrace.BottomEndDistance = Conversions.ToDouble(tmpTable.GetAt(16));// '16
                eBrace.TopEndDistance = Conversions.ToDouble(tmpTable.GetAt(17));// '17
                eBrace.BottomHolesPitch = Conversions.ToDouble(tmpTable.GetAt(18));// '18
                eBrace.WebBoltsDiameter = Conversions.ToDouble(tmpTable.GetAt(19));// '19
                eBrace.FlangeBoltsDiameter = Conversions.ToDouble(tmpTable.GetAt(20));// '20
                eBrace.BottomBoltsDiameter = Conversions.ToDouble(tmpTable.GetAt(21));// '21
                eBrace.TopBoltsDiameter = Conversions.ToDouble(tmpTable.GetAt(22));// '22
                eBrace.StiffenerLength = Conversions.ToDouble(tmpTable.GetAt(23));// '23
                eBrace.BottomCleatLength = Conversions.ToDouble(tmpTable.GetAt(24));// '24
                eBrace.TopCleatLength = Conversions.ToDouble(tmpTable.GetAt(25));// '25
                eBrace.TieOffset = Conversions.ToDouble(tmpTable.GetAt(26));// '26
                eBrace.PpSectionName = Conversions.ToString(tmpTable.GetAt(27));// '27
                eBrace.FlangeHoleDist = Conversions.ToDouble(tmpTable.GetAt(28));// '28
                eBrace.FlangeHolePitch = Conversions.ToDouble(tmpTable.GetAt(29));// '29
                eBrace.PackingPlateEndDist = Conversions.ToDouble(tmpTable.GetAt(30));// '30
                eBrace.PackingPlateHoleDia = Conversions.ToDouble(tmpTable.GetAt(31));// '31

                // Set sections
                tmpTable = new DSCODBCCOMLib.OdbcTableClass();
                // A new table object switches to the Sections table. Each SetCurrentKey uses the
                // key just read, then that field is overwritten with the resolved name, so reading
                // the key before replacing it matters.
                tmpTable.SetCurrent("AstorRules.UK_SPT_CR_Accessories_Sections");

                tmpTable.SetCurrentKey(eBrace.StiffenerSectionName);
                eBrace.StiffenerSectionName = Conversions.ToString(tmpTable.GetAt(1));
                eBrace.StiffenerClassName = Conversions.ToString(tmpTable.GetAt(2));

                tmpTable.SetCurrentKey(eBrace.TieSectionName);
                eBrace.TieSectionName = Conversions.ToString(tmpTable.GetAt(1));
                eBrace.TieClassName = Conversions.ToString(tmpTable.GetAt(2));

                tmpTable.SetCurrentKey(eBrace.BottomCleatSectionName);
                eBrace.BottomCleatSectionName = Conversions.ToString(tmpTable.GetAt(1));
                eBrace.BottomCleatClassName = Conversions.ToString(tmpTable.GetAt(2));

                tmpTable.SetCurrentKey(eBrace.TopCleatSectoinName);
                eBrace.TopCleatSectoinName = Conversions.ToString(tmpTable.GetAt(1));
                eBrace.TopCleatClassName = Conversions.ToString(tmpTable.GetAt(2));

                tmpTable.SetCurrentKey(eBrace.PpSectionName);
                eBrace.PpSectionName = Conversions.ToString(tmpTable.GetAt(1));
                eBrace.PpClassName = Conversions.ToString(tmpTable.GetAt(2));

            }
        }
        /// <summary>
        /// Fills a strut record, including its Cleat, from the Struts table row keyed by strutKEY,
        /// copying columns 1 to 22. Unlike GetEavesBraceData there is no search; the key is used
        /// directly to select the row. The strut, cleat, ridge cleat and dropped cleat section
        /// fields are then resolved through the Sections table.
        /// </summary>
        public static void GetStrutData(string strutKEY, ref ColdRolledStrut StrutData)
        {
            OdbcTable tmpTable;
            tmpTable = new DSCODBCCOMLib.OdbcTableClass();
            tmpTable.SetCurrent("AstorRules.UK_SPT_CR_Accessories_Struts");
            tmpTable.SetCurrentKey(strutKEY);
            StrutData.SectionName = Conversions.ToString(tmpTable.GetAt(1));
            StrutData.Cleat.SectionName = Conversions.ToString(tmpTable.GetAt(2));
            StrutData.CSRotation = Conversions.ToDouble(tmpTable.GetAt(3));
            StrutData.EndGap = Conversions.ToDouble(tmpTable.GetAt(4));
            StrutData.Offset = Conversions.ToDouble(tmpTable.GetAt(5));
            StrutData.HoleType = Conversions.ToString(tmpTable.GetAt(6));
            StrutData.HolesIn_X = Conversions.ToInteger(tmpTable.GetAt(7));
            StrutData.HolesIn_Y = Conversions.ToInteger(tmpTable.GetAt(8));
            StrutData.HolesPitch_X = Conversions.ToDouble(tmpTable.GetAt(9));
            StrutData.Cleat.Lenght = Conversions.ToDouble(tmpTable.GetAt(10));
            StrutData.Cleat.Rotation = Conversions.ToDouble(tmpTable.GetAt(11));
            StrutData.Cleat.RefAxis = Conversions.ToInteger(tmpTable.GetAt(12));
            StrutData.Cleat.CSRotation = Conversions.ToDouble(tmpTable.GetAt(13));
            StrutData.PointRefFactor = Conversions.ToDouble(tmpTable.GetAt(14));
            StrutData.Cleat.Offset = Conversions.ToDouble(tmpTable.GetAt(15));
            StrutData.BoltCSRotation = Conversions.ToDouble(tmpTable.GetAt(16));
            StrutData.NumberOfBolts_X = Conversions.ToDouble(tmpTable.GetAt(17));
            StrutData.NumberOfBolts_Y = Conversions.ToDouble(tmpTable.GetAt(18));
            StrutData.SagBarPositionFac = Conversions.ToDouble(tmpTable.GetAt(19));
            StrutData.BoltDiameter = Conversions.ToDouble(tmpTable.GetAt(20));
            StrutData.RidgeCleatSectionName = Conversions.ToString(tmpTable.GetAt(21));
            StrutData.DroppedCleatSectionName = Conversions.ToString(tmpTable.GetAt(22));

            // Set Sections
            tmpTable = new DSCODBCCOMLib.OdbcTableClass();
            // Each section field still holds a key here; SetCurrentKey selects that row, column 1
            // replaces the field with the section name and column 2 gives the class name.
            tmpTable.SetCurrent("AstorRules.UK_SPT_CR_Accessories_Sections");
            tmpTable.SetCurrentKey(StrutData.SectionName);
            StrutData.SectionName = Conversions.ToString(tmpTable.GetAt(1));
            StrutData.ClassName = Conversions.ToString(tmpTable.GetAt(2));
            tmpTable.SetCurrentKey(StrutData.Cleat.SectionName);
            StrutData.Cleat.SectionName = Conversions.ToString(tmpTable.GetAt(1));
            StrutData.Cleat.ClassName = Conversions.ToString(tmpTable.GetAt(2));
            tmpTable.SetCurrentKey(StrutData.RidgeCleatSectionName);
            StrutData.RidgeCleatSectionName = Conversions.ToString(tmpTable.GetAt(1));
            StrutData.RidgeCleatClassName = Conversions.ToString(tmpTable.GetAt(2));
            tmpTable.SetCurrentKey(StrutData.DroppedCleatSectionName);
            StrutData.DroppedCleatSectionName = Conversions.ToString(tmpTable.GetAt(1));
            StrutData.DroppedCleatClassName = Conversions.ToString(tmpTable.GetAt(2));

        }
    }
}

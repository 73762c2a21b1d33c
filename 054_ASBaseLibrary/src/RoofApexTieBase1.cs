/*
 * Holds the settings and geometry set-up for a joint rule that ties two selected purlins together.
 * SupplyProperties registers the settings as joint properties with defaults. Query asks the user
 * for the two purlins, asking again while a purlin fails the cold-rolled member check. It then
 * asks for any existing struts, and asks for two rafters only when no strut was picked; the picks
 * become the joint's input objects in that order. SetupSystem turns those members into two
 * coordinate systems whose origins sit on the purlin bodies, and GetPurlinData reads the first
 * purlin's dimensions from a database table. SortingExistingItems orders existing struts and
 * writes their spacing into the setting-out properties, while NumberOfExistingItems, set in Query,
 * picks the rafter-based (greenfield) path in both Query and SetupSystem.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;

using ASRepository;
using AstSTEELAUTOMATIONLib;
using DSCODBCCOMLib;
using DSCGEOMCOMLib;
using Microsoft.VisualBasic;

namespace ASBaseLibrary
{
    public class RoofApexTieBase1 : ASRuleBase
    {
        /// <summary>
        /// Property keys used both when SupplyProperties registers each property and by the typed
        /// wrappers below; both sides look the property up by this exact string, so a change must
        /// be made in both places.
        /// </summary>
        private const string APEX_SYSTEM_TYPE = "ApexSystemType";
        private const string SETTING_OUT_1 = "SettingOut1";
        private const string SETTING_OUT_2 = "SettingOut2";
        private const string SETTING_OUT_3 = "SettingOut3";
        private const string SETTING_OUT_4 = "SettingOut4";
        private const string CLADDING_TYPE = "RoofCladdingType";
        private const string MIRROR_APEX_TIE = "MirrorApexTie";
        private const string BOLT_TYPE = "BoltsType";
        private const string BOLT_GRADE = "BoltsGrade";
        private const string BOLT_ASSY = "BoltsAssembly";
        private const string BOLT_COAT = "BoltsCoating";
        private const string BOLT_ROLE = "BoltsModelRoleName";
        private const string ROOF_SLOPE1 = "RoofSlope1";
        private const string ROOF_SLOPE2 = "RoofSlope2";
        private const string UPPER_WELD_TYPE = "UpperWeldType";
        private const string UPPER_WELD_SHAPE = "UpperWeldSurfaceShape";
        private const string UPPER_WELD_PREP = "UpperWeldPreparation";
        private const string UPPER_WELD_SIZE = "UpperWeldSize";
        private const string LOWER_WELD_TYPE = "LowerWeldType";
        private const string LOWER_WELD_SHAPE = "LowerWeldSurfaceShape";
        private const string LOWER_WELD_PREP = "LowerWeldPreparation";
        private const string LOWER_WELD_SIZE = "LowerWeldSize";
        private const string LOWER_WELD_UPPER_DIST = "LowerWeldDistanceFromUpper";
        private const string WELD_LOCATION = "WeldLocation";
        private const string WELD_SINGLE_LEN = "WeldSingleLength";
        private const string WELD_CONTINUOUS = "WeldContinuous";
        private const string WELD_TEXT = "WeldText";

        protected double[] m_SettingOut;
        protected int m_NumberOfRows;
        protected long m_RowCount;
        protected Role m_WeldRole;

        private ColdRolledMember m_PurlinData;
        protected ColdRolledStrut m_StrutData;
        private AstObjectsArr m_ResultObjects;

        /// <summary>
        /// The rafters are only picked in Query, and only read by SetupSystem, when no existing
        /// strut was selected.
        /// </summary>
        private StraightBeam m_Rafter1;
        private StraightBeam m_Rafter2;
        private StraightBeam m_Purlin1;
        private StraightBeam m_Purlin2;

        /// <summary>
        /// SystemCS1 sits on Purlin1 and SystemCS2 on Purlin2; SetupSystem builds both together,
        /// and CS2's X axis is CS1's X axis reversed.
        /// </summary>
        private CS3d m_SystemCS1;
        private CS3d m_SystemCS2;
        private Point3dArray m_ExistingReferencePoints;

        private AstObjectsArr m_ExistingItems;
        /// <summary>
        /// Set by SetupSystem only on the greenfield path, as the rafters' separation along
        /// Purlin1's local X axis; otherwise it keeps whatever value it already had.
        /// </summary>
        private double m_RoofWidth;
        /// <summary>
        /// Passed as the manufacturer filter both to the purlin validation in Query and to the
        /// table search in GetPurlinData.
        /// </summary>
        private string m_ManufacturerName;
        private string m_ManufacturerPrefix;
        private string m_SpringFixItems;

        /// <summary>
        /// Section names that FindSection compares with the first existing strut in Query; they are
        /// only consulted when m_CheckRestrainedNamesInLoop is false.
        /// </summary>
        public string[] m_RestrainedNames;
        /// <summary>
        /// The constructor sets this to true, so Query leaves CladdingType alone unless a caller
        /// clears the flag before Query runs.
        /// </summary>
        public bool m_CheckRestrainedNamesInLoop;

        /// <summary>
        /// Protected accessors over the fields above, letting derived rules read and replace the
        /// selected members, coordinate systems and lookup results; they add no checks of their
        /// own.
        /// </summary>
        protected double RoofWidth { get { return m_RoofWidth; } set { m_RoofWidth = value; } }
        protected string SpringFixItems { get { return m_SpringFixItems; } set { m_SpringFixItems = value; } }
        protected string ManufacturerPrefix { get { return m_ManufacturerPrefix; } set { m_ManufacturerPrefix = value; } }
        protected AstObjectsArr ExistingItems { get { return m_ExistingItems; } set { m_ExistingItems = value; } }
        protected Point3dArray ExistingReferencePoints { get { return m_ExistingReferencePoints; } set { m_ExistingReferencePoints = value; } }
        protected ColdRolledMember PurlinData { get { return m_PurlinData; } set { m_PurlinData = value; } }
        protected string ManufacturerName { get { return m_ManufacturerName; } set { m_ManufacturerName = value; } }
        protected AstObjectsArr ResultObjects { get { return m_ResultObjects; } set { m_ResultObjects = value; } }

        protected StraightBeam Rafter1 { get { return m_Rafter1; } set { m_Rafter1 = value; } }
        protected StraightBeam Rafter2 { get { return m_Rafter2; } set { m_Rafter2 = value; } }
        protected StraightBeam Purlin1 { get { return m_Purlin1; } set { m_Purlin1 = value; } }
        protected StraightBeam Purlin2 { get { return m_Purlin2; } set { m_Purlin2 = value; } }

        protected CS3d SystemCS1 { get { return m_SystemCS1; } set { m_SystemCS1 = value; } }
        protected CS3d SystemCS2 { get { return m_SystemCS2; } set { m_SystemCS2 = value; } }

        /// <summary>
        /// Registers each joint property with its default; the bolt and weld settings are
        /// registered with kDontSave, while the setting-out, cladding, slope, count and restraint
        /// values use kSaveWithJoint.
        /// </summary>
        protected override void SupplyProperties()
        {
            JointPropertyList ptyList = JointProperties;
            ptyList.Add(APEX_SYSTEM_TYPE, "Standard", ePersistency.kSaveWithJoint, 1, null, true, true);
            ptyList.Add(SETTING_OUT_1, 1000.0, ePersistency.kSaveWithJoint, 1, null, true, true);
            ptyList.Add(SETTING_OUT_2, 0.0, ePersistency.kSaveWithJoint, 1, null, true, true);
            ptyList.Add(SETTING_OUT_3, 0.0, ePersistency.kSaveWithJoint, 1, null, false, false);
            ptyList.Add(SETTING_OUT_4, 0.0, ePersistency.kSaveWithJoint, 1, null, false, false);
            ptyList.Add(CLADDING_TYPE, "Restrained", ePersistency.kSaveWithJoint, 1, null, true, false);
            // The stored type of the mirror flag depends on Version: a bool from version 10 on and
            // a number below it, which is why MirrorApexTie converts differently per version. The
            // defaults differ in meaning: false from version 10, but 1, which the getter reads as
            // true, below it.
            if (Version >= 10)
            {
                ptyList.Add(MIRROR_APEX_TIE, false, ePersistency.kSaveWithJoint, 1, null, false, false);
            }
            else
            {
                ptyList.Add(MIRROR_APEX_TIE, 1, ePersistency.kSaveWithJoint, 1, null, false, false);
            }
            ptyList.Add("LotOrPhase", "", ePersistency.kSaveWithJoint, 2, null, true, false);

            // Bolt information
            ptyList.Add(BOLT_TYPE, "SET", ePersistency.kDontSave, 1, null, true, false);
            ptyList.Add(BOLT_GRADE, "8.8", ePersistency.kDontSave, 1, null, true, false);
            ptyList.Add(BOLT_ASSY, "Standard", ePersistency.kDontSave, 1, null, true, false);
            ptyList.Add(BOLT_COAT, "BZP", ePersistency.kDontSave, 1, null, true, false);
            ptyList.Add(BOLT_ROLE, "Bolt", ePersistency.kDontSave, 1, null, true, false);

            // Weld information
            ptyList.Add(UPPER_WELD_TYPE, 9, ePersistency.kDontSave, 1, null, true, false);
            ptyList.Add(UPPER_WELD_SHAPE, 0, ePersistency.kDontSave, 1, null, true, false);
            ptyList.Add(UPPER_WELD_PREP, 0, ePersistency.kDontSave, 1, null, true, false);
            ptyList.Add(UPPER_WELD_SIZE, 6.0, ePersistency.kDontSave, 1, null, true, false);

            ptyList.Add(LOWER_WELD_TYPE, 9, ePersistency.kDontSave, 1, null, true, false);
            ptyList.Add(LOWER_WELD_SHAPE, 0, ePersistency.kDontSave, 1, null, true, false);
            ptyList.Add(LOWER_WELD_PREP, 0, ePersistency.kDontSave, 1, null, true, false);
            ptyList.Add(LOWER_WELD_SIZE, 6.0, ePersistency.kDontSave, 1, null, true, false);

            ptyList.Add(LOWER_WELD_UPPER_DIST, 0.1, ePersistency.kDontSave, 1, null, true, false);

            ptyList.Add(WELD_LOCATION, "Shop", ePersistency.kDontSave, 1, null, true, false);
            ptyList.Add(WELD_SINGLE_LEN, 0.0, ePersistency.kDontSave, 1, null, true, false);
            ptyList.Add(WELD_CONTINUOUS, 0, ePersistency.kDontSave, 1, null, true, false);
            ptyList.Add(WELD_TEXT, "", ePersistency.kDontSave, 1, null, true, false);

            // Holds the count of struts chosen in Query; zero sends both Query and SetupSystem
            // down the rafter path.
            ptyList.Add("NumberOfExistingItems", 0, ePersistency.kSaveWithJoint, 1, null, false, false);
            ptyList.Add(ROOF_SLOPE1, 0.0, ePersistency.kSaveWithJoint, 1, null, false, false);
            ptyList.Add(ROOF_SLOPE2, 0.0, ePersistency.kSaveWithJoint, 1, null, false, false);

            ptyList.Add("RestraintType", "", ePersistency.kSaveWithJoint, 1, null, false, false);

            ptyList = null;
        }

        /// <summary>
        /// Allocates one setting-out slot for each of the four setting-out properties, and turns on
        /// the in-loop restrained-name check, which stops Query from setting CladdingType itself.
        /// </summary>
        public RoofApexTieBase1()
        {
            m_SettingOut = new double[4];
            m_CheckRestrainedNamesInLoop = true;
        }

        #region "Joint properties"

        /// <summary>
        /// Each wrapper converts the stored value with Convert on every read, so a value stored as
        /// another type is coerced when read; a value that cannot be converted throws at the read,
        /// not at the set, and a null string value reads as empty.
        /// </summary>
        public string LotOrPhase
        {
            get
            {
                return Convert.ToString(this["LotOrPhase"].Value);
            }
            set
            {
                this["LotOrPhase"].Value = value;
            }
        }

        public string RestraintType
        {
            get
            {
                return Convert.ToString(this["RestraintType"].Value);
            }
            set
            {
                this["RestraintType"].Value = value;
            }
        }

        #region "Weld Properties"

        /// <summary>
        /// The weld codes are plain integers (defaults: type 9, shape and preparation 0) read
        /// through Convert.ToInt32.
        /// </summary>
        protected int UpperWeldType
        {
            get
            {
                return Convert.ToInt32(this[UPPER_WELD_TYPE].Value);
            }
            set
            {
                this[UPPER_WELD_TYPE].Value = value;
            }
        }

        protected int UpperWeldShape
        {
            get
            {
                return Convert.ToInt32(this[UPPER_WELD_SHAPE].Value);
            }
            set
            {
                this[UPPER_WELD_SHAPE].Value = value;
            }
        }

        protected int UpperWeldPreparation
        {
            get
            {
                return Convert.ToInt32(this[UPPER_WELD_PREP].Value);
            }
            set
            {
                this[UPPER_WELD_PREP].Value = value;
            }
        }

        protected double UpperWeldSize
        {
            get
            {
                return Convert.ToDouble(this[UPPER_WELD_SIZE].Value);
            }
            set
            {
                this[UPPER_WELD_SIZE].Value = value;
            }
        }

        protected int LowerWeldType
        {
            get
            {
                return Convert.ToInt32(this[LOWER_WELD_TYPE].Value);
            }
            set
            {
                this[LOWER_WELD_TYPE].Value = value;
            }
        }

        protected int LowerWeldShape
        {
            get
            {
                return Convert.ToInt32(this[LOWER_WELD_SHAPE].Value);
            }
            set
            {
                this[LOWER_WELD_SHAPE].Value = value;
            }
        }

        protected int LowerWeldPreparation
        {
            get
            {
                return Convert.ToInt32(this[LOWER_WELD_PREP].Value);
            }
            set
            {
                this[LOWER_WELD_PREP].Value = value;
            }
        }

        protected double LowerWeldSize
        {
            get
            {
                return Convert.ToDouble(this[LOWER_WELD_SIZE].Value);
            }
            set
            {
                this[LOWER_WELD_SIZE].Value = value;
            }
        }

        protected double LowerWeldUpperDist
        {
            get
            {
                return Convert.ToDouble(this[LOWER_WELD_UPPER_DIST].Value);
            }
            set
            {
                this[LOWER_WELD_UPPER_DIST].Value = value;
            }
        }

        protected string WeldLocation
        {
            get
            {
                return Convert.ToString(this[WELD_LOCATION].Value);
            }
            set
            {
                this[WELD_LOCATION].Value = value;
            }
        }

        protected double WeldSingleLength
        {
            get
            {
                return Convert.ToDouble(this[WELD_SINGLE_LEN].Value);
            }
            set
            {
                this[WELD_SINGLE_LEN].Value = value;
            }
        }

        protected int WeldContinuous
        {
            get
            {
                return Convert.ToInt32(this[WELD_CONTINUOUS].Value);
            }
            set
            {
                this[WELD_CONTINUOUS].Value = value;
            }
        }

        protected string WeldText
        {
            get
            {
                return Convert.ToString(this[WELD_TEXT].Value);
            }
            set
            {
                this[WELD_TEXT].Value = value;
            }
        }
        #endregion

        public double RoofSlope1
        {
            get
            {
                return Convert.ToDouble(this[ROOF_SLOPE1].Value);
            }
            set
            {
                this[ROOF_SLOPE1].Value = value;
            }
        }

        public double RoofSlope2
        {
            get
            {
                return Convert.ToDouble(this[ROOF_SLOPE2].Value);
            }
            set
            {
                this[ROOF_SLOPE2].Value = value;
            }
        }

        /// <summary>
        /// Written by Query from the strut selection and read by SetupSystem to choose between the
        /// rafter geometry and the existing-strut path.
        /// </summary>
        public int NumberOfExistingItems
        {
            get
            {
                return Convert.ToInt32(this["NumberOfExistingItems"].Value);
            }
            set
            {
                this["NumberOfExistingItems"].Value = value;
            }
        }

        public string ApexSystemType
        {
            get
            {
                return Convert.ToString(this[APEX_SYSTEM_TYPE].Value);
            }
            set
            {
                this[APEX_SYSTEM_TYPE].Value = value;
            }
        }

        /// <summary>
        /// Defaults are 1000 for SettingOut1 and zero for the rest; SortingExistingItems overwrites
        /// the first three with measured distances when struts are present.
        /// </summary>
        public double SettingOut1
        {
            get
            {
                return Convert.ToDouble(this[SETTING_OUT_1].Value);
            }
            set
            {
                this[SETTING_OUT_1].Value = value;
            }
        }

        public double SettingOut2
        {
            get
            {
                return Convert.ToDouble(this[SETTING_OUT_2].Value);
            }
            set
            {
                this[SETTING_OUT_2].Value = value;
            }
        }

        public double SettingOut3
        {
            get
            {
                return Convert.ToDouble(this[SETTING_OUT_3].Value);
            }
            set
            {
                this[SETTING_OUT_3].Value = value;
            }
        }

        public double SettingOut4
        {
            get
            {
                return Convert.ToDouble(this[SETTING_OUT_4].Value);
            }
            set
            {
                this[SETTING_OUT_4].Value = value;
            }
        }

        public string CladdingType
        {
            get
            {
                return Convert.ToString(this[CLADDING_TYPE].Value);
            }
            set
            {
                this[CLADDING_TYPE].Value = value;
            }
        }

        /// gets the value of the mirror property with understanding of
        /// ASTOR versions. Versions below 10 use a numeric (1,0) value to
        /// store a boolean value. Due to issues with casting, this routine
        /// handles the different types
        public bool MirrorApexTie
        {
            get
            {
                // From version 10 the stored bool is converted directly.
                if(Version >= 10)
                {
                    return Convert.ToBoolean(this[MIRROR_APEX_TIE].Value);
                }
                else
                {
                    // Below version 10 only an exact numeric 1 reads as true; 0 or any other
                    // number, such as a stored 2, reads as false.
                    if(Convert.ToDouble(this[MIRROR_APEX_TIE].Value) == 1)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            set
            {
                // Writes the flag in the same type as that version's registered default, so the
                // getter's conversion for that version keeps working.
                if(Version >= 10)
                {
                    this[MIRROR_APEX_TIE].Value = value;
                }
                else
                {
                    if(value)
                    {
                        this[MIRROR_APEX_TIE].Value = 1;
                    }
                    else
                    {
                        this[MIRROR_APEX_TIE].Value = 0;
                    }
                }
            }
        }

        #region "Bolt Properties"

        /// <summary>
        /// Bolt settings are read back as strings through Convert.ToString; like the weld values
        /// they are registered with kDontSave.
        /// </summary>
        protected string BoltType
        {
            get
            {
                return Convert.ToString(this[BOLT_TYPE].Value);
            }
            set
            {
                this[BOLT_TYPE].Value = value;
            }
        }

        protected string BoltGrade
        {
            get
            {
                return Convert.ToString(this[BOLT_GRADE].Value);
            }
            set
            {
                this[BOLT_GRADE].Value = value;
            }
        }

        protected string BoltAssembly
        {
            get
            {
                return Convert.ToString(this[BOLT_ASSY].Value);
            }
            set
            {
                this[BOLT_ASSY].Value = value;
            }
        }

        protected string BoltCoating
        {
            get
            {
                return Convert.ToString(this[BOLT_COAT].Value);
            }
            set
            {
                this[BOLT_COAT].Value = value;
            }
        }

        protected string BoltRoleName
        {
            get
            {
                return Convert.ToString(this[BOLT_ROLE].Value);
            }
            set
            {
                this[BOLT_ROLE].Value = value;
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// Builds the inputs in a fixed order: Purlin1, Purlin2, then either each selected strut or
        /// Rafter1 and Rafter2, so positions 0 and 1 hold the purlins whenever InputObjects is set.
        /// Cancelling either purlin prompt returns before InputObjects is assigned.
        /// </summary>
        public override void Query(AstSTEELAUTOMATIONLib.AstUI pAstUI)
        {
            base.Query(pAstUI);

            // The array is filled as selections succeed and is only given to the joint at the end,
            // so an early return leaves the joint's earlier inputs as they were.
            AstObjectsArr inputArray = ThisJoint.CreateObjectsArray();
            bool result = false;
            AstObjectsArr struts;
            int i;
            eClassType classType;
            IAstObject obj;

            // Loops until a valid purlin is picked. The current Purlin1 is passed in through obj
            // before each prompt. An invalid section shows message 83550 with the section name and
            // asks again.
            while(result == false)
            {
                classType = eClassType.kBeamStraightClass;
                obj = Purlin1;
                GeneralHelpers.SelectSingleObject(ref pAstUI, ref classType, ref obj, 83033, true);
                Purlin1 = (StraightBeam)obj;

                if(Purlin1 != null)
                {
                    // validate the extreme fibre purlin
                    result = RoofAntiSagBase1.ColdRolledMemberValidation(Purlin1, 11, ManufacturerName);

                    // if the purlin is invalid then report it and return to 
                    // get another purlin
                    if(result == false)
                    {
                        Interaction.MsgBox(string.Format(GeneralHelpers.DatabaseUtilities.GetGUIString(83550), Purlin1.getProfType().getSectionName()), MsgBoxStyle.Information, ApplicationTitle);
                    }
                }
                else
                {
                    // if the returned purlin is null then the user
                    // cancelled the operation and we should get out
                    return;
                }

            }

            inputArray.Add(Purlin1);

            result = false;
            // Same loop for the second purlin, with its own prompt and the same validation against
            // ManufacturerName.
            while(result == false)
            {
                classType = eClassType.kBeamStraightClass;
                obj = Purlin2;
                GeneralHelpers.SelectSingleObject(ref pAstUI, ref classType, ref obj, 83034, true);
                Purlin2 = (StraightBeam)obj;

                if(Purlin2 != null)
                {
                    // validate the extreme fibre purlin
                    result = RoofAntiSagBase1.ColdRolledMemberValidation(Purlin2, 11, ManufacturerName);

                    // if the purlin is invalid then report it and return to 
                    // get another purlin
                    if(result == false)
                    {
                        Interaction.MsgBox(string.Format(GeneralHelpers.DatabaseUtilities.GetGUIString(83550), Purlin2.getProfType().getSectionName()), MsgBoxStyle.Information, ApplicationTitle);
                    }
                }
                else
                {
                    // if the returned purlin is null then the user
                    // cancelled the operation and we should get out
                    return;
                }
            }

            inputArray.Add(Purlin2);

            struts = ThisJoint.CreateObjectsArray();            
            i = 0;
            // Reset before the strut prompt so that any failure path below ends with zero items
            // and therefore takes the rafter branch.
            NumberOfExistingItems = 0;
            try
            {
                classType = eClassType.kBeamStraightClass;
                GeneralHelpers.SelectMultipleObjects(ref pAstUI, ref classType, ref struts, 83035, true);
                NumberOfExistingItems = Convert.ToInt32(struts.Count);
                if(Convert.ToInt32(struts.Count) > 0)
                {
                    for(i = 0; i <= (Convert.ToInt32(struts.Count) - 1); i++)
                    {
                        // Struts are added in selection order; reordering by distance happens only
                        // in SortingExistingItems.
                        inputArray.Add(struts[i]);
                    }
                }
                else
                {
                    NumberOfExistingItems = 0;
                }
            }
            catch(COMException ex)
            {
                // Abort and cancel codes from the multi-select are rethrown so the whole query
                // stops; any other COM error counts as no struts chosen and falls through to the
                // rafter prompts.
                if(ex.ErrorCode == ASErrorCodes.InputAbortCode || ex.ErrorCode == ASErrorCodes.SelectionCancelCode)
                {
                    throw ex;
                }
                NumberOfExistingItems = 0;
            }


            // Rafters are only asked for when no strut was chosen, each being added to the inputs
            // straight after its prompt.
            if(NumberOfExistingItems == 0)
            {
                classType = eClassType.kBeamClass;
                obj = Rafter1;
                eUIErrorCodes errorCode = GeneralHelpers.SelectSingleObject(ref pAstUI, ref classType, ref obj, 83526, true);
                Rafter1 = (StraightBeam)obj;
                inputArray.Add(Rafter1);

                classType = eClassType.kBeamClass;
                obj = Rafter2;
                errorCode = GeneralHelpers.SelectSingleObject(ref pAstUI, ref classType, ref obj, 83527, true);
                Rafter2 = (StraightBeam)obj;
                inputArray.Add(Rafter2);
            }
            else if(m_CheckRestrainedNamesInLoop == false)
            {
                // The cladding type follows the first strut in selection order: an exact name
                // match in m_RestrainedNames gives "Restrained", and any other name gives
                // "NonRestrained".
                if(FindSection(((StraightBeam)struts[0]).getProfType().getSectionName(), m_RestrainedNames) == true)
                {
                    CladdingType = "Restrained";
                }
                else
                {
                    CladdingType = "NonRestrained";
                }
            }

            ThisJoint.InputObjects = inputArray;
        }

        /// <summary>
        /// Returns true at the first element equal to sectionName under ordinal comparison, so the
        /// test is exact and case-sensitive rather than a substring check; for example, "Z200" does
        /// not match "Z20". An empty array gives false.
        /// </summary>
        public static bool FindSection(string sectionName, string[] containText)
        {
            bool result = false;
            int i = 0;
            for(i = containText.GetLowerBound(0); i <= containText.GetUpperBound(0); i++)
            {
                if(string.CompareOrdinal(sectionName, containText[i]) == 0)
                {
                    result = true;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Looks up Purlin1's section in the accessories table by section class (column 1), section
        /// name (2), ManufacturerName (3) and a value of 1 in column 11. It then copies height,
        /// thickness, gauge-line count, both gauge lines and the standard key from columns 4 to 8
        /// and 13 into a new m_PurlinData. Purlin1 must already be set.
        /// </summary>
        private void GetPurlinData()
        {
            OdbcTable odbc = new OdbcTable();

            odbc.SetCurrent("AstorRules.UK_SPT_CR_Accessories");

            IProfType profType = Purlin1.getProfType();
            string sectionClass;
            string sectionName;
            string steelCode = string.Empty;
            string markingSteelCode = string.Empty; 

            profType.getSectionClass(out steelCode, out markingSteelCode, out sectionClass);
            sectionName = Purlin1.getProfType().getSectionName();

            odbc.AddSearchCriteria(1, sectionClass);
            odbc.AddSearchCriteria(2, sectionName);
            odbc.AddSearchCriteria(3, ManufacturerName);
            odbc.AddSearchCriteria(11, 1);

            object key = odbc.Search();

            // A negative key means no row matched; the same message as Query's validation failure
            // is thrown as an exception, and m_PurlinData keeps its previous value.
            if(Convert.ToInt32(key) < 0)
            {
                throw new Exception(string.Format(GeneralHelpers.DatabaseUtilities.GetGUIString(83550), Purlin1.getProfType().getSectionName()));
            }

            // Positions the table on the found row so that the GetAt calls below read from it.
            odbc.SetCurrentKey(key);

            m_PurlinData = new ColdRolledMember();
            m_PurlinData.Height = Convert.ToDouble(odbc.GetAt(4));
            m_PurlinData.Thickness = Convert.ToDouble(odbc.GetAt(5));
            m_PurlinData.GaugeLines = Convert.ToInt32(odbc.GetAt(6));
            m_PurlinData.GaugeLine1 = Convert.ToDouble(odbc.GetAt(7));
            m_PurlinData.GaugeLine2 = Convert.ToDouble(odbc.GetAt(8));
            m_PurlinData.StandardKEY = odbc.GetAt(13);
        }

        /// <summary>
        /// Builds SystemCS1 on Purlin1 and SystemCS2 on Purlin2 from the members chosen in Query.
        /// When NumberOfExistingItems is zero it also needs Rafter1 and Rafter2 and sets RoofWidth
        /// from them. Each origin ends on a purlin body, found by casting a line back along that
        /// system's negative Y axis.
        /// </summary>
        private void SetupSystem()
        {
            #region "Setup SystemCS"

            m_SystemCS1 = new CS3d();
            m_SystemCS2 = new CS3d();
            CS3d tempCS = new CS3d();
            Point3d transformPoint = new Point3d();
            Vector3d tempVect3d = new Vector3d();
            // Starts from the purlin's own start system; when the section is mirrored, Y is
            // flipped so that the axes follow the section as placed.
            tempCS.setFrom((CS3d)Purlin1.getSysCSStart());


            // if the purlin is mirrored then we need to mirror the y-axis
            if(Purlin1.CrossSectionMirrored)
            {
                tempVect3d.setFrom(tempCS.YAxis);
                tempVect3d.Multiply(-1);
                tempCS.YAxis = tempVect3d;
            }

            // Greenfield means no existing struts, so the rafters were picked in Query.
            bool greenField = false;
            if(NumberOfExistingItems > 0)
            {
                greenField = false;
            }
            else
            {
                greenField = true;
            }

            Point3d intersectionPoint1 = new Point3d();
            Point3d intersectionPoint2 = new Point3d();

            if(greenField)
            {

                // The rafter start centres are put into Purlin1's local system and only their
                // local x values are compared, despite the yPoint names. For example, x values of
                // 1500 and 7500 give a RoofWidth of 6000 whichever rafter comes first.
                intersectionPoint1 = GeometryHelpers.CrossSectionCentre(Rafter1, eBeamEnd.kBeamStart);
                transformPoint.setFrom(intersectionPoint1);
                transformPoint.TransformBy(tempCS.Matrix3d.Inverse);
                double yPoint1 = transformPoint.x;

                intersectionPoint2 = GeometryHelpers.CrossSectionCentre(Rafter2, eBeamEnd.kBeamStart);
                transformPoint.setFrom(intersectionPoint2);
                transformPoint.TransformBy(tempCS.Matrix3d.Inverse);
                double yPoint2 = transformPoint.x;

                m_RoofWidth = Math.Abs(yPoint2 - yPoint1);
            }

            // Purlin2's start point is put into the local system; a negative y means it lies on
            // the -Y side, and the half-turn about Z puts it on +Y. The later half-turn about Y
            // keeps Y's direction, so Purlin2 stays on CS1's +Y side.
            transformPoint = (Point3d)Purlin2.StartPoint;
            transformPoint.TransformBy(tempCS.Matrix3d.Inverse);

            if(transformPoint.y < 0)
            {
                tempCS.RotateCSAroundZ(Math.PI);
            }

            // ensure that the z-axis points towards the rafters. It
            // will always point towards +y, so if Z is -ve then we need
            // to rotate to have it pointing towards -y. We could just 
            // mirror it around CS.X, but that seems as complicated!
            if(tempCS.ZAxis.z < 0)
            {
                tempCS.RotateCSAroundY(Math.PI);
            }


            m_SystemCS1.setFrom(tempCS);

            // set the origin of the CS as the middle of the crosssection
            // of the purlin
            transformPoint.setFrom((Point3d)Purlin1.getSysCSMid().Origin);
            // Purlin1's mid point is expressed in CS1; a negative x means the purlin runs toward
            // -X from the system's origin, so the end cross-section centre is used, and otherwise
            // the start one.
            transformPoint.TransformBy(m_SystemCS1.Matrix3d.Inverse);

            if(transformPoint.x < 0)
            {
                transformPoint = GeometryHelpers.CrossSectionCentre(Purlin1, eBeamEnd.kBeamEnd);
            }
            else
            {
                transformPoint = GeometryHelpers.CrossSectionCentre(Purlin1, eBeamEnd.kBeamStart);
            }

            m_SystemCS1.Origin = transformPoint;

            plane tempPlane = new plane();
            // On the greenfield path, the rafter centre with the lower CS1 x is projected into the
            // plane through the origin normal to Z. The origin is then moved onto the plane
            // through that point normal to X, so it lines up with that rafter along X while
            // keeping its own Y and Z.
            if(greenField)
            {
                // set the rotation of the CS as the middle of the two rafters at the purlin face line
                tempPlane.CreateFromPointAndNormal(transformPoint, m_SystemCS1.ZAxis);
                transformPoint.setFrom(intersectionPoint1);
                transformPoint.TransformBy(m_SystemCS1.Matrix3d.Inverse);
                double xPoint1 = transformPoint.x;

                transformPoint.setFrom(intersectionPoint2);
                transformPoint.TransformBy(m_SystemCS1.Matrix3d.Inverse);

                // The lower x wins; on a tie, Rafter2's centre is used.
                if(transformPoint.x > xPoint1)
                {
                    transformPoint.setFrom(intersectionPoint1);
                }
                else
                {
                    transformPoint.setFrom(intersectionPoint2);
                }

                transformPoint.orthoProject(tempPlane);

                tempPlane.CreateFromPointAndNormal(transformPoint, m_SystemCS1.XAxis);
                transformPoint.setFrom(m_SystemCS1.Origin);
                transformPoint.orthoProject(tempPlane);
                m_SystemCS1.Origin = transformPoint;
            }

            Point3d intersectionPoint = new Point3d();
            // A point 500 along CS1's +Y is taken to world coordinates, and a line from it along
            // -Y is intersected with Purlin1's body; the intersection becomes the origin while the
            // axes stay as they are.
            transformPoint.Create(0, 500, 0);
            transformPoint.TransformBy(m_SystemCS1.Matrix3d);

            tempVect3d.setFrom(m_SystemCS1.YAxis);
            tempVect3d.Multiply(-1);

            GeometryHelpers.IntersectionOfAxisAndBody(transformPoint, tempVect3d, Purlin1, ref intersectionPoint, eBodyContext.kBodyNormal, true, false);

            m_SystemCS1.Origin = intersectionPoint;
            #endregion

            #region "Setup SystemCS2"

            Vector3d xAxisCS2 = new Vector3d();
            Vector3d yAxisCS2 = new Vector3d();
            Vector3d zAxisCS2 = new Vector3d();

            // x-Axis is the reverse of the x-axis of the first CS
            xAxisCS2.setFrom(m_SystemCS1.XAxis);
            xAxisCS2.Multiply(-1);

            // z-Axis starts from the z-axis of the first CS
            zAxisCS2.setFrom(m_SystemCS1.ZAxis);

            // Need to project the z-axis onto the plane normal to the weak axis
            // of the second purlin to get a valid axes pair.
            tempVect3d.setFrom((Vector3d)Purlin2.getSysCSStart().YAxis);
            if(Purlin2.CrossSectionMirrored)
            {
                tempVect3d.Multiply(-1);
            }
            transformPoint.setFrom(m_SystemCS1.Origin);
            tempPlane.CreateFromPointAndNormal(transformPoint, tempVect3d);
            // The projection removes the part along Purlin2's Y axis and shortens the vector, so
            // it is normalised again. For example, a Z lying 10 degrees out of that plane shrinks
            // to about 0.985 before normalising.
            zAxisCS2.Project(tempPlane);
            zAxisCS2.Normalize();

            // y-Axis is the cross product of the x- and z-axes
            yAxisCS2 = zAxisCS2.CrossProduct(xAxisCS2);
            // With unit X and Z, Y = Z × X gives a right-handed set, since X × Y then points along
            // Z.
            yAxisCS2.Normalize();

            // setup the final CS
            m_SystemCS2.XAxis = xAxisCS2;
            m_SystemCS2.YAxis = yAxisCS2;
            m_SystemCS2.ZAxis = zAxisCS2;

            // find the midpoint 
            transformPoint = GeometryHelpers.CrossSectionCentre(Purlin2, eBeamEnd.kBeamMiddle);

            // project to the y-z plane of CS1
            tempPlane.CreateFromPointAndNormal(m_SystemCS1.Origin, m_SystemCS1.XAxis);
            transformPoint.orthoProject(tempPlane);
            // Projecting onto CS1's Y-Z plane gives CS2 the same X position as CS1's origin before
            // CS2 takes its own body intersection.
            m_SystemCS2.Origin = transformPoint;

            transformPoint.Create(0, 500, 0);
            transformPoint.TransformBy(m_SystemCS2.Matrix3d);

            tempVect3d.setFrom(m_SystemCS2.YAxis);
            tempVect3d.Multiply(-1);

            // Same line cast as for CS1, this time against Purlin2's body, starting 500 along
            // CS2's +Y.
            GeometryHelpers.IntersectionOfAxisAndBody(transformPoint, tempVect3d, Purlin2, ref intersectionPoint, eBodyContext.kBodyNormal, true, false);

            m_SystemCS2.Origin = intersectionPoint;

            #endregion
        }

        /// <summary>
        /// Sorting the scheduled struts into ascending order of their distance along the x-axis of the first purlin
        /// </summary>
        private void SortingExistingItems(ref AstObjectsArr struts)
        {
            // Distances are measured in Purlin1's start system, fetched once before the loop.
            CS3d tempCs = new CS3d();
            tempCs = (CS3d)Purlin1.getSysCSStart();

            // Gives one slot per strut. With zero struts the arrays are empty, the setting-out
            // values are left untouched, and ApexSystemType still becomes "UserDefined".
            StraightBeam[] tempStrutArray = new StraightBeam[Convert.ToInt32(struts.Count) - 1 + 1];
            double[] tempXArray = new double[Convert.ToInt32(struts.Count) - 1 + 1];

            int i = 0;

            Point3d tempPoint = new Point3d();
            // The foreach casts each element to StraightBeam, so any other object type in the
            // array throws an invalid cast here.
            foreach(StraightBeam obj in struts)
            {
                tempStrutArray[i] = obj;
                tempPoint.setFrom((Point3d)obj.getSysCSMid().Origin);
                // The inverse matrix of the purlin start CS is applied here, and
                // only the absolute x is kept, so struts on either side of that point give
                // positive distances and the order is by magnitude alone.
                tempPoint.TransformBy(tempCs.Matrix3d.Inverse);
                tempXArray[i] = Math.Abs(tempPoint.x);
                i += 1;
            }

            // Sorting the array size with global X coordinate value
            StraightBeam tempStraightBeam;
            double tempXValue = 0;

            // For each slot ii, any later distance smaller than the one now at ii is swapped in,
            // and the beam array is swapped in step. For example, 1200, 300, 750 becomes 300,
            // 1200, 750 and then 300, 750, 1200.
            for(int ii = 0; ii <= Convert.ToInt32(struts.Count) - 1; ii++)
            {
                for(int j = ii; j <= Convert.ToInt32(struts.Count) - 1; j++)
                {
                    if(tempXArray[ii] <= tempXArray[j])
                        continue;
                    {
                        tempXValue = tempXArray[j];
                        tempXArray[j] = tempXArray[ii];
                        tempXArray[ii] = tempXValue;

                        tempStraightBeam = tempStrutArray[j];
                        tempStrutArray[j] = tempStrutArray[ii];
                        tempStrutArray[ii] = tempStraightBeam;
                    }
                }

            }

            // The caller's array is replaced through ref with a new joint array holding the beams
            // in sorted order.
            struts = ThisJoint.CreateObjectsArray();

            for(int ii = 0; ii <= tempStrutArray.Length - 1; ii++)
            {
                struts.Add(tempStrutArray[ii]);
            }
                        

            // The first setting-out is the nearest strut's distance and the next two are the gaps
            // between consecutive struts; 300, 750 and 1200 give 300, 450 and 450. A fourth strut
            // does not change SettingOut4.
            if(tempXArray.Length > 0)
                this.SettingOut1 = tempXArray[0];

            if(tempXArray.Length > 1)
                this.SettingOut2 = tempXArray[1] - tempXArray[0];

            if(tempXArray.Length > 2)
                this.SettingOut3 = tempXArray[2] - tempXArray[1];

            // Marked as user-defined after every call, including one with no struts.
            this.ApexSystemType = "UserDefined";
        }
    }
}

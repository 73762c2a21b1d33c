/*
 * Builds and checks the input geometry for a side-rail anti-sag joint made of two column supports,
 * a run of cold-rolled side rails and an optional eaves beam. Most settings are kept as joint
 * properties through named indexers. CreateObjects sorts the joint's input objects into these
 * roles and then calls SideRailsValidation. That method looks each section up in the accessories
 * table, fills RailData and calls SetupCS, which builds SystemCS and sets BaySpan. Only after that
 * does CreateObjects split BaySpan into the four setting-out distances and read the eaves-beam
 * data. Every problem is raised as a COMException with code 999999.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using static ASBaseLibrary.GeneralHelpers;
using DSCGEOMCOMLib;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace ASBaseLibrary
{
    /// <summary>
    /// Properties that go through this["..."] read and write the joint properties registered in
    /// SupplyProperties, so their values are saved with the joint. The plain backing-field
    /// properties only hold state for the current CreateObjects run.
    /// </summary>
    public class SideAntiSagBase2 : ASRuleBase
    {
        protected double[] m_SettingOut;
        private AstSTEELAUTOMATIONLib.AstObjectsArr m_ResultObjects;
        protected long m_RailCount;
        protected long m_RowCount;
        protected int m_NumberOfRows;
        protected bool[,] m_IsDiagonalBrace;
        private string m_ManufacturerName;
        private ColdRolledMember m_RailData;
        private CS3d m_SystemCS;
        private AstSTEELAUTOMATIONLib.StraightBeam m_Support1;
        private AstSTEELAUTOMATIONLib.StraightBeam m_Support2;
        private AstSTEELAUTOMATIONLib.AstObjectsArr m_SideRails;
        private AstSTEELAUTOMATIONLib.AstObjectsArr m_RailSupports;
        private AstSTEELAUTOMATIONLib.StraightBeam m_EavesBeam;
        private EavesBrace m_EavesBraceData;
        /// <summary>
        /// Allocated in CreateObjects with three rows and one column for each side rail.
        /// </summary>
        protected AstSTEELAUTOMATIONLib.Bolt[,] m_StrutFixingBolts;
        private bool m_AllowSelectingMixedSections;
        private string m_ReferenceProfileHint;
        /// <summary>
        /// If a caller sets this above zero before CreateObjects, this value and m_IsEavesBeam are
        /// copied into the NumberOfRails and IsEavesBeam joint properties. At zero, the values
        /// already stored on the joint are used.
        /// </summary>
        public int m_NumberOfRails;
        private bool m_IsEavesBeam;

        public SideAntiSagBase2()
        {
            m_SettingOut = new double[4];
        }

        public string ReferenceProfileHint
        {
            get => m_ReferenceProfileHint;
            set => m_ReferenceProfileHint = value;
        }

        public bool AllowSelectingMixedSections
        {
            get => m_AllowSelectingMixedSections;
            set => m_AllowSelectingMixedSections = value;
        }

        public EavesBrace EavesBraceData
        {
            get => m_EavesBraceData;
            set => m_EavesBraceData = value;
        }

        public AstSTEELAUTOMATIONLib.StraightBeam EavesBeam
        {
            get => m_EavesBeam;
            set => m_EavesBeam = value;
        }

        public AstSTEELAUTOMATIONLib.AstObjectsArr RailSupports
        {
            get => m_RailSupports;
            set => m_RailSupports = value;
        }

        public AstSTEELAUTOMATIONLib.AstObjectsArr SideRails
        {
            get => m_SideRails;
            set => m_SideRails = value;
        }

        public AstSTEELAUTOMATIONLib.StraightBeam Support1
        {
            get => m_Support1;
            set => m_Support1 = value;
        }

        public AstSTEELAUTOMATIONLib.StraightBeam Support2
        {
            get => m_Support2;
            set => m_Support2 = value;
        }

        public AstSTEELAUTOMATIONLib.AstObjectsArr ResultObjects
        {
            get => m_ResultObjects;
            set => m_ResultObjects = value;
        }

        public CS3d SystemCS
        {
            get => m_SystemCS;
            set => m_SystemCS = value;
        }

        public string ManufacturerName
        {
            get => m_ManufacturerName;
            set => m_ManufacturerName = value;
        }

        public ColdRolledMember RailData
        {
            get => m_RailData;
            set => m_RailData = value;
        }

        public int NumberOfRows
        {
            get => Conversions.ToInteger(this["NumberOfRows"].Value);
            set => this["NumberOfRows"].Value = value;
        }

        public double BaySpan
        {
            get => Conversions.ToDouble(this["SideBaySpan"].Value);
            set => this["SideBaySpan"].Value = value;
        }

        public int NumberOfRails
        {
            get => Conversions.ToInteger(this["NumberOfRails"].Value);
            set => this["NumberOfRails"].Value = value;
        }

        /// <summary>
        /// Stored as the integer 1 or 0. On read, any stored value greater than zero counts as
        /// true, so a stored 2 also reads as true.
        /// </summary>
        public bool IsEavesBeam
        {
            get
            {
                bool result;
                if (Operators.ConditionalCompareObjectGreater(this["IsEavesBeam"].Value, 0, false))
                    result = true;
                else
                    result = false;
                return result;
            }
            set
            {
                if (value)
                    this["IsEavesBeam"].Value = 1;
                else
                    this["IsEavesBeam"].Value = 0;
            }
        }

        public string FirstColumnName
        {
            get => Conversions.ToString(this["FirstRailSupport"].Value);
            set => this["FirstRailSupport"].Value = value;
        }

        public string SecondColumnName
        {
            get => Conversions.ToString(this["SecondRailSupport"].Value);
            set => this["SecondRailSupport"].Value = value;
        }

        public string SideRailName
        {
            get => Conversions.ToString(this["SideRail"].Value);
            set => this["SideRail"].Value = value;
        }

        public string TemplateType
        {
            get => Conversions.ToString(this["Type"].Value);
            set => this["Type"].Value = value;
        }

        public string SideRailSystemType
        {
            get => Conversions.ToString(this["SideRailSystemType"].Value);
            set => this["SideRailSystemType"].Value = value;
        }

        public double SettingOut1
        {
            get => Conversions.ToDouble(this["SettingOut1"].Value);
            set => this["SettingOut1"].Value = value;
        }

        public double SettingOut2
        {
            get => Conversions.ToDouble(this["SettingOut2"].Value);
            set => this["SettingOut2"].Value = value;
        }

        public double SettingOut3
        {
            get => Conversions.ToDouble(this["SettingOut3"].Value);
            set => this["SettingOut3"].Value = value;
        }

        public double SettingOut4
        {
            get => Conversions.ToDouble(this["SettingOut4"].Value);
            set => this["SettingOut4"].Value = value;
        }

        /// <summary>
        /// Registers every joint property with its default value and saves each one with the joint.
        /// SettingOut1 starts at 1000 and the other three start at 0. The two support profile keys
        /// are registered with primary template matching and the rail key with secondary matching.
        /// </summary>
        protected override void SupplyProperties()
        {
            base.SupplyProperties();
            JointPropertyList jointProperties = JointProperties;
            jointProperties.Add("SideRailSystemType", "", ePersistency.kSaveWithJoint, 1, null, true, true);
            jointProperties.Add("SettingOut1", 1000.0, ePersistency.kSaveWithJoint, 1, null, true, true);
            jointProperties.Add("SettingOut2", 0.0, ePersistency.kSaveWithJoint, 1, null, true, true);
            jointProperties.Add("SettingOut3", 0.0, ePersistency.kSaveWithJoint, 1, null, true, true);
            jointProperties.Add("SettingOut4", 0.0, ePersistency.kSaveWithJoint, 1, null, false, false);
            jointProperties.Add("FirstRailSupport", "", ePersistency.kSaveWithJoint, 1, null, false, true, eTemplateMatching.kPrimaryMatch);
            jointProperties.Add("SecondRailSupport", "", ePersistency.kSaveWithJoint, 1, null, false, true, eTemplateMatching.kPrimaryMatch);
            jointProperties.Add("SideRail", "", ePersistency.kSaveWithJoint, 1, null, false, true, eTemplateMatching.kSecondaryMatch);
            jointProperties.Add("Type", "", ePersistency.kSaveWithJoint, 1, null, false, false);
            jointProperties.Add("SideBaySpan", 0.0, ePersistency.kSaveWithJoint, 1, null, false, false);
            jointProperties.Add("NumberOfRails", 0, ePersistency.kSaveWithJoint, 1, null, false, false);
            jointProperties.Add("IsEavesBeam", 0, ePersistency.kSaveWithJoint, 1, null, false, false);
            jointProperties.Add("NumberOfRows", 0, ePersistency.kSaveWithJoint, 1, null, false, false);
        }

        /// <summary>
        /// Runs once for each joint build. It stages the inputs, records the profile keys,
        /// validates the rails, derives the setting-out distances from BaySpan and then, for an
        /// eaves beam, loads its accessory data. The whole body is checked arithmetic, so integer
        /// overflow throws.
        /// </summary>
        public override void CreateObjects()
        {
            checked
            {
                try
                {
                    base.CreateObjects();
                    // Pushes values staged in the fields into the joint properties. This has to
                    // happen before NumberOfRails and IsEavesBeam are read below to slice
                    // InputObjects.
                    if (m_NumberOfRails > 0)
                    {
                        NumberOfRails = m_NumberOfRails;
                        IsEavesBeam = m_IsEavesBeam;
                    }
                    ResultObjects = ThisJoint.CreateObjectsArray();
                    SideRails = ThisJoint.CreateObjectsArray();
                    RailSupports = ThisJoint.CreateObjectsArray();
                    // Input layout: indices 0 and 1 are the supports, followed by the rails and,
                    // if IsEavesBeam is set, the eaves beam as the last input. For example, with
                    // three rails and an eaves beam there are six inputs: the rails sit at 2 to 4
                    // and the eaves beam at 5.
                    Support1 = (AstSTEELAUTOMATIONLib.StraightBeam)ThisJoint.InputObjects[(object)0];
                    Support2 = (AstSTEELAUTOMATIONLib.StraightBeam)ThisJoint.InputObjects[(object)1];
                    RailSupports.Add(Support1);
                    RailSupports.Add(Support2);
                    // With NumberOfRails = 3, lastRailIndex is 4, so the loop copies inputs 2, 3
                    // and 4. At zero rails the loop does not run.
                    int lastRailIndex = NumberOfRails + 1;
                    for (int inputIndex = 2; inputIndex <= lastRailIndex; inputIndex++)
                    {
                        SideRails.Add(ThisJoint.InputObjects[(object)inputIndex]);
                    }
                    if (IsEavesBeam)
                        EavesBeam = (AstSTEELAUTOMATIONLib.StraightBeam)ThisJoint.InputObjects[Operators.SubtractObject((object)ThisJoint.InputObjects.Count, (object)1)];
                    // The second dimension is SideRails.Count, one bolt column for each rail.
                    m_StrutFixingBolts = new AstSTEELAUTOMATIONLib.Bolt[3, Conversions.ToInteger(Operators.SubtractObject((object)SideRails.Count, (object)1)) + 1];
                    // The first rail supplies the rail profile key. SideRails must therefore hold
                    // at least one member, or this index fails.
                    AstSTEELAUTOMATIONLib.StraightBeam straightBeam = (AstSTEELAUTOMATIONLib.StraightBeam)SideRails[(object)0];
                    FirstColumnName = Support1.getProfType().getKey();
                    SecondColumnName = Support2.getProfType().getKey();
                    SideRailName = straightBeam.getProfType().getKey();
                    TemplateType = "Type";
                    // A single table object is opened here and passed by reference.
                    // SideRailsValidation runs its searches on it and the eaves lookup below
                    // reuses it.
                    DSCODBCCOMLib.OdbcTable table = new DSCODBCCOMLib.OdbcTableClass();
                    table.SetCurrent("AstorRules.UK_SPT_CR_Accessories");
                    // Columns 10 and 12 are the existence-flag columns for rails and for the eaves
                    // beam. This call has to come before the setting-out block, because it is
                    // where SetupCS assigns BaySpan. It throws on any failed lookup or geometry
                    // check, so nothing below runs for bad input.
                    SideRailsValidation(SideRails, ref table, 10, 12, AllowSelectingMixedSections, ReferenceProfileHint);
                    string sideRailSystemType = SideRailSystemType;
                    // The span is split into equal parts, and any unused part is set to 0. For a
                    // BaySpan of 6000, MidSpan gives 3000, 3000, 0, 0, ThirdSpan gives 2000 three
                    // times and then 0, and QuarterSpan gives 1500 four times. Any other type
                    // string leaves all four values as stored.
                    if (Operators.CompareString(sideRailSystemType, "MidSpan", false) == 0)
                    {
                        SettingOut1 = BaySpan / 2.0;
                        SettingOut2 = BaySpan / 2.0;
                        SettingOut3 = 0.0;
                        SettingOut4 = 0.0;
                    }
                    else if (Operators.CompareString(sideRailSystemType, "ThirdSpan", false) == 0)
                    {
                        SettingOut1 = BaySpan / 3.0;
                        SettingOut2 = BaySpan / 3.0;
                        SettingOut3 = BaySpan / 3.0;
                        SettingOut4 = 0.0;
                    }
                    else if (Operators.CompareString(sideRailSystemType, "QuarterSpan", false) == 0)
                    {
                        SettingOut1 = BaySpan / 4.0;
                        SettingOut2 = BaySpan / 4.0;
                        SettingOut3 = BaySpan / 4.0;
                        SettingOut4 = BaySpan / 4.0;
                    }
                    else if (Operators.CompareString(sideRailSystemType, "UserDefined", false) == 0)
                    {
                        // Only the last part is derived, so the four always add up to BaySpan.
                        // With the defaults of 1000, 0 and 0 and a span of 6000, SettingOut4
                        // becomes 5000. It can go negative if the first three parts exceed the
                        // span.
                        SettingOut4 = BaySpan - SettingOut1 - SettingOut2 - SettingOut3;
                    }
                    // text stays empty unless the eaves section is missing from the table. Its
                    // length decides whether the method throws at the end.
                    string text = new string(Conversions.ToCharArrayRankOne(""));
                    string eavesSectionName = new string(Conversions.ToCharArrayRankOne(""));
                    string item = new string(Conversions.ToCharArrayRankOne(""));
                    if (IsEavesBeam)
                    {
                        EavesBraceData = new EavesBrace();
                        AstSTEELAUTOMATIONLib.IProfType profType = EavesBeam.getProfType();
                        string classType = new string(Conversions.ToCharArrayRankOne(""));
                        string className = new string(Conversions.ToCharArrayRankOne(""));
                        profType.getSectionClass(out classType, out className, out item);
                        eavesSectionName = EavesBeam.getProfType().getSectionName();
                        // Searches by section type, section name and manufacturer, and requires
                        // column 12, the eaves existence flag, to be 1.
                        table.AddSearchCriteria(1, (object)item);
                        table.AddSearchCriteria(2, (object)eavesSectionName);
                        table.AddSearchCriteria(3, (object)ManufacturerName);
                        table.AddSearchCriteria(12, (object)1);
                        // A negative Search result means no matching row. The message is formatted
                        // with the section name and thrown after this block.
                        if (Operators.ConditionalCompareObjectLess(table.Search(), 0, false))
                        {
                            text = string.Format(DatabaseUtilities.GetGUIString(83550), (object)EavesBeam.getProfType().getSectionName());
                        }
                        else
                        {
                            // Columns 4 to 9 hold the eaves height, thickness, gauge-line count
                            // and three gauge lines, and column 13 holds the key. These are the
                            // same column positions that SideRailsValidation reads for rails.
                            EavesBraceData.EavesBeamHeight = Conversions.ToDouble(table.GetAt(4));
                            EavesBraceData.EavesBeamThickness = Conversions.ToDouble(table.GetAt(5));
                            EavesBraceData.EavesBeamGaugeLines = Conversions.ToDouble(table.GetAt(6));
                            EavesBraceData.EavesBeamGaugeLine1 = Conversions.ToDouble(table.GetAt(7));
                            EavesBraceData.EavesBeamGaugeLine2 = Conversions.ToDouble(table.GetAt(8));
                            EavesBraceData.EavesBeamGaugeLine3 = Conversions.ToDouble(table.GetAt(9));
                            EavesBraceData.KEY = Conversions.ToString(table.GetAt(13));
                        }
                    }
                    if (text.Length > 0)
                        throw new COMException(text, 999999);
                }
                catch (Exception ex)
                {
                    // Records the exception in the Visual Basic runtime error state and then lets
                    // it propagate to the caller.
                    ProjectData.SetProjectError(ex);
                    Exception exception = ex;
                    throw exception;
                }
            }
        }

        /// <summary>
        /// Reorders Members in ascending order of each member's mid-CS origin z, measured in the
        /// frame given by the inverse of matrix3d. Because Members is passed by reference, it is
        /// replaced with a new array in sorted order. An empty array produces zero-length working
        /// arrays, and no loop body runs.
        /// </summary>
        internal static void SortingRails(ref AstSTEELAUTOMATIONLib.AstObjectsArr Members, string ManufacturerName, AstSTEELAUTOMATIONLib.Joint ThisJoint)
        {
            IEnumerator enumerator = default;
            checked
            {
                // beams and zValues are parallel arrays. Index i in both refers to the same member
                // for the whole sort, because every swap moves both arrays together.
                AstSTEELAUTOMATIONLib.StraightBeam[] beams = new AstSTEELAUTOMATIONLib.StraightBeam[Conversions.ToInteger(Operators.SubtractObject((object)Members.Count, (object)1)) + 1];
                double[] zValues = new double[Conversions.ToInteger(Operators.SubtractObject((object)Members.Count, (object)1)) + 1];
                Matrix3d matrix3d = new DSCGEOMCOMLib.Matrix3dClass();
                try
                {
                    enumerator = Members.GetEnumerator();
                    while (enumerator.MoveNext())
                    {
                        AstSTEELAUTOMATIONLib.StraightBeam straightBeam = (AstSTEELAUTOMATIONLib.StraightBeam)enumerator.Current;
                        if (RoofAntiSagBase1.ColdRolledMemberValidation(straightBeam, 10, ManufacturerName))
                        {
                            CS3d cS3d = new DSCGEOMCOMLib.CS3dClass();
                            cS3d = (CS3d)straightBeam.getSysCSMid();
                            GeometryHelpers.SetMirrCS(straightBeam, ref cS3d);
                            matrix3d = cS3d.Matrix3d;
                            break;
                        }
                    }
                }
                finally
                {
                    if (enumerator is IDisposable)
                        (enumerator as IDisposable).Dispose();
                }
                matrix3d = (new DSCGEOMCOMLib.CS3dClass()).Matrix3d;
                Point3d point3d = new DSCGEOMCOMLib.Point3dClass();
                int lastIndex = Conversions.ToInteger(Operators.SubtractObject((object)Members.Count, (object)1));
                // Reads getSysCSMid().Origin through late binding, maps it into the local frame
                // and keeps only its z as the sort key.
                for (int i = 0; i <= lastIndex; i++)
                {
                    point3d = (Point3d)NewLateBinding.LateGet(NewLateBinding.LateGet((object)Members[(object)i], (Type)null, "getSysCSMid", new object[0], (string[])null, (Type[])null, (bool[])null), (Type)null, "Origin", new object[0], (string[])null, (Type[])null, (bool[])null);
                    point3d.TransformBy(matrix3d.Inverse);
                    zValues[i] = point3d.z;
                    beams[i] = (AstSTEELAUTOMATIONLib.StraightBeam)Members[(object)i];
                }
                // This is an exchange sort: each position i is compared with every later position
                // j and swapped when it is larger, so after pass i the smallest remaining z sits
                // at i. For z = [5, 2, 8], pass 0 swaps to [2, 5, 8] and pass 1 changes nothing.
                // Equal keys are not swapped.
                int outerLastIndex = Conversions.ToInteger(Operators.SubtractObject((object)Members.Count, (object)2));
                int innerLastIndex;
                for (int i = 0; i <= outerLastIndex; i++)
                {
                    innerLastIndex = Conversions.ToInteger(Operators.SubtractObject((object)Members.Count, (object)1));
                    for (int j = i + 1; j <= innerLastIndex; j++)
                    {
                        if (zValues[i] > zValues[j])
                        {
                            // Swaps the two keys without a temporary. With zi = 5 and zj = 2, zi
                            // becomes 7, zj becomes 7 − 2 = 5, and zi becomes 7 − 5 = 2.
                            zValues[i] = zValues[i] + zValues[j];
                            zValues[j] = zValues[i] - zValues[j];
                            zValues[i] = zValues[i] - zValues[j];
                            AstSTEELAUTOMATIONLib.StraightBeam swappedBeam = beams[i];
                            beams[i] = beams[j];
                            beams[j] = swappedBeam;
                        }
                    }
                }
                // A fresh joint array is built from the sorted beams and assigned back through the
                // ref parameter.
                Members = ThisJoint.CreateObjectsArray();
                int lastBeamIndex = beams.Length - 1;
                for (int i = 0; i <= lastBeamIndex; i++)
                    Members.Add((object)beams[i]);
            }
        }

        /// <summary>
        /// Checks every member against the first member and the first rail's reference plane.
        /// Height mismatches, axes that are not parallel, misaligned Z axes and off-plane positions
        /// each add a heading line to item. A missing section, or a type mismatch when mixing is
        /// off, throws at once. It also fills RailData and SystemCS, and through SetupCS sets
        /// BaySpan and can reorder RailSupports.
        /// </summary>
        protected virtual void SideRailsValidation(AstSTEELAUTOMATIONLib.AstObjectsArr Members, ref DSCODBCCOMLib.OdbcTable MembersTable, int MemberExistColumnNumber, int EavesMemberExistColumnNumber, bool IsMixingProfiles = false, string ProfileHint = "")
        {
            string memberNumbers = default;
            IEnumerator enumerator = default;
            string item = new string(Conversions.ToCharArrayRankOne(""));
            string header = DatabaseUtilities.GetGUIString(83566);
            checked
            {
                // Members[0] is the reference member. Its type, section and height are the values
                // every other member is compared with, and its row seeds RailData.
                AstSTEELAUTOMATIONLib.StraightBeam straightBeam = (AstSTEELAUTOMATIONLib.StraightBeam)Members[(object)0];
                AstSTEELAUTOMATIONLib.IProfType profType = straightBeam.getProfType();
                string className = new string(Conversions.ToCharArrayRankOne(""));
                string classType = new string(Conversions.ToCharArrayRankOne(""));
                profType.getSectionClass(out classType, out className, out string typeName);
                string sectionName = straightBeam.getProfType().getSectionName();
                MembersTable.AddSearchCriteria(1, (object)typeName);
                MembersTable.AddSearchCriteria(2, (object)sectionName);
                MembersTable.AddSearchCriteria(3, (object)ManufacturerName);
                MembersTable.AddSearchCriteria(MemberExistColumnNumber, (object)1);
                // If the reference section is not in the table, only item is set. The else block
                // is skipped and the method falls through to the throw at the end without a
                // header.
                object obj = MembersTable.Search();
                if (Operators.ConditionalCompareObjectLess(obj, 0, false))
                {
                    item = string.Format(DatabaseUtilities.GetGUIString(83550), sectionName);
                }
                else
                {
                    // Column 4 is the section height. It serves both as the reference height for
                    // the mismatch test and as the offset of the reference plane.
                    double firstHeight = Conversions.ToDouble(MembersTable.GetAt(4));
                    MembersTable.SetCurrentKey(obj);
                    RailData = new ColdRolledMember();
                    RailData.Height = Conversions.ToDouble(MembersTable.GetAt(4));
                    RailData.Thickness = Conversions.ToDouble(MembersTable.GetAt(5));
                    RailData.GaugeLines = Conversions.ToInteger(MembersTable.GetAt(6));
                    RailData.GaugeLine1 = Conversions.ToDouble(MembersTable.GetAt(7));
                    RailData.GaugeLine2 = Conversions.ToDouble(MembersTable.GetAt(8));
                    RailData.StandardKEY = MembersTable.GetAt(13);
                    SystemCS = new DSCGEOMCOMLib.CS3dClass();
                    // Builds the frame from the SideRails property, not from the Members
                    // parameter. With two or more rails, the first two span the frame. With one
                    // rail, SetupCS runs in its single-rail mode, which takes its second point
                    // from a fixed upward offset.
                    if (Operators.ConditionalCompareObjectGreater(SideRails.Count, 1, false))
                    {
                        SystemCS = SetupCS((AstSTEELAUTOMATIONLib.StraightBeam)SideRails[(object)0], (AstSTEELAUTOMATIONLib.StraightBeam)SideRails[(object)1], false);
                    }
                    else
                    {
                        SystemCS = SetupCS((AstSTEELAUTOMATIONLib.StraightBeam)SideRails[(object)0], null, true);
                    }
                    // cS is the reference orientation taken from the first member's mirrored start
                    // CS. Its origin is the cross-section centre at the start of the member. Every
                    // member's axes are compared with it.
                    CS3d cS = new DSCGEOMCOMLib.CS3dClass();
                    cS.Origin = GeometryHelpers.CrossSectionCentre(straightBeam, AstSTEELAUTOMATIONLib.eBeamEnd.kBeamStart);
                    CS3d cS2 = new DSCGEOMCOMLib.CS3dClass();
                    cS2 = (CS3d)straightBeam.getSysCSStart();
                    GeometryHelpers.SetMirrCS(straightBeam, ref cS2);
                    cS.Matrix3d = cS2.Matrix3d;
                    Point3d point3d = new DSCGEOMCOMLib.Point3dClass();
                    Vector3d vector3d = new DSCGEOMCOMLib.Vector3dClass();
                    plane plane = new DSCGEOMCOMLib.planeClass();
                    // The plane passes through SystemCS.Origin moved firstHeight along the
                    // normalized Z axis, and its normal is that Z direction. SetupCS moved the
                    // origin back by half the first rail's profile height, so adding the table
                    // height lands on the rail face opposite the origin when the two heights
                    // agree.
                    point3d.setFrom(SystemCS.Origin);
                    vector3d.setFrom(SystemCS.ZAxis);
                    vector3d.Normalize();
                    vector3d.Multiply(firstHeight);
                    point3d.Add(vector3d);
                    plane.CreateFromPointAndNormal(point3d, vector3d);
                    AstSTEELAUTOMATIONLib.StraightBeam straightBeam2 = null;
                    CS3d cS3 = new DSCGEOMCOMLib.CS3dClass();
                    bool heightHeaderAdded = false;
                    bool parallelHeaderAdded = false;
                    bool alignmentHeaderAdded = false;
                    bool planeHeaderAdded = false;
                    int memberNumber = 1;
                    try
                    {
                        // memberNumber is 1-based and follows enumeration order. A member that
                        // fails several checks is appended once for each failed check.
                        enumerator = Members.GetEnumerator();
                        while (enumerator.MoveNext())
                        {
                            AstSTEELAUTOMATIONLib.StraightBeam straightBeam3 = (AstSTEELAUTOMATIONLib.StraightBeam)enumerator.Current;
                            AstSTEELAUTOMATIONLib.IProfType profType2 = straightBeam3.getProfType();
                            className = new string(Conversions.ToCharArrayRankOne(""));
                            classType = new string(Conversions.ToCharArrayRankOne(""));
                            profType2.getSectionClass(out classType, out className, out string memberTypeName);
                            string memberSectionName = straightBeam3.getProfType().getSectionName();
                            MembersTable.AddSearchCriteria(1, (object)memberTypeName);
                            MembersTable.AddSearchCriteria(2, (object)memberSectionName);
                            MembersTable.AddSearchCriteria(3, (object)ManufacturerName);
                            MembersTable.AddSearchCriteria(MemberExistColumnNumber, (object)1);
                            obj = MembersTable.Search();
                            if (Operators.ConditionalCompareObjectLess(obj, 0, false))
                            {
                                item = string.Format(DatabaseUtilities.GetGUIString(83550), memberSectionName);
                                throw new COMException(item, 999999);
                            }
                            double memberHeight = Conversions.ToDouble(MembersTable.GetAt(4));
                            // When a hint is given, a row whose key (column 13) begins with the
                            // hint replaces RailData's gauge data and key. A later matching member
                            // overwrites an earlier one. The height and thickness from the
                            // reference row are kept.
                            if (!string.IsNullOrEmpty(ProfileHint))
                            {
                                string oldValue = Conversions.ToString(MembersTable.GetAt(13));
                                oldValue = oldValue.Substring(0, ProfileHint.Length);
                                if (Operators.CompareString(ProfileHint, oldValue, false) == 0)
                                {
                                    RailData.GaugeLines = Conversions.ToInteger(MembersTable.GetAt(6));
                                    RailData.GaugeLine1 = Conversions.ToDouble(MembersTable.GetAt(7));
                                    RailData.GaugeLine2 = Conversions.ToDouble(MembersTable.GetAt(8));
                                    RailData.StandardKEY = MembersTable.GetAt(13);
                                }
                            }
                            // Unless mixing is allowed, every member must share the reference
                            // member's section type. The first mismatch throws immediately with
                            // only that section's message.
                            if (!IsMixingProfiles && Operators.CompareString(typeName, memberTypeName, false) != 0)
                            {
                                item = string.Format(DatabaseUtilities.GetGUIString(83550), memberSectionName);
                                throw new COMException(item, 999999);
                            }
                            if (firstHeight != memberHeight)
                            {
                                // Each kind of mismatch adds its heading line only once. The
                                // member's 1-based position is still appended to memberNumbers every time
                                // it fails a check.
                                if (!heightHeaderAdded)
                                {
                                    heightHeaderAdded = true;
                                    item += "\r\n";
                                    item += DatabaseUtilities.GetGUIString(83551);
                                }
                                memberNumbers = memberNumbers + memberNumber.ToString() + ",";
                            }
                            // Each member's mirrored start CS is copied into cS3, so its axes can
                            // be compared with the reference cS.
                            cS2 = (CS3d)straightBeam3.getSysCSStart();
                            GeometryHelpers.SetMirrCS(straightBeam3, ref cS2);
                            cS3.Matrix3d = cS2.Matrix3d;
                            if (!cS.XAxis.IsParallelWith(cS3.XAxis))
                            {
                                if (!parallelHeaderAdded)
                                {
                                    parallelHeaderAdded = true;
                                    item += "\r\n";
                                    item += DatabaseUtilities.GetGUIString(83553);
                                }
                                memberNumbers = memberNumbers + memberNumber.ToString() + ",";
                            }
                            // A Z axis pointing the opposite way is accepted: the reversed vector
                            // is tested as well, and only when both tests fail is the member
                            // reported as misaligned.
                            if (!cS.ZAxis.IsCodirectionalWith(cS3.ZAxis))
                            {
                                Vector3d vector3d2 = new DSCGEOMCOMLib.Vector3dClass();
                                vector3d2.setFrom(cS3.ZAxis);
                                vector3d2.Multiply(-1.0);
                                if (!cS.ZAxis.IsCodirectionalWith(vector3d2))
                                {
                                    if (!alignmentHeaderAdded)
                                    {
                                        alignmentHeaderAdded = true;
                                        item += "\r\n";
                                        item += DatabaseUtilities.GetGUIString(83552);
                                    }
                                    memberNumbers = memberNumbers + memberNumber.ToString() + ",";
                                }
                            }
                            // Takes the member's mid cross-section centre and moves it half its
                            // own height along the SystemCS Z axis. For a rail of the reference
                            // height lying in line with the first rail, this lands on the
                            // reference plane within IsPointOnPlane's tolerance of 0.5.
                            Point3d point3d3 = GeometryHelpers.CrossSectionCentre(straightBeam3, AstSTEELAUTOMATIONLib.eBeamEnd.kBeamMiddle);
                            vector3d.setFrom(SystemCS.ZAxis);
                            vector3d.Normalize();
                            vector3d.Multiply(memberHeight / 2.0);
                            point3d3.Add(vector3d);
                            if (!IsPointOnPlane(point3d3, plane))
                            {
                                if (!planeHeaderAdded)
                                {
                                    planeHeaderAdded = true;
                                    item += "\r\n";
                                    item += DatabaseUtilities.GetGUIString(83554);
                                }
                                memberNumbers = memberNumbers + memberNumber.ToString() + ",";
                            }
                            memberNumber++;
                        }
                    }
                    finally
                    {
                        if (enumerator is IDisposable)
                            (enumerator as IDisposable).Dispose();
                    }
                    // The eaves beam is checked against the rail reference only for an X axis that
                    // is not parallel and for its position against the plane. Its section must
                    // have the eaves existence column set, and it has no height or Z-alignment
                    // test.
                    if (EavesBeam != null)
                    {
                        AstSTEELAUTOMATIONLib.StraightBeam eavesBeam = EavesBeam;
                        AstSTEELAUTOMATIONLib.IProfType profType3 = eavesBeam.getProfType();
                        className = new string(Conversions.ToCharArrayRankOne(""));
                        classType = new string(Conversions.ToCharArrayRankOne(""));
                        profType3.getSectionClass(out classType, out className, out typeName);
                        sectionName = eavesBeam.getProfType().getSectionName();
                        MembersTable.AddSearchCriteria(1, (object)typeName);
                        MembersTable.AddSearchCriteria(2, (object)sectionName);
                        MembersTable.AddSearchCriteria(3, (object)ManufacturerName);
                        MembersTable.AddSearchCriteria(EavesMemberExistColumnNumber, (object)1);
                        obj = MembersTable.Search();
                        if (Operators.ConditionalCompareObjectLess(obj, 0, false))
                        {
                            item = string.Format(DatabaseUtilities.GetGUIString(83550), sectionName);
                            throw new COMException(item, 999999);
                        }
                        cS2 = (CS3d)eavesBeam.getSysCSStart();
                        GeometryHelpers.SetMirrCS(eavesBeam, ref cS2);
                        cS3.Matrix3d = cS2.Matrix3d;
                        if (!cS.XAxis.IsParallelWith(cS3.XAxis))
                        {
                            if (!parallelHeaderAdded)
                            {
                                parallelHeaderAdded = true;
                                item += "\r\n";
                                item += DatabaseUtilities.GetGUIString(83553);
                            }
                            // memberNumber has already moved past the last rail, so the eaves beam is
                            // reported as rail count plus one.
                            memberNumbers = memberNumbers + memberNumber.ToString() + ",";
                        }
                        straightBeam2 = eavesBeam;
                        int refAxis = 6;
                        // Takes a reference-axis point of the eaves beam in world coordinates, and
                        // that point has to lie on the rail reference plane. The direction vector
                        // from the same call is not used afterwards.
                        straightBeam2.getRefAxisWCS((AstSTEELAUTOMATIONLib.eProfRefAxis)refAxis, out var ipt, out var ivct);
                        vector3d = (Vector3d)ivct;
                        point3d = (Point3d)ipt;
                        if (!IsPointOnPlane(point3d, plane))
                        {
                            if (!planeHeaderAdded)
                            {
                                planeHeaderAdded = true;
                                item += "\r\n";
                                item += DatabaseUtilities.GetGUIString(83554);
                            }
                            memberNumbers = memberNumbers + memberNumber.ToString() + ",";
                        }
                    }
                    // An empty item means that every check passed, and the method returns
                    // normally.
                    if (item.Length <= 0)
                        return;
                    if (memberNumbers.Length > 0)
                    {
                        // Drops the trailing comma left by the appends, so "2,3," becomes "2,3".
                        memberNumbers = memberNumbers.Substring(0, memberNumbers.Length - 1);
                    }
                    // The header goes in front of the collected lines. Because each heading starts
                    // with a line break, the first one begins on a new line.
                    item = header + item;
                }
                // Reached either from a failed first lookup, with a message but no header, or from
                // collected check failures with the header.
                throw new COMException(item, 999999);
            }
        }

        /// <summary>
        /// Projects a copy of the point orthogonally onto the plane and measures how far it moved.
        /// A distance under 0.5 counts as on the plane. For example, a point 0.3 off the plane
        /// returns true and one 0.6 off returns false.
        /// </summary>
        internal static bool IsPointOnPlane(Point3d ReferencePoint, plane SourcePlane)
        {
            Point3d point3d = new DSCGEOMCOMLib.Point3dClass();
            point3d.setFrom(ReferencePoint);
            bool result;
            plane plane = new DSCGEOMCOMLib.planeClass();
            plane = SourcePlane;
            point3d.orthoProject(plane);
            float tolerance = 0.5F;
            result = point3d.Subtract(ReferencePoint).Length < tolerance;
            return result;
        }

        /// <summary>
        /// Builds the rail-system frame. X runs along the first rail, Y points from the first rail
        /// toward the second (or up, in single-rail mode) and Z = X × Y. The origin is placed at
        /// the support on the negative-X side, pulled back half a rail profile height along Z. As
        /// side effects it assigns BaySpan and may swap the order of RailSupports.
        /// </summary>
        protected virtual CS3d SetupCS(AstSTEELAUTOMATIONLib.StraightBeam FirstRail, AstSTEELAUTOMATIONLib.StraightBeam SecondRail, bool IsEavesBeam = false)
        {
            checked
            {
                CS3d result = new DSCGEOMCOMLib.CS3dClass();
                AstSTEELAUTOMATIONLib.StraightBeam straightBeam = (AstSTEELAUTOMATIONLib.StraightBeam)RailSupports[(object)0];
                AstSTEELAUTOMATIONLib.StraightBeam straightBeam2;
                // With only one support, both support variables refer to the same beam, so the two
                // projected support points coincide and BaySpan comes out as 0.
                if (Operators.ConditionalCompareObjectGreater(RailSupports.Count, 1, false))
                    straightBeam2 = (AstSTEELAUTOMATIONLib.StraightBeam)RailSupports[(object)1];
                else
                    straightBeam2 = (AstSTEELAUTOMATIONLib.StraightBeam)RailSupports[(object)0];
                Vector3d vector3d = new DSCGEOMCOMLib.Vector3dClass();
                Vector3d vector3d2 = new DSCGEOMCOMLib.Vector3dClass();
                Vector3d vector3d3 = new DSCGEOMCOMLib.Vector3dClass();
                Point3d point3d = new DSCGEOMCOMLib.Point3dClass();
                Vector3d vector3d4 = new DSCGEOMCOMLib.Vector3dClass();
                Vector3d vector3d5 = new DSCGEOMCOMLib.Vector3dClass();
                // The first support's start X direction is the axis along which the second rail
                // point is searched, and it is also the normal of the projection plane in
                // single-rail mode.
                vector3d4.setFrom((Vector3d)straightBeam.getSysCSStart().XAxis);
                vector3d4.Normalize();
                Point3d point3d2 = new DSCGEOMCOMLib.Point3dClass();
                Point3d point3d3 = new DSCGEOMCOMLib.Point3dClass();
                point3d2 = GeometryHelpers.CrossSectionCentre(FirstRail, AstSTEELAUTOMATIONLib.eBeamEnd.kBeamMiddle);
                Axis axis = new Axis(vector3d4, point3d2);
                plane plane = new DSCGEOMCOMLib.planeClass();
                // Single-rail mode: the rail centre is projected onto a plane whose normal is the
                // support direction and which passes 999 above the centre in world Z. For a
                // vertical support, the second point ends up 999 directly above the centre. For a
                // horizontal support, it stays on the centre.
                if (IsEavesBeam)
                {
                    point3d3.setFrom(point3d2);
                    point3d.setFrom(point3d2);
                    vector3d5.Create(0.0, 0.0, 999.0);
                    point3d.Add(vector3d5);
                    plane.CreateFromPointAndNormal(point3d, vector3d4);
                    point3d3.orthoProject(plane);
                }
                else
                {
                    // Casts a line from the first rail's mid centre along the support direction,
                    // and point3d3 receives the point where it hits the second rail.
                    axis.IntersectWithBeam(SecondRail, ref point3d3, AstSTEELAUTOMATIONLib.eBodyContext.kBodyNormal, true, false);
                }
                // A second cast from point3d3 back onto the first rail replaces point3d2 with the
                // hit point on the first rail, so Y lies along the support direction between the
                // two rails.
                axis = new Axis(vector3d4, point3d3);
                axis.IntersectWithBeam(FirstRail, ref point3d2, AstSTEELAUTOMATIONLib.eBodyContext.kBodyNormal, true, false);
                // Y is the unit vector from the first rail toward the second, and X is the first
                // rail's own start X axis. Z is their cross product, so when X and Y are
                // perpendicular the three form a right-handed set.
                vector3d2 = point3d3.Subtract(point3d2);
                vector3d2.Normalize();
                vector3d3 = (Vector3d)FirstRail.getSysCSStart().XAxis;
                vector3d3.Normalize();
                vector3d = vector3d3.CrossProduct(vector3d2);
                vector3d.Normalize();
                result.XAxis = vector3d3;
                result.YAxis = vector3d2;
                result.ZAxis = vector3d;
                result.Origin = point3d2;
                Point3d point3d4 = new DSCGEOMCOMLib.Point3dClass();
                point3d4 = GeometryHelpers.CrossSectionCentre(straightBeam, AstSTEELAUTOMATIONLib.eBeamEnd.kBeamMiddle);
                point3d.setFrom(point3d4);
                point3d.TransformBy(result.Matrix3d.Inverse);
                // If the first support's centre lies on the positive-Z side, the frame is turned
                // 180° about Y. This flips X and Z, so the support ends up on the negative-Z side.
                if (point3d.z > 0.0)
                    result.RotateCSAroundY(Math.PI);
                Point3d point3d5 = new DSCGEOMCOMLib.Point3dClass();
                point3d5 = GeometryHelpers.CrossSectionCentre(straightBeam2, AstSTEELAUTOMATIONLib.eBeamEnd.kBeamMiddle);
                // Both support centres are projected onto the plane normal to Z and then onto the
                // plane normal to Y. That leaves them on the local X line through the origin, so
                // only their local x values differ.
                plane.CreateFromPointAndNormal(result.Origin, result.ZAxis);
                point3d4.orthoProject(plane);
                point3d5.orthoProject(plane);
                plane.CreateFromPointAndNormal(result.Origin, result.YAxis);
                point3d4.orthoProject(plane);
                point3d5.orthoProject(plane);
                point3d.setFrom(point3d4);
                point3d.TransformBy(result.Matrix3d.Inverse);
                Point3d point3d6 = new DSCGEOMCOMLib.Point3dClass();
                point3d6.setFrom(point3d5);
                point3d6.TransformBy(result.Matrix3d.Inverse);
                // The support with a negative local x becomes the origin, with the first support
                // tested first. Choosing the second support also rebuilds RailSupports with it at
                // index 0. If neither x is negative, the first support is used.
                if (point3d.x < 0.0)
                {
                    result.Origin = point3d4;
                }
                else if (point3d6.x < 0.0)
                {
                    result.Origin = point3d5;
                    RailSupports = ThisJoint.CreateObjectsArray();
                    RailSupports.Add((object)straightBeam2);
                    RailSupports.Add((object)straightBeam);
                }
                else
                {
                    result.Origin = point3d4;
                }
                vector3d4.setFrom(result.ZAxis);
                vector3d4.Normalize();
                // Moves the origin against Z by half the first rail's profile height. The plane
                // built in SideRailsValidation relies on this offset.
                vector3d4.Multiply(FirstRail.getProfType().getGeometricalData(AstSTEELAUTOMATIONLib.eProfCommonData.kProfHeight) / -2.0);
                point3d.setFrom(result.Origin);
                point3d.Add(vector3d4);
                result.Origin = point3d;
                // The span is the distance between the two projected support points. For example,
                // supports at local x = −3000 and x = +3000 give a BaySpan of 6000.
                BaySpan = point3d5.DistanceTo(point3d4);
                return result;
            }
        }

        /// <summary>
        /// Looks up a rail's thickness (column 5) in the accessories table by section type, section
        /// name and manufacturer, without an existence-flag criterion. It opens its own table and
        /// returns 0.0 when no row matches.
        /// </summary>
        public static double GetRailThickness(AstSTEELAUTOMATIONLib.StraightBeam rail, string sManufacturerName)
        {
            AstSTEELAUTOMATIONLib.IProfType profType = rail.getProfType();
            string className = new string(Conversions.ToCharArrayRankOne(""));
            string classType = new string(Conversions.ToCharArrayRankOne(""));
            profType.getSectionClass(out classType, out className, out string typeName);
            string sectionName = rail.getProfType().getSectionName();
            DSCODBCCOMLib.OdbcTable table = new DSCODBCCOMLib.OdbcTableClass();
            table.SetCurrent("AstorRules.UK_SPT_CR_Accessories");
            table.AddSearchCriteria(1, (object)typeName);
            table.AddSearchCriteria(2, (object)sectionName);
            table.AddSearchCriteria(3, (object)sManufacturerName);
            object value = table.Search();
            double result;
            if (Operators.ConditionalCompareObjectLess(value, 0, false))
            {
                result = 0.0;
            }
            else
            {
                table.SetCurrentKey(value);
                result = Conversions.ToDouble(table.GetAt(5));
            }
            return result;
        }
    }
}

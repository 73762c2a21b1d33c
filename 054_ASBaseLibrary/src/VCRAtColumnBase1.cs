/*
 * Validates the inputs of a joint that fixes cold-rolled side rails, and optionally two eaves
 * beams, to a supporting column, and reads their section data from an accessories table.
 * CreateObjects splits the joint's input objects into the column, left rails, right rails and
 * eaves beams, using counts kept as joint properties. It then calls CalculateCS to build
 * m_SystemCS before any check that depends on it. SideRailsValidation looks up each member by
 * section class, section name and manufacturer and fills m_RailData. It compares height, axis
 * directions and position against the first rail and a plane through the rails, throwing one
 * COMException that lists each kind of failure once. SegregateTheLeftAndRightRails sorts rails to
 * either side of the column by position and pairs them level by level along the column.
 */
using System;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using AstSTEELAUTOMATIONLib;
using ASBaseLibrary;
using DSCGEOMCOMLib;
using DSCODBCCOMLib;
using static ASBaseLibrary.GeneralHelpers;
using System.Runtime.InteropServices;

namespace ASBaseLibrary
{
    /// <summary>
    /// Joint values are kept through the base class indexer under the names registered in
    /// SupplyProperties, so the properties below read and write those entries rather than fields.
    /// </summary>
    public class VCRAtColumnBase1 : ASRuleBase
    {

        /// <summary>
        /// Passed to SideRailsValidation as ProfileHint; when non-empty, a rail whose table key
        /// starts with it supplies the gauge data in m_RailData.
        /// </summary>
        protected string ReferenceProfileHint { get; set; }
        /// <summary>
        /// Passed to SideRailsValidation as IsMixingProfiles; when false, every rail must share the
        /// first rail's section class.
        /// </summary>
        protected bool AllowSelectingMixedSections { get; set; }
        protected long m_RailCount;
        protected AstObjectsArr m_ResultObjects;
        /// <summary>
        /// Manufacturer criterion (table column 3) used in every table search in this class and in
        /// the cold-rolled member check inside CalculateCS.
        /// </summary>
        protected string m_ManufacturerName;
        /// <summary>
        /// Filled by SideRailsValidation from the first rail's table row: height, thickness, gauge
        /// line count, two gauge lines and the standard key.
        /// </summary>
        protected ColdRolledMember m_RailData;
        /// <summary>
        /// Built by CalculateCS with X along the rails, Y along the column and Z toward the rails,
        /// and its origin in the rails' centre plane at the column. It must exist before
        /// SideRailsValidation or the side test in SegregateTheLeftAndRightRails reads it.
        /// </summary>
        protected CS3d m_SystemCS;
        protected AstObjectsArr m_SideRails;

        /// <summary>
        /// Assigned only when IsEavesBeam is true; otherwise it stays null and SideRailsValidation
        /// skips it.
        /// </summary>
        protected StraightBeam m_LeftEavesBeam;

        /// <summary>
        /// Same rule as the left eaves beam.
        /// </summary>
        protected StraightBeam m_RightEavesBeam;

        /// <summary>
        /// Created only when IsEavesBeam is true, and filled only if the left eaves beam's section
        /// is found in the table.
        /// </summary>
        protected EavesBrace m_EavesBraceData;

        protected Bolt[] m_StrutFixingBolts;

        /// <summary>
        /// Always input object 0 of the joint.
        /// </summary>
        protected StraightBeam m_SupportingColumn;

        /// <summary>
        /// Filled in input order by CreateObjects, or level by level in
        /// SegregateTheLeftAndRightRails.
        /// </summary>
        protected AstObjectsArr m_LeftSideRails;

        protected AstObjectsArr m_RightSideRails;

        /// <summary>
        /// Suppoting Column that the vertical cold roll rail is fixed to the column
        /// </summary>
        protected string ColumnName
        {
            get
            {
                // Stored under the key spelled SuppotingColumn; CreateObjects writes the column's
                // profile key here, not an object name.
                return Conversions.ToString(this["SuppotingColumn"].Value);
            }
            set
            {
                this["SuppotingColumn"].Value = value;
            }
        }

        /// <summary>
        /// Is there an eaves beam?
        /// </summary>
        protected bool IsEavesBeam
        {
            get
            {
                bool isEavesBeam;
                // Uses Visual Basic object comparison, so only a stored value equal to 1 yields
                // true; 0 or any other value yields false.
                if (Operators.ConditionalCompareObjectEqual(this["IsEavesBeam"].Value, 1, false))
                {
                    isEavesBeam = true;
                }
                else
                {
                    isEavesBeam = false;
                }

                return isEavesBeam;
            }
            set
            {
                if (value == true)
                {
                    // Stored as 1 or 0 so that the getter's comparison with 1 applies.
                    this["IsEavesBeam"].Value = 1;
                    return;
                }
                this["IsEavesBeam"].Value = 0;
            }
        }

        /// <summary>
        /// Nummber of left eaves side rail
        /// </summary>
        protected int NumberOfLeftRails
        {
            get
            {
                // CreateObjects uses this count to decide which input objects are left rails.
                return Conversions.ToInteger(this["NumberOfLeftRails"].Value);
            }
            set
            {
                this["NumberOfLeftRails"].Value = value;
            }
        }

        /// <summary>
        /// Nummber of right eaves side rail
        /// </summary>
        protected int NumberOfRightRails
        {
            get
            {
                // CreateObjects uses this count, after the left count, to decide which input
                // objects are right rails.
                return Conversions.ToInteger(this["NumberOfRightRails"].Value);
            }
            set
            {
                this["NumberOfRightRails"].Value = value;
            }
        }

        public string TemplateType
        {
            get
            {
                // CreateObjects always writes the literal text Type here.
                return Conversions.ToString(this["Type"].Value);
            }
            set
            {
                this["Type"].Value = value;
            }
        }

        /// <summary>
        /// rail profile
        /// </summary>
        public string SideRailName
        {
            get
            {
                // Set by CreateObjects from the first left rail's profile key.
                return Conversions.ToString(this["SideRail"].Value);
            }
            set
            {
                this["SideRail"].Value = value;
            }
        }

        protected override void SupplyProperties()
        {
            // Base properties are registered first, then the six joint properties, each saved with
            // the joint.
            base.SupplyProperties();
            ASBaseLibrary.JointPropertyList joinProp = this.JointProperties;
            // The column profile and the side rail profile are the only properties given template
            // matching roles, primary and secondary.
            joinProp.Add("SuppotingColumn", "", ePersistency.kSaveWithJoint, 1, null, false, false, eTemplateMatching.kPrimaryMatch);
            joinProp.Add("SideRail", "", ePersistency.kSaveWithJoint, 1, null, false, false, eTemplateMatching.kSecondaryMatch);
            // CreateObjects reads these three rather than writing them, so they must hold the real
            // values before it runs; with the defaults of 0 no rails or eaves beams are taken from
            // the inputs.
            joinProp.Add("IsEavesBeam", 0, ePersistency.kSaveWithJoint, 1, null, false, false);
            joinProp.Add("NumberOfLeftRails", 0, ePersistency.kSaveWithJoint, 1, null, false, false);
            joinProp.Add("NumberOfRightRails", 0, ePersistency.kSaveWithJoint, 1, null, false, false);
            joinProp.Add("Type", "", ePersistency.kSaveWithJoint, 1, null, false, false);
        }

        public override void CreateObjects()
        {
            string SectionsNotFound = "";
            try
            {
                base.CreateObjects();
                m_ResultObjects = this.ThisJoint.CreateObjectsArray();
                m_LeftSideRails = this.ThisJoint.CreateObjectsArray();
                m_RightSideRails = this.ThisJoint.CreateObjectsArray();
                // Input layout: index 0 is the column, 1..L the left rails, L+1..L+R the right
                // rails, then the two eaves beams if present.
                m_SupportingColumn = (StraightBeam)ThisJoint.InputObjects[0];
                int i = 0;
                var loopTo = NumberOfLeftRails;
                for (i = 1; i <= loopTo; i++)
                    m_LeftSideRails.Add(ThisJoint.InputObjects[i]);
                // After the first loop i is L+1, or 1 when L is 0, so the right rails start right
                // after the left ones. Example: L=2, R=3 gives left rails at 1-2 and right rails
                // at 3-5, and i ends at 6, so the eaves beams are inputs 6 and 7.
                int index = i;
                int loopTo1 = NumberOfLeftRails + NumberOfRightRails;
                for (i = index; i <= loopTo1; i++)
                    m_RightSideRails.Add(ThisJoint.InputObjects[i]);
                if (IsEavesBeam == true)
                {
                    m_LeftEavesBeam = (StraightBeam)ThisJoint.InputObjects[i];
                    m_RightEavesBeam = (StraightBeam)ThisJoint.InputObjects[i + 1];
                }

                this.ColumnName = this.m_SupportingColumn.getProfType().getKey();
                // Expects at least one left rail, because the side rail profile key comes from the
                // first one.
                this.SideRailName = Conversions.ToString(((StraightBeam)this.m_LeftSideRails[0]).getProfType().getKey());
                this.TemplateType = "Type";

                // Check vailidity in general
                AstObjectsArr TempSideRails = this.ThisJoint.CreateObjectsArray();
                object member;
                // Rails and eaves beams are gathered into one array, left rails first, so that
                // CalculateCS can pick its reference rail from all of them.
                foreach (StraightBeam member_loopVariable in m_LeftSideRails)
                {
                    member = member_loopVariable;
                    TempSideRails.Add(member);
                }

                foreach (StraightBeam member_loopVariable in m_RightSideRails)
                {
                    member = member_loopVariable;
                    TempSideRails.Add(member);
                }

                if (IsEavesBeam == true)
                {
                    TempSideRails.Add(m_LeftEavesBeam);
                    TempSideRails.Add(m_RightEavesBeam);
                }
                // Must run before SideRailsValidation, which builds its rails plane from
                // m_SystemCS; the result is read from that field, not from the return value.
                CalculateCS(m_SupportingColumn, TempSideRails);
                OdbcTable MembersTable = new DSCODBCCOMLib.OdbcTableClass();
                // Every section lookup here and in SideRailsValidation uses this table.
                MembersTable.SetCurrent("AstorRules.UK_SPT_CR_Accessories");
                // Only side rails go into this array; eaves beams are checked inside
                // SideRailsValidation through the eaves fields.
                AstObjectsArr membersArray = ThisJoint.CreateObjectsArray();
                foreach (StraightBeam member_loopVariable in m_LeftSideRails)
                {
                    member = member_loopVariable;
                    membersArray.Add(member);
                }

                foreach (StraightBeam member_loopVariable in m_RightSideRails)
                {
                    member = member_loopVariable;
                    membersArray.Add(member);
                }
                // Column 10 marks rows usable for side rails and column 12 rows usable for eaves
                // beams; a row must hold 1 in the given column to match.
                SideRailsValidation(membersArray, ref MembersTable, 10, 12, AllowSelectingMixedSections, ReferenceProfileHint);

                string SectionName = "";
                string SectionClass = "";
                if (IsEavesBeam == true)
                {
                    StraightBeam BraceMem = m_LeftEavesBeam;
                    m_EavesBraceData = new EavesBrace();
                    // Only the left eaves beam is looked up; its table row supplies the eaves data
                    // used for both sides.
                    var loopTo2 = BraceMem.getProfType();
                    string EavesBraceProfName = "";
                    string dummy = "";
                    loopTo2.getSectionClass(out EavesBraceProfName, out dummy, out SectionClass);
                    SectionName = (string)BraceMem.getProfType().getSectionName();
                    MembersTable.AddSearchCriteria(1, SectionClass);
                    MembersTable.AddSearchCriteria(2, SectionName);
                    MembersTable.AddSearchCriteria(3, m_ManufacturerName);
                    MembersTable.AddSearchCriteria(12, 1);
                    // A negative search key means no row matched. The message is kept and thrown
                    // after this block rather than at once.
                    if (Operators.ConditionalCompareObjectLess(MembersTable.Search(), 0, false))
                    {
                        // The GUI string is a format whose placeholder receives the section name.
                        SectionsNotFound = string.Format(DatabaseUtilities.GetGUIString(83550), BraceMem.getProfType().getSectionName());
                    }
                    else
                    {
                        // Columns 4 to 9 are copied into the eaves fields of matching names, and
                        // column 13 gives the key.
                        m_EavesBraceData.EavesBeamHeight = Conversions.ToDouble(MembersTable.GetAt(4));
                        m_EavesBraceData.EavesBeamThickness = Conversions.ToDouble(MembersTable.GetAt(5));
                        m_EavesBraceData.EavesBeamGaugeLines = Conversions.ToDouble(MembersTable.GetAt(6));
                        m_EavesBraceData.EavesBeamGaugeLine1 = Conversions.ToDouble(MembersTable.GetAt(7));
                        m_EavesBraceData.EavesBeamGaugeLine2 = Conversions.ToDouble(MembersTable.GetAt(8));
                        m_EavesBraceData.EavesBeamGaugeLine3 = Conversions.ToDouble(MembersTable.GetAt(9));
                        m_EavesBraceData.KEY = Conversions.ToString(MembersTable.GetAt(13));
                    }
                }

                if (SectionsNotFound.Length > 0)
                {
                    // Error code 999999 is used for every COMException thrown in this class.
                    throw new COMException(SectionsNotFound, 999999);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Caluclate local axis assuming that column is at at X-Axix
        /// </summary>
        /// <param name="column">Supporting column</param>
        /// <param name="rails">Side Rails</param>
        private CS3d CalculateCS(StraightBeam column, AstObjectsArr rails)
        {

            // The result is written to m_SystemCS; callers in this class read that field and do
            // not use the returned value.
            CS3d CalculateCS = default;
            CS3d cs = new DSCGEOMCOMLib.CS3dClass();
            // Starts from the column's system CS at its mid point; only its X-axis, the column's
            // axis, is used below.
            cs.setFrom((CS3d)column.getSysCSMid());
            Vector3d YAxis = new DSCGEOMCOMLib.Vector3dClass();
            Vector3d XAxis = new DSCGEOMCOMLib.Vector3dClass();
            Vector3d ZAxis = new DSCGEOMCOMLib.Vector3dClass();
            Point3d TmpOrigin = new DSCGEOMCOMLib.Point3dClass();
            Vector3d TempVector = new DSCGEOMCOMLib.Vector3dClass();
            CS3d TmpCS = new DSCGEOMCOMLib.CS3dClass();
            StraightBeam TmpBeam = null;
            // Takes the first rail in array order that passes the cold-rolled check with column 10
            // and the manufacturer. At least one must pass, because TmpBeam is dereferenced below.
            for (int i = 0, loopTo = Conversions.ToInteger(Operators.SubtractObject(rails.Count, 1)); i <= loopTo; i++)
            {
                if (RoofAntiSagBase1.ColdRolledMemberValidation((StraightBeam)rails[i], 10, m_ManufacturerName))
                {
                    TmpBeam = (StraightBeam)rails[i];
                    break;
                }
            }

            XAxis.setFrom(cs.XAxis);
            // Flips the column axis so its z component is not negative, making the result the same
            // whichever end the column was drawn from. Example: (0,0,-1) becomes (0,0,1).
            if (XAxis.z < 0.0d) { XAxis.Multiply(-1); }
            XAxis.Normalize();
            // ' Take the member Z-Axis that is paralel with the Supporting column.
            YAxis.setFrom((Vector3d)TmpBeam.getSysCSMid().XAxis);
            YAxis.Normalize();
            // Z = rail axis × column axis. With rail (1,0,0) and column (0,0,1), Z is (0,-1,0).
            ZAxis = YAxis.CrossProduct(XAxis);
            ZAxis.Normalize();
            m_SystemCS = new DSCGEOMCOMLib.CS3dClass();
            // System X takes the rail direction and system Y the column axis, so in system
            // coordinates x measures along the rails and y along the column.
            m_SystemCS.XAxis = YAxis;
            m_SystemCS.YAxis = XAxis;
            m_SystemCS.ZAxis = ZAxis;
            m_SystemCS.Origin = GeometryHelpers.CrossSectionCentre(column, eBeamEnd.kBeamMiddle);
            TmpOrigin.setFrom((Point3d)TmpBeam.getSysCSMid().Origin);

            // Expresses the reference rail's origin in system coordinates; its z tells which side
            // of the column the rails sit on.
            TmpOrigin.TransformBy(m_SystemCS.Matrix3d.Inverse);

            // A half turn about Y reverses X and Z, so the reference rail always ends up at
            // positive z.
            if (TmpOrigin.z < 0.0d)
            {
                m_SystemCS.RotateCSAroundY(Math.PI);
            }

            // ' Creating CS for split line
            plane SplitPlane = new DSCGEOMCOMLib.planeClass();
            TmpOrigin = GeometryHelpers.CrossSectionCentre(TmpBeam, eBeamEnd.kBeamMiddle);
            //' I use TmpBeam here, sysline may not be center, but height is given in the TableType.
            TempVector.setFrom(m_SystemCS.ZAxis);
            SplitPlane.CreateFromPointAndNormal(TmpOrigin, TempVector);
            TmpOrigin = GeometryHelpers.CrossSectionCentre(column, eBeamEnd.kBeamMiddle);
            // Projecting the column centre onto the plane normal to system Z through the rail's
            // centre keeps the origin on the column's line but moves it out to the rails' centre
            // plane.
            TmpOrigin.orthoProject(SplitPlane);
            m_SystemCS.Origin = TmpOrigin;
            return CalculateCS;
        }
        /// <summary>
        /// Rebuilds m_LeftSideRails and m_RightSideRails by geometry instead of input order,
        /// pairing one left and one right rail at each level along the column. A level with a rail
        /// on one side only puts that same rail into both lists at the same position.
        /// </summary>
        private void SegregateTheLeftAndRightRails(StraightBeam column, AstObjectsArr rails)
        {
            StraightBeam LeftRail = null;
            StraightBeam RightRail = null;
            // A null argument or fewer than two rails leaves the existing rail lists untouched.
            if (column == null || rails == null || Operators.ConditionalCompareObjectLess(rails.Count, 2, false)) { return; }

            // Rebuilds m_SystemCS from these rails so that the side test below uses the same axes.
            CalculateCS(column, rails);

            AstObjectsArr TempLeftSideRails = ThisJoint.CreateObjectsArray();
            AstObjectsArr TempRightSideRails = ThisJoint.CreateObjectsArray();
            m_LeftSideRails = ThisJoint.CreateObjectsArray();
            m_RightSideRails = ThisJoint.CreateObjectsArray();
            Point3d beamPt0 = new DSCGEOMCOMLib.Point3dClass();
            Point3d beamPt1 = new DSCGEOMCOMLib.Point3dClass();
            Point3d RefPoint = new DSCGEOMCOMLib.Point3dClass();
            foreach (StraightBeam tempBeam in rails)
            {
                AstSTEELAUTOMATIONLib.IPoint3d MinPoint;
                AstSTEELAUTOMATIONLib.IPoint3d MaxPoint;
                AstSTEELAUTOMATIONLib.IPoint3d MidPoint;
                tempBeam.getPhysMinMaxPointOnSystemline(out MinPoint, out MaxPoint, out MidPoint);
                beamPt0 = (Point3d)MinPoint;
                beamPt1 = (Point3d)MaxPoint;
                RefPoint = (Point3d)MidPoint;
                Point3d TmpPt = new DSCGEOMCOMLib.Point3dClass();
                TmpPt.setFrom(RefPoint);
                TmpPt.TransformBy(m_SystemCS.Matrix3d.Inverse);
                // The mid point's system x gives the side along the rail direction: negative is
                // left, zero or positive is right.
                if (TmpPt.x < 0.0d)
                    TempLeftSideRails.Add(tempBeam);
                else
                    TempRightSideRails.Add(tempBeam);
            }

            // ' Sort them
            if (Operators.ConditionalCompareObjectGreater(TempLeftSideRails.Count, 0, false))
                SideAntiSagBase2.SortingRails(ref TempLeftSideRails, m_ManufacturerName, ThisJoint);
            // Each non-empty side is sorted by SideAntiSagBase2.SortingRails, because the pairing
            // below walks both lists in step with one index per side.
            if (Operators.ConditionalCompareObjectGreater(TempRightSideRails.Count, 0, false))
                SideAntiSagBase2.SortingRails(ref TempRightSideRails, m_ManufacturerName, ThisJoint);
            int LeftIndex = 0;
            int RightIndex = 0;
            int AddLeft = 0;
            int AddRight = 0;
            bool AddLeftFromStack = false;
            bool AddRightFromStack = false;
            Point3d MemberPt = new DSCGEOMCOMLib.Point3dClass();
            Point3d RefPt = new DSCGEOMCOMLib.Point3dClass();
            int loopTo = Conversions.ToInteger(Operators.SubtractObject(rails.Count, 1));
            // i counts rails placed. Each pass adds AddLeft + AddRight, which the body sets to 2
            // for a level pair and to 1 when a single rail is placed, so the loop ends once every
            // rail has been placed. The first pass starts at 0 because both counters are 0.
            for (int i = AddLeft + AddRight; i <= loopTo; i += (AddLeft + AddRight))
            {
                AddLeft = 0;
                AddRight = 0;
                if (Operators.ConditionalCompareObjectLess(LeftIndex, TempLeftSideRails.Count, false)) // Left Sides
                {
                    LeftRail = (StraightBeam)TempLeftSideRails[LeftIndex];
                    AddLeftFromStack = true; // True if side rail is available in the left index
                }
                else
                {
                    AddLeftFromStack = false;
                }

                if (Operators.ConditionalCompareObjectLess(RightIndex, TempRightSideRails.Count, false)) // Right Sides
                {
                    RightRail = (StraightBeam)TempRightSideRails[RightIndex];
                    AddRightFromStack = true; // True if side rail is available in the right index
                }
                else
                {
                    AddRightFromStack = false;
                }


                // ' Addtional Conditon Checking
                // ' if one side is missing then 
                // ' Left Index Finished, all the right side added, no need for additional check
                if (AddLeftFromStack == false)
                {
                    // When the left list is exhausted, the right rail stands in as the left one.
                    // The plane test below then pairs it with itself, and AddLeft of -1 cancels
                    // the +1 added there, so the lone rail counts once.
                    if (AddRightFromStack == true) // from left, add from right
                    {
                        LeftRail = RightRail; // Use it for Z-Value
                        AddLeft = -1;
                    }
                }

                // ' Right Index Finished, all the left side added, no need for additional check
                if (AddRightFromStack == false)
                {
                    if (AddLeftFromStack == true) // from right, add from left
                    {
                        // Mirror case: when the right list is exhausted, the left rail stands in
                        // as the right one and counts once.
                        RightRail = LeftRail; // Use it for Z-Value
                        AddRight = -1;
                    }
                }

                // ' there should be at least one side active to proceed
                if (AddLeftFromStack == false & AddRightFromStack == false) { return; }

                plane ZAxisPlane = new DSCGEOMCOMLib.planeClass();
                // Reference axis 0 is used for both rails, so their points are comparable.
                int TempNumber = 0;
                AstSTEELAUTOMATIONLib.IPoint3d AxisPoint;
                AstSTEELAUTOMATIONLib.IVector3d AxisDirection;

                LeftRail.getRefAxisWCS((eProfRefAxis)TempNumber, out AxisPoint, out AxisDirection);
                MemberPt = (Point3d)AxisPoint;
                // ' The plane through the left rail's reference axis, normal to the system Y-axis
                ZAxisPlane.CreateFromPointAndNormal(MemberPt, m_SystemCS.YAxis);

                RightRail.getRefAxisWCS((eProfRefAxis)TempNumber, out AxisPoint, out AxisDirection);
                RefPt = (Point3d)AxisPoint;
                // Within a tolerance of 1 the two rails are treated as one level and paired,
                // consuming one rail from each list.
                if (ZAxisPlane.PointIsOnPlaneTol(RefPt, 1d))
                {
                    m_LeftSideRails.Add(LeftRail);
                    m_RightSideRails.Add(RightRail);
                    LeftIndex += 1;
                    RightIndex += 1;

                    AddLeft += 1;
                    AddRight += 1;
                }
                else
                {
                    Point3d TmpPt = new DSCGEOMCOMLib.Point3dClass();
                    Point3d temppt2 = new DSCGEOMCOMLib.Point3dClass();
                    TmpPt.setFrom(MemberPt);
                    temppt2.setFrom(RefPt);
                    TmpPt.TransformBy(m_SystemCS.Matrix3d.Inverse);
                    temppt2.TransformBy(m_SystemCS.Matrix3d.Inverse);
                    // Otherwise the rail with the smaller system y is placed alone at this level,
                    // and only its own index advances. Example: left y = 1000 and right y = 1500
                    // puts the left rail in both lists and keeps the right rail for the next pass.
                    if (TmpPt.y < temppt2.y)
                    {
                        // ' If Member's Point is on the Right Side, 
                        // ' Add --> as RefPt Deviate from the Column Center point.
                        m_LeftSideRails.Add(LeftRail);
                        m_RightSideRails.Add(LeftRail);
                        LeftIndex += 1;
                        AddLeft += 1;
                    }
                    else
                    {
                        m_LeftSideRails.Add(RightRail);
                        m_RightSideRails.Add(RightRail);
                        RightIndex += 1;
                        AddRight += 1;
                    }
                }
            }
        }

        /// <summary>
        /// A missing table row throws at once, and so does a section class that differs from the
        /// first member's unless IsMixingProfiles is set. Height, axis and plane mismatches are
        /// collected and thrown together at the end. Needs m_SystemCS set and at least one member.
        /// </summary>
        protected virtual void SideRailsValidation(AstObjectsArr Members, ref OdbcTable MembersTable, int MemberExistColumnNumber, int EavesMemberExistColumnNumber, bool IsMixingProfiles = false, string ProfileHint = "")
        {
            string ValidationErrors = "";
            // Header placed before the collected messages.
            string ErrorHeader = DatabaseUtilities.GetGUIString(83566);
            StraightBeam FirstMember = (StraightBeam)Members[0];
            var FirstProfType = FirstMember.getProfType();
            string ProfName = "";
            string dummy = "";
            string SectionClass;
            FirstProfType.getSectionClass(out ProfName, out dummy, out SectionClass);
            string SectionName = FirstMember.getProfType().getSectionName();
            MembersTable.AddSearchCriteria(1, SectionClass);
            MembersTable.AddSearchCriteria(2, SectionName);
            MembersTable.AddSearchCriteria(3, m_ManufacturerName);
            // Restricts the search to rows flagged 1 in the column given for rails.
            MembersTable.AddSearchCriteria(MemberExistColumnNumber, 1);
            object RowKey = MembersTable.Search();
            if (Operators.ConditionalCompareObjectLess(RowKey, 0, false))
            {
                throw new COMException(string.Format(DatabaseUtilities.GetGUIString(83550), SectionName), 999999);
            }

            // The first member's height becomes the reference that every other member must equal
            // exactly.
            double ReferenceHeight = Conversions.ToDouble(MembersTable.GetAt(4));
            MembersTable.SetCurrentKey(RowKey);
            m_RailData = new ColdRolledMember();
            m_RailData.Height = Conversions.ToDouble(MembersTable.GetAt(4));
            m_RailData.Thickness = Conversions.ToDouble(MembersTable.GetAt(5));
            m_RailData.GaugeLines = Conversions.ToInteger(MembersTable.GetAt(6));
            m_RailData.GaugeLine1 = Conversions.ToDouble(MembersTable.GetAt(7));
            m_RailData.GaugeLine2 = Conversions.ToDouble(MembersTable.GetAt(8));
            m_RailData.StandardKEY = MembersTable.GetAt(13);

            // The reference orientation comes from the first member's start CS after SetMirrCS.
            // Only its matrix is copied; the origin is set to the start cross-section centre.
            CS3d ReferenceCS = new DSCGEOMCOMLib.CS3dClass();
            ReferenceCS.Origin = GeometryHelpers.CrossSectionCentre(FirstMember, eBeamEnd.kBeamStart);
            CS3d MemberCS = (CS3d)FirstMember.getSysCSStart();
            GeometryHelpers.SetMirrCS(FirstMember, ref MemberCS);
            ReferenceCS.Matrix3d = MemberCS.Matrix3d;

            // ' Plane through the top of the rails
            Point3d PlanePoint = new DSCGEOMCOMLib.Point3dClass();
            Vector3d PlaneNormal = new DSCGEOMCOMLib.Vector3dClass();
            plane RailsPlane = new DSCGEOMCOMLib.planeClass();
            PlanePoint.setFrom(m_SystemCS.Origin);
            PlaneNormal.setFrom(m_SystemCS.ZAxis);
            PlaneNormal.Normalize();
            // The normal is scaled to half the reference height, so the plane lies that far along
            // system Z from the origin. Example: a rail 200 deep puts the plane 100 beyond the
            // rails' centre plane.
            PlaneNormal.Multiply(ReferenceHeight / 2d);
            PlanePoint.Add(PlaneNormal);
            RailsPlane.CreateFromPointAndNormal(PlanePoint, PlaneNormal);

            CS3d CurrentCS = new DSCGEOMCOMLib.CS3dClass();
            // Each flag makes its message appear at most once, however many members fail that
            // check.
            bool HeightErrorReported = false;
            bool XAxisErrorReported = false;
            bool PlaneErrorReported = false;
            bool ZAxisErrorReported = false;
            string MemberSectionClass;
            string MemberSectionName;

            foreach (StraightBeam member in Members)
            {
                var MemberProfType = member.getProfType();
                MemberProfType.getSectionClass(out ProfName, out dummy, out MemberSectionClass);
                MemberSectionName = member.getProfType().getSectionName();
                MembersTable.AddSearchCriteria(1, MemberSectionClass);
                MembersTable.AddSearchCriteria(2, MemberSectionName);
                MembersTable.AddSearchCriteria(3, m_ManufacturerName);
                MembersTable.AddSearchCriteria(MemberExistColumnNumber, 1);
                RowKey = MembersTable.Search();
                if (Operators.ConditionalCompareObjectLess(RowKey, 0, false))
                {
                    throw new COMException(string.Format(DatabaseUtilities.GetGUIString(83550), MemberSectionName), 999999);
                }

                double MemberHeight = Conversions.ToDouble(MembersTable.GetAt(4));
                // When a hint is given, a row whose key starts with it overrides the gauge data
                // and key in m_RailData; if several rows match, the last one wins. Example: hint
                // AB matches key AB123 because the first two characters of the key are AB.
                if (!string.IsNullOrEmpty(ProfileHint))
                {
                    string TableKey = Conversions.ToString(MembersTable.GetAt(13));
                    TableKey = TableKey.Substring(0, ProfileHint.Length);
                    if (Operators.CompareString(ProfileHint, TableKey, false) == 0)
                    {
                        m_RailData.GaugeLines = Conversions.ToInteger(MembersTable.GetAt(6));
                        m_RailData.GaugeLine1 = Conversions.ToDouble(MembersTable.GetAt(7));
                        m_RailData.GaugeLine2 = Conversions.ToDouble(MembersTable.GetAt(8));
                        m_RailData.StandardKEY = MembersTable.GetAt(13);
                    }
                }

                // Section class is compared case-sensitively with the first member's.
                if (!IsMixingProfiles && Operators.CompareString(SectionClass, MemberSectionClass, false) != 0)
                {
                    throw new COMException(string.Format(DatabaseUtilities.GetGUIString(83550), MemberSectionName), 999999);
                }

                // Heights are compared for exact equality, with no tolerance.
                if (ReferenceHeight != MemberHeight && !HeightErrorReported)
                {
                    HeightErrorReported = true;
                    ValidationErrors = ValidationErrors + "\r\n" + DatabaseUtilities.GetGUIString(83551);
                }

                MemberCS = (CS3d)member.getSysCSStart();
                GeometryHelpers.SetMirrCS(member, ref MemberCS);
                CurrentCS.Matrix3d = MemberCS.Matrix3d;
                // X-axes only need to be parallel, so a rail drawn in the opposite direction
                // passes; Z-axes below must point the same way.
                if (!ReferenceCS.XAxis.IsParallelWith(CurrentCS.XAxis) && !XAxisErrorReported)
                {
                    XAxisErrorReported = true;
                    ValidationErrors = ValidationErrors + "\r\n" + DatabaseUtilities.GetGUIString(83553);
                }

                if (!ReferenceCS.ZAxis.IsCodirectionalWith(CurrentCS.ZAxis) && !ZAxisErrorReported)
                {
                    ZAxisErrorReported = true;
                    ValidationErrors = ValidationErrors + "\r\n" + DatabaseUtilities.GetGUIString(83552);
                }

                // ' Top of the member must lie on the rails plane
                Point3d MemberTop = GeometryHelpers.CrossSectionCentre(member, eBeamEnd.kBeamMiddle);
                PlaneNormal.setFrom(m_SystemCS.ZAxis);
                PlaneNormal.Normalize();
                // Each member's centre at mid length, moved by half its own height along system Z,
                // must lie on the rails plane. With equal heights this means all rail centres are
                // level in Z.
                PlaneNormal.Multiply(MemberHeight / 2d);
                MemberTop.Add(PlaneNormal);
                if (!SideAntiSagBase2.IsPointOnPlane(MemberTop, RailsPlane) && !PlaneErrorReported)
                {
                    PlaneErrorReported = true;
                    ValidationErrors = ValidationErrors + "\r\n" + DatabaseUtilities.GetGUIString(83554);
                }
            }

            // Eaves beams are searched with the eaves column and checked for a parallel X-axis and
            // for their reference axis 6 point lying on the rails plane. Height and section class
            // are not compared, and a null eaves beam is skipped.
            int EavesRefAxis = 6;
            foreach (StraightBeam EavesBeam in new StraightBeam[] { m_LeftEavesBeam, m_RightEavesBeam })
            {
                if (EavesBeam == null) { continue; }
                var EavesProfType = EavesBeam.getProfType();
                EavesProfType.getSectionClass(out ProfName, out dummy, out MemberSectionClass);
                MemberSectionName = EavesBeam.getProfType().getSectionName();
                MembersTable.AddSearchCriteria(1, MemberSectionClass);
                MembersTable.AddSearchCriteria(2, MemberSectionName);
                MembersTable.AddSearchCriteria(3, m_ManufacturerName);
                MembersTable.AddSearchCriteria(EavesMemberExistColumnNumber, 1);
                RowKey = MembersTable.Search();
                if (Operators.ConditionalCompareObjectLess(RowKey, 0, false))
                {
                    throw new COMException(string.Format(DatabaseUtilities.GetGUIString(83550), MemberSectionName), 999999);
                }

                MemberCS = (CS3d)EavesBeam.getSysCSStart();
                GeometryHelpers.SetMirrCS(EavesBeam, ref MemberCS);
                CurrentCS.Matrix3d = MemberCS.Matrix3d;
                if (!ReferenceCS.XAxis.IsParallelWith(CurrentCS.XAxis) && !XAxisErrorReported)
                {
                    XAxisErrorReported = true;
                    ValidationErrors = ValidationErrors + "\r\n" + DatabaseUtilities.GetGUIString(83553);
                }

                AstSTEELAUTOMATIONLib.IPoint3d AxisPoint;
                AstSTEELAUTOMATIONLib.IVector3d AxisDirection;
                EavesBeam.getRefAxisWCS((eProfRefAxis)EavesRefAxis, out AxisPoint, out AxisDirection);
                if (!SideAntiSagBase2.IsPointOnPlane((Point3d)AxisPoint, RailsPlane) && !PlaneErrorReported)
                {
                    PlaneErrorReported = true;
                    ValidationErrors = ValidationErrors + "\r\n" + DatabaseUtilities.GetGUIString(83554);
                }
            }

            // An empty message string means every member passed.
            if (ValidationErrors.Length <= 0)
            {
                return;
            }
            // Each message begins with a line break, so the header is followed by one message per
            // line.
            ValidationErrors = ErrorHeader + ValidationErrors;
            throw new COMException(ValidationErrors, 999999);
        }

    }

}

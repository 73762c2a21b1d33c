/*
 * Builds a double trimmer connection in which one main beam carries two secondary beams, one per
 * side. CreateObjects reads the three input members, sets the cleat and bolt option flags, and
 * validates each secondary against the main, then both together; any failure shows a message box
 * and cancels the rule. It then reads a thickness for each secondary from a cold-rolled profile
 * table to set the Move flags and MoveDist, and calls CreatingObj once per secondary with the
 * place tag "ONE" then "TWO". GetUserPages registers the property pages, and Validations holds the
 * checks for a single main/secondary pair.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;

namespace TrimmerConnection
{
    public partial class TrimmerConnectionDouble : ASBaseLibrary.ASRuleBase
    {
        /// <summary>
        /// This method implements the component creation.
        /// </summary>
        public override void CreateObjects()
        {
            // The base class sets up its state before this override reads ThisJoint.
            base.CreateObjects();

            // Any exception raised below, including the CancelRuleException thrown after a failed
            // validation, is caught at the end and rethrown as a plain CancelRuleException.
            try
            {

                //Check if RCR can be used
                if (!StandardCleat)
                {
                    // RCR stays enabled only if the cleat is standard and, further down, the first
                    // secondary's section name starts with "MET".
                    UseRCR = false;
                }
                // A swapped cleat side switches off both CSK bolt options, whatever the user had
                // set.
                if (SwapCleatSide)
                {
                    UseCSKBoltSec = false;
                    UseCSKBoltSec2 = false;
                }

                // MoveDist is reset on every run, so it stays zero unless the plane test below
                // finds the two secondaries aligned.
                MoveDist = 0;

                //Create the objects array...
                m_ResultObjects = ThisJoint.CreateObjectsArray();

                //From the input objects array, get the Main Member and Secondary Member
                m_Main_Member = (AstSTEELAUTOMATIONLib.StraightBeam)ThisJoint.InputObjects[0];
                // Input order is fixed: index 0 is the main member and indexes 1 and 2 are the
                // secondaries.
                MainMemberName = m_Main_Member.getProfType().getSectionName();

                m_Secondary_Member1 = (AstSTEELAUTOMATIONLib.StraightBeam)ThisJoint.InputObjects[1];
                SecMember1Name = m_Secondary_Member1.getProfType().getSectionName();

                m_Secondary_Member2 = (AstSTEELAUTOMATIONLib.StraightBeam)ThisJoint.InputObjects[2];
                SecMember2Name = m_Secondary_Member2.getProfType().getSectionName();

                // When MemberAvailability reports true the main member is treated as cold rolled,
                // and this flag also selects the extra checks in Validations.
                if (m_TCObject.MemberAvailability(m_Main_Member))
                {
                    HotRolledExist = false; //Main Member is a Cold Rolled Profile;
                }
                else
                {
                    HotRolledExist = true; //Main Member is a Hot Rolled Profile;
                }

                // A section name shorter than three characters makes Substring throw, and the
                // catch turns that into a rule cancel.
                if (m_Secondary_Member1.getProfType().getSectionName().Substring(0, 3) != "MET")
                {
                    MetsecExist = false;
                    UseRCR = false;
                }
                else
                {
                    MetsecExist = true;
                }

                //VALIDATIONS:
                // 1)Main Member and Secondary Member 1
                string Msg = "";
                // Validations writes its caption into its third argument and the message text into
                // its fourth, so here Error receives the caption and Msg the text that is
                // displayed.
                string Error = "";
                AstSTEELAUTOMATIONLib.StraightBeam Main = m_Main_Member;
                AstSTEELAUTOMATIONLib.StraightBeam Sec = m_Secondary_Member1;

                // The first secondary is checked first, so a problem with it is reported even if
                // the second one also fails.
                if (!this.Validations(Main, Sec, ref Error, ref Msg))
                {
                    Interaction.MsgBox(Msg);
                    throw new ASBaseLibrary.CancelRuleException();
                }

                // 2)Main Member and Secondary Member 2
                Main = m_Main_Member;
                Sec = m_Secondary_Member2;
                // Both strings are cleared so that text from the first check cannot show up again.
                Error = "";
                Msg = "";

                if (!this.Validations(Main, Sec, ref Error, ref Msg))
                {
                    Interaction.MsgBox(Msg);
                    throw new ASBaseLibrary.CancelRuleException();
                }

                // 3)Main Member and both Secondary Members
                Main = m_Main_Member;
                AstSTEELAUTOMATIONLib.StraightBeam Sec1 = m_Secondary_Member1;
                AstSTEELAUTOMATIONLib.StraightBeam Sec2 = m_Secondary_Member2;
                Error = "";
                Msg = "";

                // validation2 receives Msg before Error, the opposite order from Validations, and
                // only Msg is shown.
                if (!this.validation2(Main, Sec1, Sec2, ref Msg, ref Error))
                {
                    Interaction.MsgBox(Msg);
                    throw new ASBaseLibrary.CancelRuleException();
                }

                // The comparison is exact and case-sensitive, so only the name "HIS WCP" sets the
                // flag.
                if (Strings.StrComp(SecMember1Name, "HIS WCP", Microsoft.VisualBasic.CompareMethod.Binary) == 0)
                {
                    WCPExist1 = true;
                }
                else
                {
                    WCPExist1 = false;
                }

                if (Strings.StrComp(SecMember2Name, "HIS WCP", Microsoft.VisualBasic.CompareMethod.Binary) == 0)
                {
                    WCPExist2 = true;
                }
                else
                {
                    WCPExist2 = false;
                }

                //Get into the Input objects...
                m_InputObjects = ThisJoint.InputObjects;

                AstSTEELAUTOMATIONLib.StraightBeam m_Main_Beam = (AstSTEELAUTOMATIONLib.StraightBeam)m_InputObjects[0];
                AstSTEELAUTOMATIONLib.StraightBeam m_Parallel_to_Main1 = (AstSTEELAUTOMATIONLib.StraightBeam)m_InputObjects[1];
                AstSTEELAUTOMATIONLib.StraightBeam m_Parallel_to_Main2 = (AstSTEELAUTOMATIONLib.StraightBeam)m_InputObjects[2];

                // The profile table is searched by column 2, the section name, and the thickness
                // is read from column 4 of the match.
                DSCODBCCOMLib.OdbcTable odbcTable = new DSCODBCCOMLib.OdbcTableClass();
                odbcTable.SetCurrent("AstorRules.UK_SPT_ColdRolled_Profiles");
                odbcTable.AddSearchCriteria(2, SecMember1Name);
                odbcTable.Search();
                thick1 = Conversions.ToDouble(odbcTable.GetAt(4));

                odbcTable.AddSearchCriteria(2, SecMember2Name);
                odbcTable.Search();
                thick2 = Conversions.ToDouble(odbcTable.GetAt(4));

                // Equal thicknesses need no shift, so Move is false and MoveDist keeps its zero.
                if (thick1 - thick2 == 0)
                {
                    Move = false;
                }
                else
                {
                    // With different thicknesses, MoveDist is set only when both secondaries'
                    // lower-left reference points lie on one plane normal to the main beam's X
                    // axis.
                    Move = true;
                    DSCGEOMCOMLib.Point3d RefPt = new DSCGEOMCOMLib.Point3dClass();
                    DSCGEOMCOMLib.Point3d P2 = new DSCGEOMCOMLib.Point3dClass();
                    DSCGEOMCOMLib.Vector3d Vx = new DSCGEOMCOMLib.Vector3dClass();
                    DSCGEOMCOMLib.Vector3d Vx2 = new DSCGEOMCOMLib.Vector3dClass();
                    DSCGEOMCOMLib.CS3d coordSys;
                    DSCGEOMCOMLib.Vector3d xStart = new DSCGEOMCOMLib.Vector3dClass();

                    coordSys = (DSCGEOMCOMLib.CS3d)m_Main_Beam.getSysCSEnd();
                    xStart.setFrom(coordSys.XAxis);
                    // The out parameters take AstSTEELAUTOMATIONLib interfaces, so the geometry
                    // objects are cast to them, and the returned references are cast back and
                    // reassigned.
                    AstSTEELAUTOMATIONLib.IPoint3d RefPt1 = (AstSTEELAUTOMATIONLib.IPoint3d)RefPt;
                    AstSTEELAUTOMATIONLib.IVector3d Vx3 = (AstSTEELAUTOMATIONLib.IVector3d)Vx;
                    m_Parallel_to_Main1.getRefAxisWCS(AstSTEELAUTOMATIONLib.eProfRefAxis.kLowerLeft /*para1 = 6*/, out RefPt1, out Vx3);
                    Vx = (DSCGEOMCOMLib.Vector3d)Vx3;
                    RefPt = (DSCGEOMCOMLib.Point3d)RefPt1;
                    AstSTEELAUTOMATIONLib.IPoint3d P21 = (AstSTEELAUTOMATIONLib.IPoint3d)P2;
                    AstSTEELAUTOMATIONLib.IVector3d Vx4 = (AstSTEELAUTOMATIONLib.IVector3d)Vx2;
                    m_Parallel_to_Main2.getRefAxisWCS(AstSTEELAUTOMATIONLib.eProfRefAxis.kLowerLeft, out P21, out Vx4);
                    Vx2 = (DSCGEOMCOMLib.Vector3d)Vx4;
                    P2 = (DSCGEOMCOMLib.Point3d)P21;

                    DSCGEOMCOMLib.planeClass oplane = new DSCGEOMCOMLib.planeClass();
                    oplane.CreateFromPointAndNormal(RefPt, xStart);
                    // The 0.1 tolerance avoids the zero-tolerance case, in which the closest point
                    // on the plane cannot be found.
                    bool rest = oplane.PointIsOnPlaneTol(P2, 0.1); //For a zero tolerance error :: closestPoint not able to be found on plane

                    if (rest != false)
                    {
                        // For example, thick1 = 3.0 and thick2 = 2.5 give MoveDist = 0.5. The
                        // flags below then give MoveSecon true and MoveFirst false.
                        MoveDist = Math.Abs(thick1 - thick2);
                    }
                }

                // At most one of MoveSecon and MoveFirst is true, and both are false when the
                // thicknesses are equal.
                if (thick1 > thick2)
                {
                    MoveSecon = true;
                }
                else
                {
                    MoveSecon = false;
                }
                if (thick2 > thick1)
                {
                    MoveFirst = true;
                }
                else
                {
                    MoveFirst = false;
                }

                //Get the coordinate system 
                AstSTEELAUTOMATIONLib.eBeamEnd SuppEnd = default(AstSTEELAUTOMATIONLib.eBeamEnd);
                DSCGEOMCOMLib.CS3d coordSys1 = new DSCGEOMCOMLib.CS3dClass();
                // GetOuterCS fills SuppEnd by reference, and SuppEnd then tells CreatingObj which
                // end of the secondary meets the main beam.
                coordSys1 = (DSCGEOMCOMLib.CS3d)m_Parallel_to_Main1.GetOuterCS(m_Main_Beam, ref SuppEnd);
                //*********** To construct the Role ***********
                AstSTEELAUTOMATIONLib.Role SuppRole = ASBaseLibrary.ConstructionHelpers.ConstructRole(CleatModelRole, AstSTEELAUTOMATIONLib.eClassType.kBeamStraightClass /*para  = 203*/, false);
                TrimmerConnection.EnableBeamAttributes(ref SuppRole);

                // BoltsArray is created once, before either CreatingObj call.
                BoltsArray = ThisJoint.CreateObjectsArray();
                // The place tag tells CreatingObj which of the two calls is running.
                string place = "ONE";

                //*********** Function Call for doing Housekeeping ***********
                CreatingObj(m_Main_Beam, m_Parallel_to_Main1, SuppRole, null, SuppEnd, place);

                // To get the coordinate system of Parallel Member wrt the Main Member near the support
                AstSTEELAUTOMATIONLib.eBeamEnd SuppEnd2 = default(AstSTEELAUTOMATIONLib.eBeamEnd);
                DSCGEOMCOMLib.CS3d coordSys2 = new DSCGEOMCOMLib.CS3dClass();
                // The second secondary is handled the same way, with its own support end and role.
                coordSys2 = (DSCGEOMCOMLib.CS3d)m_Parallel_to_Main2.GetOuterCS(m_Main_Beam, ref SuppEnd2);

                //*********** To construct the Role ***********
                AstSTEELAUTOMATIONLib.Role SuppRole2 = ASBaseLibrary.ConstructionHelpers.ConstructRole(CleatModelRole, AstSTEELAUTOMATIONLib.eClassType.kBeamStraightClass, false);
                TrimmerConnection.EnableBeamAttributes(ref SuppRole2);

                place = "TWO"; //To track how many times the Function is called

                //*********** Function Call for doing Housekeeping ***********
                CreatingObj(m_Main_Beam, m_Parallel_to_Main2, SuppRole2, null, SuppEnd2, place);

                //Save the Created Objects
                ThisJoint.CreatedObjects = m_ResultObjects;
                // CreatedObjects is assigned before SaveData, so the saved joint holds both sides'
                // objects.
                ThisJoint.SaveData(this);

                //Refresh the view
                this.Dialogs.UpdateDisplays();
            }
            catch (Exception)
            {
                // The original exception is discarded, and the rule is cancelled without its
                // message.
                throw new ASBaseLibrary.CancelRuleException();
            }
        }

        /// <summary>
        /// This method Initializes the Pages to use
        /// </summary>
        /// <param name="pagesRet"></param>
        /// <param name="pPropSheetData"></param>
        public override void GetUserPages(AstSTEELAUTOMATIONLib.RulePageArray pagesRet, AstSTEELAUTOMATIONLib.PropertySheetData pPropSheetData)
        {
            try
            {
                //Set the title and add the property pages
                this.ApplicationPrompt = 91030;
                // Prompt id 91030 doubles as the dialog's main title.
                this.Dialogs.MainTitle = this.ApplicationPrompt;
                this.Dialogs.FirstPageBitmap = 21504;

                // Six pages are added in this order, each with a numeric string id for its
                // caption.
                this.Dialogs.Add(new SettingOut1DoublePage(), 91028);
                this.Dialogs.Add(new SettingOut2DoublePage(), 91029);
                this.Dialogs.Add(new PackerDoublePage(), 91032);
                this.Dialogs.Add(new AutoFormDoublePage(), 91024);
                this.Dialogs.Add(new DoubleCleatPage(), 91057);
                this.Dialogs.Add(new DoubleCleatPage2(), 91058);

                // The base implementation runs only after all pages have been added to Dialogs.
                base.GetUserPages(pagesRet, pPropSheetData);
            }
            catch (Exception ex)
            {
                // Unlike CreateObjects, this method shows the exception's message before
                // cancelling.
                this.ThisJoint.DisplayStringMessage(ex.Message, false);
                //Cancel the rule work flow
                throw new ASBaseLibrary.CancelRuleException();
            }
        }

        /// <summary>
        /// Validates the Secondary Member against the Main Member.
        /// </summary>
        public bool Validations(AstSTEELAUTOMATIONLib.StraightBeam MainMember, AstSTEELAUTOMATIONLib.StraightBeam SecondaryMember, [System.Runtime.InteropServices.Optional, System.Runtime.InteropServices.DefaultParameterValue("")] ref string ErrorMsgBoxCaption, [System.Runtime.InteropServices.Optional, System.Runtime.InteropServices.DefaultParameterValue("")] ref string ErrorString)
        {
            //Availability of the Member
            string SFK = SecondaryMember.getProfType().getSectionName();
            string SFK1 = SecondaryMember.getProfType().getSectionName();

            // The checks run in order, and the first failure returns false with the caption and
            // the text both set.
            if (m_TCObject.MemberAvailability(SecondaryMember) == false)
            {
                ErrorMsgBoxCaption = ASBaseLibrary.GeneralHelpers.DatabaseUtilities.GetGUIString((int)MessageId.BoltValidationError);
                ErrorString = ASBaseLibrary.GeneralHelpers.DatabaseUtilities.GetGUIString((int)MessageId.MemberType) + " " + SFK + " " + ASBaseLibrary.GeneralHelpers.DatabaseUtilities.GetGUIString((int)MessageId.MemberMsg);
                return false;
            }

            else if (HotRolledExist == false && Strings.StrComp(SFK.Substring(1, 3), MainMemberName.Substring(1, 3), Microsoft.VisualBasic.CompareMethod.Binary) != 0)
            {
                // Reached only when the main is cold rolled and characters 1 to 3 of the two
                // section names differ. A name shorter than four characters throws here instead.
                ErrorMsgBoxCaption = ASBaseLibrary.GeneralHelpers.DatabaseUtilities.GetGUIString((int)MessageId.OrthogonalValidationError);
                ErrorString = ASBaseLibrary.GeneralHelpers.DatabaseUtilities.GetGUIString((int)MessageId.OrthogonalMsg3);
                return false;
            }

            // checks if the Main Member's X-Axis is Perpendicular to that of the Secondary Member
            DSCGEOMCOMLib.Vector3d V1 = (DSCGEOMCOMLib.Vector3d)MainMember.getSysCSEnd().XAxis;
            DSCGEOMCOMLib.Vector3d V2 = (DSCGEOMCOMLib.Vector3d)SecondaryMember.getSysCSEnd().XAxis;
            // Perpendicularity is tested on the X axes of each member's end coordinate system.
            if (V1.IsPerpendicularTo(V2) == false)
            {
                ErrorMsgBoxCaption = ASBaseLibrary.GeneralHelpers.DatabaseUtilities.GetGUIString((int)MessageId.OrthogonalValidationError);
                ErrorString = ASBaseLibrary.GeneralHelpers.DatabaseUtilities.GetGUIString((int)MessageId.OrthogonalMsg1);
                return false;
            }
            //Checks if the Main Member and Secondary Member are coplanar if the Main member is a Cold Rolled type product:
            if (HotRolledExist == false)
            {
                // The coplanarity check applies only to a cold-rolled main. A plane is placed half
                // the main's height along its Z axis from its cross-section centre, with that Z
                // axis as normal.
                DSCGEOMCOMLib.Vector3d xMaster = new DSCGEOMCOMLib.Vector3dClass(); //To store the Z-Axis of the Main Member
                DSCGEOMCOMLib.Vector3d xMasterScaled = new DSCGEOMCOMLib.Vector3dClass();
                DSCGEOMCOMLib.CS3d coordSys = (DSCGEOMCOMLib.CS3d)MainMember.getSysCSEnd();
                xMaster.setFrom(coordSys.ZAxis);

                DSCGEOMCOMLib.Point3d p1 = new DSCGEOMCOMLib.Point3dClass();
                xMasterScaled.setFrom(coordSys.ZAxis);
                p1 = ASBaseLibrary.GeometryHelpers.CrossSectionCentre(MainMember, 0);

                xMasterScaled.Normalize();
                // The Z axis is normalized before scaling, so the offset equals exactly half the
                // profile height.
                xMasterScaled.Multiply((double)MainMember.getProfType().getGeometricalData(AstSTEELAUTOMATIONLib.eProfCommonData.kProfHeight /*para1 = 1*/) / 2);
                p1.Add(xMasterScaled);

                DSCGEOMCOMLib.planeClass oplane = new DSCGEOMCOMLib.planeClass();
                oplane.CreateFromPointAndNormal(p1, xMaster);

                DSCGEOMCOMLib.Point3d p2 = new DSCGEOMCOMLib.Point3dClass();
                p2 = ASBaseLibrary.GeometryHelpers.CrossSectionCentre(SecondaryMember, 0);

                // Offset along the Z-Axis of the Main Member by half the Secondary Member's height
                xMasterScaled.setFrom(coordSys.ZAxis);
                xMasterScaled.Normalize();
                // For example, a main 200 high puts the plane 100 from its centre. A secondary 150
                // high is tested 75 from its own centre, so it passes only when its centre sits 25
                // further along Z than the main's, within 0.1.
                xMasterScaled.Multiply((double)SecondaryMember.getProfType().getGeometricalData(AstSTEELAUTOMATIONLib.eProfCommonData.kProfHeight) / 2);
                p2.Add(xMasterScaled);
                if (!oplane.PointIsOnPlaneTol(p2, 0.1))
                {
                    ErrorMsgBoxCaption = ASBaseLibrary.GeneralHelpers.DatabaseUtilities.GetGUIString((int)MessageId.OrthogonalValidationError);
                    ErrorString = ASBaseLibrary.GeneralHelpers.DatabaseUtilities.GetGUIString((int)MessageId.OrthogonalMsg2);
                    return false;
                }
            }
            // True is returned only when every check that applies has passed.
            return true;
        }
    }
}

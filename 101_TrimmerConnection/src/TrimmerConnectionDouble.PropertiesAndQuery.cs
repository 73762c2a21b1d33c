/*
 * Registers the joint's property set and runs the interactive selection of one main beam and two
 * secondary beams for a connection. SupplyProperties declares each property with a default value,
 * a persistency mode, an integer from 1 to 5 and two flags. Query asks the user to pick the main
 * member, then the first secondary member, then the second. Each secondary pick is checked and can
 * be retried until it passes or the user cancels. The three beams are stored as the joint's input
 * objects before CheckTemplateTable runs. Query reads and writes the shared member fields, names
 * and existence flags that other parts of the class use.
 */
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System;
using AstSTEELAUTOMATIONLib;
using ASBaseLibrary;
using DalleLor;
using System.Windows.Forms;

namespace TrimmerConnection
{
    public partial class TrimmerConnectionDouble : ASRuleBase, TrimmerConnectionDouble._TrimmerConnectionDouble
    {
        /// <summary>
        /// Builds the joint's property list; each Add call supplies a name, a default whose type
        /// differs between entries (string, int, bool or double), a persistency mode, an integer
        /// grouping value and two boolean flags.
        /// </summary>
        protected override void SupplyProperties()
        {
            // The base properties are registered first, and the entries below are added to the
            // same list.
            base.SupplyProperties();
            JointPropertyList jointProperties = base.JointProperties;

            // The three member properties carry primary, secondary and tertiary template matching,
            // the same order in which Query selects the main, first secondary and second secondary
            // members.
            jointProperties.Add("MainMember", "", ePersistency.kSaveWithJoint, 1, null, false, true, eTemplateMatching.kPrimaryMatch);
            jointProperties.Add("SecondaryMember1", "", ePersistency.kSaveWithJoint, 1, null, false, true, eTemplateMatching.kSecondaryMatch);
            jointProperties.Add("SecondaryMember2", "", ePersistency.kSaveWithJoint, 1, null, false, true, eTemplateMatching.kTertiaryMatch);


            // These start as integer 0, and Query sets properties with the same names to true or
            // false from the selected sections.
            jointProperties.Add("HotRolledExist", 0, ePersistency.kSaveWithJoint, 1, null, false, false);
            jointProperties.Add("WCPExist1", 0, ePersistency.kSaveWithJoint, 1, null, false, false);
            jointProperties.Add("WCPExist2", 0, ePersistency.kSaveWithJoint, 1, null, false, false);

            // The settings without a suffix belong to the first secondary member; the entries
            // ending in 2 repeat them for the second secondary member.
            jointProperties.Add("SecEndSetout", "", ePersistency.kSaveWithJoint, 1, null, true, true);
            jointProperties.Add("Clearance", 0, ePersistency.kSaveWithJoint, 1, null, true, true);
            jointProperties.Add("EndDist", 0, ePersistency.kSaveWithJoint, 1, null, true, true);
            jointProperties.Add("UseCSKBoltSec", false, ePersistency.kSaveWithJoint, 1, null, true, true);
            jointProperties.Add("UseRCR", false, ePersistency.kSaveWithJoint, 1, null, true, true);
            jointProperties.Add("BoltInvertMain1", false, ePersistency.kSaveWithJoint, 1, null, true, true);
            jointProperties.Add("BoltInvertSec1", false, ePersistency.kSaveWithJoint, 1, null, true, true);
            jointProperties.Add("SecEndSetout2", "", ePersistency.kSaveWithJoint, 1, null, true, true);
            jointProperties.Add("Clearance2", 0, ePersistency.kSaveWithJoint, 1, null, true, true);
            jointProperties.Add("EndDist2", 0, ePersistency.kSaveWithJoint, 1, null, true, true);
            jointProperties.Add("UseCSKBoltSec2", false, ePersistency.kSaveWithJoint, 1, null, true, true);
            jointProperties.Add("BoltInvertMain2", false, ePersistency.kSaveWithJoint, 1, null, true, true);
            jointProperties.Add("BoltInvertSec2", false, ePersistency.kSaveWithJoint, 1, null, true, true);
            jointProperties.Add("HPlateThickness", 0d, ePersistency.kSaveWithJoint, 1, null, true, true);
            jointProperties.Add("HPlateWidth", 0d, ePersistency.kSaveWithJoint, 1, null, true, true);
            jointProperties.Add("HPlateEndDistance", 0d, ePersistency.kSaveWithJoint, 1, null, true, true);
            jointProperties.Add("HPlateHoleDia", 0d, ePersistency.kSaveWithJoint, 1, null, true, true);
            jointProperties.Add("AutoFormDirection", "", ePersistency.kSaveWithJoint, 1, null, true, true);
            jointProperties.Add("BoltArrangement", "", ePersistency.kSaveWithJoint, 1, null, true, true);
            jointProperties.Add("TypePBoltDiameter", "", ePersistency.kSaveWithJoint, 1, null, true, true);
            jointProperties.Add("TypePBoltCentres", "", ePersistency.kSaveWithJoint, 1, null, true, true);
            jointProperties.Add("TypeWNumberOfBolts", "", ePersistency.kSaveWithJoint, 1, null, true, true);

            // The cleat settings use grouping values 2 to 4 instead of the 1 used above.
            jointProperties.Add("StandardCleat", false, ePersistency.kSaveWithJoint, 2, null, true, true);
            jointProperties.Add("TrimmerCleatClass", "", ePersistency.kSaveWithJoint, 4, null, true, true);
            jointProperties.Add("TrimmerCleatSize", "", ePersistency.kSaveWithJoint, 4, null, true, true);
            jointProperties.Add("SwapCleatSide", false, ePersistency.kSaveWithJoint, 2, null, true, true);
            jointProperties.Add("SwapCleatOrient", false, ePersistency.kSaveWithJoint, 2, null, true, true);
            jointProperties.Add("FixingBoltCentres", 0d, ePersistency.kSaveWithJoint, 2, null, true, true);
            jointProperties.Add("BackMarkMain", 0d, ePersistency.kSaveWithJoint, 3, null, true, true);
            jointProperties.Add("BackMarkSecondary", 0d, ePersistency.kSaveWithJoint, 3, null, true, true);
            jointProperties.Add("EdgeDistanceTop", 0d, ePersistency.kSaveWithJoint, 3, null, true, true);
            jointProperties.Add("EdgeDistanceBottom", 0d, ePersistency.kSaveWithJoint, 3, null, true, true);
            jointProperties.Add("OffsetCleat", 0d, ePersistency.kSaveWithJoint, 3, null, true, true);
            jointProperties.Add("IsEqualAngle", false, ePersistency.kSaveWithJoint, 2, null, false, false);

            // The second cleat set (grouping value 5) is overwritten at the start of each Query
            // with the values of the first set.
            jointProperties.Add("TrimmerCleatClass2", "", ePersistency.kSaveWithJoint, 5, null, false, true);
            jointProperties.Add("TrimmerCleatSize2", "", ePersistency.kSaveWithJoint, 5, null, false, true);
            jointProperties.Add("SwapCleatOrient2", false, ePersistency.kSaveWithJoint, 5, null, false, true);
            jointProperties.Add("BackMarkSecondary2", 0d, ePersistency.kSaveWithJoint, 5, null, false, true);
            jointProperties.Add("IsEqualAngle2", false, ePersistency.kSaveWithJoint, 5, null, false, false);

            // From here to the weld entries, properties are registered with kDontSave instead of
            // the kSaveWithJoint used by the settings above, and all start empty or zero.
            jointProperties.Add("CleatAltMaterial", "", ePersistency.kDontSave, 2, null, true, false);
            jointProperties.Add("CleatAltCoating", "", ePersistency.kDontSave, 2, null, true, false);
            jointProperties.Add("CleatAltName", "", ePersistency.kDontSave, 2, null, true, false);
            jointProperties.Add("CleatAltCommodity", "", ePersistency.kDontSave, 2, null, true, false);
            jointProperties.Add("CleatAltModelRole", "", ePersistency.kDontSave, 2, null, true, false);
            jointProperties.Add("CleatAltOthers", "", ePersistency.kDontSave, 2, null, true, false);

            jointProperties.Add("CleatPrefix", "", ePersistency.kDontSave, 1, null, true, false);
            jointProperties.Add("PackPlatePrefix", "", ePersistency.kDontSave, 1, null, true, false);
            jointProperties.Add("Lot_Phase", "", ePersistency.kDontSave, 1, null, true, false);
            jointProperties.Add("CleatMaterial", "", ePersistency.kDontSave, 1, null, true, false);
            jointProperties.Add("CleatCoating", "", ePersistency.kDontSave, 1, null, true, false);
            jointProperties.Add("CleatName", "", ePersistency.kDontSave, 1, null, true, false);
            jointProperties.Add("CleatCommodity", "", ePersistency.kDontSave, 1, null, true, false);
            jointProperties.Add("CleatModelRole", "", ePersistency.kDontSave, 1, null, true, false);
            jointProperties.Add("CleatOthers", "", ePersistency.kDontSave, 1, null, true, false);
            jointProperties.Add("SpecialPartMaterial", "", ePersistency.kDontSave, 1, null, true, false);
            jointProperties.Add("SpecialPartCoating", "", ePersistency.kDontSave, 1, null, true, false);
            jointProperties.Add("SpecialPartName", "", ePersistency.kDontSave, 1, null, true, false);
            jointProperties.Add("SpecialPartCommodity", "", ePersistency.kDontSave, 1, null, true, false);
            jointProperties.Add("SpecialPartModelRole", "", ePersistency.kDontSave, 1, null, true, false);
            jointProperties.Add("SpecialPartOthers", "", ePersistency.kDontSave, 1, null, true, false);
            jointProperties.Add("FormedEndMaterial", "", ePersistency.kDontSave, 1, null, true, false);
            jointProperties.Add("FormedEndCoating", "", ePersistency.kDontSave, 1, null, true, false);
            jointProperties.Add("FormedEndName", "", ePersistency.kDontSave, 1, null, true, false);
            jointProperties.Add("FormedEndCommodity", "", ePersistency.kDontSave, 1, null, true, false);
            jointProperties.Add("FormedEndModelRole", "", ePersistency.kDontSave, 1, null, true, false);
            jointProperties.Add("FormedEndOthers", "", ePersistency.kDontSave, 1, null, true, false);
            jointProperties.Add("PackPlateMaterial", "", ePersistency.kDontSave, 1, null, true, false);
            jointProperties.Add("PackPlateCoating", "", ePersistency.kDontSave, 1, null, true, false);
            jointProperties.Add("PackPlateName", "", ePersistency.kDontSave, 1, null, true, false);
            jointProperties.Add("PackPlateCommodity", "", ePersistency.kDontSave, 1, null, true, false);
            jointProperties.Add("PackPlateModelRole", "", ePersistency.kDontSave, 1, null, true, false);
            jointProperties.Add("PackPlateOthers", "", ePersistency.kDontSave, 1, null, true, false);
            jointProperties.Add("BoltType", "", ePersistency.kDontSave, 1, null, true, false);
            jointProperties.Add("BoltGrade", "", ePersistency.kDontSave, 1, null, true, false);
            jointProperties.Add("BoltAssembly", "", ePersistency.kDontSave, 1, null, true, false);
            jointProperties.Add("BoltCoating", "", ePersistency.kDontSave, 1, null, true, false);
            jointProperties.Add("BoltModelRole", "", ePersistency.kDontSave, 1, null, true, false);
            jointProperties.Add("NSPackPlateMaterial", "", ePersistency.kDontSave, 1, null, true, false);
            jointProperties.Add("NSPackPlateCoating", "", ePersistency.kDontSave, 1, null, true, false);
            jointProperties.Add("NSPackPlateName", "", ePersistency.kDontSave, 1, null, true, false);
            jointProperties.Add("NSPackPlateCommodity", "", ePersistency.kDontSave, 1, null, true, false);
            jointProperties.Add("NSPackPlateModelRole", "", ePersistency.kDontSave, 1, null, true, false);
            jointProperties.Add("NSPackPlateOthers", "", ePersistency.kDontSave, 1, null, true, false);
            jointProperties.Add("UW_WeldType", "", ePersistency.kDontSave, 1, null, true, false);
            jointProperties.Add("UW_SurfaceShape", "", ePersistency.kDontSave, 1, null, true, false);
            jointProperties.Add("UW_WeldPreparation", "", ePersistency.kDontSave, 1, null, true, false);
            jointProperties.Add("UW_Thickness", 0d, ePersistency.kDontSave, 1, null, true, false);
            jointProperties.Add("LW_WeldType", "", ePersistency.kDontSave, 1, null, true, false);
            jointProperties.Add("LW_SurfaceShape", "", ePersistency.kDontSave, 1, null, true, false);
            jointProperties.Add("LW_WeldPreparation", "", ePersistency.kDontSave, 1, null, true, false);
            jointProperties.Add("LW_Thickness", 0d, ePersistency.kDontSave, 1, null, true, false);
            jointProperties.Add("LW_DistFromUpper", 0d, ePersistency.kDontSave, 1, null, true, false);
            jointProperties.Add("WeldLocation", "", ePersistency.kDontSave, 1, null, true, false);
            jointProperties.Add("WeldSingleLength", 0d, ePersistency.kDontSave, 1, null, true, false);
            jointProperties.Add("WeldContinuous", 0, ePersistency.kDontSave, 1, null, true, false);
            jointProperties.Add("WeldText", "", ePersistency.kDontSave, 1, null, true, false);
            // These two flags go back to kSaveWithJoint and default to false.
            jointProperties.Add("MetsecExist", false, ePersistency.kSaveWithJoint, 1, null, false, false);
            jointProperties.Add("PackPlateTabExist", false, ePersistency.kSaveWithJoint, 1, null, false, false);
        }

        /// <summary>
        /// Runs the base query, then selects the three members in a fixed order, because the second
        /// secondary member is validated against the first. Any exception, including a cancel,
        /// leaves the method through the catch block as a CancelRuleException.
        /// </summary>
        public override void Query(AstUI pAstUI)
        {
            // The base query runs before any selection, so its prompts come first.
            base.Query(pAstUI);
            try
            {
                // Copies the first cleat settings into the second set, so the second secondary
                // member starts with the same class, size, orientation swap and back mark as the
                // first.
                TrimmerCleatClass2 = TrimmerCleatClass;
                TrimmerCleatSize2 = TrimmerCleatSize;
                SwapCleatOrient2 = SwapCleatOrient;
                BackMarkSecondary2 = BackMarkSecondary;

                string Msg = "";
                string messageHeader = "";

                // Filled in order main, first secondary, second secondary; it is assigned to the
                // joint only after all three picks pass, so a cancel leaves the joint's existing
                // input objects in place.
                AstObjectsArr pInputObjs = ThisJoint.CreateObjectsArray();

                //Select Primary Member
                eClassType objType = eClassType.kBeamClass;
                // The current field is passed by ref so the selection can start from the existing
                // member and return the picked one; the cast to StraightBeam throws if another
                // kind of object comes back, and the catch block turns that into a cancel.
                IAstObject iAstObj = m_Main_Member;
                GeneralHelpers.SelectSingleObject(ref pAstUI, ref objType, ref iAstObj, (int)ASTrimmerConnectionRes.ust_msg_querySelectMainMember, true);
                m_Main_Member = (StraightBeam)iAstObj;
                // The section name is read from the profile type and kept for later use.
                MainMemberName = m_Main_Member.getProfType().getSectionName();
                pInputObjs.Add(m_Main_Member);

                // If MemberAvailability accepts the main member, HotRolledExist is false; if it
                // rejects it, HotRolledExist is true.
                if (m_TCObject.MemberAvailability(m_Main_Member))
                {
                    HotRolledExist = false;
                }
                else
                {
                    HotRolledExist = true;
                }

                //Select First Trimmer

                while (true)
                {
                    // The type filter and starting object are reset on each pass because
                    // SelectSingleObject takes them by ref and may change them.
                    objType = eClassType.kBeamClass;
                    iAstObj = m_Secondary_Member1;
                    GeneralHelpers.SelectSingleObject(ref pAstUI, ref objType, ref iAstObj, (int)ASTrimmerConnectionRes.ust_msg_querySelectSecondaryMember1, true);
                    m_Secondary_Member1 = (StraightBeam)iAstObj;
                    SecMember1Name = m_Secondary_Member1.getProfType().getSectionName();
                    // CompareString with text comparison off is a binary, case-sensitive match;
                    // only the exact section name sets WCPExist1 to true, and a name differing
                    // only in case sets it to false.
                    if (Operators.CompareString(SecMember1Name, "HIS WCP", false) == 0)
                    {
                        WCPExist1 = true;
                    }
                    else
                    {
                        WCPExist1 = false;
                    }
                    // Validations fills messageHeader and Msg through ref parameters; the member
                    // is added and the loop left only when it returns true.
                    if (Validations(m_Main_Member, m_Secondary_Member1, ref messageHeader, ref Msg))
                    {
                        pInputObjs.Add(m_Secondary_Member1);
                        break;
                    }
                    else
                    {
                        // Shows the validation message with OK and Cancel labels; Button1 restarts
                        // the loop to pick the first secondary member again, and any other result
                        // throws CancelRuleException, which the catch block below receives.
                        if (ASMessageBox.Show(Msg + "\r\n" + GeneralHelpers.DatabaseUtilities.GetGUIString((int)ASTrimmerConnectionRes.ust_msg_cancelQuery), messageHeader, MessageBoxIcon.Exclamation, GeneralHelpers.DatabaseUtilities.GetGUIString((int)ASTrimmerConnectionRes.ust_Btn_Ok), GeneralHelpers.DatabaseUtilities.GetGUIString((int)ASTrimmerConnectionRes.ust_Btn_Cancel), "") == ASMessageBoxResults.Button1) continue;
                        else throw (new CancelRuleException());
                    }
                }


                //Select Second Trimmer
                while (true)
                {
                    // Same selection steps as for the first secondary member, but with the prompt
                    // for the second one and writing into m_Secondary_Member2.
                    objType = eClassType.kBeamClass;
                    iAstObj = m_Secondary_Member2;
                    GeneralHelpers.SelectSingleObject(ref pAstUI, ref objType, ref iAstObj, (int)ASTrimmerConnectionRes.ust_msg_querySelectSecondaryMember2, true);
                    m_Secondary_Member2 = (StraightBeam)iAstObj;
                    SecMember2Name = m_Secondary_Member2.getProfType().getSectionName();
                    // Same exact, case-sensitive match as for the first secondary member, here
                    // setting WCPExist2.
                    if (Operators.CompareString(SecMember2Name, "HIS WCP", false) == 0)
                    {
                        WCPExist2 = true;
                    }
                    else
                    {
                        WCPExist2 = false;
                    }
                    // Because of the short-circuit AND, validation2 runs only when the pair check
                    // passes; it receives all three members and takes the message and header refs
                    // in the reverse order from Validations.
                    if (Validations(m_Main_Member, m_Secondary_Member2, ref messageHeader, ref Msg) && validation2(m_Main_Member, m_Secondary_Member1, m_Secondary_Member2, ref Msg, ref messageHeader))
                    {
                        // Adding here keeps the array order main, first secondary, second
                        // secondary.
                        pInputObjs.Add(m_Secondary_Member2);
                        break;
                    }
                    else
                    {
                        // Same retry or cancel choice as for the first secondary member; on retry
                        // only the second secondary member is picked again, and the first stays as
                        // chosen.
                        if (ASMessageBox.Show(Msg + "\r\n" + GeneralHelpers.DatabaseUtilities.GetGUIString((int)ASTrimmerConnectionRes.ust_msg_cancelQuery), messageHeader, MessageBoxIcon.Exclamation, GeneralHelpers.DatabaseUtilities.GetGUIString((int)ASTrimmerConnectionRes.ust_Btn_Ok), GeneralHelpers.DatabaseUtilities.GetGUIString((int)ASTrimmerConnectionRes.ust_Btn_Cancel), "") == ASMessageBoxResults.Button1) continue;
                        else throw (new CancelRuleException());
                    }
                }

                //Finally, set the input objects
                ThisJoint.InputObjects = pInputObjs;

                // Runs only after the input objects are assigned, once all three members have
                // passed validation.
                CheckTemplateTable();

            }
            catch (Exception Ex)
            {
                // Records the exception for the Visual Basic runtime's error state before the
                // message is shown.
                ProjectData.SetProjectError(Ex);
                Exception ex = Ex;
                // Every failure reaches this point, including a user cancel from the loops above,
                // so the exception's message is shown before the cancel is thrown.
                ThisJoint.DisplayStringMessage(ex.Message, false);
                // A new CancelRuleException replaces the caught one, so callers see the same
                // exception type for every failure.
                throw (new CancelRuleException());
            }
        }

        public override bool GetFeatureName(ref string FeatureName)
        {
            // Sets a fixed feature name whatever the selected members are, and the method always
            // returns true.
            FeatureName = "HSConnections";
            return true;
        }
    }
}

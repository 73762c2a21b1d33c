/*
 * Checks that two secondary beams can share a double trimmer connection to a main beam, and
 * returns false at the first check that fails, with a caption and a message fetched by GUI string
 * id. The checks run in order: profile name codes, a coplanarity test for hot-rolled members, web
 * alignment before and after a flange-width offset, the direction of the mid Y axes, profile
 * depth, and a same-name rule when a WCP flag is set. Profile names, the hot-rolled flag, the WCP
 * flags and the depth members are read from class fields rather than from the parameters, so they
 * must hold values before this runs. Flange widths come from a cold-rolled profile table over
 * ODBC.
 */
using System;
using ASBaseLibrary;
using AstSTEELAUTOMATIONLib;
using DSCGEOMCOMLib;
using DSCODBCCOMLib;

using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System.Runtime.InteropServices;

namespace TrimmerConnection
{

    /// <summary> A class to hold information about the trimmer connection </summary>
    public partial class TrimmerConnectionDouble : ASRuleBase, TrimmerConnectionDouble._TrimmerConnectionDouble
    {

        /// <summary> Checks whether the two secondary members can be connected to the main member </summary>
        /// <param name="Mainmember"> The main member </param>
        /// <param name="SecondaryMember1"> The secondary member 1 </param>
        /// <param name="SecondaryMember2"> The secondary member 2 </param>
        /// <param name="ErrorString"> The error string </param>
        /// <param name="ErrorMsgBoxCaption"> The error message box caption </param>
        /// <returns> True if the trimmer connection is valid, false otherwise </returns>
        public bool validation2( StraightBeam Mainmember, StraightBeam SecondaryMember1, StraightBeam SecondaryMember2, [Optional, DefaultParameterValue( "" )] ref string ErrorString, [Optional, DefaultParameterValue( "" )] ref string ErrorMsgBoxCaption )
        {

            // Compares the three characters starting at index 1 of each secondary name with an
            // ordinal comparison; for example "ABCDE" and "XBCDY" both give "BCD" and pass.
            // Substring throws if a name is shorter than four characters.
            if( Strings.StrComp( SecMember1Name.Substring( 1, 3 ), SecMember2Name.Substring( 1, 3 ), Constants.vbBinaryCompare ) != 0 )
            {
                // Caption and message are both set before returning so the caller can show them
                // together; when the method returns true, neither ref output is assigned.
                ErrorMsgBoxCaption = GeneralHelpers.DatabaseUtilities.GetGUIString( 91017 ) /*Rule Error*/;
                ErrorString = GeneralHelpers.DatabaseUtilities.GetGUIString( 91031 ) /*Different types of profiles*/;

                return false;
            }

            else if( !HotRolledExist && !( Strings.StrComp( SecMember1Name.Substring( 1, 3 ), MainMemberName.Substring( 1, 3 ), Constants.vbBinaryCompare ) == 0 | Strings.StrComp( MainMemberName.Substring( 1, 3 ), SecMember2Name.Substring( 1, 3 ), Constants.vbBinaryCompare ) == 0 ) )
            {               
                // Reached when no hot-rolled member exists and the main member's code matches
                // neither secondary code; since the two secondary codes are already equal here,
                // one match is enough. The OR does not short-circuit, so both comparisons always
                // run.
                ErrorMsgBoxCaption = GeneralHelpers.DatabaseUtilities.GetGUIString( 91017 ) /*Rule Error*/;
                ErrorString = GeneralHelpers.DatabaseUtilities.GetGUIString( 91031 ) /*Different types of profiles*/;

                return false;
            }

            else
            {
                // For hot-rolled members, each secondary's mid cross-section centre is pushed half
                // its own profile height along the main member's end Z axis, and the two shifted
                // points must lie on one plane.
                if( HotRolledExist )
                {
                    Vector3d mainMemberNormal = new Vector3d();
                    Vector3d sec1ToMainMemberNormal = new Vector3d();
                    CS3d mainMemberCS = ( CS3d ) Mainmember.getSysCSEnd();
                    mainMemberNormal.setFrom( mainMemberCS.ZAxis );
                    
                    Point3d mainMemberOrigin = new Point3d();
                    sec1ToMainMemberNormal.setFrom( mainMemberCS.ZAxis );
                    
                    // The point starts at secondary member 1's mid cross-section centre; a profile
                    // 200 high moves it 100 along the normalised main Z axis.
                    mainMemberOrigin = GeometryHelpers.CrossSectionCentre( SecondaryMember1, eBeamEnd.kBeamMiddle );
                    sec1ToMainMemberNormal.Normalize();
                    sec1ToMainMemberNormal.Multiply( SecondaryMember1.getProfType().getGeometricalData( eProfCommonData.kProfHeight ) / 2 );
                    mainMemberOrigin.Add( sec1ToMainMemberNormal );
                    
                    planeClass sec1ToMainMemberPlane = new planeClass();
                    // Plane through member 1's shifted point, normal to the main member's end Z
                    // axis.
                    sec1ToMainMemberPlane.CreateFromPointAndNormal( mainMemberOrigin, mainMemberNormal );

                    Point3d ptSec2 = new Point3d();
                    ptSec2 = GeometryHelpers.CrossSectionCentre( SecondaryMember2, eBeamEnd.kBeamMiddle );
                    sec1ToMainMemberNormal.setFrom( mainMemberCS.ZAxis );
                    sec1ToMainMemberNormal.Normalize();
                    sec1ToMainMemberNormal.Multiply( SecondaryMember2.getProfType().getGeometricalData( eProfCommonData.kProfHeight ) / 2 );
                    ptSec2.Add( sec1ToMainMemberNormal );
                    
                    // Member 2's shifted point must lie within 0.1 of that plane, so members of
                    // different heights can still pass if their shifted points line up.
                    if( !sec1ToMainMemberPlane.PointIsOnPlaneTol( ptSec2, 0.1 ) )
                    {
                        ErrorMsgBoxCaption = GeneralHelpers.DatabaseUtilities.GetGUIString( 91017 ) /*Rule Error*/;
                        ErrorString = GeneralHelpers.DatabaseUtilities.GetGUIString( 91044 ) /*Same Distance from main member*/;
                        return false;
                    }

                }

                Point3d sec1WebCenter = new Point3d();
                Point3d sec2WebCenter = new Point3d();
                Vector3d sec1WebNormal = new Vector3d();
                Vector3d sec2WebNormal = new Vector3d();
                Vector3d mainMemberNormal2 = new Vector3d();
                CS3d localCs = ( CS3d ) Mainmember.getSysCSEnd();
                CS3d sec1Cs = new CS3d();
                sec1Cs = ( CS3d ) SecondaryMember1.getSysCSEnd();
                
                Vector3d sec1YToMainMemberNormal = new Vector3d();
                sec1YToMainMemberNormal.setFrom( sec1Cs.YAxis );

                // The main member's end X axis is the normal for both web planes below, so a point
                // counts as on the plane when it matches member 1's web point along that axis.
                mainMemberNormal2.setFrom( localCs.XAxis );

                AstSTEELAUTOMATIONLib.IPoint3d refAxisPoint = ( AstSTEELAUTOMATIONLib.IPoint3d ) sec1WebCenter;
                AstSTEELAUTOMATIONLib.IVector3d refAxisVector = ( AstSTEELAUTOMATIONLib.IVector3d ) sec1WebNormal;
                // getRefAxisWCS returns the point and vector through out parameters; the casts
                // before the call only seed the locals, and the results are cast back to Point3d
                // and Vector3d.
                SecondaryMember1.getRefAxisWCS( eProfRefAxis.kSysWeb, out refAxisPoint, out refAxisVector );
                sec1WebNormal = ( Vector3d ) refAxisVector;
                sec1WebCenter = ( Point3d ) refAxisPoint;

                refAxisPoint = ( AstSTEELAUTOMATIONLib.IPoint3d ) sec2WebCenter;
                refAxisVector = ( AstSTEELAUTOMATIONLib.IVector3d ) sec2WebNormal;
                SecondaryMember2.getRefAxisWCS( eProfRefAxis.kSysWeb, out refAxisPoint, out refAxisVector );
                sec2WebNormal = ( Vector3d ) refAxisVector;
                sec2WebCenter = ( Point3d ) refAxisPoint;
                
                planeClass mainMemberPlane = new planeClass();
                mainMemberPlane.CreateFromPointAndNormal( sec1WebCenter, mainMemberNormal2 );

                Boolean secWeb1OnMainMemberPlane;
                // First web test: member 2's web reference point must be within 0.1 of the plane
                // through member 1's web point.
                if( mainMemberPlane.PointIsOnPlaneTol( sec2WebCenter, 0.1 ) )
                {
                    secWeb1OnMainMemberPlane = true;
                }

                else
                {
                    secWeb1OnMainMemberPlane = false;
                }

                OdbcTableClass odbcTable = new OdbcTableClass();
                const string tableMain = "AstorRules.UK_SPT_ColdRolled_Profiles";
                odbcTable.SetCurrent( tableMain );

                odbcTable.AddSearchCriteria( 2, SecMember1Name );
                odbcTable.Search();
                var flangeWidthMember1 = Conversions.ToDouble( odbcTable.GetAt( 4 ) );

                odbcTable.AddSearchCriteria( 2, SecMember2Name );
                odbcTable.Search();
                var flangeWidthMember2 = Conversions.ToDouble( odbcTable.GetAt( 4 ) );

                
                // Both web points move along secondary member 1's Y axis, each by its own member's
                // flange width; widths of 60 and 60 keep their gap, while 60 and 50 change it by
                // 10.
                sec1YToMainMemberNormal.Normalize();
                sec1YToMainMemberNormal.Multiply( flangeWidthMember1 );
                sec1WebCenter.Add( sec1YToMainMemberNormal );


                sec1YToMainMemberNormal.Normalize();
                sec1YToMainMemberNormal.Multiply( flangeWidthMember2 );
                sec2WebCenter.Add( sec1YToMainMemberNormal );
                
                // The plane is rebuilt through member 1's shifted web point before the second
                // test.
                mainMemberPlane.CreateFromPointAndNormal( sec1WebCenter, mainMemberNormal2 );
                Boolean secWeb2OnMainMemberPlane;
                if( mainMemberPlane.PointIsOnPlaneTol( sec2WebCenter, 0.1 ) )
                {
                    secWeb2OnMainMemberPlane = true;
                }

                else
                {
                    secWeb2OnMainMemberPlane = false;
                }

                // The pair passes if either web test holds, so the webs may line up as placed or
                // after the flange offset.
                if( !( secWeb1OnMainMemberPlane | secWeb2OnMainMemberPlane ) )
                {
                    ErrorMsgBoxCaption = GeneralHelpers.DatabaseUtilities.GetGUIString( 91017 ) /*Rule Error*/;
                    ErrorString = GeneralHelpers.DatabaseUtilities.GetGUIString( 91045 ) /*Flat Webs*/;
                    return false;
                }

                Vector3d sec1MidYAxis = new Vector3d();
                Vector3d sec2MidYAxis = new Vector3d();
                CS3d midCs = new CS3d();
                // midCs is reused; setFrom copies each member's mid coordinate system before its Y
                // axis is read.
                midCs.setFrom( ( CS3d ) SecondaryMember1.getSysCSMid() );
                sec1MidYAxis.setFrom( midCs.YAxis );
                midCs.setFrom( ( CS3d ) SecondaryMember2.getSysCSMid() );
                sec2MidYAxis.setFrom( midCs.YAxis );

                // The mid Y axes of the two secondaries must point the same way within a tolerance
                // of 1.0; members facing opposite ways fail with the profile-type message.
                if( !sec1MidYAxis.IsCodirectionalWithTol( sec2MidYAxis, 1.0 ) )
                {
                    ErrorMsgBoxCaption = GeneralHelpers.DatabaseUtilities.GetGUIString( 91017 ) /*Rule Error*/;
                    ErrorString = GeneralHelpers.DatabaseUtilities.GetGUIString( 91031 ) /*Different types of profiles*/;

                    return false;
                }

                
                // Depths are read from the m_Secondary_Member fields, not from the parameters, and
                // are compared exactly with no tolerance.
                double m_Secondary_Member1ProfDepth = m_Secondary_Member1.getProfType().getGeometricalData( eProfCommonData.kProfHeight );
                var m_Secondary_Member2ProfDepth = m_Secondary_Member2.getProfType().getGeometricalData( eProfCommonData.kProfHeight );                       
                
                if( m_Secondary_Member1ProfDepth != m_Secondary_Member2ProfDepth )
                {
                    ErrorMsgBoxCaption = GeneralHelpers.DatabaseUtilities.GetGUIString( 91017 ) /*Rule Error*/;
                    ErrorString = GeneralHelpers.DatabaseUtilities.GetGUIString( 91015 ) /*Different depths of Profiles*/;

                    return false;
                }

                
                // In C# | binds tighter than &&, so this fails when either WCP flag is set and the
                // full names differ under an ordinal comparison.
                if(  WCPExist1 | WCPExist2 && Strings.StrComp( SecMember1Name, SecMember2Name, Constants.vbBinaryCompare ) != 0 )
                {
                    ErrorMsgBoxCaption = GeneralHelpers.DatabaseUtilities.GetGUIString( 83563 ) /*Rule Parameters*/;
                    ErrorString = GeneralHelpers.DatabaseUtilities.GetGUIString( 91008 ) /*The two members must be of the same type*/;
                    return false;
                }

                else
                {
                    // Reached only when every earlier check has passed; the error outputs keep
                    // whatever the caller passed in.
                    return true;
                }
            }
        }
    }
}

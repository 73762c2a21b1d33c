/*
 * Looks up, from rule tables over ODBC, the cleat and optional plate dimensions for a connection
 * to a secondary cold-rolled member, and stores each value in a public static field. One static
 * method drives it. It turns the secondary member's section name into a profile key, picks a long
 * or short cleat for that key, then chains further searches through the profile, profile-data,
 * cleat and standard tables. Those searches use the key, the cleat name and a plate name in turn.
 * Callers read the fields after the call, and each call overwrites them, so every user shares one
 * set of values.
 */
using System;
using AstSTEELAUTOMATIONLib;
using DSCODBCCOMLib;

namespace TrimmerConnection
{
   public class CleatMatch
    {
        /// <summary>
        /// Set to the cleat's section name and the profile class read for it. A later lookup in
        /// getCleat searches by SectionName, so it must be assigned before that step.
        /// </summary>
        public static string SectionName;
        public static string ClassName;

        /// <summary>
        /// The gauge lines and web hole diameter come from the secondary member's profile-data row.
        /// The end distances, cleat hole diameters and bolt flags come from the cleat row. All keep
        /// their last values until getCleat runs again.
        /// </summary>
        public static double GaugeLineWeb1 = 0;
        public static double GaugeLineWeb2 = 0;
        public static double EndDistTop = 0;
        public static double EndDistBot = 0;
        public static double SecMemThick = 0;
        public static double WebHoleDia = 0;
        public static double CleatHoleDiaWeb = 0;
        public static double CleatHoleDiaFlange = 0;

        public static bool BoltExistOnMain;
        public static bool BoltExistOnSecondary;

        /// <summary>
        /// Read from the standard row matched by the secondary member's profile key.
        /// </summary>
        public static double SecMemEndDist = 0;
        public static double CltGuageLineWeb = 0;
        public static double CltGuageLineFlang = 0;

        public static bool CskMainExist;
        public static bool CskSecExist;

        public static double CleatHeight = 0;

        /// <summary>
        /// Holds the plate name from the standard table. The text "none" means no plate, and
        /// getCleat then skips the plate profile lookups.
        /// </summary>
        public static String PlateName;
        public static String PlateClassName;

        /// <summary>
        /// When PlateName is "none", only the thickness and the two end distances are refreshed.
        /// PPLength, PPWebGaugeLine, PPHoledia and PlateClassName keep whatever an earlier call
        /// stored.
        /// </summary>
        public static double PPLength = 0;
        public static double PPWebGaugeLine = 0;
        public static double PPTopEndDist = 0;
        public static double PPBotEndDist = 0;
        public static double PPThickness = 0;
        public static double PPHoledia = 0;

        /// <summary>
        /// Bolt diameters for web and flange, taken from the same cleat row that supplies the cleat
        /// name.
        /// </summary>
        public static double BoltWebDia = 0;
        public static double BoltFlangeDia;

      
        public CleatMatch()
        {

        }

        /// <summary>
        /// Runs the lookups in a fixed order because each search uses a key found by an earlier
        /// one: first the profile key, then the cleat name, then the plate name. The type argument
        /// chooses which cleat length row is used.
        /// </summary>
        public static void getCleat(AstSTEELAUTOMATIONLib.StraightBeam MainMember, AstSTEELAUTOMATIONLib.StraightBeam SecondaryMember, string type)
        {
            //get the spec and thickness of the secondary member
            string mainMemberName;
            string cleatName;
            // Starts from the secondary member's section name, not the main member's.
            mainMemberName = SecondaryMember.getProfType().getSectionName();
           

            // One table object is reused for every lookup. Each step switches table, adds criteria
            // and searches before reading columns.
            OdbcTable otbl = new OdbcTable();
            otbl.SetCurrent("AstorRules.UK_SPT_ColdRolled_Profiles");
            otbl.AddSearchCriteria(2, mainMemberName);
            otbl.Search();
            {
                // Replaces the section name with the key in column 7. The cleat, profile-data and
                // standard lookups that follow all search by this key.
                mainMemberName = Convert.ToString(otbl.GetAt(7));


                SecMemThick = Convert.ToDouble(otbl.GetAt(4));

            }

            //get the member name of cleat


            otbl.SetCurrent("AstorRules.UK_SPT_TrimmerConn_Cleats");
            otbl.AddSearchCriteria(1, mainMemberName);
            // Only the exact lowercase text "long" selects Long. Any other value, including null
            // or "Long", selects Short.
            if (type == "long")
            {
                otbl.AddSearchCriteria(2, "Long");
            }
            else
            {
                otbl.AddSearchCriteria(2, "Short");
            }
            otbl.Search();
            {
                cleatName = Convert.ToString(otbl.GetAt(3));
                BoltWebDia = Convert.ToDouble(otbl.GetAt(6));
                BoltFlangeDia = Convert.ToDouble(otbl.GetAt(7));

            }

            //get the details of cleat

            otbl.SetCurrent("AstorRules.UK_SPT_ColdRolled_Profiles");
            otbl.AddSearchCriteria(2, cleatName);
            otbl.Search();
            {
                var member_Class = Convert.ToString(otbl.GetAt(1));
                // SectionName is stored here so the later cleat geometry lookup can search the
                // profile table by it.
                SectionName = cleatName;

                ClassName = member_Class;

            }
            // Profile-data rows are matched by the profile key in column 0, so this reads the
            // secondary member's own gauge lines and web hole diameter.
            otbl.SetCurrent("AstorRules.UK_SPT_ColdRolled_Profiles_Data");
            otbl.AddSearchCriteria(0, mainMemberName);
            otbl.Search();
            {

                GaugeLineWeb1 = Convert.ToDouble(otbl.GetAt(4));
                GaugeLineWeb2 = Convert.ToDouble(otbl.GetAt(5));
                WebHoleDia = Convert.ToDouble(otbl.GetAt(13));

            }

            // Searches the cleat table again, this time by cleat name in column 3, for its end
            // distances, hole sizes and bolt flags.
            otbl.SetCurrent("AstorRules.UK_SPT_TrimmerConn_Cleats");
            otbl.AddSearchCriteria(3, cleatName);
            otbl.Search();
            {

                EndDistTop = Convert.ToDouble(otbl.GetAt(4));
                EndDistBot = Convert.ToDouble(otbl.GetAt(5));
                CleatHoleDiaFlange = Convert.ToDouble(otbl.GetAt(7));
                CleatHoleDiaWeb = Convert.ToDouble(otbl.GetAt(6));
                BoltExistOnMain = Convert.ToBoolean(otbl.GetAt(8));
                BoltExistOnSecondary = Convert.ToBoolean(otbl.GetAt(9));
            }

            otbl.SetCurrent("AstorRules.UK_SPT_TrimmerConn_Standard");
            otbl.AddSearchCriteria(0, mainMemberName);
            otbl.Search();

            SecMemEndDist = Convert.ToDouble(otbl.GetAt(7));
            CskMainExist = Convert.ToBoolean(otbl.GetAt(1));
            CskSecExist = Convert.ToBoolean(otbl.GetAt(2));

            otbl.SetCurrent("AstorRules.UK_SPT_ColdRolled_Profiles");
            otbl.AddSearchCriteria(2, SectionName);
            otbl.Search();
            {
                // The cleat's own profile key leads to its profile-data row, which gives the cleat
                // gauge lines and height.
                var cleatKeyVal = Convert.ToString(otbl.GetAt(7));
                otbl.SetCurrent("AstorRules.UK_SPT_ColdRolled_Profiles_Data");
                otbl.AddSearchCriteria(0, cleatKeyVal);
                otbl.Search();
                {
                    CltGuageLineWeb = Convert.ToDouble(otbl.GetAt(5));
                    CltGuageLineFlang = Convert.ToDouble(otbl.GetAt(10));
                    CleatHeight = Convert.ToDouble(otbl.GetAt(1));

                }


            }

            otbl.SetCurrent("AstorRules.UK_SPT_TrimmerConn_Standard");
            otbl.AddSearchCriteria(0, mainMemberName);
            otbl.Search();
            {
                PlateName = Convert.ToString(otbl.GetAt(3));

            }
            // The plate branch fills every plate field and returns early, so the fallback below
            // runs only when no plate is named.
            if (PlateName != "none")
            {
                {
                    otbl.SetCurrent("AstorRules.UK_SPT_ColdRolled_Profiles");
                    otbl.AddSearchCriteria(2, PlateName);
                    otbl.Search();

                    {
                        PlateClassName = Convert.ToString(otbl.GetAt(1));


                        string plateKeyVal = Convert.ToString(otbl.GetAt(7));

                        // Here the standard table is searched by plate name in column 3, while the
                        // fallback searches it by profile key in column 0.
                        otbl.SetCurrent("AstorRules.UK_SPT_TrimmerConn_Standard");
                        otbl.AddSearchCriteria(3, PlateName);

                        otbl.Search();
                        {
                            PPThickness = Convert.ToDouble(otbl.GetAt(4));
                            PPTopEndDist = Convert.ToDouble(otbl.GetAt(8));
                            PPBotEndDist = Convert.ToDouble(otbl.GetAt(9));
                        }

                        otbl.SetCurrent("AstorRules.UK_SPT_ColdRolled_Profiles_Data");
                        otbl.AddSearchCriteria(0, plateKeyVal);

                        otbl.Search();
                        {
                            PPLength = Convert.ToDouble(otbl.GetAt(1));
                            PPWebGaugeLine = Convert.ToDouble(otbl.GetAt(4));
                            PPHoledia = Convert.ToDouble(otbl.GetAt(13));
                        }

                        return;

                    }

                }

            }
            // Without a plate, the thickness and end distances still come from the standard row
            // for the secondary member's key.
            otbl.SetCurrent("AstorRules.UK_SPT_TrimmerConn_Standard");
            otbl.AddSearchCriteria(0, mainMemberName);

            otbl.Search();
            {
                PPThickness = Convert.ToDouble(otbl.GetAt(4));
                PPTopEndDist = Convert.ToDouble(otbl.GetAt(8));
                PPBotEndDist = Convert.ToDouble(otbl.GetAt(9));
            }

        }






    }
}

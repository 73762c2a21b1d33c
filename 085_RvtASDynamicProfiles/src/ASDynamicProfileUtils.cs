using System;
using Rvt = Autodesk.Revit;
using RvtDB = Autodesk.Revit.DB;
using Autodesk.AdvanceSteel.Profiles;

namespace RvtASDynamicProfiles
{
    public static class ASDynamicProfileUtils
    {
        public static bool AreEqual(ProfileType asProfType, ProfileType rvtProfType)
        {
            // Two nulls also give false.
            if (asProfType == null || rvtProfType == null)
                return false;
            // When the kinds match, the switch below can test just one argument's kind.
            if (asProfType.Type != rvtProfType.Type)
                return false;
            // These are the nine dimensions read through GetGeometricalData, checked for every
            // profile kind.
            ProfileType.eCommonData[] cases = new ProfileType.eCommonData[9] { ProfileType.eCommonData.PT_ALFA, ProfileType.eCommonData.PT_B, ProfileType.eCommonData.PT_B1, ProfileType.eCommonData.PT_B2, ProfileType.eCommonData.PT_H, ProfileType.eCommonData.PT_H1, ProfileType.eCommonData.PT_H2, ProfileType.eCommonData.PT_TF, ProfileType.eCommonData.PT_TW, };
            foreach (var geoData in cases)
            {
                var asValue = asProfType.GetGeometricalData(geoData);
                var rvtValue = rvtProfType.GetGeometricalData(geoData);
                // This is the same test as areEqual, written inline. For example, 10.0 against
                // 10.1 differs by 0.1 and passes, while 10.0 against 10.2 differs by 0.2 and
                // returns false.
                if (Math.Abs(asValue - rvtValue) > 0.1524)
                    return false;
            }
                // Kind-specific dimensions are checked only after all shared ones pass.
                switch (rvtProfType.Type)
                {
                    case ProfileType.eProfType.PT_U:
                        {
                            var asProfU = asProfType as ProfileTypeU;
                            var rvtProfU = rvtProfType as ProfileTypeU;
                            // If either cast gives null, the extra check is skipped and the
                            // profiles still count as equal.
                            if (asProfU != null && rvtProfU != null)
                            {
                                if (!areEqual(asProfU.H3, rvtProfU.H3, 0.1524))
                                    return false;
                            }
                            break;
                        }
                    // T profiles must match in both H3 and H4.
                    case ProfileType.eProfType.PT_T:
                        {
                            var asProfT = asProfType as ProfileTypeT;
                            var rvtProfT = rvtProfType as ProfileTypeT;
                            if (asProfT != null && rvtProfT != null)
                            {
                                if (!areEqual(asProfT.H3, rvtProfT.H3, 0.1524))
                                    return false;
                                if (!areEqual(asProfT.H4, rvtProfT.H4, 0.1524))
                                    return false;
                            }
                            break;
                        }
                    case ProfileType.eProfType.PT_I:
                        {
                            var asProfI = asProfType as ProfileTypeI;
                            var rvtProfI = rvtProfType as ProfileTypeI;
                            if (asProfI != null && rvtProfI != null)
                            {
                                if (!areEqual(asProfI.H3, rvtProfI.H3, 0.1524))
                                    return false;
                            }
                            break;
                        }
                    // W profiles compare R3 instead of an H value.
                    case ProfileType.eProfType.PT_W:
                        {
                            var asProfW = asProfType as ProfileTypeW;
                            var rvtProfW = rvtProfType as ProfileTypeW;
                            if (asProfW != null && rvtProfW != null)
                            {
                                if (!areEqual(asProfW.R3, rvtProfW.R3, 0.1524))
                                    return false;
                            }
                            break;
                        }
                }
            // Profile kinds not listed in the switch are equal when their shared dimensions agree.
            return true;
            }

        /// <summary>
        /// A difference exactly equal to eps still counts as equal, because only a strictly larger
        /// gap fails.
        /// </summary>
        private static bool areEqual(double d1, double d2, double eps)
        {
            if (Math.Abs(d1 - d2) > eps)
                return false;
            return true;
        }
    }
}

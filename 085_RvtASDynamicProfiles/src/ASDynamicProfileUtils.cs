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
            // Two null profiles are not equal either.
            if (asProfType == null || rvtProfType == null)
                return false;
            if (asProfType.Type != rvtProfType.Type)
                return false;
            // All nine common values are compared for every type, whether or not that type uses
            // them.
            ProfileType.eCommonData[] cases = new ProfileType.eCommonData[9] { ProfileType.eCommonData.PT_ALFA, ProfileType.eCommonData.PT_B, ProfileType.eCommonData.PT_B1, ProfileType.eCommonData.PT_B2, ProfileType.eCommonData.PT_H, ProfileType.eCommonData.PT_H1, ProfileType.eCommonData.PT_H2, ProfileType.eCommonData.PT_TF, ProfileType.eCommonData.PT_TW, };
            foreach (var geoData in cases)
            {
                var val1 = asProfType.GetGeometricalData(geoData);
                var val2 = rvtProfType.GetGeometricalData(geoData);
                // Differences up to and including 0.1524 still match, so 10.0 against 10.1524
                // passes while 10.0 against 10.2 fails.
                if (Math.Abs(val1 - val2) > 0.1524)
                    return false;
            }
                // Switching on the model profile's type is equivalent to switching on the
                // catalogue one, since the types were already found equal.
                switch (rvtProfType.Type)
                {
                    case ProfileType.eProfType.PT_U:
                        {
                            var tmpU1 = asProfType as ProfileTypeU;
                            var tmpU2 = rvtProfType as ProfileTypeU;
                            // If either profile is not of the subclass its type implies, the extra
                            // dimension is skipped and the common checks alone decide.
                            if (tmpU1 != null && tmpU2 != null)
                            {
                                if (!areEqual(tmpU1.H3, tmpU2.H3, 0.1524))
                                    return false;
                            }
                            break;
                        }
                    case ProfileType.eProfType.PT_T:
                        {
                            var tmpT1 = asProfType as ProfileTypeT;
                            var tmpT2 = rvtProfType as ProfileTypeT;
                            if (tmpT1 != null && tmpT2 != null)
                            {
                                if (!areEqual(tmpT1.H3, tmpT2.H3, 0.1524))
                                    return false;
                                if (!areEqual(tmpT1.H4, tmpT2.H4, 0.1524))
                                    return false;
                            }
                            break;
                        }
                    case ProfileType.eProfType.PT_I:
                        {
                            var tmpI1 = asProfType as ProfileTypeI;
                            var tmpI2 = rvtProfType as ProfileTypeI;
                            if (tmpI1 != null && tmpI2 != null)
                            {
                                if (!areEqual(tmpI1.H3, tmpI2.H3, 0.1524))
                                    return false;
                            }
                            break;
                        }
                    case ProfileType.eProfType.PT_W:
                        {
                            var tmpW1 = asProfType as ProfileTypeW;
                            var tmpW2 = rvtProfType as ProfileTypeW;
                            if (tmpW1 != null && tmpW2 != null)
                            {
                                if (!areEqual(tmpW1.R3, tmpW2.R3, 0.1524))
                                    return false;
                            }
                            break;
                        }
                }
            return true;
            }

        /// <summary>
        /// The bound is inclusive, matching the common-dimension check.
        /// </summary>
        private static bool areEqual(double d1, double d2, double eps)
        {
            if (Math.Abs(d1 - d2) > eps)
                return false;
            return true;
        }
    }
}

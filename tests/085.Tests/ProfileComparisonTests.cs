/*
 * Checks ASDynamicProfileUtils.AreEqual on steel sections. T sections built by Tee match when
 * their height and H4 both differ by 0.15. They differ when either value is off by 0.2 or 0.5. A
 * section of another kind, or a null one, does not match.
 */
using Autodesk.AdvanceSteel.Profiles;
using RvtASDynamicProfiles;
using Xunit;

namespace RvtASDynamicProfiles.Tests
{
    public class ProfileComparisonTests
    {
        /// <summary>
        /// Keeps width 100, web thickness 8 and H3 5 fixed, so only the height and H4 passed in can
        /// make two sections differ.
        /// </summary>
        private static ProfileTypeT Tee(double h, double h4)
        {
            var tee = new ProfileTypeT { H3 = 5, H4 = h4 };
            tee.SetGeometricalData(ProfileType.eCommonData.PT_H, h);
            tee.SetGeometricalData(ProfileType.eCommonData.PT_B, 100);
            tee.SetGeometricalData(ProfileType.eCommonData.PT_TW, 8);
            return tee;
        }

        [Fact]
        public void SectionsWithinTheToleranceAreEqual()
        {
            Assert.True(ASDynamicProfileUtils.AreEqual(Tee(200, 10), Tee(200.15, 10.15)));
        }

        [Fact]
        public void ACommonDimensionBeyondTheToleranceDiffers()
        {
            Assert.False(ASDynamicProfileUtils.AreEqual(Tee(200, 10), Tee(200.2, 10)));
        }

        [Fact]
        public void AnExtraDimensionOfTheSectionKindDecides()
        {
            // Heights are equal here, so only H4, 10 against 10.5, can make AreEqual return false.
            Assert.False(ASDynamicProfileUtils.AreEqual(Tee(200, 10), Tee(200, 10.5)));
        }

        [Fact]
        public void SectionsOfDifferentKindsOrMissingOnesDiffer()
        {
            var beam = new ProfileTypeI();
            beam.SetGeometricalData(ProfileType.eCommonData.PT_H, 200);
            Assert.False(ASDynamicProfileUtils.AreEqual(beam, Tee(200, 10)));
            Assert.False(ASDynamicProfileUtils.AreEqual(null, beam));
        }
    }
}

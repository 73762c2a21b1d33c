/*
 * Tests an EC3 splice-joint design. A static constructor seeds the host profile table with one
 * IPE300 row. Beam places an S235 IPE300 along X, and Splice joins two such beams at x = 3000 with
 * fixed plate parameters and one load case. Check loads the design data and runs CheckJoint. The
 * other tests call the effort distribution, bolt bearing, bolt grade and friction helpers
 * directly, and most assertions spell out how their expected values are computed.
 */
using System.IO;
using AstSTEELAUTOMATIONLib;
using DSCGEOMCOMLib;
using EC3JointDesign;
using JointDesignUtils;
using Xunit;

namespace EC3JointDesign.Tests
{
    public class SpliceJointDesignTests
    {
        /// <summary>
        /// Runs once, before the class is first used. The seeded row supplies the height 300, width
        /// 150, web 7.1 and flange 10.7 that the effort-distribution test computes with.
        /// </summary>
        static SpliceJointDesignTests()
        {
            DSCODBCCOMLib.HostDatabase.Query("CREATE TABLE IF NOT EXISTS Profiles (SectionClass TEXT, SectionName TEXT, Key TEXT, Height REAL, Width REAL, Web REAL, Flange REAL)");
            DSCODBCCOMLib.HostDatabase.Query("INSERT INTO Profiles (SectionClass, SectionName, Key, Height, Width, Web, Flange) VALUES ('IPE', 'IPE300', 'IPE300', 300, 150, 7.1, 10.7)");
        }

        static StraightBeamClass Beam(AstModel model, double x0, double x1)
        {
            Point3d a = new Point3dClass(), b = new Point3dClass();
            a.Create(x0, 0, 0);
            b.Create(x1, 0, 0);
            // The profile is looked up by section class and name, matching the row seeded above.
            var beam = model.Add(new StraightBeamClass(new ProfTypeClass("IPE", "IPE300"), a, b, null));
            beam.Material = "S235";
            return beam;
        }

        /// <summary>Two IPE 300 beams meeting at x = 3000, spliced by bolted flange and web plates.</summary>
        static StressModuleJointClass Splice(double M, double N, double V)
        {
            var model = new AstModel();
            var joint = new StressModuleJointClass(model, "SpliceJoint") { OutputFolder = Path.GetTempPath() };
            joint.InputObjects.Add(Beam(model, 0, 3000));
            joint.InputObjects.Add(Beam(model, 3000, 6000));
            // Every listed parameter is zeroed. The lines after this set a 200 x 10 web plate and
            // 150-wide, 15-thick flange plates, each 250 long on each beam's side.
            foreach (string name in new[] { "DistWebPlateFromTop", "LengthWebPlate1stBeam", "LengthWebPlate2ndBeam", "InnerPlatesThicknessTop", "InnerPlatesThicknessBottom",
                "InnerPlatesWidthTop", "InnerPlatesWidthBottom", "InnerPlatesDistFromEdgeTop", "InnerPlatesDistFromEdgeBottom", "InnerPlatesDistFromEdge1stBeamTop",
                "InnerPlatesDistFromEdge2ndBeamTop", "InnerPlatesDistFromEdge1stBeamBottom", "InnerPlatesDistFromEdge2ndBeamBottom", "WeldsWebPlate1stBeam", "WeldsWebPlate2ndBeam",
                "WeldsTopFlangePlate1stBeam", "WeldsTopFlangePlate2ndBeam", "WeldsBottomFlangePlate1stBeam", "WeldsBottomFlangePlate2ndBeam", "FlangePlateDistFromEdgeTop",
                "FlangePlateDistFromEdgeBottom", "InnerPlatesLengthTop", "InnerPlatesLengthBottom", "GapTo1stBeam", "GapTo2ndBeam" })
                joint.Parameters[name] = 0.0;
            joint.Parameters["TypeOfSplice"] = 1;
            joint.Parameters["WidthWebPlate"] = 200.0;
            joint.Parameters["ThicknessWebPlate"] = 10.0;
            joint.Parameters["FlangePlateThicknessTop"] = joint.Parameters["FlangePlateThicknessBottom"] = 15.0;
            joint.Parameters["FlangePlateWidthTop"] = joint.Parameters["FlangePlateWidthBottom"] = 150.0;
            foreach (string name in new[] { "FlangePlateLength1stBeamTop", "FlangePlateLength2ndBeamTop", "FlangePlateLength1stBeamBottom", "FlangePlateLength2ndBeamBottom" })
                joint.Parameters[name] = 250.0;
            // A single ULS1 case carries all three efforts, and Splice(0, 0, 0) produces the case
            // that is not checked.
            joint.LoadCases.Add(new StressLoadCase { Name = "ULS1", M = M, N = N, V = V });
            return joint;
        }

        static eJointStatus Check(StressModuleJointClass joint)
        {
            // InitializeDesignModuleData has to run on the design before CheckJoint is called on
            // it.
            var design = new SpliceJointDesign { Joint = joint };
            design.InitializeDesignModuleData();
            return design.CheckJoint();
        }

        [Theory]
        [InlineData(5000, 10000, 20000, eJointStatus.kSuccess)]
        [InlineData(400000, 0, 20000, eJointStatus.kError)]
        public void Splice_check_passes_small_efforts_and_fails_large_ones(double M, double N, double V, eJointStatus expected)
        {
            var joint = Splice(M, N, V);
            Assert.Equal(expected, Check(joint));
            // The report is located through a second design object bound to the same joint, and
            // its conclusion text must agree with the status returned.
            var design = new SpliceJointDesign { Joint = joint };
            string conclusion = File.ReadAllText(design.GetLastReportFilename(true));
            Assert.Contains(expected == eJointStatus.kSuccess ? "Result: OK" : "Result: FAILED", conclusion);
        }

        [Fact]
        public void Splice_without_efforts_is_not_checked()
        {
            Assert.Equal(eJointStatus.kNotChecked, Check(Splice(0, 0, 0)));
        }

        [Fact]
        public void Effort_distribution_splits_the_I_section_into_flanges_and_web()
        {
            // Flange area is 150 · 10.7 = 1605 and web area is (300 − 21.4) · 7.1 = 1978.06,
            // giving a profile area of 2 · 1605 + 1978.06 = 5188.06. A flange's inertia is its own
            // term plus its area times the square of its lever arm 150 − 10.7 / 2 = 144.65, half
            // the height less half the flange.
            var beam = Beam(new AstModel(), 0, 1000);
            var dist = new SpliceJointEffortDistribution(beam);
            Assert.Equal(150 * 10.7, dist.A_flange, 6);
            Assert.Equal((300 - 2 * 10.7) * 7.1, dist.A_web, 6);
            Assert.Equal(2 * dist.A_flange + dist.A_web, dist.A_profile, 6);
            double iFlange = System.Math.Pow(10.7, 3) * 150 / 12 + System.Math.Pow(150 - 10.7 / 2, 2) * 10.7 * 150;
            Assert.Equal(iFlange, dist.Iy_flange, 3);
            Assert.Equal(2 * iFlange + System.Math.Pow(300 - 21.4, 3) * 7.1 / 12, dist.Iy_profile, 3);
        }

        [Fact]
        public void Bearing_resistance_follows_EN_1993_1_8_table_3_4()
        {
            // one M20 bolt in a 22 mm hole, 10 mm S235 plate, e1 = e2 = 40: alphab = 40/66, k1 = 2.5
            var pattern = new RectangularBoltPattern(DesignSystem.EC3, 1, 1, 20, 2);
            // The two plates are 10 thick with an ultimate strength of 360 each.
            var check = new BoltStrengthCheck(EC3Joints.SpliceJoint, null, new JointDesignReport(null), DesignSystem.EC3, pattern, new[] { 10.0, 10.0 }, new[] { 360.0, 360.0 });
            // The expected value is 2.5 · 40/66 · 360 · 20 · 10 / 1.25 ≈ 87 273. The next
            // assertion changes only the seventh argument, from 40 to 22, which gives 1.1 · 40/66
            // · 360 · 20 · 10 / 1.25 = 38 400.
            Assert.Equal(2.5 * (40.0 / 66) * 360 * 20 * 10 / 1.25, check.BearingResistance(20, 22, 10, 360, 800, 40, 40, 1.25), 6);
            // an edge distance of 22 mm: k1 = 2.8·22/22 − 1.7 = 1.1
            Assert.Equal(1.1 * (40.0 / 66) * 360 * 20 * 10 / 1.25, check.BearingResistance(20, 22, 10, 360, 800, 40, 22, 1.25), 6);
        }

        [Theory]
        [InlineData("8.8", 800, 640)]
        [InlineData("10.9", 1000, 900)]
        [InlineData("4.6", 400, 240)]
        public void Bolt_class_gives_ultimate_and_yield_strength(string grade, double fub, double fyb)
        {
            // The cases give 8.8 as 800 and 640, 10.9 as 1000 and 900, and 4.6 as 400 and 240. The
            // yield value is the ultimate value times the second number over ten, for example 0.8
            // · 800 = 640.
            BoltStrengthCheck.BoltGrade(grade, out double u, out double y);
            Assert.Equal(fub, u, 6);
            Assert.Equal(fyb, y, 6);
        }

        [Theory]
        [InlineData(0, 0.5)]
        [InlineData(2, 0.3)]
        [InlineData(3, 0.2)]
        public void Friction_class_gives_slip_factor(int frictionClass, double mu)
        {
            Assert.Equal(mu, Utils.getFrictionCoefficient(frictionClass), 6);
        }
    }
}

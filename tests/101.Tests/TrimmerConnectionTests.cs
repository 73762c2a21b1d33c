/*
 * Builds small steel models and runs the trimmer connection through a joint in a fixed order. The
 * main member and then the secondary member are queued as picks, Query reads them, SaveData stores
 * the rule's properties on the joint, and UpdateDrivenConstruction builds the parts. The checks
 * cover the cleat, bolts and cut it creates, re-running with a changed clearance, the base-cleat
 * variant on a vertical jamb, the validation messages, and bolt inversion with countersunk bolts.
 */
using System.Linq;
using AstSTEELAUTOMATIONLib;
using DSCGEOMCOMLib;
using Xunit;

namespace TrimmerConnection.Tests
{
    public class TrimmerConnectionTests
    {
        /// <summary>
        /// Points are made by calling Create on a new Point3dClass.
        /// </summary>
        private static Point3d P(double x, double y, double z) { var p = new Point3dClass(); p.Create(x, y, z); return p; }

        /// <summary>
        /// Sections whose names start with "UB" use the UB table; all others use the cold-rolled C
        /// table.
        /// </summary>
        private static StraightBeamClass Beam(AstModel model, string name, Point3d start, Point3d end) =>
            model.Add(new StraightBeamClass(new ProfTypeClass(name.StartsWith("UB") ? "UB" : "Cold rolled C", name), start, end, null));

        /// <summary>A C200 main member along X and a C142 trimmer along Y that ends at the main member's side, tops level at z 200.</summary>
        private static (AstModel, StraightBeamClass, StraightBeamClass) SmallModel(double secondaryTop = 200, double secondaryX = 0)
        {
            var model = new AstModel();
            var main = Beam(model, "MET C20018", P(0, 0, 100), P(3000, 0, 100));
            // Runs along Y from y 2000 to the main member's side at y 32.5; secondaryTop sets its
            // height and secondaryX shifts its end along X to skew it.
            var sec = Beam(model, "MET C14214", P(1500, 2000, secondaryTop - 71), P(1500 + secondaryX, 32.5, secondaryTop - 71));
            return (model, main, sec);
        }

        private static (TrimmerConnection, JointClass) Connect(AstModel model, StraightBeamClass main, StraightBeamClass sec)
        {
            var rule = new TrimmerConnection();
            // The rule and the joint refer to each other, and Joint is set before Query runs.
            var joint = new JointClass(model, rule);
            rule.Joint = joint;
            var ui = new AstUI();
            // Picks are dequeued in order: the main member first, then the secondary.
            ui.Picks.Enqueue(main);
            ui.Picks.Enqueue(sec);
            rule.Query(ui);
            // The construction is built from the saved data, so SaveData must come before
            // UpdateDrivenConstruction.
            joint.SaveData(rule);
            joint.UpdateDrivenConstruction();
            return (rule, joint);
        }

        [Fact]
        public void CreatesCleatBoltsAndCutBetweenTwoBeams()
        {
            var (model, main, sec) = SmallModel();
            var (rule, joint) = Connect(model, main, sec);

            // Input objects keep the pick order: main, then secondary.
            Assert.Equal(new[] { main.Handle, sec.Handle }, joint.InputObjects.Cast<IAstObject>().Select(o => o.Handle));
            var cleat = Assert.Single(joint.LastRun.AddedObjects.OfType<StraightBeamClass>());
            Assert.Equal("CL 110x60x3", cleat.getProfType().getSectionName());
            var bolts = joint.LastRun.AddedObjects.OfType<BoltClass>().ToList();
            Assert.Equal(2, bolts.Count);
            Assert.All(bolts, b => Assert.Equal(2, b.Positions.Count));
            // The first bolt group joins the main member to the cleat, and the second joins the
            // secondary.
            Assert.Equal(new[] { main.Handle, cleat.Handle }, bolts[0].Connected.Select(o => o.Handle));
            Assert.Equal(new[] { sec.Handle, cleat.Handle }, bolts[1].Connected.Select(o => o.Handle));
            // The trimmer is cut back by the clearance (10) from the main member's side at y 32.5.
            Assert.Equal(42.5, sec.PhysicalCSEnd.Origin.y, 6);
            // The joint keeps the rule's saved properties, the members now by section name.
            Assert.Equal("MET C14214", joint.Data.readItem("SecondaryMember"));
        }

        [Fact]
        public void ChangedClearanceMovesTheCutAndReplacesTheObjects()
        {
            var (model, main, sec) = SmallModel();
            var (rule, joint) = Connect(model, main, sec);
            // The object count before the update; the same count afterwards shows the old parts
            // were replaced, not added to.
            int count = model.Objects.Count;

            // With clearance 25 the trimmer now ends at 32.5 + 25 = 57.5.
            rule.Clearance = 25;
            joint.SaveData(rule);
            joint.UpdateDrivenConstruction();

            Assert.Equal(57.5, sec.PhysicalCSEnd.Origin.y, 6);
            Assert.Equal(count, model.Objects.Count);
        }

        [Fact]
        public void BaseCleatCutsAJambBackAndBoltsTheCleatThroughItsSection()
        {
            var model = new AstModel();
            var jamb = Beam(model, "MET C14214", P(1000, 500, 0), P(1000, 500, 2400));
            var rule = new TrimmerConnectionBaseCleat();
            var joint = new JointClass(model, rule);
            rule.Joint = joint;
            var ui = new AstUI();
            ui.Picks.Enqueue(jamb);
            rule.Query(ui);
            joint.SaveData(rule);
            joint.UpdateDrivenConstruction();

            // Picked at its base, the jamb is cut back 10 above it, not lengthened below it.
            Assert.Equal(10, jamb.PhysicalCSStart.Origin.z, 6);
            // The bolts joining jamb and cleat lie in the jamb's section box (142 by 62) above the cut.
            var bolt = joint.LastRun.AddedObjects.OfType<BoltClass>().Single(b => b.Connected.Contains(jamb));
            // The inverse of the jamb's start coordinate system maps world points into jamb
            // coordinates: x along its length, y and z across its section.
            var toJamb = jamb.getSysCSStart().Matrix3d.Inverse;
            Assert.All(bolt.Positions, p =>
            {
                var local = P(p.x, p.y, p.z);
                local.TransformBy(toJamb);
                Assert.InRange(local.x, 10, 2400);
                Assert.InRange(local.y, -31, 31);
                Assert.InRange(local.z, -71, 71);
            });
        }

        [Theory]
        [InlineData(200, 0, true, "")]
        [InlineData(220, 0, false, "The tops of the members are not level")]
        [InlineData(200, 300, false, "The members are not perpendicular")]
        public void ValidationsCheckSquareAndLevelMembers(double secondaryTop, double skew, bool ok, string message)
        {
            // A top at 220 instead of 200 fails the level check; a skew of 300 along X fails the
            // perpendicular check.
            var (model, main, sec) = SmallModel(secondaryTop, skew);
            string caption = "", text = "";
            Assert.Equal(ok, new TrimmerConnection().Validations(main, sec, false, false, ref caption, ref text));
            Assert.Equal(message, text);
        }

        [Fact]
        public void ValidationsRefuseASectionMissingFromTheColdRolledTable()
        {
            var model = new AstModel();
            var main = Beam(model, "MET C20018", P(0, 0, 100), P(3000, 0, 100));
            // The UB section is not in the cold-rolled table, so it is unavailable while the C
            // section is accepted.
            var sec = Beam(model, "UB 254x146x31", P(1500, 2000, 100), P(1500, 32.5, 100));
            string caption = "", text = "";
            var rule = new TrimmerConnection();
            Assert.False(rule.MemberAvailability(sec));
            Assert.True(rule.MemberAvailability(main));
            Assert.False(rule.Validations(main, sec, false, false, ref caption, ref text));
            Assert.Equal("Member not supported", caption);
            Assert.Equal("Member type UB 254x146x31 is not a supported cold-rolled section", text);
        }

        [Fact]
        public void InvertingCountersunkMainBoltsOnASwappedCleatLeavesThemInPlace()
        {
            // Countersunk main bolts are not inverted, so the invert option must not move them across the web.
            string MainBolts(bool invert)
            {
                // Each call builds a fresh model, so the two descriptions differ only by the
                // invert option.
                var (model, main, sec) = SmallModel();
                var (rule, joint) = Connect(model, main, sec);
                rule.SwapCleatSide = true;
                rule.UseCSKBoltMain = true;
                rule.BoltInvertMain = invert;
                joint.SaveData(rule);
                joint.UpdateDrivenConstruction();
                return joint.LastRun.AddedObjects.OfType<BoltClass>().First(b => b.Connected.Contains(main)).Describe();
            }

            Assert.Equal(MainBolts(false), MainBolts(true));
        }
    }
}

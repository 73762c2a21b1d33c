/*
 * Runs the two handrail rule types through NetRuleRunner on handrail.json and checks what the
 * joint created: posts, straight and bent rails, fittings and welds, each found by type and role.
 * Run fails a test unless the rule ended with status "created", and Created then picks the joint's
 * objects of one type and, optionally, one role. Other tests check that saved parameters reload
 * unchanged and that a run with only one point is refused. The rest exercise IntersectionRay and
 * CreateBendBase on their own, and Apply0 turns a placement matrix into the point it places.
 */
using System;
using System.IO;
using System.Linq;
using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.AdvanceSteel.Modelling;
using SteelHost;
using Xunit;

namespace BellaZo.Tests
{
    /// <summary>Both handrail rules run through the steel host's stand-in on the two-beam model (an L of two HEA200 edge beams).</summary>
    public class HandrailRuleTests
    {
        /// <summary>
        /// Resolved beside the test assembly, so the JSON must be copied to the output folder; the
        /// refusal test writes an edited copy of it.
        /// </summary>
        private static string Model => Path.Combine(AppContext.BaseDirectory, "handrail.json");

        /// <summary>
        /// The status and the exception go into the failure message, so a rule that throws shows
        /// its exception rather than a bare false.
        /// </summary>
        private static NetRuleRunner.Outcome Run(Type rule)
        {
            var run = NetRuleRunner.Execute(rule, Model);
            Assert.True(run.Status == "created", run.Status + "\n" + run.Exception);
            return run;
        }

        /// <summary>
        /// The cast goes through object, so T only has to be a class; with a role given, every
        /// matching object is cast to AtomicElement, so role filtering only works for types
        /// deriving from it.
        /// </summary>
        private static T[] Created<T>(NetRuleRunner.Outcome run, string role = null) where T : class =>
            run.Joint.CreatedObjects.Select(c => c.CreatedObject as T).Where(o => o != null && (role == null || ((AtomicElement)(object)o).Role == role)).ToArray();

        [Fact]
        public void OneRunPutsPostsOnBothBeamsAndBendsTheRailsRoundTheCorner()
        {
            var run = Run(typeof(Norvolio_OneRun));

            SpecialPart[] posts = Created<SpecialPart>(run, "HR_Post");
            Assert.Equal(7, posts.Length);
            Assert.All(posts, p => Assert.Equal("Post_Top", p.BlockName));
            // Four posts stand along the first beam, three along the second, all on the beams' top.
            Assert.Equal(4, posts.Count(p => Math.Abs(p.Placement.Apply0().y + 50) < 1));
            Assert.All(posts, p => Assert.Equal(3100, p.Placement.Apply0().z, 3));

            StraightBeam[] handRails = Created<StraightBeam>(run, "HR_HandRail");
            StraightBeam[] midRails = Created<StraightBeam>(run, "HR_MidRail");
            Assert.Equal(2, handRails.Length);
            Assert.Equal(2, midRails.Length);
            // Hand rails start 1100 above the post base (4200 - 3100) and mid rails 500 above it
            // (3600 - 3100).
            Assert.All(handRails, r => Assert.Equal(4200, r.GetPointAtStart().z, 3));
            Assert.All(midRails, r => Assert.Equal(3600, r.GetPointAtStart().z, 3));

            // One bend per rail at the corner, from the end of the first straight to the start of the second.
            BentBeam[] bends = Created<BentBeam>(run);
            Assert.Equal(2, bends.Length);
            // Single throws unless exactly one bend has the 42.4x3.2 profile, so the mid-rail bend
            // must use another one; that bend must start where the first hand rail ends.
            Assert.True(bends.Single(b => b.ProfName.EndsWith("42.4x3.2")).GetPointAtStart().IsEqualTo(handRails[0].GetPointAtEnd()));
            Assert.Equal("HB", bends[0].ItemName);

            WeldPoint[] welds = Created<WeldPoint>(run);
            Assert.Equal(18, welds.Length);
            Assert.All(welds, w => Assert.Equal(2, w.Connected.Count));
            Assert.Equal(run.Joint.CreatedObjects.Count, run.Joint.CreatedObjects.Select(c => c.JointTransferId).Distinct().Count());
        }

        [Fact]
        public void OneRunSpacesThePostsEvenlyFromTheStartOffsetToTheEndOffset()
        {
            var run = Run(typeof(Norvolio_OneRun));

            // The first run is 4050 long with 300 offsets at each end: three equal gaps of 1150.
            double[] xs = Created<SpecialPart>(run, "HR_Post").Select(p => p.Placement.Apply0()).Where(o => Math.Abs(o.y + 50) < 1).Select(o => o.x).OrderBy(x => x).ToArray();
            // Rounded to three decimals first, because Assert.Equal on the sequences compares
            // doubles exactly; the y filter keeps only the first beam's posts.
            Assert.Equal(new[] { 300.0, 1450.0, 2600.0, 3750.0 }, xs.Select(x => Math.Round(x, 3)));
        }

        [Fact]
        public void PaneledRailsEachPanelBetweenItsPostsWithDistinctTransferIds()
        {
            var run = Run(typeof(Norvolio_Paneled));

            // The paneled rule gives four hand rails and four mid rails where OneRun gives two of
            // each.
            Assert.Equal(8, Created<SpecialPart>(run, "HR_Post").Length);
            StraightBeam[] handRails = Created<StraightBeam>(run, "HR_HandRail");
            Assert.Equal(4, handRails.Length);
            Assert.Equal(4, Created<StraightBeam>(run, "HR_MidRail").Length);
            Assert.Equal(8, Created<SpecialPart>(run, "HR_Fitting").Length);
            Assert.Equal(40, Created<WeldPoint>(run).Length);
            // Every rail keeps its own transfer id, so the joint can match them again on an update.
            Assert.Equal(run.Joint.CreatedObjects.Count, run.Joint.CreatedObjects.Select(c => c.JointTransferId).Distinct().Count());
        }

        [Fact]
        public void ParametersSavedByThePaneledRuleLoadBackUnchanged()
        {
            var run = Run(typeof(Norvolio_Paneled));

            Assert.Equal(2, run.Saved.Version);
            // Keys and values are compared in order, so a reload that reorders items fails;
            // Convert.ToString lets a value read back as another boxed type still match when its
            // text is the same.
            Assert.Equal(run.Saved.Items.Select(i => i.Key), run.Reloaded.Items.Select(i => i.Key));
            Assert.Equal(run.Saved.Items.Select(i => Convert.ToString(i.Value)), run.Reloaded.Items.Select(i => Convert.ToString(i.Value)));
            Assert.Equal(2, Convert.ToInt32(run.Saved.ReadItem("BeamCount")));
        }

        [Fact]
        public void OneRunReloadKeepsItsSettingsAndSegments()
        {
            var run = Run(typeof(Norvolio_OneRun));

            Assert.Equal(4, run.Saved.Version);
            // Only these names are compared, with one post count per segment, Seg_0 and Seg_1, for
            // the two segments.
            foreach (string name in new[] { "HandRailType", "RailConType", "MaxSpacing", "BendRadius", "WeldSize", "SegmentCount", "Seg_0_PostCount", "Seg_1_PostCount" })
                Assert.Equal(Convert.ToString(run.Saved.ReadItem(name)), Convert.ToString(run.Reloaded.ReadItem(name)));
            Assert.Equal(2, Convert.ToInt32(run.Saved.ReadItem("SegmentCount")));
        }

        [Fact]
        public void ARunWithoutItsEndPointIsRefused()
        {
            string model = Path.Combine(Path.GetTempPath(), "handrail-one-point.json");
            // Replace needs the model's exact text for the run's two points and keeps only the
            // first. If that text isn't found, the copy equals the model, the run succeeds and
            // this test fails.
            File.WriteAllText(model, File.ReadAllText(Model).Replace("[ [0, 0, 3100], [4000, 3000, 3100] ]", "[ [0, 0, 3100] ]"));

            var run = NetRuleRunner.Execute(typeof(Norvolio_OneRun), model);

            Assert.IsType<InvalidOperationException>(run.Exception);
            Assert.Empty(run.Joint.CreatedObjects);
        }

        [Fact]
        public void ARayCastAgainAtTheSameBeamGivesOnlyItsOwnHits()
        {
            var beam = new StraightBeam("HEA#@§@#HEA200", new Point3d(0, 0, 3000), new Point3d(4000, 0, 3000), Vector3d.kZAxis);
            var ray = new IntersectionRay(beam, 500.0, 500.0);
            int hits = 0;

            // Each call returns true on a hit and updates hits by ref; after the second call only
            // its own hits remain, none from x = 1000.
            Assert.True(ray.IntersectWith(new Point3d(1000, 0, 3000), Vector3d.kZAxis, ref hits));
            Assert.True(ray.IntersectWith(new Point3d(3000, 0, 3000), Vector3d.kZAxis, ref hits));

            // The second ray enters the beam's bottom and leaves its top, both at x = 3000.
            Assert.Equal(2, hits);
            Assert.All(ray.GetHitPointArray, p => Assert.Equal(3000, p.x, 3));
            // The highest hit is 100 above the line the beam was drawn along at z 3000.
            Assert.Equal(3100, ray.GetHighestZPoint.z, 3);
        }

        [Fact]
        public void AClosureBendBlockHoldsItsRail()
        {
            var made = new System.Collections.Generic.List<PolyBeam>();
            // Collects every PolyBeam appended to the current drawing's database while the bend
            // block is built.
            EventHandler<Autodesk.AdvanceSteel.CADLink.Database.DatabaseEventArgs> appended = (s, e) => { if (e.Obj is PolyBeam p) made.Add(p); };
            var drawing = Autodesk.AdvanceSteel.DocumentManagement.DocumentManager.GetCurrentDocument().CurrentDatabase;
            drawing.ObjectAppended += appended;
            try
            {
                var bend = new CreateBendBase("HB");
                bend["CHS#@§@#CHS 42.4x3.2"] = Norvolio_Enums.mwBendType.mwBendClosure;
                bend.SetBendSpecs(new Vector3d(1, 0, 0), new Vector3d(0, 457, 0), 140);
                bend.CreateBendBlockDatabase();
            }
            finally
            {
                // Removed in finally, so the handler never outlives this test, even when building
                // the block throws.
                drawing.ObjectAppended -= appended;
            }

            // Down 457 and 40 along, 260 on, back up and 300 back to the start.
            Assert.Equal(new[] { "40,0,-457", "300,0,-457", "300,0,0", "0,0,0" },
                         Assert.Single(made).Polyline.Vertices.Select(v => FormattableString.Invariant($"{v.x:0.#},{v.y:0.#},{v.z:0.#}")));
        }
    }

    internal static class MatrixExtensions
    {
        /// <summary>
        /// Only the origin is kept, the point the placement maps the local zero to; the three axes
        /// are discarded.
        /// </summary>
        public static Autodesk.AdvanceSteel.Geometry.Point3d Apply0(this Autodesk.AdvanceSteel.Geometry.Matrix3d m)
        {
            m.GetCoordSystem(out var origin, out _, out _, out _);
            return origin;
        }
    }
}

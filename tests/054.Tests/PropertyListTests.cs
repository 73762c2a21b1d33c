/*
 * Exercises the joint property list through a sample rule. Query fills in defaults, and values go
 * out to a JointFiler and come back in. Further tests check that a point survives a comma-decimal
 * culture and how saves from older and newer rule versions are handled. The list itself must
 * refuse repeated and unknown names.
 */
using System;
using AstSTEELAUTOMATIONLib;
using DSCGEOMCOMLib;
using Xunit;

namespace ASBaseLibrary.Tests
{
    public class PropertyListTests
    {
        /// <summary>A rule with a few properties of each kind, its defaults read from the trimmer connection's defaults table.</summary>
        private class SampleRule : ASRuleBase
        {
            public SampleRule(int version) : base(91012, version, "", "UK2_DFT_TrimmerConnection") { }

            protected override void SupplyProperties()
            {
                JointProperties.Add("Clearance", 0, ePersistency.kSaveWithJoint, 1);
                JointProperties.Add("StandardCleat", false, ePersistency.kSaveWithJoint, 1);
                JointProperties.Add("EndSide", eBeamEnd.kBeamStart, ePersistency.kSaveWithJoint, 1);
                JointProperties.Add("Origin", new Point3d(), ePersistency.kSaveWithJoint, 1);
                JointProperties.Add("BoltGrade", "", ePersistency.kDontSave, 1);
                // Unlike the others, this property is declared at the rule's own version rather
                // than at 1, so a version-2 rule marks it as newer.
                JointProperties.Add("FixingBoltCentres", 0.0, ePersistency.kSaveWithJoint, Version);
            }
        }

        [Fact]
        public void QueryFillsPropertiesFromTheDefaultsRow()
        {
            var rule = new SampleRule(1);
            rule.Query(new AstUI());
            // The defaults read by Query replace the values given in SupplyProperties, so
            // Clearance goes from 0 to 10.
            Assert.Equal(10, rule["Clearance"].Value);
            Assert.Equal(true, rule["StandardCleat"].Value);
            Assert.Equal("8.8", rule["BoltGrade"].Value);
            Assert.Equal("Trimmer connection", rule.ApplicationTitle);
        }

        [Fact]
        public void SavedPropertiesReadBackAndUnsavedOnesAreNotWritten()
        {
            var rule = new SampleRule(1);
            rule["Clearance"].Value = 25;
            rule["StandardCleat"].Value = true;
            rule["EndSide"].Value = eBeamEnd.kBeamEnd;
            ((Point3d)rule["Origin"].Value).Create(1.5, -2, 300);
            rule["BoltGrade"].Value = "10.9";
            var filer = new JointFiler();
            rule.OutField(filer);

            // A true boolean is written as -1 and an enum as its member name; BoltGrade, marked
            // kDontSave, is absent.
            Assert.Equal(-1, filer.Items["StandardCleat"]);
            Assert.Equal("kBeamEnd", filer.Items["EndSide"]);
            Assert.False(filer.Items.ContainsKey("BoltGrade"));

            var copy = new SampleRule(1);
            copy.InField(filer);
            Assert.Equal(25, copy["Clearance"].Value);
            Assert.Equal(true, copy["StandardCleat"].Value);
            Assert.Equal(eBeamEnd.kBeamEnd, copy["EndSide"].Value);
            Assert.Equal("(1.5, -2, 300)", copy["Origin"].Value.ToString());
        }

        [Fact]
        public void PointSavedUnderACommaDecimalCultureReadsBack()
        {
            var culture = System.Globalization.CultureInfo.CurrentCulture;
            var copy = new SampleRule(1);
            try
            {
                // Culture is set per thread, and both the writing and the reading happen under the
                // comma culture; the original culture is restored in finally before the assertion.
                System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
                var rule = new SampleRule(1);
                ((Point3d)rule["Origin"].Value).Create(1.5, -2, 300);
                var filer = new JointFiler();
                rule.OutField(filer);
                copy.InField(filer);
            }
            finally
            {
                System.Globalization.CultureInfo.CurrentCulture = culture;
            }
            // The point reads back with its decimal part intact rather than misread at the comma.
            Assert.Equal("(1.5, -2, 300)", copy["Origin"].Value.ToString());
        }

        [Fact]
        public void OlderSaveKeepsDefaultsForNewerPropertiesAndNewerSaveIsRefused()
        {
            var older = new JointFiler();
            var v1 = new SampleRule(1);
            v1["FixingBoltCentres"].Value = 55.0;
            v1.OutField(older);

            var v2 = new SampleRule(2);
            v2.InField(older);
            // The property ends at 70.0, not the 55.0 saved by the version-1 rule.
            Assert.Equal(70.0, v2["FixingBoltCentres"].Value);

            var newer = new JointFiler();
            v2.OutField(newer);
            // Reading a save made by a later rule version than this rule throws with this exact
            // message.
            Assert.Equal("Saved Joint is newer than the current Rule", Assert.Throws<Exception>(() => new SampleRule(1).InField(newer)).Message);
        }

        [Fact]
        public void ListRefusesRepeatedAndUnknownNames()
        {
            var list = new JointPropertyList();
            list.Add("A", 1.0);
            // Adding a second property under an existing name throws.
            Assert.ThrowsAny<Exception>(() => list.Add("A", 2.0));
            Assert.Equal("The property B does not exist in the list", Assert.Throws<Exception>(() => list["B"]).Message);
            list.Add("M", "", ePersistency.kSaveWithJoint, 1, null, false, true, eTemplateMatching.kPrimaryMatch);
            // A property added with kPrimaryMatch becomes the list's PrimaryMatch, the very same
            // object.
            Assert.Same(list["M"], list.PrimaryMatch);
        }
    }
}

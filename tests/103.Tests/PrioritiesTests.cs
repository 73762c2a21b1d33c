/*
 * Combining adjustment priorities must keep the given order with repeats, and calling it with no
 * arguments or a null array must give an empty set.
 */
using AnalyticalAutomation.AnalyticalAdjustment;
using Xunit;

namespace AnalyticalAutomation.Tests
{
    public class PrioritiesTests
    {
        [Fact]
        public void CombinedPrioritiesKeepTheirOrderAndNoneGiveAnEmptySet()
        {
            var front = Priorities.BringBoundingBoxFront(null, inclusive: true);
            var back = Priorities.SendCategoryToBack(Autodesk.Revit.DB.Structure.AnalyticalStructuralRole.StructuralRoleBeam);

            // back is passed twice, so the set must keep repeats rather than merge them.
            var set = Priorities.CombinePriorities(back, front, back);

            Assert.Equal(new[] { back, front, back }, set.AdjustmentPriorities);
            Assert.Equal(AdjustmentPriorityType.SendCategoryToBack, set.AdjustmentPriorities[0].Type);
            Assert.True(set.AdjustmentPriorities[1].InclusiveBoundingBox);
            Assert.Empty(Priorities.CombinePriorities().AdjustmentPriorities);
            // A lone null is taken as a null params array, not as one null item.
            Assert.Empty(Priorities.CombinePriorities(null).AdjustmentPriorities);
        }
    }
}

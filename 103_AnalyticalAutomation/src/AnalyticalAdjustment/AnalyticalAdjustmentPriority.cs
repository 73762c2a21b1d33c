/*
 * Builds adjustment priority records for Dynamo nodes. Each factory in Priorities fills one
 * AdjustmentPriority with a Type tag and only the data that tag uses: an element list, a
 * structural role, or a bounding box with an inclusive flag. CombinePriorities gathers them into
 * an AdjustmentPrioritySet in argument order. Both data classes are hidden from the Dynamo
 * library, so graphs see them only as values passed between these nodes. Nothing is validated
 * here, so consumers must read Type to know which fields matter.
 */
using Autodesk.Revit.DB.Structure;
using Autodesk.DesignScript.Geometry;
using System.Collections.Generic;
using Dynamo.Graph.Nodes;
using Autodesk.DesignScript.Runtime;
using Revit.Elements;

namespace AnalyticalAutomation.AnalyticalAdjustment
{
    public static class Priorities
    {
        /// <summary>
        /// Wraps the single element in a new one-item list, which replaces the default empty
        /// Elements list.
        /// </summary>
        [NodeCategory("Create")]
        public static AdjustmentPriority BringElementsToFront(Element element)
        {
            return new AdjustmentPriority
            {
                Type = AdjustmentPriorityType.BringElementsToFront,
                Elements = new List<Element> { element }
            };
        }

        /// <summary>
        /// Priority associated with adjusting all members of a structural role to the front
        /// </summary>
        [NodeCategory("Create")]
        public static AdjustmentPriority BringCategoryToFront(object structuralRole)
        {
            // Uses the role constructor, so StructuralRole holds the caller's object as given, and
            // the initializer then sets Type.
            return new AdjustmentPriority(structuralRole)
            {
                Type = AdjustmentPriorityType.BringCategoryToFront
            };
        }

        /// <summary>
        /// Priority inside the given bounding box to adjust to front. 
        /// </summary>
        [NodeCategory("Create")]
        public static AdjustmentPriority BringBoundingBoxFront(BoundingBox boundingBox, bool inclusive = false)
        {
            // When inclusive is omitted it is false.
            return new AdjustmentPriority
            {
                Type = AdjustmentPriorityType.BringBoundingBoxToFront,
                BoundingBox = boundingBox,
                InclusiveBoundingBox = inclusive
            };
        }

        [NodeCategory("Create")]
        public static AdjustmentPriority SendElementsToBack(Element element)
        {
            return new AdjustmentPriority
            {
                Type = AdjustmentPriorityType.SendElementsToBack,
                Elements = new List<Element> { element }
            };
        }

        [NodeCategory("Create")]
        public static AdjustmentPriority SendCategoryToBack(object structuralRole)
        {
            return new AdjustmentPriority(structuralRole)
            {
                Type = AdjustmentPriorityType.SendCategoryToBack
            };
        }

        [NodeCategory("Create")]
        public static AdjustmentPriority SendBoundingBoxToBack(BoundingBox boundingBox, bool inclusive = false)
        {
            return new AdjustmentPriority
            {
                Type = AdjustmentPriorityType.SendBoundingBoxToBack,
                BoundingBox = boundingBox,
                InclusiveBoundingBox = inclusive
            };
        }

        [NodeCategory("Action")]
        public static AdjustmentPrioritySet CombinePriorities(params AdjustmentPriority[] priorities)
        {
            AdjustmentPrioritySet output = new AdjustmentPrioritySet();
            // An explicit null array or a call with no arguments returns an empty set instead of
            // throwing.
            if (priorities == null || priorities.Length == 0) return output;

            // Entries keep their argument order, and null entries inside the array are added as
            // they are.
            output.AdjustmentPriorities.AddRange(priorities);
            return output;
        }
    }

    [IsVisibleInDynamoLibrary(false)]
    public class AdjustmentPriority
    {
        public List<Element> Elements = new List<Element>();
        public AdjustmentPriorityType Type;
        public AnalyticalElementType ElementType;
        /// <summary>
        /// This field is typed as object, so it accepts any value. Its default is -1 cast to
        /// AnalyticalStructuralRole, and it stays that way unless the role constructor replaces it.
        /// </summary>
        public object StructuralRole = (AnalyticalStructuralRole)(-1);
        public BoundingBox BoundingBox;
        public bool InclusiveBoundingBox;

        public AdjustmentPriority()
        {
            // Only this constructor sets ElementType, while the role constructor leaves it at the
            // enum's default value.
            this.ElementType = AnalyticalElementType.Any;
        }

        public AdjustmentPriority(object structuralRole)
        {
            this.StructuralRole = structuralRole;
        }
    }

    [IsVisibleInDynamoLibrary(false)]
    public class AdjustmentPrioritySet
    {
        public List<AdjustmentPriority> AdjustmentPriorities = new List<AdjustmentPriority>();
    }
}

/*
 * Declares three enumerations, each hidden from the Dynamo library: the kind of analytical element
 * (any, linear or planar), the adjustment rules that can be requested, and the front-or-back
 * priority operations.
 */
using System;

using Autodesk.DesignScript.Runtime;

namespace AnalyticalAutomation.AnalyticalAdjustment
{
    /// <summary>
    /// An analytical element can be of type Any.
    /// </summary>
    [IsVisibleInDynamoLibrary(false)]
    public enum AnalyticalElementType
    {
        Any,
        Linear,
        Planar
    }

    /// <summary>
    /// Type the list of predefined alignment rules.
    /// </summary>
    [IsVisibleInDynamoLibrary(false)]
    public enum AdjustmentRuleType
    {
        /// <summary>
        /// None is the first member and so the zero default of any unset rule; the Enable and
        /// Disable entries come in matching pairs for the same four behaviours.
        /// </summary>
        None,
        SnapToLevel,
        SnapToClosestLevel,
        SnapToGrid,
        SnapToClosestGrid,
        ElementToElement,
        EnableMiddleConnectionsToCurves,
        EnableMiddleConnectionsToSurfaces,
        EnableHorizontalityPreservation,
        EnableVerticalityPreservation,
        DisableMiddleConnectionsToCurves,
        DisableMiddleConnectionsToSurfaces,
        DisableHorizontalityPreservation,
        DisableVerticalityPreservation
    }

    /// <summary>
    /// Priority values pair a bring-to-front with a send-to-back for elements, category or bounding
    /// box, with None as the zero default.
    /// </summary>
    [IsVisibleInDynamoLibrary(false)]
    public enum AdjustmentPriorityType
    {
        None,
        BringElementsToFront,
        BringCategoryToFront,
        BringBoundingBoxToFront,
        SendElementsToBack,
        SendCategoryToBack,
        SendBoundingBoxToBack
    }
}

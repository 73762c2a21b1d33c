using Autodesk.Revit.DB;

namespace AnalyticalAutomation.EvaluateConnectivity
{
    /// <summary>
    /// What the level check found for one analytical node: its level, and whether it is off the
    /// level or on a level hidden in the active view.
    /// </summary>
    internal class LevelAlignment
    {
        public LevelAlignment(ElementId id, bool isNonZeroOffset, bool isLevelHidden)
        {
            Id = id;
            IsNonZeroOffset = isNonZeroOffset;
            IsLevelHidden = isLevelHidden;
        }

        public ElementId Id { get; }

        public bool IsNonZeroOffset { get; }

        public bool IsLevelHidden { get; }
    }
}

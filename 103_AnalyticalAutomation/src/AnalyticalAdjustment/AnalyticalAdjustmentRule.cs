using System.Collections.Generic;
using Autodesk.DesignScript.Runtime;
using Revit.Elements;

namespace AnalyticalAutomation.AnalyticalAdjustment
{
    /// <summary>
    /// One step of an adjustment: what it does, the level or grid it snaps to, its tolerance
    /// and, for element-to-element steps, the priorities. Read by Adjust in list order.
    /// </summary>
    [IsVisibleInDynamoLibrary(false)]
    public class AdjustmentRule
    {
        public AdjustmentRuleType Type;
        public Level Level;
        public Element Grid;
        public bool OnlyStructuralLevels;
        public double Tolerance;
        public AdjustmentPrioritySet PrioritySet;
    }

    [IsVisibleInDynamoLibrary(false)]
    public class AdjustmentRuleSet
    {
        public List<AdjustmentRule> AdjustmentRules = new List<AdjustmentRule>();
    }
}

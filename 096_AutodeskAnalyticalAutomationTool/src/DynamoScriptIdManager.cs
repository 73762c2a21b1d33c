/*
 * Maps enum values for Dynamo nodes, Dynamo scripts and tolerance inputs to fixed GUIDs, and
 * returns Guid.Empty for any value that has no case. GetToleranceNodeId holds no GUIDs of its own:
 * it turns a ToleranceType into a DynamoNodeType and calls GetNodeId, so each tolerance node GUID
 * is written in one place. The class keeps no state, so its methods can be called in any order.
 */
using System.Globalization;

using Autodesk.Revit.DB.Structure;

namespace Autodesk.AnalyticalAutomationTools
{
    /// <summary>
    /// All members are static, so callers use the class without creating an instance.
    /// </summary>
    internal class DynamoScriptIdManager
    {
        /// <summary>
        /// Get Dynamo node ID
        /// </summary>
        /// <param name="nodeType">Type of node</param>
        /// <returns></returns>
        public static Guid GetNodeId(DynamoNodeType nodeType)
        {
            // The node GUID strings are 32 hex digits with no hyphens, while the script GUIDs
            // below use the hyphenated form. Guid.Parse accepts both layouts. A malformed string
            // throws FormatException when its case runs, not at compile time.
            switch (nodeType)
            {
                case DynamoNodeType.PhyToAnSelectionNode:
                    return Guid.Parse("4a03a11ac8fd4046b0e0f660c1c992a7", CultureInfo.InvariantCulture);
                case DynamoNodeType.PhyToAnColumnsAndWallsToleranceNode:
                    return Guid.Parse("27b12df6e11a4ab69a272b32ce0eea6a", CultureInfo.InvariantCulture);
                case DynamoNodeType.PhyToAnBeamsToleranceNode:
                    return Guid.Parse("28272c1fa6f74b6280d484d6c1cc76ca", CultureInfo.InvariantCulture);
                case DynamoNodeType.PhyToAnFloorsToleranceNode:
                    return Guid.Parse("7cb81fb7f0a147089c898ffeea7db7cc", CultureInfo.InvariantCulture);
                case DynamoNodeType.PhyToAnInPlanToleranceNode:
                    return Guid.Parse("e5e665727d634e5dae09dfe95b17a587", CultureInfo.InvariantCulture);
                case DynamoNodeType.PhyToAnInPlanPanelToleranceNode:
                    return Guid.Parse("98c879374adb45ad8a2e8b58b1fbdf43", CultureInfo.InvariantCulture);
                case DynamoNodeType.GeneratePlanesSelectioNode:
                    return Guid.Parse("c830ab15f2e94ec4944ec97f94c96b3f", CultureInfo.InvariantCulture);
                case DynamoNodeType.GeneratePlanesToleranceNode:
                    return Guid.Parse("496820ec7ff248fab728f7c0cd821a3b", CultureInfo.InvariantCulture);
                case DynamoNodeType.AnToPhySelectionNode:
                    return Guid.Parse("5362c0a92cd548f49ede3b4a4c9b8857", CultureInfo.InvariantCulture);
                case DynamoNodeType.PanelThicknessFromStructuralLayerNode:
                    return Guid.Parse("4fd83985129846e3ae13823180113144", CultureInfo.InvariantCulture);
                // Node types without a case give Guid.Empty, so callers must check for it to tell
                // a missing mapping from a real ID.
                default:
                    return Guid.Empty;
            }
        }

        /// <summary>
        /// Get Dynamo script ID
        /// </summary>
        /// <param name="scriptType">Type of script</param>
        /// <returns></returns>
        public static Guid GetScriptId(DynamoScriptType scriptType)
        {
            // Only three script types are mapped, and any other DynamoScriptType value falls to
            // the default.
            switch (scriptType)
            {
                case DynamoScriptType.AnToPhyScript:
                    return Guid.Parse("90bc6ec1-e5af-445f-82ae-b8ade9459b82", CultureInfo.InvariantCulture);
                case DynamoScriptType.PhyToAnScript:
                    return Guid.Parse("c1119b23-a788-4a4b-adc9-5507adca943d", CultureInfo.InvariantCulture);
                case DynamoScriptType.GeneratePlanes:
                    return Guid.Parse("6769244a-281b-40de-9d39-eeebc60ebb37", CultureInfo.InvariantCulture);
                default:
                    return Guid.Empty;
            }
        }

        /// <summary>
        /// Get Dynamo Tolerance Node ID
        /// </summary>
        /// <param name="toleranceType">Type of tolerance input</param>
        /// <returns></returns>
        public static Guid GetToleranceNodeId(ToleranceType toleranceType)
        {
            // Each tolerance type resolves in two steps. For example, ToleranceType.Beams becomes
            // DynamoNodeType.PhyToAnBeamsToleranceNode, and that becomes its GUID, so changing a
            // tolerance node ID means editing only the GetNodeId case.
            switch (toleranceType)
            {
                case ToleranceType.InPlan:
                    return GetNodeId(DynamoNodeType.PhyToAnInPlanToleranceNode);
                case ToleranceType.InPlanPanels:
                    return GetNodeId(DynamoNodeType.PhyToAnInPlanPanelToleranceNode);
                case ToleranceType.ColumnsWalls:
                    return GetNodeId(DynamoNodeType.PhyToAnColumnsAndWallsToleranceNode);
                case ToleranceType.Floors:
                    return GetNodeId(DynamoNodeType.PhyToAnFloorsToleranceNode);
                case ToleranceType.Beams:
                    return GetNodeId(DynamoNodeType.PhyToAnBeamsToleranceNode);
                // No ToleranceType reaches the selection nodes or GeneratePlanesToleranceNode.
                default:
                    return Guid.Empty;
            }
        }
    }
}

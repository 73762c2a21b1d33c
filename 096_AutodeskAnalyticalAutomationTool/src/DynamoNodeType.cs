namespace Autodesk.AnalyticalAutomationTools
{
    /// <summary>The nodes of the automation graphs that the add-in reads or sets.</summary>
    internal enum DynamoNodeType
    {
        PhyToAnSelectionNode,
        PhyToAnColumnsAndWallsToleranceNode,
        PhyToAnBeamsToleranceNode,
        PhyToAnFloorsToleranceNode,
        PhyToAnInPlanToleranceNode,
        PhyToAnInPlanPanelToleranceNode,
        GeneratePlanesSelectioNode,
        GeneratePlanesToleranceNode,
        AnToPhySelectionNode,
        PanelThicknessFromStructuralLayerNode
    }
}

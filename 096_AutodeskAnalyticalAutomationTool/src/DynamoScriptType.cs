/*
 * Names the three automation graphs that the add-in's commands tell apart.
 */
namespace Autodesk.AnalyticalAutomationTools
{
    /// <summary>The automation graphs.</summary>
    internal enum DynamoScriptType
    {
        AnToPhyScript,
        PhyToAnScript,
        GeneratePlanes
    }
}

namespace Autodesk.MCP.Tools.Tools
{
    /// <summary>
    /// Execute receives the running UI application, and results are returned as a name-to-value
    /// map.
    /// </summary>
    public interface IMCPTool
    {
        // Property to return the name of the tool
        string ToolName { get; }

        // Function to execute the tool
        Dictionary<string, object> Execute(Autodesk.Revit.UI.UIApplication uiApp);
    }
}

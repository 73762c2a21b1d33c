/*
 * Contract for named tools that run against the Revit UI application and return result
 * dictionaries.
 */
using System.Collections.Generic;
using Autodesk.Revit.UI;

namespace Autodesk.Assistant.Tools.Tools
{
    public interface IMCPTool
    {
        string ToolName { get; }

        Dictionary<string, object> Execute(UIApplication uiApp);
    }
}

/*
 * Carries the input for creating a plan view: the name of the level to create it for and an
 * optional name for the new view.
 */
using System.ComponentModel;

namespace Autodesk.MCP.Tools.Tools.SheetView.Model
{
    public class PlanViewCreationData
    {
        [Description("Name of the level to create the plan view for.")]
        public string LevelName { get; set; }

        [Description("(optional) Name to be applied to the created view. Auto-generated if not provided.")]
        public string PlanName { get; set; }
    }
}

using Autodesk.Revit.DB;

namespace Autodesk.AnalyticalAutomationTools
{
    /// <summary>
    /// What a graph run needs: the graph file, the elements its selection node gets and the values
    /// its other input nodes get.
    /// </summary>
    internal abstract class DynamoScriptInput
    {
        protected DynamoScriptInput(ICollection<ElementId> selectedElements, Guid selectionNodeId, Dictionary<DynamoNodeType, object> nodesValues)
        {
            SelectedElements = selectedElements ?? new List<ElementId>();
            SelectionNodeId = selectionNodeId;
            NodesValues = nodesValues ?? new Dictionary<DynamoNodeType, object>();
        }

        public ICollection<ElementId> SelectedElements { get; }

        public Guid SelectionNodeId { get; }

        public Dictionary<DynamoNodeType, object> NodesValues { get; }

        /// <summary>How many progress updates the graph sends.</summary>
        public int NumberOfSteps { get; set; }

        /// <summary>The graph file to run, or null when there is none.</summary>
        public abstract string GetScriptPath();
    }
}

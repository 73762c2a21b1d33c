namespace Autodesk.Revit.DB.ResultsBuilder
{
    /// <summary>
    /// Base of every result read from a package: the element and the load case or combination it belongs to.
    /// </summary>
    public class BaseGraph
    {
        private ElementId elementId;
        private ElementId loadId;

        internal BaseGraph(ElementId elementId, ElementId loadId)
        {
            this.elementId = elementId;
            this.loadId = loadId;
        }

        public ElementId ElementId
        {
            get { return elementId; }
        }

        /// <summary>
        /// Null for results that do not depend on a load case.
        /// </summary>
        public ElementId LoadId
        {
            get { return loadId; }
        }
    }
}

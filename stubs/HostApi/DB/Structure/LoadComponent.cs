// Stand-in for the CAD host's data-model API: LoadComponent, a load case or combination with its factor in a combination.
namespace Autodesk.Revit.DB.Structure
{
    public class LoadComponent
    {
        public LoadComponent(ElementId loadCaseOrCombinationId, double factor)
        {
            LoadCaseOrCombinationId = loadCaseOrCombinationId;
            Factor = factor;
        }

        public ElementId LoadCaseOrCombinationId { get; set; }

        public double Factor { get; set; }
    }
}

// Stand-in for the CAD host's data-model API: LoadCase, a structural load case of the model.
namespace Autodesk.Revit.DB.Structure
{
    public class LoadCase : Element
    {
        public int Number { get; set; }
    }
}

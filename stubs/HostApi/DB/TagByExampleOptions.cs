// Stand-in for the CAD host's data-model API: TagByExampleOptions, the options of placing a tag by example.
namespace Autodesk.Revit.DB
{
    public class TagByExampleOptions : APIObject
    {
    }
}

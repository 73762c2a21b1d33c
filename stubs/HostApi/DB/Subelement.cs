// Stand-in for the CAD host's data-model API: Subelement, a part of an element with its own category.
namespace Autodesk.Revit.DB
{
    public class Subelement
    {
        public Category Category { get; set; }
    }
}

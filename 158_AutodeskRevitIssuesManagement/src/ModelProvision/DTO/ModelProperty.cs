/*
 * A name and value pair of strings, either of which may be null.
 */
namespace Autodesk.Revit.Issues.Management.ModelProvision.DTO
{
    public class ModelProperty
    {
        public string? Name { get; set; }

        public string? Value { get; set; }
    }
}

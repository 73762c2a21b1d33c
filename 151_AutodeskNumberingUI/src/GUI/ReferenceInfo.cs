/*
 * Plain mutable holder that groups a template, partition, parameter name, schema id and Revit
 * reference, with no logic of its own.
 */
using Autodesk.Revit.DB;

namespace Autodesk.NumberingUI.GUI
{
  public class ReferenceInfo
  {
    public string Template { get; set; }

    public string Partition { get; set; }

    public string ParameterName { get; set; }

    public ElementId SchemaId { get; set; }

    public Reference Reference { get; set; }
  }
}

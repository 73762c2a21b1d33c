/*
 * Base element identity: a 64-bit element id and its workset id.
 */
namespace Autodesk.C4R.Model.Client.DataContracts
{
  public class Element
  {
    public long ElementId { get; set; }

    public int WorksetId { get; set; }
  }
}

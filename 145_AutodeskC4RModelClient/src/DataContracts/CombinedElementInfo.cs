/*
 * Pairs an element's ownership record with its active-modification record.
 */
namespace Autodesk.C4R.Model.Client.DataContracts
{
  public class CombinedElementInfo
  {
    public OwnedElement OwnedElement { get; set; }
    public ActiveElement ActiveElement { get; set; }
  }
}

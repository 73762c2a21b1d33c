/*
 * Element with the id of the user who owns it.
 */
namespace Autodesk.C4R.Model.Client.DataContracts
{
  public class OwnedElement : Element
  {
    public int Owner { get; set; }
  }
}

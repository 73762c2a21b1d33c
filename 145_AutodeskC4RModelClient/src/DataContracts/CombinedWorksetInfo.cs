/*
 * Pairs a workset's ownership record with its active record.
 */
namespace Autodesk.C4R.Model.Client.DataContracts
{
  public class CombinedWorksetInfo
  {
    public OwnedWorkset OwnedWorkset { get; set; }
    public ActiveWorkset ActiveWorkset { get; set; }
  }
}

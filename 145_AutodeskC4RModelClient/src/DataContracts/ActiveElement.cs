/*
 * Element record extended with its modifying episode, model version, modifying user and deletion
 * flag.
 */
namespace Autodesk.C4R.Model.Client.DataContracts
{
  public class ActiveElement : Element
  {
    public int ModifiedAtEpisodeId { get; set; }
    public int ModelVersion { get; set; }
    public int ModificationUserId { get; set; }
    public bool IsDeleted { get; set; }
  }
}

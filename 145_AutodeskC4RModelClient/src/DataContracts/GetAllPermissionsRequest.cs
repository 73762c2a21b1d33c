/*
 * Model-scoped request for all permissions, with a flag for retrying on contention and base values
 * for the element id and the snapshot model version; Clone copies it into a new instance.
 */
using Autodesk.Http;
using Autodesk.Http.Reflection;

namespace Autodesk.C4R.Model.Client.DataContracts
{
  public class GetAllPermissionsRequest : ModelBasedRequest
  {
    public bool RetryOnContention { get; set; }

    /// <summary>
    /// Defaults to -1, not 0, when the caller leaves it unset.
    /// </summary>
    public long BaseOeElementId { get; set; } = -1;

    public int BaseModelVersionForAeSnapshots { get; set; }

    public GetAllPermissionsRequest Clone()
    {
      // Every settable member has to be listed here, because a member that is left out comes back
      // at its default value in clones.
      var request = new GetAllPermissionsRequest
      {
        BaseModelVersionForAeSnapshots = BaseModelVersionForAeSnapshots,
        BaseOeElementId = BaseOeElementId,
        ClientModelGuid = ClientModelGuid,
        LatestEpisodeGuid = LatestEpisodeGuid,
        LocalMachineName = LocalMachineName,
        LocalModelVersion = LocalModelVersion,
        ModelGuid = ModelGuid,
        ProjectGuid = ProjectGuid,
        RetryOnContention = RetryOnContention
      };

      foreach (var property in Properties)
      {
        request.Properties.Add(property.Key, property.Value);
      }

      return request;
    }
  }
}

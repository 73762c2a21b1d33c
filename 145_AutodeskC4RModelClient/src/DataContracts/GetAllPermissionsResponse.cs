/*
 * Permission state for a model: ownership, editing requests, signed links to active-element
 * snapshot files, users, the latest snapshot version and owned-element id, and whether more items
 * remain.
 */
using System.Collections.Generic;

namespace Autodesk.C4R.Model.Client.DataContracts
{
  public class GetAllPermissionsResponse : ModelRestResponse
  {
    public Ownership Ownership  { get; set; }
    public IEnumerable<EditingRequest> EditingRequests  { get; set; }
    public IEnumerable<DownloadableResourceInfo> ActiveElementsSnapshotInfos { get; set; }
    public IEnumerable<User> Users  { get; set; }
    public int LatestVersionForAeSnapshots { get; set; }
    public long LatestOeElementId  { get; set; }
    public bool HasMoreItems { get; set; }
  }
}

using System;

namespace Autodesk.C4R.Model.Client.DataContracts
{
  /// <summary>
  /// Pairs a resource description with a signed URI from which the file can be downloaded.
  /// </summary>
  public class DownloadableResourceInfo
  {
    /// <summary>
    /// Information about the resource file
    /// </summary>
    public ModelResource ResourceInfo { get; set; }

    /// <summary>
    /// Signed uri
    /// </summary>
    public Uri SignedUri { get; set; }
  }
}

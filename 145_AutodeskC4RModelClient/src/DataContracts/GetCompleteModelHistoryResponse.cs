using System.Collections.Generic;
using Autodesk.Http;
using Autodesk.Http.Reflection;

namespace Autodesk.C4R.Model.Client.DataContracts
{
  public class GetCompleteModelHistoryResponse : ModelRestResponse
  {
    public class CompleteModelHistoryQueryCriteria
    {
      public ModelHistoryOrder Order { get; set; }

      /// <summary>
      /// Lowest index for the resulting result set
      /// </summary>
      public int Offset { get; set; }

      /// <summary>
      /// Max number of items returned
      /// </summary>
      public int Limit { get; set; }
    }

    /// <summary>
    /// The version where the notion of a model history
    /// originated for this specific model
    /// </summary>
    public int FirstModelVersion { get; set; }

    /// <summary>
    /// Latest version for this model derived from
    /// the latest timeline version
    /// </summary>
    public int LatestModelVersion { get; set; }

    /// <summary>
    /// The ordering and paging the server applied, which may differ from what was requested.
    /// </summary>
    public CompleteModelHistoryQueryCriteria Criteria { get; set; }

    public IEnumerable<CompleteModelHistoryDto> Result { get; set; }
  }
}

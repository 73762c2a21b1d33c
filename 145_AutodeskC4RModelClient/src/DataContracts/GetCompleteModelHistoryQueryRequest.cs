/*
 * Model-scoped history query with sort order, offset, limit, and whether to include full names.
 */
using Autodesk.Http;
using Autodesk.Http.Reflection;

namespace Autodesk.C4R.Model.Client.DataContracts
{
  public class GetCompleteModelHistoryQueryRequest : ModelBasedRequest
  {
    public ModelHistoryOrder OrderBy { get; set; }

    public int Offset { get; set; }

    public int Limit { get; set; }

    public bool IncludeFullName { get; set; }
  }
}

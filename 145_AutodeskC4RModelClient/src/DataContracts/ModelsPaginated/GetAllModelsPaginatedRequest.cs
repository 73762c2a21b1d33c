using Autodesk.Http;
using Autodesk.Http.Reflection;

namespace Autodesk.C4R.Model.Client.DataContracts.ModelsPaginated
{
    /// <summary>
    /// Represents a paginated request that may return  <see cref="ModelType.Local"/>, <see cref="ModelType.Central"/> or <see cref="ModelType.Skeletal"/> <see cref="Model"/>s.
    /// </summary>
    public class GetAllModelsPaginatedRequest : RestRequest
    {
        public string ProjectId { get; set; }
        /// <summary>
        /// Nullable so that leaving it unset sends no value and the service default applies.
        /// </summary>
        public bool? IncludeTipVersionInfo { get; set; }
        /// <summary>
        /// A null Limit leaves the page size to the service; the actual size comes back in
        /// PaginationInfo.Limit.
        /// </summary>
        public int? Limit { get; set; }
        /// <summary>
        /// Pass the NextCursorState of the previous page here to fetch the following page; null
        /// asks for the first page.
        /// </summary>
        public string CursorState { get; set; }
        /// <remarks> Non binding. Revit versions to include or exclude are subject to change. </remarks>
        public RevitVersionFilter RevitVersionFilter { get; set; }
    }
}

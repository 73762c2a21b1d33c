using Autodesk.Http;
using System.Collections.Generic;

namespace Autodesk.C4R.Model.Client.DataContracts.ModelsPaginated
{
    /// <summary> 
    /// The response from Get <see cref="ModelV3"/>s endpoint.
    /// May contain pages of <see cref="ModelType.Local"/>, <see cref="ModelType.Central"/> and <see cref="ModelType.Skeletal"/> <see cref="Model"/>s.  
    /// </summary>
    public class GetAllModelsPaginatedResponse : RestResponse
    {
        /// <summary>
        /// Use Pagination.NextCursorState to request the next page.
        /// </summary>
        public PaginationInfo Pagination { get; set; }

        public IEnumerable<ModelV3> Results { get; set; }
    }
}

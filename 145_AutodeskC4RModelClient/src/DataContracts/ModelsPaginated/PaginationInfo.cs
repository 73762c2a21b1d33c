namespace Autodesk.C4R.Model.Client.DataContracts.ModelsPaginated
{
    /// <summary> 
    /// Stores Pagination information 
    /// </summary>
    public class PaginationInfo
    {
        /// <summary>
        /// The page size of the response
        /// </summary>
        public int Limit { get; set; }

        public string CursorState { get; set; }

        /// <summary>
        /// The value to send as CursorState in the next request.
        /// </summary>
        public string NextCursorState { get; set; }

        public string NextUrl { get; set; }
    }
}

namespace Autodesk.C4R.Versioning.Client.Entities
{
    using System.Collections.Generic;

    /// <summary>
    /// Pagination describes the page that the Results list holds.
    /// </summary>
    public class LinkedFilesInfo
    {
        /// <summary>
        /// Pagination info.
        /// </summary>
        public PaginationInfo Pagination { get; set; }

        /// <summary>
        /// Linked files.
        /// </summary>
        public List<FileInfo> Results { get; set; }
    }
}

namespace Autodesk.Revit.Issues.Management.ModelProvision.DTO
{
    /// <summary>
    /// Associated model entry; Error carries a per-model failure while the other fields stay as
    /// given.
    /// </summary>
    public class AssociatedModelDto
    {
        public string DisplayName { get; set; }

        /// <remarks>
        /// This can be a folder path or filename with version;<br/>
        /// FileName: 2025-04-23 13-13-55
        /// </remarks>
        public string? FolderPath { get; set; }

        /// <remarks>
        /// This is almost always empty string unless the document path on disk points to a folder rather than a file
        /// </remarks>
        public string? RelativePath { get; set; }

        public string? WorkspacePath { get; set; }

        public bool IsFolder { get; set; }

        public string? AccountId { get; set; }

        public string? ProjectId { get; set; }

        public string? ItemId { get; set; }

        public string? Region { get; set; }

        public string? Error { get; set; }
    }
}

namespace Autodesk.Revit.Issues.Management.ModelProvision.DTO
{
    /// <summary>
    /// Cloud model details; VersionNumber defaults to 0 when the source gives none.
    /// </summary>
    public class Model
    {
        public string? Id { get; set; }

        public string? AccountId { get; set; }

        public string? ProjectId { get; set; }

        /// <summary>
        /// This is the same as "attributes.displayName" in DM response
        /// </summary>
        public string? DisplayName { get; set; }

        /// <summary>
        /// This is Id in DM response
        /// </summary>
        public string? VersionUrn { get; set; }

        /// <summary>
        /// This is "versionNumber" in DM response   /   "attributes.extension.data.versionNumber" 
        /// </summary>
        public int VersionNumber { get; set; }

        /// <summary>
        /// This is "parent" in DM response
        /// </summary>
        public string? FolderUrn { get; set; }

        public string? LineageUrn { get; set; }

        /// <remarks>
        /// This is "attributes.displayName" in DM response
        /// </remarks>
        public string? FileName { get; set; }

        /// <summary>
        /// This is first few lines of "attributes.displayName" from DM response
        /// </summary>
        public string? FolderPath { get; set; }

        /// <summary>
        /// This is provided by the GraphQL API, and it is one of: "US", "AU", "EMEA" or "CA" (for the DM stuff, CA uses US)
        /// </summary>
        public string? Region { get; set; }
    }
}

/*
 * Mutable, serializable description of a model version: its identifiers, path, file name, version
 * number, parent and a deleted flag; every property is settable and unchecked.
 */
using System;

namespace Autodesk.Revit.Issues.Management.Forge.Entities
{
    [Serializable]
    public class ModelVersion
    {
        public string AccountId { get; set; }
        public string ProjectId { get; set; }
        public string ItemId { get; set; }
        public string VersionId { get; set; }
        public string FilePath { get; set; }
        public string FolderPath { get; set; }
        public string FileName { get; set; }
        public string VersionNumber { get; set; }
        public string ParentId { get; set; }
        public bool IsDeleted { get; set; }
    }
}

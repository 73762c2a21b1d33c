/*
 * Describes one model: its identity, name and path, last edit details, latest version, type,
 * deletion details, users, lineage links and last Revit version.
 */
using Autodesk.Http.Reflection;
using System;

namespace Autodesk.C4R.Model.Client.DataContracts
{
    public class Model
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public string LogicalPath { get; set; }

        public string LastUserEdited { get; set; }

        public DateTime LastTimeModified { get; set; }

        public int LatestVersion { get; set; }

        public ModelType ModelType { get; set; }

        /// <summary>
        /// DeletedTime and LastRevitVersion are nullable, so they can be absent, unlike
        /// LastTimeModified, which defaults to DateTime.MinValue.
        /// </summary>
        public DateTime? DeletedTime { get; set; }

        public string DeletedBy { get; set; }

        public string[] Users { get; set; }
        public string LineageURN { get; set; }
        public string ParentURN { get; set; }
        public int? LastRevitVersion { get; set; }
    }
}

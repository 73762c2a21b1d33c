/*
 * Mutable, serializable record of a version's display name, item URN, id and name.
 */
using System;

namespace Autodesk.Revit.Issues.Management.Forge.Entities
{
    [Serializable]
    public class Version
    {
        public string DisplayName { get; set; }
        public string ItemUrn { get; set; }
        public string Id { get; set; }
        public string Name { get; set; }
    }
}

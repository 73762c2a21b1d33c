// Stand-in for the vendor's generated coordination app (v1) client: ViewableMetadata, one viewable of a version.
using System;
using System.Collections.Generic;

namespace Autodesk.Nucleus.CoordinationApp.Entities.V1
{
    public class ViewableMetadata
    {
        public string ViewableGuid { get; set; }

        public string ViewableId { get; set; }

        public string ViewableName { get; set; }

        public bool IsRevitPhase { get; set; }
    }
}

// Stand-in for the vendor's generated coordination app (v1) client: TipBubbleMetadata, the viewables of one version.
using System;
using System.Collections.Generic;

namespace Autodesk.Nucleus.CoordinationApp.Entities.V1
{
    public class TipBubbleMetadata
    {
        public IEnumerable<ViewableMetadata> Viewables { get; set; }
    }
}

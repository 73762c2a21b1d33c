// Stand-in for the vendor's generated coordination app (v1) client: TipBubbleMetadataResponse, the viewables of each version.
using System;
using System.Collections.Generic;

namespace Autodesk.Nucleus.CoordinationApp.Entities.V1
{
    public class TipBubbleMetadataResponse
    {
        public IDictionary<string, TipBubbleMetadata> Data { get; set; } = new Dictionary<string, TipBubbleMetadata>();
    }
}

// Stand-in for the vendor's generated coordination app (v1) client: TipBubbleMetadataRequest, the versions whose viewables are asked for.
using System;
using System.Collections.Generic;

namespace Autodesk.Nucleus.CoordinationApp.Entities.V1
{
    public class TipBubbleMetadataRequest
    {
        public IEnumerable<string> VersionUrns { get; set; }
    }
}

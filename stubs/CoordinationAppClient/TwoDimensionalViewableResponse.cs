// Stand-in for the vendor's generated coordination app (v1) client: TwoDimensionalViewableResponse, the transforms of a 2D viewable.
using System;
using System.Collections.Generic;

namespace Autodesk.Nucleus.CoordinationApp.Entities.V1
{
    public class TwoDimensionalViewableResponse
    {
        public TwoDimensionalViewable Data { get; set; }
    }
}

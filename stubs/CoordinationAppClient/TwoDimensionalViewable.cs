// Stand-in for the vendor's generated coordination app (v1) client: TwoDimensionalViewable, the unit-to-page and page-to-model transforms of a 2D viewable.
using System;
using System.Collections.Generic;

namespace Autodesk.Nucleus.CoordinationApp.Entities.V1
{
    public class TwoDimensionalViewable
    {
        public IEnumerable<float> UnitToLmvPageTransform { get; set; }

        public IEnumerable<float> LmvPageToLocalTransform { get; set; }
    }
}

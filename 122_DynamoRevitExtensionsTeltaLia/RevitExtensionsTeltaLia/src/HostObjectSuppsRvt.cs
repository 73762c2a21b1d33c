using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace RevitExtensionsTeltaLia
{
    /// <summary>Helpers on a host element (floor, wall).</summary>
    public class HostObjectSuppsRvt
    {
        private readonly HostObject _hostObject;

        public HostObjectSuppsRvt(HostObject hostObject)
        {
            _hostObject = hostObject;
        }

        /// <summary>
        /// The element's own solids, before the openings and other elements that cut it are
        /// taken away (cuts are separate elements, so the element's geometry is uncut).
        /// </summary>
        public List<Solid> GetGeometryWithoutCutOuts()
        {
            var geometry = _hostObject?.get_Geometry(new Options { DetailLevel = ViewDetailLevel.Fine });
            if (geometry == null)
                return new List<Solid>();
            return Flatten(geometry).OfType<Solid>().Where(s => s.Faces.Size > 0).ToList();
        }

        private static IEnumerable<GeometryObject> Flatten(GeometryElement geometry)
        {
            foreach (var item in geometry)
            {
                if (item is GeometryInstance instance)
                {
                    foreach (var inner in Flatten(instance.GetInstanceGeometry()))
                        yield return inner;
                }
                else
                {
                    yield return item;
                }
            }
        }
    }
}

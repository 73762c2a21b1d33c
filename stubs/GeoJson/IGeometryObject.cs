// Stand-in for the GeoJSON object library: IGeometryObject, a feature's geometry.
namespace GeoJSON.Net.Geometry
{
    public interface IGeometryObject
    {
        GeoJSONObjectType Type { get; }
    }
}

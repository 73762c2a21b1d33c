// Stand-in for the CAD host's data-model API: AssetPropertyType, the value kinds of a rendering asset property.
namespace Autodesk.Revit.DB.Visual
{
    public enum AssetPropertyType
    {
        Unknown,
        Boolean,
        Enum,
        Integer,
        Float,
        Double,
        String300,
        Time,
        Double2,
        Double3,
        Double4,
        DoubleMatrix44,
        List,
        Asset,
        Reference,
        Distance,
        Double44,
        Float3,
        Longlong,
        ULonglong,
        UInt64,
        Int64,
        Properties
    }
}

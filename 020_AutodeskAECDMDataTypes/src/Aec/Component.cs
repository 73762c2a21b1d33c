/*
 * Static factory methods that mirror the component classes. Each method only forwards its argument
 * to the matching constructor, so all checks and type tagging happen in those constructors. The
 * nested Representation class groups the axis and body variants.
 */
using Autodesk.AECDM.DataTypes.Data;
using Autodesk.AECDM.DataTypes.Geometry.Curve;
using Autodesk.AECDM.DataTypes.Parameter;

namespace Autodesk.AECDM.DataTypes.Aec;

public static class Component
{
    public static AlternateIdentifiersComponent AlternateIdentifiers(IReadOnlyDictionary<string, Parameter.Parameter> identifiers) => new AlternateIdentifiersComponent(identifiers);

    public static GeometryComponent Geometry(IReadOnlyDictionary<string, Geometry.Piece> pieces) => new GeometryComponent(pieces);

    public static class Representation
    {
        public static AxisRepresentationComponent Axis(Curve curve) => new AxisRepresentationComponent(curve);

        public static BodyRepresentationComponent Body(IReadOnlyDictionary<string, Reference> formats) => new BodyRepresentationComponent(formats);

    }
}

/*
 * A transform carrying only its identity type id and no properties.
 */
namespace Autodesk.AECDM.DataTypes.Geometry
{
    public sealed class IdentityTransform : Transform
    {
        public IdentityTransform() : base("autodesk.geometry:transform.identity-1.0.0") { }
    }
}

/*
 * Wraps one null-checked data reference as a geometry instance, stored under the reference key.
 */
using Autodesk.AECDM.DataTypes.Data;
using Autodesk.AECDM.DataTypes.Utility;

namespace Autodesk.AECDM.DataTypes.Aec.Geometry;

using Constants;

public sealed class Instance : GenericComplexSingle
{
    public Instance(Reference reference)
        : base(TypeIds.Aec.Geometry.Instance)
    {
        reference.ThrowIfNull(nameof(reference));
        AddProperty(PropertyKeys.Reference, reference);
    }
}

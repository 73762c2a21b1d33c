/*
 * Builds the body-representation component. The dictionary of references is null-checked and
 * stored as a map whose element type id is the data reference id.
 */
using Autodesk.AECDM.DataTypes.Constants;
using Autodesk.AECDM.DataTypes.Utility;

namespace Autodesk.AECDM.DataTypes.Aec;
public sealed class BodyRepresentationComponent : GenericComplexSingle
{
    public BodyRepresentationComponent(IReadOnlyDictionary<string, Data.Reference> formats)
        : base(TypeIds.Aec.Component.Representation.Body)
    {
        formats.ThrowIfNull(nameof(formats));
        AddProperty(PropertyKeys.Formats, new GenericComplexMap<Data.Reference>(TypeIds.Data.Reference, formats));
    }
}

/*
 * Points at another object by its identifier, optionally narrowed by object type, revision and
 * target component. The string overload builds a bare reference from an id alone.
 */
using Autodesk.AECDM.DataTypes.Constants;
using Autodesk.AECDM.TraversalAPI;

namespace Autodesk.AECDM.DataTypes.Data;

public class Reference : Utility.GenericComplexSingle
{
    public Reference(Identifier identifier, string objectTypeId, string revisionId, string targetComponent)
        : base(TypeIds.Data.Reference)
    {
        if (identifier == null) { throw new ArgumentNullException(nameof(identifier)); }

        AddProperty(PropertyKeys.ObjectId, identifier);
        // Null and empty both count as absent, so only the qualifiers that are supplied become
        // properties; for example, Reference("x") yields just objectId.
        if (!string.IsNullOrEmpty(objectTypeId))
        {
            AddProperty(PropertyKeys.ObjectTypeId, new PrimitiveSingle<string>(objectTypeId));
        }
        if (!string.IsNullOrEmpty(revisionId))
        {
            AddProperty(PropertyKeys.RevisionId, new PrimitiveSingle<string>(revisionId));
        }
        if (!string.IsNullOrEmpty(targetComponent))
        {
            AddProperty(PropertyKeys.TargetComponent, new PrimitiveSingle<string>(targetComponent));
        }
    }

    public Reference(string id) : this(new Identifier(id, null), null, null, null) { }
}

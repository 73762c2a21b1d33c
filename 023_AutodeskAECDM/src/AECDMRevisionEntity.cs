/*
 * Wraps revision components in an entity, passing the base the fixed string "Revision" and null.
 */
using System.Collections.Generic;
using Autodesk.AECDM.TraversalAPI.Abstractions;

namespace Autodesk.AECDM;

public class AECDMRevisionEntity : EntityBase
{
    public AECDMRevisionEntity(IDictionary<string, ComplexSingleBase> components)
        : base(components, "Revision", null)
    {
    }
}

/*
 * Adds no behaviour to EntityBase: its one constructor forwards the components map and both id
 * strings unchanged.
 */
using System.Collections.Generic;
using Autodesk.AECDM.TraversalAPI.Abstractions;

namespace Autodesk.AECDM.DataTypes.Entities
{
    public class SubOrdinateEntity : EntityBase
    {
        public SubOrdinateEntity(IDictionary<string, ComplexSingleBase> components, string aecdmElementId, string originalId) 
            : base(components, aecdmElementId, originalId)
        {
        }
    }
}

/*
 * Nests an Identifier under a wrapper's value key and puts the wrapper under data. The constructor
 * takes scope first, while Identifier takes id first.
 */
using Autodesk.AECDM.DataTypes.Utility;

namespace Autodesk.AECDM.DataTypes.Revit.Parameter
{
    public sealed class RevitElementId : DataTypes.Parameter.Parameter
    {
        public RevitElementId(string scope, string id) : base("autodesk.revit.parameter:revitElementId-2.0.0")
        {
            var unsafeId = new GenericComplexSingle("autodesk.spec.data:identifier-1.0.0");
            unsafeId.AddProperty("value", new Data.Identifier(id, scope));

            AddProperty("data", unsafeId);
        }

    }
}

/*
 * Element kind with no data beyond its schema id.
 */
using Newtonsoft.Json;

namespace Autodesk.ExtendedProperties.Model
{
    public sealed class ItemReferenceElement : IElement
    {
        internal static readonly string SchemaIdStem = "autodesk.aec.repository_itemReferenceElement-1.";

        public sealed override string SchemaId {
            // Returns the stem plus "0.0" regardless of the init value, which is stored in the
            // base.
            get => SchemaIdStem + "0.0";
            init => base.SchemaId = value;
        }
        public override void AcceptVisitor(IElementVisitor visitor) => visitor.Visit(this);
    }
}

/*
 * Base for every element kind; AcceptVisitor dispatches to the visitor overload for the concrete
 * type.
 */
namespace Autodesk.ExtendedProperties.Model
{
    public abstract class IElement
    {
        public virtual string SchemaId { get; init; } = string.Empty;

        public abstract void AcceptVisitor(IElementVisitor visitor);
    }
}

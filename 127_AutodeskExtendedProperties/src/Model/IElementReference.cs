/*
 * Base for element reference kinds, carrying a schema id.
 */
namespace Autodesk.ExtendedProperties.Model
{
    public abstract class IElementReference
    {
        public virtual string SchemaId { get; init; } = string.Empty;
    }
}

/*
 * One Visit overload per element kind; a visitor must handle all four, including
 * UnsupportedElement.
 */
namespace Autodesk.ExtendedProperties.Model
{
    public abstract class IElementVisitor
    {
        public abstract void Visit(ExtendedPropertiesElement element);
        public abstract void Visit(ItemReferenceElement element);
        public abstract void Visit(PropertiesBindingElement element);
        public abstract void Visit(UnsupportedElement element);
    }
}

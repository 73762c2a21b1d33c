namespace Autodesk.ExtendedProperties.Model
{
    /// <summary>
    /// Fallback element for unrecognized schema ids; it still dispatches to its own Visit overload.
    /// </summary>
    public sealed class UnsupportedElement : IElement
    {
        public override void AcceptVisitor(IElementVisitor visitor) => visitor.Visit(this);
    }
}

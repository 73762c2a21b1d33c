namespace Autodesk.FCC.Abstractions
{
    /// <summary>
    /// A model element identified by Id; check Id.IsInvalid before using it.
    /// </summary>
    public interface IElement
    {
        IElementId Id { get; }

        /// <summary>
        /// The design option this element is a part of. If this element is not part of a design option, then null is returned.
        /// </summary>
        IElement? DesignOption { get; }
    }
}

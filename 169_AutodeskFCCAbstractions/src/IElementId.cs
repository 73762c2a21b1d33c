namespace Autodesk.FCC.Abstractions
{
    /// <summary>
    /// Unique identifier of an element or MEPSystem after it has been added to the document.
    /// </summary>
    public interface IElementId
    {
        /// <summary>
        /// Checks whether the unique ElementId is valid or not.
        /// </summary>
        bool IsInvalid { get; }
    }
}

namespace Autodesk.Revit.API.Wrappers.DB.DirectContext3D
{
    /// <summary>
    /// Static-style members of the position-only vertex format, exposed as an instance so callers
    /// can be given a test double.
    /// </summary>
    public interface IVertexPositionStatic
    {
        /// <summary>
        /// Returns the size in floats of this vertex format.
        /// </summary>
        int GetSizeInFloats();
    }
}

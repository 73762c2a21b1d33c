namespace Autodesk.ExtendedProperties.Model
{
    /// <summary>
    /// Fallback reference used when the schema id is not recognized.
    /// </summary>
    public sealed class UnsupportedElementReference : IElementReference
    {
    }
}

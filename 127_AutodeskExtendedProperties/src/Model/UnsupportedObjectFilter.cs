namespace Autodesk.ExtendedProperties.Model
{
    /// <summary>
    /// Fallback filter used when the schema id is not recognized or conversion fails.
    /// </summary>
    public sealed class UnsupportedObjectFilter : IObjectFilter
    {
    }
}

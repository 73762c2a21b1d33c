namespace Autodesk.ExtendedProperties.Model
{
    /// <summary>
    /// Fallback value for JSON that the value converter cannot map.
    /// </summary>
    public sealed class UnsupportedPropertyValue : IPropertyValue
    {
    }
}

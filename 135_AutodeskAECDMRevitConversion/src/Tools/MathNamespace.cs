namespace Autodesk.AECDM.Math
{
    /// <summary>
    /// The shared math namespace the conversion files import; they use nothing from it here.
    /// </summary>
    internal static class NamespaceAnchor
    {
    }
}

namespace Autodesk.AecDataService.Generated.Model
{
    /// <summary>
    /// The generated model namespace the writer imports; the models it uses live in
    /// Generated.Entities.
    /// </summary>
    internal static class NamespaceAnchor
    {
    }
}

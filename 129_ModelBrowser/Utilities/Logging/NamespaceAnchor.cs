namespace Autodesk.RevitApplicationHome.Utilities.Logging
{
    /// <summary>
    /// The namespace Autodesk.RevitApplicationHome.Utilities.Logging, which the add-in's files import but use nothing from yet.
    /// </summary>
    internal static class NamespaceAnchor
    {
    }
}

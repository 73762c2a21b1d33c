namespace Autodesk.Revit.Issues.Management.ModelProvision.Models;

/// <summary>
/// Placeholder: files import this namespace but use nothing from it.
/// </summary>
internal static class ModelsNamespace
{
}

/*
 * View preference object stored globally by UserDataPersister and shared across models.
 */
namespace Autodesk.Revit.Issues.Management.Persistence;

public class ViewSettings
{
    public bool AlwaysUseIssuesAddinView { get; set; }
}

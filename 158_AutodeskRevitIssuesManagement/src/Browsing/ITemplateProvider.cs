/*
 * Returns a template as a string, looked up by its name.
 */
namespace Autodesk.Revit.Issues.Management.Browsing;

public interface ITemplateProvider
{
    string LoadTemplate(string templateName);
}

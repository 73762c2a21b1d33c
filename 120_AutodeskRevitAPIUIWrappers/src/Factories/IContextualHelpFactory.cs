/*
 * Creates a contextual help wrapper from a help kind and a path.
 */
namespace Autodesk.Revit.APIUI.Wrappers.Factories
{
    public interface IContextualHelpFactory
    {
        IContextualHelp Create(ContextualHelpType helpType, string helpPath);
    }
}

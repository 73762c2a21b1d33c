/*
 * Lists the kinds of source a contextual help entry can point to.
 */
namespace Autodesk.Revit.APIUI.Wrappers
{
    public enum ContextualHelpType
    {
        None,
        ContextId,
        Url,
        ChmFile
    }
}

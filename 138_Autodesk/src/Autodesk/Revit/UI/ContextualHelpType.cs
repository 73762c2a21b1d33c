using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    /// <summary>
    /// Describes the types of contextual help.
    /// ContextId: Revit Help Topic ID
    /// Url: address of a help page
    /// ChmFile: compiled help file
    /// </summary>
    public enum ContextualHelpType
    {
        /// <summary>
        /// None is the default value, meaning no help is attached.
        /// </summary>
        None,
        ContextId,
        Url,
        ChmFile,
        OnlineHelp,
    }
}

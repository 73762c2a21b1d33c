using Autodesk.Extensions;
using Autodesk.Revit.Addin.Support.Model;
using Autodesk.Revit.APIUI.Wrappers;
using Autodesk.Revit.APIUI.Wrappers.Factories;

namespace Autodesk.Revit.Addin.Support;

/// <summary>
/// Opens the host's help at a context id through the host's contextual help.
/// </summary>
public class HelpLauncher : IHelpLauncher
{
    private readonly IContextualHelpFactory _contextualHelpFactory;

    public HelpLauncher(IContextualHelpFactory contextualHelpFactory)
    {
        Check.IsNotNull(contextualHelpFactory);
        _contextualHelpFactory = contextualHelpFactory;
    }

    /// <inheritdoc />
    public void Launch(string helpContextId)
    {
        Check.IsNotNullOrWhitespace(helpContextId);
        _contextualHelpFactory.Create(ContextualHelpType.ContextId, helpContextId).Launch();
    }
}

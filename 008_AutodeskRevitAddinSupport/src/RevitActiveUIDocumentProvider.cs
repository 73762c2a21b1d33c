using Autodesk.Extensions;
using Autodesk.Revit.APIUI.Wrappers;

namespace Autodesk.Revit.Addin.Support;

/// <summary>
/// The active UI document of the current UI application; null when there is no current
/// application or no document is open.
/// </summary>
public class RevitActiveUIDocumentProvider : IRevitActiveUIDocumentProvider
{
    private readonly IRevitCurrentUIApplicationProvider _applicationProvider;

    public RevitActiveUIDocumentProvider(IRevitCurrentUIApplicationProvider applicationProvider)
    {
        Check.IsNotNull(applicationProvider);
        _applicationProvider = applicationProvider;
    }

    /// <inheritdoc />
    public IUIDocument Active => _applicationProvider.Current?.ActiveUIDocument;
}

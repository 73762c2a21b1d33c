using Autodesk.Extensions;
using System.Runtime.InteropServices;

namespace Autodesk.Revit.Issues.Management.Browsing.WV2;

/// <summary>
/// Provides functionality for the addin.
/// </summary>
[ClassInterface(ClassInterfaceType.AutoDual)]
[ComVisible(true)]
public class AddinInformationHostObject : IAddinInformationHostObject
{
    #region State

    private readonly IShowDialogHostObjectImpl _impl;

    #endregion

    #region Construction

    /// <summary>
    /// Initializes a new instance of the <see cref="AddinInformationHostObject"/> class.
    /// </summary>
    /// <param name="impl">Provides the common functionality for this objects.</param>
    public AddinInformationHostObject(IShowDialogHostObjectImpl impl)
    {
        Check.IsNotNull(impl, nameof(impl));
        _impl = impl;
    }

    /// <summary>
    /// Shows the help dialog.
    /// </summary>
    /// <param name="helpId">The id of the help page.</param>
    public void ShowHelp(string helpId)
    {
        // Forwards the id as given; a null id reaches the help request unchanged.
        _impl.ShowHelp(helpId);
    }

    /// <summary>
    /// Shows the about dialog.
    /// </summary>
    public void ShowAbout()
    {
        _impl.ShowAbout();
    }

    #endregion
}

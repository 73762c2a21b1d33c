using Autodesk.Extensions;
using System.Runtime.InteropServices;

namespace Autodesk.Revit.Issues.Management.Browsing.WV2;

/// <summary>
/// Provides methods to be called from the java script
/// </summary>
[ClassInterface(ClassInterfaceType.AutoDual)]
[ComVisible(true)]
public class NewBrowserHostObject : INewBrowserHostObject
{
    #region State

    private readonly ISharedHostObjectImpl _impl;

    #endregion

    #region Construction

    /// <summary>
    /// Initializes a new instance of the <see cref="NewBrowserHostObject"/> class.
    /// </summary>
    /// <param name="impl">The impl.</param>
    public NewBrowserHostObject(ISharedHostObjectImpl impl)
    {
        Check.IsNotNull(impl, nameof(impl));
        _impl = impl;
    }

    #endregion

    #region INewBrowserWebContract
    /// <inheritdoc/>
    public void OpenInBrowser(string url, bool? sign)
    {
        // A missing url or missing sign flag ends the call quietly, since page script may omit
        // either argument.
        if (url == null || sign is not bool signValue)
        {
            return;
        }

        _impl.OpenInBrowser(url, signValue);
    }
    #endregion
}

using Autodesk.Extensions;
using System.Runtime.InteropServices;

namespace Autodesk.Revit.Issues.Management.Browsing.WV2;

/// <summary>
/// Gets the global settings.
/// </summary>
[ClassInterface(ClassInterfaceType.AutoDual)]
[ComVisible(true)]
public class GlobalSettingsHostObject : IGlobalSettingsHostObject
{ 
    private readonly ISharedHostObjectImpl _impl;

    /// <summary>
    /// Initializes a new instance of the <see cref="GlobalSettingsHostObject"/> class.
    /// </summary>
    /// <param name="impl">The implementation.</param>
    public GlobalSettingsHostObject(ISharedHostObjectImpl impl)
    {
        Check.IsNotNull(impl, nameof(impl));
        _impl = impl;
    }
}

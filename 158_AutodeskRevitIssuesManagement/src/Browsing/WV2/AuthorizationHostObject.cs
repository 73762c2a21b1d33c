using Autodesk.Extensions;
using Autodesk.Revit.Addin.Support;
using Autodesk.Revit.Issues.Management.Sso;
using System.Runtime.InteropServices;

namespace Autodesk.Revit.Issues.Management.Browsing.WV2;

/// <summary>
/// Provides OAuth2 authentication.
/// </summary>
[ClassInterface(ClassInterfaceType.AutoDual)]
[ComVisible(true)]
public class AuthorizationHostObject : IAuthorizationHostObject
{
    private readonly IRevitSso _sso;
    private readonly IRevitEnvironmentProvider _revitEnvironment;

    /// <summary>
    /// Initializes a new instance of the <see cref="AuthorizationHostObject"/> class.
    /// </summary>
    /// <param name="sso">The single sign on provider.</param>
    /// <param name="revitEnvironment">The current Revit environment</param>
    public AuthorizationHostObject(IRevitSso sso, 
        IRevitEnvironmentProvider revitEnvironment)
    {
        Check.IsNotNull(sso, nameof(sso));
        Check.IsNotNull(revitEnvironment, nameof(revitEnvironment));

        _sso = sso;
        _revitEnvironment = revitEnvironment;
    }

    /// <inheritdoc/>
    public bool IsFedRampEnv => _revitEnvironment.IsFedRamp;

    /// <inheritdoc/>
    public bool IsLoggedIn => _sso.IsLoggedIn;

    /// <inheritdoc/>
    public string OAuthToken => _sso.GetToken();

    /// <inheritdoc/>
    public bool SignIn() => _sso.SignIn();
}

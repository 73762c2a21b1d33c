using Autodesk.Extensions;
using Autodesk.Revit.SSONETUI.Wrappers;

namespace Autodesk.Revit.Addin.Support;

/// <summary>
/// A provider for looking at the current Revit environment
/// </summary>
public class RevitEnvironmentProvider : IRevitEnvironmentProvider
{
    /// <summary>
    /// Constructs the provider from AdWebServicesBase singleton
    /// </summary>
    /// <param name="adWebServicesBase">The web classes</param>
    public RevitEnvironmentProvider(IAdWebServicesBase adWebServicesBase)
    {
        Check.IsNotNull(adWebServicesBase, nameof(adWebServicesBase));
        _baseSso = adWebServicesBase;
    }

    private readonly IAdWebServicesBase _baseSso;

    /// <inheritdoc/>
    /// <remarks>Staging is detected if the exchange URL is for a staging store and contains "staging", otherwise it is considered Production</remarks>
    public RevitEnvironment Current
    {
        get
        {
            var exchangeUrl = _baseSso.GetExchangeUrl();
            // The URL is read again on every access, and a null URL counts as Production.
            return exchangeUrl?.Contains("staging") == true
                ? RevitEnvironment.Staging
                : RevitEnvironment.Production;
        }
    }

    private const string FedRampEnvironment = "Federal_US";

    /// <inheritdoc/>
    /// <remarks>This detects FedRAMP by testing if the environment is Federal_US</remarks>
    public bool IsFedRamp
    {
        get
        {
            var environment = _baseSso.GetEnvironment();
            // The comparison is ordinal and case-sensitive, and a null environment gives false.
            return environment == FedRampEnvironment;
        }
    }
}

using System.Diagnostics.CodeAnalysis;
using Autodesk.Extensions;
using Autodesk.Revit.Addin.Support;
using Autodesk.Revit.APIUI.Wrappers;
using Autodesk.Revit.Issues.Management.Configuration;
using Autodesk.Revit.Issues.Management.UI;
using Microsoft.Extensions.Options;

namespace Autodesk.Revit.Issues.Management.Eventing.LaunchInformation;

[SuppressMessage("Style", "IDE0060:Remove unused parameter", Justification = "<Pending>")]
[ExcludeFromCodeCoverage(Justification = "Revit entry point")]
public class LaunchInformationHandler : BaseRequestHandler
{
    /// <summary>
    /// The width of the dialog box shown when the handler is executed.
    /// </summary>
    private const int DialogWidth = 400;

    /// <summary>
    /// The height of the dialog box shown when the handler is executed.
    /// </summary>
    private const int DialogHeight = 275;

    /// <summary>
    /// The request only gates execution; none of its members are read here.
    /// </summary>
    private readonly LaunchInformationRequest _request;

    /// <summary>
    /// The AddinVersionProvider instance.
    /// </summary>
    private readonly IAddinInformationProvider _versionProvider;

    /// <summary>
    /// The startup options passed in from the configuration. Used to decide whether to show debug tools
    /// </summary>
    private readonly StartupOptions _startupOptions;

    /// <summary>
    /// The image helper instance.
    /// </summary>
    private readonly IImageHelper _imageHelper;

    public LaunchInformationHandler(IOptions<StartupOptions> startupOptions,
        LaunchInformationRequest request,
        IAddinInformationProvider addinVersionProvider,
        IImageHelper imageHelper)
    {
        // Version provider and request are not checked, so a null request makes Execute a no-op
        // rather than failing here.
        Check.IsNotNull(startupOptions, nameof(startupOptions));
        Check.IsNotNull(startupOptions.Value, nameof(startupOptions.Value));
        Check.IsNotNull(imageHelper, nameof(imageHelper));

        _startupOptions = startupOptions.Value;
        _request = request;
        _versionProvider = addinVersionProvider;
        _imageHelper = imageHelper;
    }

    /// <summary>
    /// Does nothing when no request was supplied; otherwise blocks on a modal dialog until the user
    /// closes it.
    /// </summary>
    public override void Execute(IUIApplication uiApplication)
    {
        if (_request == null)
        {
            return;
        }

        // Size is fixed at 400 by 275, and the startup options decide whether debug tools appear.
        var dialog = new InformationDialog(_versionProvider, _startupOptions, _imageHelper)
        {
            Width = DialogWidth,
            Height = DialogHeight
        };

        dialog.ShowDialog();
    }
}

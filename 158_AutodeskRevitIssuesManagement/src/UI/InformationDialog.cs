/*
 * Code-behind for the about dialog. After the XAML components load, it fills the title and labels
 * from localized resources and the add-in file version. The environment override labels are
 * visible only when the startup options turn overriding on. The logo is loaded from beside the
 * add-in assembly, and the button click handler closes the window.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using Autodesk.Extensions;
using Autodesk.Revit.Addin.Support;
using Autodesk.Revit.Issues.Management.Configuration;
using Autodesk.Revit.Issues.Management.Localization;

namespace Autodesk.Revit.Issues.Management.UI;

/// <summary>
/// Interaction logic for InformationDialog.xaml
/// </summary>
[ExcludeFromCodeCoverage]
public partial class InformationDialog
{
    public InformationDialog(IAddinInformationProvider addinVersionProvider, StartupOptions startupOptions, IImageHelper imageHelper)
    {
        Check.IsNotNull(addinVersionProvider, nameof(addinVersionProvider));
        Check.IsNotNull(startupOptions, nameof(startupOptions));
        Check.IsNotNull(imageHelper, nameof(imageHelper));

        // Must run before any label is touched, because the labels are created by the XAML
        // initialization.
        InitializeComponent();

        var version = addinVersionProvider.FileVersion;
        // Hidden rather than Collapsed, so the two environment labels keep their layout space when
        // they are not shown.
        var visibility = startupOptions.OverrideEnvironment ? Visibility.Visible : Visibility.Hidden;

        Title = AddinResources.AboutDialogTitle;
        PluginNameLabel.Content = AddinResources.AboutDialogPluginNameLabel;
        VersionLabel.Content = AddinResources.AboutDialogVersionLabel + @": " + version;
        UiEnvironmentLabel.Content = AddinResources.AboutDialogUiEnvironmentLabel + @": " + startupOptions.EnvironmentUIOverride;
        UiEnvironmentLabel.Visibility = visibility;
        DataEnvironmentLabel.Content = AddinResources.AboutDialogDataEnvironmentLabel + @": " + startupOptions.EnvironmentDataOverride;
        DataEnvironmentLabel.Visibility = visibility;

        // The logo file is resolved relative to this assembly's location on disk.
        var addinAssemblyPath = GetType().Assembly.Location;
        var imageSource = imageHelper.GetImage("Logo-About.png", addinAssemblyPath);
        AboutLogo.Source = imageSource;
    }

    private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
    {
        Close();
    }
}

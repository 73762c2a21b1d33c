/*
 * Adds a debug ribbon button to Revit at startup, but only when AECDMTransmitterDBApi reports that
 * keeping the local payload is enabled. Otherwise startup succeeds without adding any UI. The
 * button points at this assembly and at PublishCommand's full type name, so Revit loads and runs
 * that command when the button is clicked. Its icon comes from an embedded PNG resource, and a
 * missing resource leaves the image null.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Media.Imaging;
using Autodesk.Revit.UI;

namespace Autodesk.Revit.AECDMTransmitter.UI;

public class AECDMTransmitterUiApplication : IExternalApplication
{
    public Result OnShutdown(UIControlledApplication application)
    {
        return Result.Succeeded;
    }

    public Result OnStartup(UIControlledApplication application)
    {
        var keepAecdms = AECDMTransmitterDBApi.IsKeepAECDMTransmitterLocalPayloadEnabled();
        if (!keepAecdms)
        {
            return Result.Succeeded;
        }

        // Create the single Transmitter Ribbon Panel
        RibbonPanel panel = application.CreateRibbonPanel("AECDM Transmitter");

        PushButtonData button = new(
            "AecdmTransmitterDebugTool",
            "AECDM DebugTool",
            Assembly.GetExecutingAssembly().Location,
            typeof(PublishCommand).FullName);
        var icon = LoadRibbonIcon();
        button.Image = icon;
        button.LargeImage = icon;

        // Add it to the ribbon
        panel.AddItem(button);

        return Result.Succeeded;
    }

    private static BitmapImage LoadRibbonIcon()
    {
        Assembly assembly = Assembly.GetExecutingAssembly();
        // The suffix match is case-insensitive, so any namespace prefix in the manifest resource
        // name is ignored, and the first match wins.
        string resourceName = assembly.GetManifestResourceNames()
            .FirstOrDefault(name => name.EndsWith("AecdmDebugTool.png",
                StringComparison.OrdinalIgnoreCase));
        if (resourceName == null)
        {
            return null;
        }

        using Stream stream = assembly.GetManifestResourceStream(resourceName);
        if (stream == null)
        {
            return null;
        }

        BitmapImage bitmap = new();
        bitmap.BeginInit();
        // OnLoad decodes the whole stream during EndInit, which is required because the using
        // declaration disposes the stream when the method returns.
        bitmap.CacheOption = BitmapCacheOption.OnLoad;
        bitmap.StreamSource = stream;
        bitmap.EndInit();
        // Freezing makes the bitmap read-only and usable from other threads.
        bitmap.Freeze();
        return bitmap;
    }
}

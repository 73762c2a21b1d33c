/*
 * Opens a cloud-hosted Revit model when Revit runs this handler for an external event, and reports
 * the outcome to a thread waiting elsewhere. A caller stores the target with SetCloudModel, raises
 * the event, blocks in WaitForCompletion and then reads GetResult; _result and _completionEvent
 * are the state shared between that caller and Revit's thread. Execute checks the identity's
 * fields, makes sure the user is signed in, resolves the region, builds the cloud path, opens and
 * activates the document and brings the main window forward. The result is "True" on success and
 * otherwise a readable failure message.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Threading;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.Addin.FormaOpenIn;

public class OpenCloudModelEventHandler : IExternalEventHandler
{
    private CloudModelIdentity _cloudModel;
    private readonly ManualResetEventSlim _completionEvent = new(false);
    private string _result;
    private const int SW_RESTORE = 9;

    [DllImport("user32.dll")]
    private static extern bool SetForegroundWindow(IntPtr hWnd);

    [DllImport("user32.dll")]
    private static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

    /// <summary>
    /// Resetting here keeps a completion signalled by an earlier run from making the next wait
    /// return at once.
    /// </summary>
    public void SetCloudModel(CloudModelIdentity cloudModel)
    {
        _cloudModel = cloudModel;
        _completionEvent.Reset();
    }

    public bool WaitForCompletion(TimeSpan timeout)
    {
        return _completionEvent.Wait(timeout);
    }

    public string GetResult()
    {
        // Falls back to "No result" when Execute has never assigned a result.
        return _result ?? "No result";
    }

    public void Execute(UIApplication app)
    {
        try
        {
            if (_cloudModel == null)
            {
                _result = "No cloud model specified";
                return;
            }

            string region = _cloudModel.Region;
            string accProjectId = _cloudModel.AccProjectId;
            string modelAccFileUrn = _cloudModel.ModelAccFileUrn;
            string accHubId = _cloudModel.AccHubId;
            
            if (string.IsNullOrEmpty(accProjectId))
            {
                _result = "No ACC project ID specified in cloud model";
                return;
            }

            if (string.IsNullOrEmpty(modelAccFileUrn))
            {
                _result = "No model ACC file URN specified in cloud model";
                return;
            }

            // Check authentication and prompt for login if needed
            var authService = AdWebServicesBase.GetInstance();
            if (authService == null)
            {
                _result = "Authentication service not available";
                return;
            }

            // Sign-in is prompted only when the session is missing or expired; a declined or
            // failed login ends the run with a message.
            if (!authService.IsLoggedIn() || authService.IsLoginExpired())
            {
                var authServiceUI = AdWebServicesBaseUI.GetInstance();
                if (authServiceUI == null || !authServiceUI.Login())
                {
                    _result = "User authentication required. Please sign in to open cloud models.";
                    return;
                }
            }

            // A region derived from the hub ID takes precedence over the stored Region; the stored
            // Region is used only when the hub ID yields none or is absent, and having neither is
            // an error.
            if (!string.IsNullOrEmpty(accHubId))
            {
                string regionFromHubId = Util.GetRegionFromHubId(accHubId);
                if (!string.IsNullOrEmpty(regionFromHubId))
                {
                    region = regionFromHubId;
                }
                else if (string.IsNullOrEmpty(region))
                {
                    _result = "Unable to determine region from hub ID";
                    return;
                }
            }
            else if (string.IsNullOrEmpty(region))
            {
                _result = "No hub ID or region specified in cloud model";
                return;
            }

            var normalizedProjectId = accProjectId;
            // Strips a leading "b." before the path is built, e.g. "b.1234" becomes "1234".
            if (normalizedProjectId.StartsWith("b."))
            {
                normalizedProjectId = normalizedProjectId.Substring(2);
            }

            var revitCloudPath = Util.GetRevitCloudModelPath(region, normalizedProjectId, modelAccFileUrn);
            if (revitCloudPath == null)
            {
                _result = "Failed to get Revit cloud model path from scenario data";
                return;
            }

            // A null document is reported as a failure message rather than thrown.
            var doc = app.OpenAndActivateDocument(revitCloudPath, new OpenOptions(), false);

            if (doc != null)
            {
                BringToForeground();
                _result = "True";
            }
            else
            {
                _result = "Failed to open document";
            }
        }
        catch (Exception ex)
        {
            _result = $"Error: {ex.Message}";
        }
        finally
        {
            // Runs on every path, including the early returns and exceptions above, so a caller in
            // WaitForCompletion is released as soon as Execute ends.
            _completionEvent.Set();
        }
    }

    public string GetName()
    {
        return "FormaOpenIn_OpenCloudModel";
    }

    /// <summary>
    /// Focus changes are best effort; any failure is ignored and does not change the outcome, which
    /// is set to "True" right after this call.
    /// </summary>
    private void BringToForeground()
    {
        try
        {
            IntPtr mainWindowHandle = Process.GetCurrentProcess().MainWindowHandle;
            if (mainWindowHandle != IntPtr.Zero)
            {
                SetForegroundWindow(mainWindowHandle);
                // SW_RESTORE asks Windows to restore the window if it is minimized.
                ShowWindow(mainWindowHandle, SW_RESTORE);
            }
        }
        catch
        {
        }
    }
}

namespace Autodesk.UI.Windows.WebOnDesktop.Controls;

/// <summary>
/// Browser-neutral process failure family.
/// </summary>
public enum BrowserProcessFailedKind
{
    /// <summary>
    /// Members have no explicit values, so adding one in the middle changes the numbers of those
    /// after it.
    /// </summary>
    BrowserProcessExited,
    RenderProcessExited,
    RenderProcessUnresponsive,
    FrameRenderProcessExited,
    GpuProcessExited,
    UtilityProcessExited,
    Crashed,
    /// <summary>
    /// Kept last as the fallback for kinds the platform reports that map to no other member.
    /// </summary>
    Unknown
}

/// <summary>
/// Reports a browser child process that crashed, exited or stopped responding.
/// </summary>
public class ProcessFailedEventArgs : EventArgs
{
    public BrowserProcessFailedKind ProcessFailedKind { get; }

    public string? ProcessDescription { get; }

    /// <summary>
    /// Zero when no exit code was supplied, for example for an unresponsive process.
    /// </summary>
    public int ExitCode { get; }

    // Set this to true to cancel the implementation's default behavior.
    public bool Handled { get; set; }

    /// <summary>
    /// The description and exit code are optional because not every failure kind has them.
    /// </summary>
    public ProcessFailedEventArgs(BrowserProcessFailedKind processFailedKind, string? processDescription = null, int exitCode = 0)
    {
        ProcessFailedKind = processFailedKind;
        ProcessDescription = processDescription;
        ExitCode = exitCode;
        Handled = false; // no default action normally.
    }
}

namespace Autodesk.Revit.GeneratedUi.Dialogs;

/// <summary>
/// The results the dialogs close with, as the host reads a dialog's result.
/// </summary>
internal static class DialogResult
{
    public const int Cancel = 0;
    public const int Ok = 1;
}

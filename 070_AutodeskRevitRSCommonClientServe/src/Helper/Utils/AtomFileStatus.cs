namespace Autodesk.Revit.RS.Common.ClientServer.Helper.Utils
{
    /// <summary>
    /// How an atomic file write ended: written, or rolled back to the saved copy (or not).
    /// </summary>
    public enum AtomFileStatus
    {
        Success,
        RestoreSuccess,
        RestoreFailed
    }
}

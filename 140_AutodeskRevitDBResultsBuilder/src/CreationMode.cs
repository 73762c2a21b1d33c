namespace Autodesk.Revit.DB.ResultsBuilder
{
    /// <summary>
    /// How a package builder writes its package: new, updating an existing one, or updating only when it exists.
    /// </summary>
    public enum CreationMode
    {
        modeUnknown,
        modeCreate,
        modeUpdate,
        modeUpdateIfExists
    }
}

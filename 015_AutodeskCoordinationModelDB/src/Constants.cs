namespace Autodesk.CoordinationModelDB
{
    /// <summary>
    /// Values the add-in is known by.
    /// </summary>
    internal static class Constants
    {
        /// <summary>The add-in id of the coordination-model DB application (its manifest's AddInId).</summary>
        public const string AppId = "5C3B6F2A-1D47-4E8B-9A06-2F7E41C8D935";
    }
}

namespace Autodesk.CoordinationModelDB.ForgeUtils
{
    /// <summary>
    /// A derivative file to download: its urn, the path it takes in the local copy, and the model
    /// view it belongs to.
    /// </summary>
    public class DerivativeResourceInfo
    {
        public string Urn { get; set; }
        public string LocalFileName { get; set; }
        public string ViewableName { get; set; }
    }
}

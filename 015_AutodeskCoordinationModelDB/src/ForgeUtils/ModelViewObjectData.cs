namespace Autodesk.CoordinationModelDB.ForgeUtils
{
    /// <summary>
    /// An object of a cloud model view's object tree: its viewer id, external id, name and
    /// category.
    /// </summary>
    public class ModelViewObjectData
    {
        public long ObjectId { get; set; }
        public string ExternalId { get; set; }
        public string Name { get; set; }
        public string Category { get; set; }
    }
}

namespace Autodesk.CoordinationModelDB
{
    /// <summary>
    /// Where a coordination model link's data lives.
    /// </summary>
    public enum LinkType
    {
        Local,
        Cloud
    }
}

namespace Autodesk.CoordinationModelDB.ForgeUtils
{
    /// <summary>
    /// Project helpers of the cloud coordination-model server.
    /// </summary>
    public static class BIM360ProjectHelper
    {
    }
}

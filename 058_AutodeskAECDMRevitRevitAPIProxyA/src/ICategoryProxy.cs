namespace Autodesk.AECDM.Revit.RevitAPIProxy.Abstractions
{
    /// <summary>
    /// Interface for Built-in Category
    /// </summary>
    public interface ICategoryProxy
    {
        /// <summary>
        /// Get the Id of the category
        /// </summary>
        long? GetId();

        /// <summary>
        /// Get the Built-in Category Type ID for BuiltInCategory
        /// </summary>
        string GetBuiltInCategoryTypeId();
    }
}

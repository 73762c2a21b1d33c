namespace Autodesk.Revit.API.Wrappers.DB.ExtensibleStorage
{
    /// <summary>
    /// This is an adapter for <see cref="Autodesk.Revit.DB.ExtensibleStorage.Field"/>
    /// </summary>
    public interface IField
        : IRevitAdapter
    {
        /// <summary>
        /// The name of the field within its schema.
        /// </summary>
        string FieldName
        {
            get;
        }
    }
}

using System;

namespace Autodesk.Revit.API.Wrappers.DB.ExtensibleStorage
{
    public interface IEntity
        : IRevitAdapter
    {
        /// <summary>
        /// Reads a field value; FieldType must match the type the field was declared with.
        /// </summary>
        FieldType Get<FieldType>(IField field);
        /// <summary>
        /// Writes by field name rather than IField, unlike Get.
        /// </summary>
        void Set<FieldType>(string fieldName, FieldType value);

        /// <summary>
        /// Provides the GUID of the owning Schema.
        /// </summary>
        Guid SchemaGUID
        {
            get;
        }
    }
}

using System;

namespace Autodesk.AECDM.DataConverter
{
    internal static class Utility
    {
        public static String GenerateSchemaNameFromTypeid(String typeid)
        {
            // example of typeid: autodesk.revit.parameter:materialId-1.1.0
            // return the string between the first ':' and the first '-'. 
            int colonIndex = typeid.IndexOf(':');
            // Only a colon that comes before the first hyphen counts;
            // "autodesk.revit.parameter:materialId-1.1.0" gives "materialId".
            int firstHyphenIndex = typeid.IndexOf('-');
            if (colonIndex != -1 && firstHyphenIndex != -1 && colonIndex < firstHyphenIndex)
            {
                return typeid.Substring(colonIndex + 1, firstHyphenIndex - colonIndex - 1);
            }
            // Without a colon before a hyphen the type id is returned unchanged.
            return typeid;
        }

        /// <summary>
        /// Resolve a component provider's type id into the key used to index its data within a component in OPF.
        /// </summary>
        /// <param name="typeid">A component provider's type id.</param>
        /// <returns>A schema name.</returns>
        public static String GenerateComponentKeyForTypeidInPayloadFile(String typeid)
        {
            // For "autodesk.revit.parameter:identity.type-1.0.0" the schema name is
            // "identity.type" and the key below becomes "type".
            String schemaName = GenerateSchemaNameFromTypeid(typeid);

            // an extention id typically has format "vendor.property.version", e.g. "autodesk.revit.parameter", 
            // but in a .opf payload, the schema name is simply "property.version", e.g. "revit.parameter". 
            int firstDotIndex = schemaName.IndexOf('.');
            // A schema name with no dot is used as the key as it stands.
            if (firstDotIndex != -1)
            {
                return schemaName.Substring(firstDotIndex + 1);
            }
            return schemaName;
        }
    }
}

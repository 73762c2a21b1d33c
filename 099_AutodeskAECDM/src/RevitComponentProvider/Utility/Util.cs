namespace Autodesk.AECDM.RevitComponentProvider.Utility
{
    internal static class Util
    {
        /// <summary>
        /// The key a component or parameter is stored under: the schema name between the first ':'
        /// and the first '-', without its first dotted segment. For example
        /// "autodesk.revit.parameter:parameter.elemName-2.0.0" gives "elemName"; a typeid without
        /// that shape is used as it is.
        /// </summary>
        public static string GenerateComponentKeyForTypeidInPayloadFile(string typeid)
        {
            var schemaName = typeid;
            int colonIndex = typeid.IndexOf(':');
            int firstHyphenIndex = typeid.IndexOf('-');
            if (colonIndex != -1 && firstHyphenIndex != -1 && colonIndex < firstHyphenIndex)
            {
                schemaName = typeid.Substring(colonIndex + 1, firstHyphenIndex - colonIndex - 1);
            }

            int firstDotIndex = schemaName.IndexOf('.');
            return firstDotIndex != -1 ? schemaName.Substring(firstDotIndex + 1) : schemaName;
        }
    }
}

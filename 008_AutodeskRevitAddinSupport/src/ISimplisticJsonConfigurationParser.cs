/*
 * Declares turning a JSON stream into a flat string-to-string dictionary.
 */
using System.Collections.Generic;
using System.IO;

namespace Autodesk.Revit.Addin.Support
{
    public interface ISimplisticJsonConfigurationParser
    {
        IDictionary<string, string> ParseJson(Stream stream);
    }
}

using System.Collections.Generic;

namespace Autodesk.Nucleus.Index.Entities.V2.CustomProperties
{
    /// <summary>
    /// The custom property values present on one object, keyed by property id ("p" or "c" and
    /// eight hex digits); it reads and writes as a plain JSON object.
    /// </summary>
    public class CustomPropValues : Dictionary<string, object>
    {
    }
}

using Newtonsoft.Json;
using System.Collections.Generic;

namespace Autodesk.ExtendedProperties.Model
{
    /// <summary>
    /// String-keyed dictionary with no extra members.
    /// </summary>
    public sealed class Map<T> : Dictionary<string, T>
    {
    }
}

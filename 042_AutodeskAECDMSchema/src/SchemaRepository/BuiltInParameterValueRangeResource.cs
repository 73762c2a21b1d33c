using System.IO;
using System.Collections.Generic;
using System.Reflection;

using Newtonsoft.Json;

namespace Autodesk.AECDM.Schema.SchemaRepository
{
    /// <summary>
    ///  this class is to provide the value ranges for built-in parameters.
    ///
    ///  For one particular built-in parameter which has limited value range,
    ///  if either bool(FromBottom, FromTop) in TypeIdConstraintRange is true, the value is limited within the range.
    ///  
    ///  For Example:
    ///     abc: {
    ///         IntRange: {
    ///             FromBottom: true,
    ///             BottomBoundary: 10,
    ///             FromTop: false,
    ///             TopBoundary: 0
    ///          }
    ///     }
    ///     10 <= abc value
    ///     
    /// </summary>
    internal class BuiltinParameterValueRangeResource
    {
        private readonly Dictionary<string, ParameterValueRange> _valueRanges;

        /// <summary>
        /// One shared instance; the embedded json is read once on first use.
        /// </summary>
        private static readonly System.Lazy<BuiltinParameterValueRangeResource> lazyInstance = new System.Lazy<BuiltinParameterValueRangeResource>(() => {
            return new BuiltinParameterValueRangeResource();
        });
        public static BuiltinParameterValueRangeResource GetInstance()
        {
           return lazyInstance.Value;
        }

        private BuiltinParameterValueRangeResource()
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            // The resource name is built from the assembly name, so renaming the assembly changes
            // the lookup.
            string jsonFile = assembly.GetName().Name + ".Properties.revit_built-in_param_value_ranges.json";
            using (Stream stream = assembly.GetManifestResourceStream(jsonFile))
            {
                using (var reader = new StreamReader(stream))
                {
                    // Revit provides a json which contains the parameter value ranges.
                    var json = reader.ReadToEnd();
                    // The json maps each typeId to its value range.
                    _valueRanges = JsonConvert.DeserializeObject<Dictionary<string, ParameterValueRange>>(json);
                }
            }
        }

        public bool HasRange(string typeId)
        {
            return _valueRanges.ContainsKey(typeId);
        }

        public ParameterValueRange GetParameterValueRange(string typeId)
        {
            // Throws KeyNotFoundException for an unknown typeId; check HasRange first.
            return _valueRanges[typeId];
        }
    }
}

using System;
using System.Linq;
namespace Autodesk.AECDM.Schema.SchemaRepository
{
    /// <summary>
    /// This object contains all the information needed for the client to compose a partial element and for the receiver to parse the partial element. 
    /// 
    /// Basically, the schema is based on elementComponent.json and datatypes.json in revit product, it adds extra information to identify the value
    /// and whether the value could be accessed arbitrarily.
    /// 
    /// It contains four components for one parameter:
    /// 1. typeId: the unique ID to identify the parameter in runtime.
    /// 2. parameter name tokens: For localParameter, firstToken is 'lp' and secondToken is guid of the name;
    ///    for sharedParameter, firstToken is 'sp' and secondToken is project guid.
    ///    This token pair is to decide related revit parameter in runtime.
    /// 3. group tokens: revit internal value (for example: CommonParameterGroup)
    /// 4. type tokens: combined with the information from type catalog in revit to map the UI-spec.
    ///    However, the schema is slightly different from ui spec from these angles:
    ///    1) value object is object itself, "autodesk.revit.spec:url-2.0.1" => {"value": "url"}
    ///    2) for value object, "value" is the object value.
    ///    3) for enum object, the value is a string.
    /// </summary>
    public class RevitCustomParameterSchema
    {
        public const string LocalParameterNamePrefix = "lp";
        public const string SharedParameterNamePrefix = "sp";

        /// <summary>
        /// Gets the original typeid.
        /// This is the referenced TypeId by element, the "TypeId" property of 
        /// an value type.
        /// </summary>
        public string TypeId { get; set; }

        /// <summary>
        /// Gets or sets the schema string.
        /// The Schema field for an value type.
        /// </summary>
        public string Schema { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="RevitCustomParameterSchema"/> class.
        /// To be compatibile with NewtonSoft.
        /// </summary>
        public RevitCustomParameterSchema() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="RevitCustomParameterSchema"/> class.
        /// </summary>
        /// <param name="typeId">The unique, generated Typeid. The caller should check if this value is in conflict with any existing values.</param>
        /// <param name="schema">The schema string.</param>
        /// <exception cref="ArgumentException">Validate failed, or contains invalid value.</exception>
        public RevitCustomParameterSchema(string typeId, string schema)
        {
            // An empty typeId or a whitespace-only schema is rejected, so constructed instances
            // always carry both.
            if (string.IsNullOrEmpty(typeId) || string.IsNullOrWhiteSpace(schema))
            {
                throw new ArgumentException(@"Invalid parameter schema.");
            }

            TypeId = typeId;
            Schema = schema;

        }

        /// <summary>
        /// Identity is the TypeId alone, so a set holds at most one schema per TypeId whatever its
        /// schema text.
        /// </summary>
        public override int GetHashCode()
        {
            return TypeId.GetHashCode();
        }

        ///
        /// <inheritdoc/>
        /// 
        public override bool Equals(object obj)
        {
            if (!(obj is RevitCustomParameterSchema param))
            {
                return false;
            }

            return TypeId == param.TypeId;
        }

        /// <summary>
        /// This method extracts the UUId from parameter typeId.
        /// For example, if given parameterId = "lp:f4a316eea4bf4060857ba8c0dd6894d1-3.0.0", the return value is "f4a316eea4bf4060857ba8c0dd6894d1"
        /// </summary>
        /// <param name="parameterId"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentException"></exception>
        public static string ExtractParameterUuId(string parameterId)
        {
            if (string.IsNullOrEmpty(parameterId))
            {
                throw new ArgumentException(@"parameterId");
            }

            // Takes the text after the last ':' and before the first '-': "lp:abc-3.0.0" gives
            // "abc". Input with neither character is returned whole.
            string lastEntry = parameterId.Split(':').Last();
            string uuId = lastEntry.Split('-').First();

            return uuId;
        }
    }
}

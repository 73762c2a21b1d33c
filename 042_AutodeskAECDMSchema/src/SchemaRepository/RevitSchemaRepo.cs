using System.Collections.Generic;
using System.Linq;

namespace Autodesk.AECDM.Schema.SchemaRepository
{
	/// <summary>
	/// This class represents the repository for Revit schemas.
	/// Schemas within this class might contains extension schemas added by different users.
	/// </summary>
	public partial class RevitSchemaRepo: ISchemaRepository
	{
		private readonly BuiltinParameterSchemaResource _builtinParamSchemas;
		private readonly BuiltinParameterValueRangeResource _builtinParamValueRanges;
		private ISet<RevitCustomParameterSchema> _customParamSchemas;
		public ISet<RevitCustomParameterSchema> CustomSchemaRepo => _customParamSchemas;

		/// <summary>
		/// Initializes a new instance of the <see cref="RevitSchemaRepo"/> class.
		/// </summary>
		public RevitSchemaRepo()
		{
			_builtinParamSchemas = BuiltinParameterSchemaResource.GetInstance();
			_builtinParamValueRanges = BuiltinParameterValueRangeResource.GetInstance();
			_customParamSchemas = new HashSet<RevitCustomParameterSchema>();
		}

		/// <summary>
		/// Add extension schemas to the class.
		/// </summary>
		/// <param name="customParamSchemas"></param>
		public void AddCustomParamSchemas(HashSet<RevitCustomParameterSchema> customParamSchemas)
		{
			// Replaces, not merges, the current custom set, and keeps the caller's set by
			// reference.
			_customParamSchemas = customParamSchemas;
		}

        public HashSet<string> GetKeys()
        {
			// A custom typeId equal to a built-in one appears only once in the result.
			IEnumerable<string> result = _customParamSchemas.Select(schema => schema.TypeId).Concat(_builtinParamSchemas.GetKeys());
			return result.ToHashSet();
        }

		/// <summary>
		/// Get schema based on the given typeId.
		/// </summary>
		/// <param name="typeId"></param>
		/// <returns></returns>
		public string GetSchema(string typeId)
		{
			// Built-in schemas take precedence; custom schemas are only looked up when no built-in
			// one exists.
			var result = _builtinParamSchemas.GetSchema(typeId);
			if (string.IsNullOrEmpty(result))
			{
				// Returns null when neither source knows the typeId.
				return _customParamSchemas.FirstOrDefault(s => s.TypeId == typeId)?.Schema;
			}
			return result;
		}

        public ParameterValueRange GetParameterValueRange(string typeId)
        {
            // Throws for typeIds with no built-in range.
            return _builtinParamValueRanges.GetParameterValueRange(typeId);
        }
    }
}

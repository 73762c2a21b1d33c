namespace Autodesk.AECDM.Schema.SchemaRepository
{
	public partial class RevitSchemaRepo
	{
		/// <summary>
		/// Validates a value against the built-in range of its typeId. A typeId without a built-in
		/// range, or a value kind its range does not cover, is valid.
		/// </summary>
		public ValueValidationResult ValidateValue<T>(string typId, T value)
		{
			if (string.IsNullOrEmpty(typId) || !_builtinParamValueRanges.HasRange(typId))
			{
				return new ValueValidationResult() { IsValid = true };
			}

			var range = _builtinParamValueRanges.GetParameterValueRange(typId);
			switch (value)
			{
				case int intValue when range.EnumRange != null:
					return ParammeterValueValidator.Validate(range.EnumRange, intValue);
				case int intValue when range.IntRange != null:
					return ParammeterValueValidator.Validate(range.IntRange, intValue);
				case double doubleValue when range.FloatRange != null:
					return ParammeterValueValidator.Validate(range.FloatRange, doubleValue);
				default:
					return new ValueValidationResult() { IsValid = true };
			}
		}
	}
}

namespace Autodesk.Ecotect.EcotectAPI
{
	/// <summary>Managed mirror of the engine's result accumulator kind (cast to and from it unchanged).</summary>
	public enum EnumResultAccumulator
	{
	}

	/// <summary>Managed mirror of the engine's calculation method (cast to and from it unchanged).</summary>
	public enum EnumCalculationMethod
	{
	}
}

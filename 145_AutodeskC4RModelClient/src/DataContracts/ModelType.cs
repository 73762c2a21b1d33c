/*
 * Model kinds with explicit values: Workshared is 0 and NonWorkshared is 1.
 */
namespace Autodesk.C4R.Model.Client.DataContracts
{
	public enum ModelType
	{
		Workshared = 0,

		NonWorkshared = 1
	}
}

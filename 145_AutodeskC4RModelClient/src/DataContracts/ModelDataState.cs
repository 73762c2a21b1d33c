/*
 * Data freshness states: up to date, out of date, or version archived.
 */
namespace Autodesk.C4R.Model.Client.DataContracts
{
	public enum ModelDataState
	{
		UPTODATE,
		OUTOFDATE,
		VERSION_ARCHIVED
	}
}

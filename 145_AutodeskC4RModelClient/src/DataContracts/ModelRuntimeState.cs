/*
 * Runtime state flags: None is 0 and SyncQueueEnabled is 1.
 */
namespace Autodesk.C4R.Model.Client.DataContracts
{
	public enum ModelRuntimeState
	{
		None = 0,
		SyncQueueEnabled = 1
	}
}

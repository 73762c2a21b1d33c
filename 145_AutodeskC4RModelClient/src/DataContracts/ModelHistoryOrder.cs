/*
 * Sort orders for model history: by user, timeline version or version, each either ascending or
 * descending.
 */
namespace Autodesk.C4R.Model.Client.DataContracts
{
	public enum ModelHistoryOrder
	{
		UserDescending,
		UserAscending,
		TimelineVersionDescending,
		TimelineVersionAscending,
		VersionDescending,
		VersionAscending
	}
}

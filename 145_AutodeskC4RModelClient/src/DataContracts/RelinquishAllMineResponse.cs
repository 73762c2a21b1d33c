/*
 * Returns the same shape as RelinquishUsersResponse under its own type.
 */
namespace Autodesk.C4R.Model.Client.DataContracts
{
	public class RelinquishAllMineResponse : RelinquishUsersResponse
	{
	}
}

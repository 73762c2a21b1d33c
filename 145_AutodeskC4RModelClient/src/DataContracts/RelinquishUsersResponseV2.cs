/*
 * Carries the same fields as RelinquishUsersResponse under a separate type.
 */
namespace Autodesk.C4R.Model.Client.DataContracts
{
	public class RelinquishUsersResponseV2 : RelinquishUsersResponse
	{
	}
}

/*
 * Model-based request that names the integer user whose holdings are relinquished.
 */
namespace Autodesk.C4R.Model.Client.DataContracts
{
	public class RelinquishAllMineRequest : ModelBasedRequest
	{
		public int UserId { get; set; }
	}
}

/*
 * Model-based request giving the integer version to restore the model to.
 */
namespace Autodesk.C4R.Model.Client.DataContracts
{
	public class RestoreModelRequest : ModelBasedRequest
	{
		public int ToVersion { get; set; }
	}
}

/*
 * Retract result, with only the Code and Message it inherits.
 */
namespace Autodesk.C4R.Model.Client.DataContracts
{
	public class RetractEditingRequestResponse : ModelRestResponse
	{
	}
}

/*
 * States an editing request can take: Grant, Deny or Retract, numbered 0 to 2.
 */
namespace Autodesk.C4R.Model.Client.DataContracts
{
	public enum EditingRequestStatus
	{
		Grant,
		Deny,
		Retract
	}
}

/*
 * Carries no data of its own beyond what the base request holds.
 */
namespace Autodesk.Revit.Issues.Management.Eventing.LaunchInformation;

public class LaunchInformationRequest : BaseRequest
{
    public LaunchInformationRequest() : base(true)
    {
    }
}

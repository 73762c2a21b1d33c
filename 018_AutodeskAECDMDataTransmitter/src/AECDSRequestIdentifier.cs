/*
 * Carries the user, service and region identifying a request's sender.
 */
namespace Autodesk.AECDM.DataTransmitter
{
    public class AECDSRequestIdentifier
    {
        public string UserId { get; set; }

        public string ServiceId { get; set; }

        public string Region { get; set; }
    }
}

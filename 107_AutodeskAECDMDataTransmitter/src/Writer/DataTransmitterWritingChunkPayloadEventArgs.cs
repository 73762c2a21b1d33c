/*
 * Carries the account, element group, request identifier, job id, one-based chunk index and JSON
 * payload of a chunk about to be sent.
 */
using Autodesk.AECDM.DataTransmitter.Abstractions;

namespace Autodesk.AECDM.DataTransmitter.Writer
{
    public class DataTransmitterWritingChunkPayloadEventArgs
    {
        public string AccountId { get; set; }
        public string ElementGroupId { get; set; }
        public AECDSRequestIdentifier Identifier { get; set; }
        public string JobId { get; set; }
        public int Index { get; set; }
        public string Payload { get; set; }
    }
}

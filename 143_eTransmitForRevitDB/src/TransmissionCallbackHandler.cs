/*
 * Base class of overridable hooks around package and file transmission. Every default does
 * nothing, except that error handling returns SkipThisFile and CancelOperation returns false.
 */
namespace eTransmitForRevitDB
{
    public class TransmissionCallbackHandler
    {
        public virtual void PreTransmitPackage(ref TransmissionGraph graph, ref TransmissionOptions options) { }
        public virtual void PostTransmitPackage(TransmissionGraph graph, TransmissionOptions options) { }
        public virtual void PreTransmitFile(ref AReferencedFile file, ref TransmissionGraph graph) { }
        public virtual void PostTransmitFile(AReferencedFile file, TransmissionGraph graph) { }
        public virtual ErrorHandlerResult HandleTransmissionError(ref AReferencedFile file, ref TransmissionGraph graph) { return ErrorHandlerResult.SkipThisFile; }
        public virtual bool CancelOperation() { return false; }
    }
}

// Stand-in for the CAD host's data-model API: RebarTrimExtendData, what the host hands a rebar server to trim or extend a set.
namespace Autodesk.Revit.DB.Structure
{
    public class RebarTrimExtendData : APIObject
    {
        internal bool RemoveSpliceErrorPosted { get; private set; }

        public void PostRemoveSpliceError() => RemoveSpliceErrorPosted = true;
    }
}

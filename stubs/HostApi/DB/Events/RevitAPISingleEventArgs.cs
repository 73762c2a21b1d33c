// Stand-in for the CAD host's data-model API: RevitAPISingleEventArgs.
namespace Autodesk.Revit.DB.Events
{
    public class RevitAPISingleEventArgs : RevitEventArgs
    {
        public RevitAPISingleEventArgs()
        {
        }

        protected RevitAPISingleEventArgs(object proxy) : base(proxy)
        {
        }
    }
}

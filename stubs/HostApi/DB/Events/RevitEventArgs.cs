// Stand-in for the CAD host's data-model API: RevitEventArgs.
namespace Autodesk.Revit.DB.Events
{
    public class RevitEventArgs : System.EventArgs
    {
        public bool Cancellable { get; protected set; }

        public bool IsCancelled { get; private set; }

        public void Cancel()
        {
            if (!Cancellable) throw new Exceptions.InvalidOperationException(new Exceptions.FunctionId(), "The event can't be cancelled.");
            IsCancelled = true;
        }
    }
}

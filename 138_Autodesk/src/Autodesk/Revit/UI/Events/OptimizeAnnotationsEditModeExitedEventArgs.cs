/*
 * Event arguments that hold an OptimizeAnnotationsEditModeExitedEventArgsProxy; the as-cast stores
 * null when the constructor receives any other object.
 */
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.Proxy.UI.Events;

namespace Autodesk.Revit.UI.Events
{
    public class OptimizeAnnotationsEditModeExitedEventArgs : RevitAPISingleEventArgs
    {
        internal OptimizeAnnotationsEditModeExitedEventArgsProxy m_proxy;

        internal OptimizeAnnotationsEditModeExitedEventArgs(object proxy)
        {
            m_proxy = proxy as OptimizeAnnotationsEditModeExitedEventArgsProxy;
        }
    }
}

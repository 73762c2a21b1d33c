/*
 * Event arguments that hold an OptimizeAnnotationsEditModeEnteredEventArgsProxy, or null when the
 * constructor receives an object of another type.
 */
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.Proxy.UI.Events;

namespace Autodesk.Revit.UI.Events
{
    public class OptimizeAnnotationsEditModeEnteredEventArgs : RevitAPISingleEventArgs
    {
        internal OptimizeAnnotationsEditModeEnteredEventArgsProxy m_proxy;

        internal OptimizeAnnotationsEditModeEnteredEventArgs(object proxy)
        {
            m_proxy = proxy as OptimizeAnnotationsEditModeEnteredEventArgsProxy;
        }
    }
}

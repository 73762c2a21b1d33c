/*
 * Holds the ProjectVisibilityOptionsChangedEventArgsProxy passed in as an object; the as-cast
 * stores an object of another type as null.
 */
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.Proxy.UI.Events;

namespace Autodesk.Revit.UI.Events
{
    public class ProjectVisibilityOptionsChangedEventArgs : RevitAPISingleEventArgs
    {
        internal ProjectVisibilityOptionsChangedEventArgsProxy m_proxy;

        internal ProjectVisibilityOptionsChangedEventArgs(object proxy)
        {
            m_proxy = proxy as ProjectVisibilityOptionsChangedEventArgsProxy;
        }
    }
}

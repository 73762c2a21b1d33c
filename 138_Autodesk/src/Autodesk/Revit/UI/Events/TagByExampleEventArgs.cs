using Autodesk.Revit.DB.Events;
using Autodesk.Revit.Proxy.UI.Events;

namespace Autodesk.Revit.UI.Events
{
    /// <summary>The arguments of UIApplication.TagByExample: the user started placing tags by example.</summary>
    public class TagByExampleEventArgs : RevitAPISingleEventArgs
    {
        internal TagByExampleEventArgsProxy m_proxy;

        internal TagByExampleEventArgs(object proxy)
        {
            m_proxy = proxy as TagByExampleEventArgsProxy;
        }
    }
}

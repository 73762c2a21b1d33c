/*
 * Event arguments with a UserInterfaceOptionsChangedEventArgsProxy; the constructor's as-cast
 * turns an object of any other type into a null field.
 */
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.Proxy.UI.Events;

namespace Autodesk.Revit.UI.Events
{
    public class UserInterfaceOptionsChangedEventArgs : RevitAPISingleEventArgs
    {
        internal UserInterfaceOptionsChangedEventArgsProxy m_proxy;

        internal UserInterfaceOptionsChangedEventArgs(object proxy)
        {
            m_proxy = proxy as UserInterfaceOptionsChangedEventArgsProxy;
        }
    }
}

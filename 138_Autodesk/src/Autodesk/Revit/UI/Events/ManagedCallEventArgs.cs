/*
 * Wraps a ManagedCallEventArgsProxy: Result reads and writes the proxy's int, and GetDialogOptions
 * hands back its options typed as DialogOptionsBase.
 */
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.Proxy.UI.Events;

namespace Autodesk.Revit.UI.Events
{
    public class ManagedCallEventArgs : RevitAPISingleEventArgs
    {
        internal ManagedCallEventArgsProxy m_proxy;

        internal ManagedCallEventArgs(object proxy)
        {
            m_proxy = proxy as ManagedCallEventArgsProxy;
        }

        /// <summary>
        /// Null when m_proxy is null or its options are not a DialogOptionsBase.
        /// </summary>
        internal Autodesk.Revit.DB.DialogOptions.DialogOptionsBase GetDialogOptions() => m_proxy?.DialogOptions as Autodesk.Revit.DB.DialogOptions.DialogOptionsBase;

        public int Result
        {
            get => m_proxy.Result;
            set => m_proxy.Result = value;
        }
    }
}

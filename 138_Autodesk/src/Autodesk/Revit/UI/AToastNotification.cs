/*
 * Keeps a toast notification's fields next to the host-side proxy it wraps. Name and description
 * start empty, and duration and icon change only through SetDuration and SetIconType. Show formats
 * all four into one line, trimming trailing whitespace from the name. Disposing releases the proxy
 * if there is one.
 */
using System;
using Autodesk.Revit.Proxy.UI;

namespace Autodesk.Revit.UI
{
    public class AToastNotification : IDisposable
    {
        internal AToastNotificationProxy m_proxy;

        internal AToastNotification(object proxy)
        {
            // An object of another type, or null, leaves m_proxy null, so Dispose then does
            // nothing.
            m_proxy = proxy as AToastNotificationProxy;
        }

        /// <summary>A new notification, shown in the host's corner when Show is called.</summary>
        internal AToastNotification() : this(new AToastNotificationProxy())
        {
        }

        internal string ObjectName { get; set; } = "";

        internal string Description { get; set; } = "";

        internal AToastNotificationDuration Duration { get; private set; }

        internal AToastNotificationIcon IconType { get; private set; }

        internal void SetDuration(AToastNotificationDuration duration) => Duration = duration;

        internal void SetIconType(AToastNotificationIcon icon) => IconType = icon;

        /// <summary>The stand-in host has no screen: the notification is printed.</summary>
        internal void Show() => Console.WriteLine($"[Toast {IconType}, {Duration}] {ObjectName.TrimEnd()}: {Description}");

        internal AToastNotificationProxy getProxy() => m_proxy;

        public void Dispose()
        {
            m_proxy?.Dispose();
        }
    }
}

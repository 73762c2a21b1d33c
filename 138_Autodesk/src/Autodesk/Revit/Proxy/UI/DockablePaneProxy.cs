using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.Proxy.ProxyHelper;

namespace Autodesk.Revit.Proxy.UI
{
    /// <summary>
    /// The host side of DockablePane: a pane registered with the host, by the Guid of its id, with its title,
    /// the provider's data and whether it is shown. The host keeps one list of panes for the session.
    /// </summary>
    public class DockablePaneProxy : UIProxy
    {
        private static readonly List<DockablePaneProxy> s_panes = new List<DockablePaneProxy>();

        private DockablePaneProxy(Guid id, string title, object data, bool shown)
        {
            Id = id;
            Title = title;
            Data = data;
            m_shown = shown;
        }

        private bool m_shown;

        /// <summary>A pane was shown or hidden; the host raises the dockable frame visibility event from it.</summary>
        public static event Action<DockablePaneProxy> ShownChanged;

        public Guid Id { get; }

        public string Title { get; set; }

        /// <summary>What the pane's provider set up (its content and first placement).</summary>
        public object Data { get; }

        public bool IsShown
        {
            get => m_shown;
            set
            {
                if (m_shown == value)
                    return;
                m_shown = value;
                ShownChanged?.Invoke(this);
            }
        }

        /// <summary>The panes registered so far, in registration order.</summary>
        public static IList<DockablePaneProxy> RegisteredPanes
        {
            get { lock (s_panes) return s_panes.ToList(); }
        }

        public static DockablePaneProxy Find(Guid id)
        {
            lock (s_panes) return s_panes.FirstOrDefault(p => p.Id == id);
        }

        public static DockablePaneProxy Register(Guid id, string title, object data, bool shown)
        {
            DockablePaneProxy pane = new DockablePaneProxy(id, title, data, shown);
            lock (s_panes) s_panes.Add(pane);
            return pane;
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.ApplicationServices;

namespace Autodesk.Revit.Proxy.UI
{
    /// <summary>
    /// The host side of a UI session, one per data-model application: the active document, posted
    /// commands, command bindings and their handlers, the event handlers add-ins registered, and the
    /// external events waiting to run.
    /// </summary>
    public class UIApplicationProxy : IDisposable
    {
        private static readonly Dictionary<Application, UIApplicationProxy> s_sessions = new Dictionary<Application, UIApplicationProxy>();

        private readonly List<(string name, Delegate handler, Action<object, object> bridge)> m_eventHandlers = new List<(string, Delegate, Action<object, object>)>();
        private readonly Dictionary<string, List<Delegate>[]> m_bindings = new Dictionary<string, List<Delegate>[]>();
        private readonly List<string> m_postedCommands = new List<string>();
        private Delegate m_currentPublicEventHandler;

        private UIApplicationProxy(Application application) => Application = application;

        /// <summary>The session of <paramref name="application"/>, made on first use.</summary>
        public static UIApplicationProxy ForApplication(Application application)
        {
            lock (s_sessions)
            {
                if (!s_sessions.TryGetValue(application, out UIApplicationProxy proxy))
                {
                    s_sessions[application] = proxy = new UIApplicationProxy(application);
                }
                return proxy;
            }
        }

        public Application Application { get; }

        private ControlledApplication m_controlledApplication;

        /// <summary>The application as add-ins see it while they start up: one for the session.</summary>
        public ControlledApplication ControlledApplication => m_controlledApplication ??= new ControlledApplication(Application);

        public UIDocumentProxy ActiveUIDocument { get; set; }

        public bool IsValidObject => Application != null;

        internal UIApplicationProxy getNativeObjectAsUIApplication() => this;

        /// <summary>The commands posted and not yet taken by the host, by name.</summary>
        public IReadOnlyList<string> PostedCommands => m_postedCommands;

        /// <summary>The commands that have an add-in binding, by name.</summary>
        public IReadOnlyCollection<string> BoundCommands => m_bindings.Keys;

        internal bool CanPostCommand(RevitCommandIdProxy command) => command != null && command.CanPost && !m_postedCommands.Contains(command.Name);

        internal void PostCommand(RevitCommandIdProxy command) => m_postedCommands.Add(command.Name);

        /// <summary>Takes the posted commands off the queue, oldest first.</summary>
        public IList<string> TakePostedCommands()
        {
            List<string> posted = m_postedCommands.ToList();
            m_postedCommands.Clear();
            return posted;
        }

        internal bool HasBinding(RevitCommandIdProxy command) => m_bindings.ContainsKey(command.Name);

        internal void AddBinding(RevitCommandIdProxy command)
        {
            m_bindings[command.Name] = new[] { new List<Delegate>(), new List<Delegate>(), new List<Delegate>() };
            command.Bound = true;
        }

        internal void RemoveBinding(RevitCommandIdProxy command)
        {
            m_bindings.Remove(command.Name);
            command.Bound = false;
        }

        internal void AddCommandHandler(RevitCommandIdProxy command, int eventType, Delegate handler)
        {
            if (m_bindings.TryGetValue(command.Name, out List<Delegate>[] handlers)) handlers[eventType].Add(handler);
        }

        internal void RemoveCommandHandler(RevitCommandIdProxy command, int eventType, Delegate handler)
        {
            if (m_bindings.TryGetValue(command.Name, out List<Delegate>[] handlers)) handlers[eventType].Remove(handler);
        }

        /// <summary>
        /// The handlers bound to <paramref name="commandName"/> for one event type (0 BeforeExecuted, 1 Executed,
        /// 2 CanExecute); empty when the command has no binding.
        /// </summary>
        public IList<Delegate> GetCommandHandlers(string commandName, int eventType) =>
            m_bindings.TryGetValue(commandName, out List<Delegate>[] handlers) ? handlers[eventType].ToList() : new List<Delegate>();

        internal void AddEventHandler(string name, Delegate handler, Action<object, object> bridge) => m_eventHandlers.Add((name, handler, bridge));

        internal void RemoveEventHandler(string name, Delegate handler)
        {
            int index = m_eventHandlers.FindIndex(h => h.name == name && Equals(h.handler, handler));
            if (index >= 0) m_eventHandlers.RemoveAt(index);
        }

        /// <summary>The names of the events that have handlers, with how many each has.</summary>
        public IDictionary<string, int> EventHandlerCounts => m_eventHandlers.GroupBy(h => h.name).ToDictionary(g => g.Key, g => g.Count());

        /// <summary>The public handler being called while an event is raised.</summary>
        internal object getCurrentPublicEventHandler() => m_currentPublicEventHandler;

        /// <summary>
        /// Calls each handler of event <paramref name="name"/> in the order they were added; a proxy
        /// <paramref name="sender"/> (this session) reaches them as its public object.
        /// </summary>
        public void RaiseEvent(string name, object sender, object proxyArgs)
        {
            foreach ((string _, Delegate handler, Action<object, object> bridge) in m_eventHandlers.Where(h => h.name == name).ToList())
            {
                m_currentPublicEventHandler = handler;
                try
                {
                    bridge(sender, proxyArgs);
                }
                finally
                {
                    m_currentPublicEventHandler = null;
                }
            }
        }

        /// <summary>Raises Idling. The sender is the proxy the handlers see as their UIApplication, usually this session.</summary>
        public void RaiseIdling(object sender)
        {
            RaiseEvent("Idling", sender, new Events.IdlingEventArgsProxy());
        }

        public void Dispose()
        {
        }
    }
}

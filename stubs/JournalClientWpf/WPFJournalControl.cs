// Stand-in for the add-in journal client's WPF library: WPFJournalControl, base of a control's journal class: binds its handlers by name and writes its records to the journal.
using System;
using System.Linq;
using System.Windows;
using System.Windows.Automation;

namespace AddInJournalClient
{
    public abstract class WPFJournalControl
    {
        /// <summary>The control journaled; set by the journal before it calls AddEventHandlers.</summary>
        public FrameworkElement WPFControl { get; set; }

        public abstract void AddEventHandlers();

        /// <summary>Handles the routed event on the control with this class's public method of that name.</summary>
        protected void AddEventHandler(RoutedEvent routedEvent, string methodName)
        {
            WPFControl.AddHandler(routedEvent, Delegate.CreateDelegate(routedEvent.HandlerType, this, GetType().GetMethod(methodName)));
        }

        protected T Get<T>() where T : class => WPFControl as T;

        protected bool IsControlFocused(bool withinChildren) =>
            WPFControl != null && (withinChildren ? WPFControl.IsKeyboardFocusWithin : WPFControl.IsKeyboardFocused);

        protected void Record(string methodName, params object[] args) => Record(WPFControl, methodName, args);

        /// <summary>Journals a replay call: the control (type and automation id, else name), the method and its arguments as text.</summary>
        protected void Record(FrameworkElement control, string methodName, params object[] args)
        {
            string id = AutomationProperties.GetAutomationId(control);
            if (string.IsNullOrWhiteSpace(id))
                id = control.Name;
            JournalWriter.WriteAddInEvent(string.Join(" ", new[] { control.GetType().Name, id, methodName }
                .Concat(args.Select(x => "\"" + Convert.ToString(x) + "\""))));
        }
    }
}

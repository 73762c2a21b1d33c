// Stand-in for the CAD host's user interface: prints what the started add-ins registered (ribbon, panes, updaters, servers, handlers).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExternalService;
using Autodesk.Revit.Proxy.UI;
using Autodesk.Revit.UI;
using Autodesk.RevitAddIns;
using Autodesk.Windows;

namespace Host
{
    internal static class Registrations
    {
        internal static void Print(UIApplicationProxy session, AddInSession addIns)
        {
            Console.WriteLine("Started: " + string.Join(", ", addIns.Started));
            PrintRibbon("Ribbon:");
            foreach (RevitAddInCommand command in addIns.Commands)
                Console.WriteLine($"External command \"{command.Text}\" -> {command.FullClassName}");
            foreach (DockablePane pane in DockablePane.RegisteredPanes)
                Console.WriteLine($"Dockable pane {pane.Id.Guid} \"{pane.GetTitle()}\"");
            foreach (UpdaterInfo updater in UpdaterRegistry.GetRegisteredUpdaterInfos())
                Console.WriteLine($"Updater \"{updater.UpdaterName}\"{(updater.IsOptional ? " (optional)" : "")}: {updater.AdditionalInformation}");
            foreach (ExternalService service in ExternalServiceRegistry.GetServices())
            {
                foreach (Guid id in service.GetRegisteredServerIds())
                {
                    IExternalServer server = service.GetServer(id);
                    Console.WriteLine($"External server \"{server.GetName()}\" ({server.GetVendorId()}) of service {service.ServiceId.Guid}");
                }
            }
            if (Autodesk.Revit.DB.Steel.SteelModelManager.GetInstance().GetSteelModelCallback() is object steelCallback)
                Console.WriteLine("Steel model callback " + steelCallback.GetType().FullName);
            if (Autodesk.Revit.DB.Structure.AnalyticalAutomationService.GetCallback() is object automationCallback)
                Console.WriteLine("Analytical automation callback " + automationCallback.GetType().FullName);
            PrintCallbacks("");
            foreach (Type service in session.Application.ExtendedApiServices)
                Console.WriteLine("Extended API service " + TypeName(service));
            foreach (var (id, name) in Autodesk.Assistant.ServerRegistry.ServerRegistry.Instance.Servers)
                Console.WriteLine($"MCP server \"{name}\" ({id}) in the assistant's server registry");
            foreach (string command in session.BoundCommands)
                Console.WriteLine($"Command binding {command}: {string.Join(", ", new[] { "BeforeExecuted", "Executed", "CanExecute" }.Select((e, i) => $"{e} {session.GetCommandHandlers(command, i).Count}"))}");
            IEnumerable<KeyValuePair<string, int>> handlers = session.EventHandlerCounts.Concat(EventHandlerCounts(session.Application));
            Console.WriteLine("Event handlers: " + string.Join(", ", handlers.Select(h => $"{h.Key} {h.Value}")));
        }

        /// <summary>The callbacks add-ins gave the host's area editor and notification manager (one each; the last given is kept).</summary>
        internal static void PrintCallbacks(string indent)
        {
            foreach (object manager in new object[] { FormaUIMLManager.GetInstance(), FormaNotificationManager.GetInstance() })
            {
                if (manager.GetType().GetField("m_callback", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(manager) is IExternalServer callback)
                    Console.WriteLine($"{indent}{manager.GetType().Name} callback \"{callback.GetName()}\" ({callback.GetVendorId()})");
            }
        }

        private static readonly HashSet<Autodesk.Windows.RibbonItem> s_printedItems = new HashSet<Autodesk.Windows.RibbonItem>();
        private static bool s_ribbonPrinted;

        /// <summary>Prints the ribbon under <paramref name="heading"/>; after the first time, only the tabs and panels that have items not printed yet, and those items (nothing, if none).</summary>
        internal static void PrintRibbon(string heading)
        {
            bool again = s_ribbonPrinted;
            s_ribbonPrinted = true;
            var apiItems = new Dictionary<Autodesk.Windows.RibbonItem, Autodesk.Revit.UI.RibbonItem>();
            foreach (Autodesk.Revit.UI.RibbonItem item in CommandRunner.RibbonItems())
                apiItems[item.getRibbonItem()] = item;
            foreach (RibbonTab tab in ComponentManager.Ribbon.Tabs)
            {
                var panels = tab.Panels.Select(panel => (panel, items: (panel.Source?.Items ?? new RibbonItemCollection()).Where(s_printedItems.Add).ToList()))
                    .Where(p => !again || p.items.Count > 0).ToList();
                if (again && panels.Count == 0)
                    continue;
                if (heading != null)
                    Console.WriteLine(heading);
                heading = null;
                Console.WriteLine($"  Tab \"{tab.Title}\"");
                foreach (var (panel, items) in panels)
                {
                    Console.WriteLine($"    Panel \"{panel.Source?.Title}\"");
                    foreach (Autodesk.Windows.RibbonItem item in items)
                        PrintItem(item, apiItems, "      ");
                }
            }
        }

        private static void PrintItem(Autodesk.Windows.RibbonItem item, Dictionary<Autodesk.Windows.RibbonItem, Autodesk.Revit.UI.RibbonItem> apiItems, string indent)
        {
            string command = apiItems.TryGetValue(item, out Autodesk.Revit.UI.RibbonItem apiItem) && apiItem is PushButton button && button.ClassName != null
                ? $" -> {button.ClassName}" + (button.AvailabilityClassName != null ? $" (available: {button.AvailabilityClassName})" : "")
                : "";
            Console.WriteLine(indent + (item.Id == null && item.Text == null ? item.GetType().Name : item.ToString()) + command);
            IEnumerable<Autodesk.Windows.RibbonItem> children = item switch
            {
                RibbonRowPanel row => row.Items,
                RibbonListButton list => list.Items,
                _ => Enumerable.Empty<Autodesk.Windows.RibbonItem>()
            };
            foreach (Autodesk.Windows.RibbonItem child in children)
                PrintItem(child, apiItems, indent + "  ");
        }

        private static string TypeName(Type type) => type.IsGenericType
            ? $"{type.Namespace}.{type.Name.Split('`')[0]}<{string.Join(", ", type.GetGenericArguments().Select(TypeName))}>"
            : type.IsNested || type.Namespace == null ? type.FullName : type.Namespace + "." + type.Name;

        /// <summary>The data-model events of <paramref name="target"/> that have handlers, with how many each has.</summary>
        internal static IEnumerable<KeyValuePair<string, int>> EventHandlerCounts(object target) =>
            target.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic)
                .Where(f => typeof(Delegate).IsAssignableFrom(f.FieldType) && f.GetValue(target) != null)
                .Select(f => new KeyValuePair<string, int>(f.Name, ((Delegate)f.GetValue(target)).GetInvocationList().Length));
    }
}

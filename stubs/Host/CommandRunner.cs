// Stand-in for the CAD host's command dispatch: runs an external command (by button or class name) or a bound command (by command id).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Autodesk.Revit.DB;
using Autodesk.Revit.Proxy.UI;
using Autodesk.Revit.Proxy.UI.Events;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using Autodesk.RevitAddIns;

namespace Host
{
    /// <summary>
    /// Runs a name by trying, in order: a command id that add-ins bound; a UI event with handlers;
    /// the splice tool id; a ribbon push button or manifest command matched by name, text or class
    /// name; and last, any loaded IExternalCommand type. A class name matches its full name or any
    /// dotted suffix of it, so Acme.Tools.Export matches Export and Tools.Export. An external
    /// command runs only if its availability class, when it has one, accepts the selected elements'
    /// categories. It runs inside a transaction group that is kept on success and rolled back
    /// otherwise. Each path snapshots the model first and prints what changed. The result is 1 for
    /// a failure and 0 otherwise, which includes unavailable and cancelled commands.
    /// </summary>
    internal sealed class CommandRunner
    {
        private readonly UIApplication m_uiApp;
        private readonly UIApplicationProxy m_session;
        private readonly AddInSession m_addIns;

        internal CommandRunner(UIApplication uiApp, UIApplicationProxy session, AddInSession addIns)
        {
            m_uiApp = uiApp;
            m_session = session;
            m_addIns = addIns;
        }

        /// <summary>The ribbon items add-ins created through the API, with the buttons inside pull-downs and radio groups.</summary>
        internal static IEnumerable<Autodesk.Revit.UI.RibbonItem> RibbonItems() =>
            UIApplication.RibbonItemDictionary.Values.SelectMany(panels => panels.Values).SelectMany(panel => panel.GetItems())
                .SelectMany(item => item switch
                {
                    PulldownButton pulldown => pulldown.GetItems().Prepend<Autodesk.Revit.UI.RibbonItem>(item),
                    RadioButtonGroup group => group.GetItems().Prepend<Autodesk.Revit.UI.RibbonItem>(item),
                    _ => new[] { item }
                });

        private static IEnumerable<Type> Types(Assembly assembly)
        {
            try { return assembly.GetTypes(); }
            catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
        }

        private static bool Matches(string fullName, string name) => fullName == name || fullName.EndsWith("." + name, StringComparison.Ordinal);

        internal int Run(string name)
        {
            Console.WriteLine("Run " + name);
            if (m_session.BoundCommands.Contains(name))
                return RunBound(name);
            if (m_session.EventHandlerCounts.ContainsKey(name))
                return RaiseEvent(name);
            if (name == "ID_REBAR_SPLICE")
                return Splice();
            PushButton button = RibbonItems().OfType<PushButton>().FirstOrDefault(b => b.ClassName != null && (b.Name == name || b.ItemText == name || Matches(b.ClassName, name)));
            RevitAddInCommand entry = m_addIns.Commands.FirstOrDefault(c => c.Text == name || Matches(c.FullClassName, name));
            (string path, string className, string availability) = button != null ? (button.AssemblyName, button.ClassName, button.AvailabilityClassName)
                : entry != null ? (entry.AssemblyFullPath, entry.FullClassName, entry.AvailabilityClassName) : (null, null, null);
            Type type = className != null
                ? m_addIns.LoadAssembly(path, name)?.GetType(className)
                : m_addIns.Assemblies.SelectMany(Types).FirstOrDefault(t => typeof(IExternalCommand).IsAssignableFrom(t) && Matches(t.FullName, name));
            if (type == null)
            {
                Console.WriteLine($"  No command \"{name}\": no button, manifest entry, command binding or command class of that name.");
                return 1;
            }
            return Execute(type, availability);
        }

        private int Execute(Type type, string availabilityClassName)
        {
            Document document = m_uiApp.ActiveUIDocument?.Document;
            if (availabilityClassName != null)
            {
                var availability = (IExternalCommandAvailability)Activator.CreateInstance(type.Assembly.GetType(availabilityClassName, true), true);
                var categories = new CategorySet();
                foreach (ElementId id in m_session.ActiveUIDocument?.SelectedIds ?? new List<ElementId>())
                {
                    if (document.GetElement(id)?.Category is Category category)
                        categories.Insert(category);
                }
                if (!availability.IsCommandAvailable(m_uiApp, categories))
                {
                    Console.WriteLine($"  {type.FullName} is not available ({availabilityClassName})");
                    return 0;
                }
            }
            // JournalData is always empty here, while the host fills it from the journal when a
            // journal replays the command.
            var data = new ExternalCommandData { Application = m_uiApp, View = document?.ActiveView, JournalData = new Dictionary<string, string>() };
            string message = "";
            var elements = new ElementSet();
            ModelSnapshot before = ModelSnapshot.Take(document);
            // The host undoes what a command changed when it does not succeed.
            var group = document == null ? null : new TransactionGroup(document, type.Name);
            group?.Start();
            Result result;
            try
            {
                result = ((IExternalCommand)Activator.CreateInstance(type, true)).Execute(data, ref message, elements);
            }
            catch (Exception e)
            {
                e = e is TargetInvocationException ? e.InnerException : e;
                result = Result.Failed;
                message = $"{e.GetType().Name}: {e.Message}";
            }
            if (result == Result.Succeeded)
                group?.Assimilate();
            else
                group?.RollBack();
            Console.WriteLine($"  {type.FullName}: {result}" + (string.IsNullOrEmpty(message) ? "" : $", message \"{message}\""));
            // The host shows these elements only when the command fails, in its failure dialog;
            // this stub prints them for any result.
            if (!elements.IsEmpty)
                Console.WriteLine("  Elements: " + string.Join(", ", elements.Cast<Element>().Select(e => e.Id)));
            before.PrintChanges(document);
            return result == Result.Failed ? 1 : 0;
        }

        /// <summary>The host's splice tool: splices each selected rebar set across the middle of its first segment, with the model's first splice type, centred; the splice servers do the work.</summary>
        private int Splice()
        {
            Document document = m_uiApp.ActiveUIDocument?.Document;
            ElementId spliceType = new FilteredElementCollector(document).WherePasses(new ElementCategoryFilter(BuiltInCategory.OST_RebarSpliceType)).FirstElement()?.Id ?? ElementId.InvalidElementId;
            ModelSnapshot before = ModelSnapshot.Take(document);
            var transaction = new Transaction(document, "Splice");
            transaction.Start();
            try
            {
                foreach (ElementId id in m_session.ActiveUIDocument.SelectedIds)
                {
                    // another element goes to the splice servers as it is, so that their own checks answer
                    var rebar = document.GetElement(id) as Autodesk.Revit.DB.Structure.Rebar;
                    Curve first = rebar?.GetCenterlineCurves(false, true, true, Autodesk.Revit.DB.Structure.MultiplanarOption.IncludeAllMultiplanarCurves, 0)[0];
                    Transform place = rebar?.IsRebarShapeDriven() == true ? rebar.GetShapeDrivenAccessor().GetBarPositionTransform(0) : Transform.Identity;
                    Transform middle = first?.ComputeDerivatives(0.5, true) ?? Transform.Identity;
                    var at = new Autodesk.Revit.DB.Structure.RebarSpliceGeometry(place.OfPoint(middle.Origin), middle.BasisX.Normalize());
                    IList<ElementId> ids = Autodesk.Revit.DB.Structure.RebarSpliceUtils.SpliceRebar(document, id,
                        new Autodesk.Revit.DB.Structure.RebarSpliceOptions(document, spliceType, Autodesk.Revit.DB.Structure.RebarSplicePosition.Centered), new[] { at });
                    Console.WriteLine($"  Splice {id}: " + (ids.Count == 0 ? "not spliced" : "into " + string.Join(", ", ids)));
                }
                transaction.Commit();
            }
            catch (Exception e)
            {
                transaction.RollBack();
                Console.WriteLine($"  Splice failed: {e.GetType().Name}: {e.Message}");
                return 1;
            }
            before.PrintChanges(document);
            return 0;
        }

        /// <summary>The host's physical-to-analytical command: asks the registered callback for the graph's tolerances (the user keeps them), then runs the graph on the selection.</summary>
        internal int AnalyticalAutomation()
        {
            Console.WriteLine("Run physical-to-analytical automation");
            Document document = m_uiApp.ActiveUIDocument?.Document;
            var callback = Autodesk.Revit.DB.Structure.AnalyticalAutomationService.GetCallback();
            if (document == null || callback == null) { Console.WriteLine("  Not available: " + (document == null ? "no model is open" : "no analytical automation callback")); return 1; }
            ModelSnapshot before = ModelSnapshot.Take(document);
            try
            {
                IList<Autodesk.Revit.DB.Structure.ToleranceParam> tolerances = callback.GetToleranceParams(document, out bool thicknessFromLayer);
                Console.WriteLine($"  Tolerances: {string.Join(", ", tolerances.Select(t => $"{t.Type} {t.Value} [{t.MinValue}..{t.MaxValue}]"))}; panel thickness from structural layer: {thicknessFromLayer}");
                var selected = new HashSet<ElementId>(m_session.ActiveUIDocument?.SelectedIds ?? new List<ElementId>());
                Console.WriteLine($"  Ran on {selected.Count} element(s): {callback.RunPhysicalToAnalyticalScript(document, selected, tolerances, thicknessFromLayer)}");
            }
            catch (Exception e)
            {
                Console.WriteLine($"  Failed: {e.GetType().Name}: {e.Message}");
                return 1;
            }
            before.PrintChanges(document);
            return 0;
        }

        /// <summary>Raises a UI event that add-ins listen to, as the host's own tool of that name does when the user starts it.</summary>
        private int RaiseEvent(string name)
        {
            Document document = m_uiApp.ActiveUIDocument?.Document;
            ModelSnapshot before = ModelSnapshot.Take(document);
            try
            {
                Type args = typeof(UIApplicationProxy).Assembly.GetType($"Autodesk.Revit.Proxy.UI.Events.{name}EventArgsProxy", true);
                m_session.RaiseEvent(name, m_session, Activator.CreateInstance(args));
                Console.WriteLine("  Raised " + name);
            }
            catch (Exception e)
            {
                Console.WriteLine($"  {name} failed: {e.GetType().Name}: {e.Message}");
                return 1;
            }
            before.PrintChanges(document);
            return 0;
        }

        /// <summary>Asks the binding's CanExecute handlers, then runs its Executed handlers in place of the host's own command.</summary>
        private int RunBound(string name)
        {
            Document document = m_uiApp.ActiveUIDocument?.Document;
            T Args<T>() where T : CommandEventArgsProxy, new() => new T { ActiveDocument = document, CommandId = RevitCommandId.LookupCommandId(name).getProxy() };
            try
            {
                IList<Delegate> canExecuteHandlers = m_session.GetCommandHandlers(name, 2);
                var canExecute = new CanExecuteEventArgs(Args<CanExecuteEventArgsProxy>());
                foreach (EventHandler<CanExecuteEventArgs> handler in canExecuteHandlers)
                    handler(m_uiApp, canExecute);
                bool can = canExecuteHandlers.Count == 0 || canExecute.CanExecute;
                Console.WriteLine($"  CanExecute: {can}");
                if (!can)
                    return 0;
                IList<Delegate> executedHandlers = m_session.GetCommandHandlers(name, 1);
                if (executedHandlers.Count == 0)
                {
                    foreach (EventHandler<BeforeExecutedEventArgs> handler in m_session.GetCommandHandlers(name, 0))
                        handler(m_uiApp, new BeforeExecutedEventArgs(Args<BeforeExecutedEventArgsProxy>()));
                    Console.WriteLine("  The host's own command does not run here.");
                    return 0;
                }
                ModelSnapshot before = ModelSnapshot.Take(document);
                foreach (EventHandler<ExecutedEventArgs> handler in executedHandlers)
                    handler(m_uiApp, new ExecutedEventArgs(Args<ExecutedEventArgsProxy>()));
                Console.WriteLine("  Executed");
                before.PrintChanges(document);
                return 0;
            }
            catch (Exception e)
            {
                Console.WriteLine($"  {name} failed: {e.GetType().Name}: {e.Message}");
                return 1;
            }
        }
    }
}

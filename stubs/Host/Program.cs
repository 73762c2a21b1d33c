// Stand-in for the CAD host program: starts add-ins from their manifests, opens a JSON model, runs commands, raises events, shuts down.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.Proxy.UI;
using Autodesk.Revit.Proxy.UI.Events;
using Autodesk.Revit.UI;
using Autodesk.RevitAddIns;
using Autodesk.Windows;

namespace Host
{
    public static class Program
    {
        const string Usage = "usage: Host [MANIFEST.addin | FOLDER]... [--model MODEL.json] [--select ID,ID...] [--pick ID,ID...] [--show-pane TITLE|GUID]... [--run BUTTON|CLASS|COMMAND_ID]... [--pane-message NAME JSON]... [--link FILE]... [--delete ID]... [--connection-type ID:TYPE_ID]... [--debug-mode NAME]... [--sync] [--analytical-automation] [--drop MANIFEST.addin]... [--rename-dialog NAME]... [--sign-in NAME]";

        public static int Main(string[] args)
        {
            var manifests = new List<string>();
            var run = new List<string>();
            var paneMessages = new List<(string Name, string Json)>();
            var links = new List<string>();
            var deletes = new List<string>();
            var drops = new List<string>();
            var renames = new List<string>();
            var showPanes = new List<string>();
            var connectionTypes = new List<string>();
            string model = null, select = null, pick = null;
            bool sync = false, analyticalAutomation = false;
            for (int i = 0; i < args.Length; i++)
            {
                string value = i + 1 < args.Length ? args[i + 1] : null;
                switch (args[i])
                {
                    case "--model": model = value; i++; break;
                    case "--select": select = value; i++; break;
                    case "--pick": pick = value; i++; break;
                    case "--run": run.Add(value); i++; break;
                    case "--link": links.Add(value); i++; break;
                    case "--delete": deletes.Add(value); i++; break;
                    case "--connection-type": connectionTypes.Add(value); i++; break;
                    case "--show-pane": showPanes.Add(value); i++; break;
                    case "--drop": drops.Add(value); i++; break;
                    case "--rename-dialog": renames.Add(value); i++; break;
                    case "--debug-mode": Application.DebugModes.Add(value); i++; break;
                    // The user signing in at the host's sign-in screen before start-up.
                    case "--sign-in": Autodesk.Revit.AdWebServicesBase.GetInstance().SignIn(value, TimeSpan.FromHours(8)); i++; break;
                    case "--sync": sync = true; break;
                    case "--analytical-automation": analyticalAutomation = true; break;
                    case "--pane-message" when i + 2 < args.Length: paneMessages.Add((value, args[i + 2])); i += 2; break;
                    default:
                        if (args[i].StartsWith("--")) { Console.Error.WriteLine(Usage); return 2; }
                        manifests.Add(args[i]);
                        break;
                }
            }
            if (run.Contains(null) || showPanes.Contains(null) || manifests.Count == 0 && model == null) { Console.Error.WriteLine(Usage); return 2; }
            // The parts' in-house debug warnings, shown as they are posted.
            ((System.Collections.Specialized.INotifyCollectionChanged)Application.DebugWarnings).CollectionChanged += (_, e) =>
            {
                foreach (string warning in e.NewItems ?? Array.Empty<string>()) Console.WriteLine("Debug warning: " + warning);
            };

            // The host's own ribbon tabs, which add-ins put their panels on.
            foreach (string tab in new[] { "Add-Ins", "Analyze" })
            {
                ComponentManager.Ribbon.Tabs.Add(new RibbonTab { Id = tab, Name = tab, Title = tab });
                UIApplication.RibbonItemDictionary.TryAdd(tab, new Dictionary<string, Autodesk.Revit.UI.RibbonPanel>());
            }
            var application = new Application();
            // The session's journal, beside which add-ins write their diagnostics.
            string journals = Path.Combine(Path.GetTempPath(), "host-journals");
            Directory.CreateDirectory(journals);
            application.RecordingJournalFilename = Path.Combine(journals, "journal.0001.txt");
            UIApplicationProxy session = UIApplicationProxy.ForApplication(application);
            var uiApp = new UIApplication(application);
            var addIns = new AddInSession(application);
            // Showing or hiding a dockable pane raises the host's visibility event, as the frame does.
            Autodesk.Revit.Proxy.UI.DockablePaneProxy.ShownChanged += pane =>
            {
                Console.WriteLine($"Dockable pane \"{pane.Title}\" {(pane.IsShown ? "shown" : "hidden")}: raise DockableFrameVisibilityChanged");
                session.RaiseEvent("DockableFrameVisibilityChanged", session, new Autodesk.Revit.Proxy.UI.Events.DockableFrameVisibilityChangedEventArgsProxy
                {
                    PaneId = new Autodesk.Revit.Proxy.UI.DockablePaneIdProxy(pane.Id),
                    DockableFrameShown = pane.IsShown
                });
            };
            // The host's add-in folders, and its loader for manifests found after start-up.
            Directory.CreateDirectory(application.CurrentUserAddinsLocation);
            Directory.CreateDirectory(application.AllUsersAddinsLocation);
            UIApplication.AddInManifestLoader = file => addIns.Load(AddInManifestUtility.GetRevitAddInManifest(file));
            // The host's own service for writing a cloud model's data.
            application.AddInternalExtendedApiService<Autodesk.Revit.CloudWorksharing.ModelData.IModelDataWriteService, Autodesk.Revit.CloudWorksharing.ModelData.ModelDataWriteService>();

            foreach (string path in manifests)
            {
                IEnumerable<string> files = Directory.Exists(path)
                    ? Directory.GetFiles(path, "*.addin").OrderBy(f => f, StringComparer.OrdinalIgnoreCase)
                    : new[] { path };
                foreach (string file in files)
                {
                    Console.WriteLine("Manifest " + file);
                    RevitAddInManifest manifest;
                    try { manifest = AddInManifestUtility.GetRevitAddInManifest(file); }
                    catch (Exception e) { AddInSession.Warn(WarningType.WT_MissingManifestFile, e.Message); continue; }
                    addIns.Load(manifest);
                }
            }

            // The host's start-up after every OnStartup: services are configured, then the session is ready.
            Console.WriteLine("Raise ExtendedApiToConfigure, ApplicationInitialized");
            application.Initialize();
            Registrations.Print(session, addIns);
            // The host idles as soon as it is up, before the user opens anything.
            Console.WriteLine("Raise Idling");
            session.RaiseIdling(session);
            Registrations.PrintRibbon("Ribbon items added on Idling:");

            Document document = null;
            if (model != null)
            {
                UIDocument opened = uiApp.OpenAndActivateDocument(Path.GetFullPath(model));
                document = opened.Document;
                // The host shows the model in its first view: the add-ins hear ViewActivating and ViewActivated.
                if (document.ActiveView == null && new FilteredElementCollector(document).OfClass(typeof(View)).FirstElement() is View first)
                    opened.ActiveView = first;
                Console.WriteLine($"Opened \"{document.Title}\": {new FilteredElementCollector(document).Count()} elements, active view {document.ActiveView?.Name ?? "none"}");
                Console.WriteLine("Document event handlers: " + string.Join(", ", Registrations.EventHandlerCounts(document).Select(h => $"{h.Key} {h.Value}")));
                foreach (string id in (select ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
                    session.ActiveUIDocument.SelectedIds.Add(new ElementId(long.Parse(id)));
                if (select != null) Console.WriteLine("Selected: " + string.Join(", ", session.ActiveUIDocument.SelectedIds));
                // The user at the screen: what the add-ins' pick prompts get, in order.
                foreach (string id in (pick ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
                    session.ActiveUIDocument.Picks.Add(new ElementId(long.Parse(id)));
            }

            // Models the add-ins open from here on, as the host shows them.
            application.DocumentOpened += (_, e) => Console.WriteLine(e.Document == null ? "Open failed" : $"Opened \"{e.Document.Title}\" ({e.Document.PathName}) for an add-in: {new FilteredElementCollector(e.Document).Count()} elements");
            int rc = 0;
            rc |= SteelCallbackRun.Opened(document);
            foreach (string file in links)
                rc |= ExternalDataRun.Link(document, file);
            // The user showing registered panes from the host's own menu (no add-in command); the host's handlers run in the API context.
            foreach (string name in showPanes)
            {
                DockablePane pane = DockablePane.RegisteredPanes.FirstOrDefault(p => p.GetTitle() == name || p.Id.Guid.ToString() == name);
                if (pane == null) { Console.WriteLine($"No dockable pane \"{name}\""); rc |= 1; continue; }
                Console.WriteLine($"Show dockable pane \"{pane.GetTitle()}\"");
                int updaters = UpdaterRegistry.GetRegisteredUpdaterInfos().Count;
                try { application.RunInAPIContext(() => { pane.Show(); return 0; }); }
                catch (Exception e) { Console.WriteLine($"  a handler threw {e.GetType().Name}: {e.Message}"); rc |= 1; }
                foreach (UpdaterInfo updater in UpdaterRegistry.GetRegisteredUpdaterInfos().Skip(updaters))
                    Console.WriteLine($"  updater \"{updater.UpdaterName}\" registered: {updater.AdditionalInformation}");
                Registrations.PrintCallbacks("  ");
            }
            // Updaters the model changes below run, as the host's journal would show them.
            UpdaterRegistry.Executed += (updater, data) => Console.WriteLine(
                $"  updater \"{updater.GetUpdaterName()}\" ({updater.GetType().Name}) ran: added {data.GetAddedElementIds().Count}, modified {data.GetModifiedElementIds().Count}, deleted {data.GetDeletedElementIds().Count}");
            var runner = new CommandRunner(uiApp, session, addIns);
            foreach (string name in run)
                rc |= runner.Run(name);
            if (analyticalAutomation)
                rc |= runner.AnalyticalAutomation();
            foreach (string spec in connectionTypes)
                rc |= SteelCallbackRun.ChangeConnectionType(document, spec);
            foreach (string id in deletes)
            {
                Guid steelUid = SteelCallbackRun.SteelUid(document, id);
                rc |= ExternalDataRun.Delete(document, id);
                SteelCallbackRun.Deleted(document, id, steelUid);
            }

            if (sync && document != null)
            {
                Console.WriteLine("Synchronize with central: raise DocumentSynchronizingWithCentral, DocumentReadyToSaveToCentral, DocumentSynchronizedWithCentral");
                int journaled = application.Journal.Count;
                SteelCallbackRun.Synchronizing(document);
                try { document.SynchronizeWithCentral(null, null); }
                catch (Exception e) { Console.WriteLine("Synchronize with central failed: " + e.Message); rc |= 1; }
                SteelCallbackRun.Synchronized(document);
                foreach (string comment in application.Journal.Skip(journaled))
                    Console.WriteLine("Journal: " + comment);
            }

            // The user installing add-ins while the session runs: manifests copied into the current user's add-in folder.
            foreach (string file in drops)
            {
                Console.WriteLine($"Copy {file} into {application.CurrentUserAddinsLocation}");
                File.Copy(file, Path.Combine(application.CurrentUserAddinsLocation, Path.GetFileName(file)), true);
            }
            if (drops.Count > 0)
                System.Threading.Thread.Sleep(1000);
            ModelSnapshot before = ModelSnapshot.Take(document);
            foreach (var (name, json) in paneMessages)
                rc |= PaneMessages.Send(uiApp, name, json);
            // The host asking the add-ins to show its rename dialog (the user's input, if any, is the journal being played back).
            foreach (string name in renames)
            {
                var options = new Autodesk.Revit.DB.DialogOptions.RenameDialogOptions(name, name, 0, "Rename");
                var call = new ManagedCallEventArgsProxy { DialogOptions = options };
                Console.WriteLine($"Raise ManagedCall: rename \"{name}\"");
                session.RaiseEvent("ManagedCall", session, call);
                Console.WriteLine($"ManagedCall result {call.Result}, new name \"{options.NewName}\"");
            }
            Console.WriteLine("Raise Idling");
            session.RaiseIdling(session);
            // The host idles until no external event has been queued for a second (the add-ins' background work queues its next
            // one when its calls come back), at most 300 rounds of 100 ms.
            int ran = 0;
            for (int round = 0, quiet = 0; round < 300 && quiet < 10; round++)
            {
                System.Threading.Thread.Sleep(100);
                int last = ExternalEvent.RunPending(uiApp);
                (ran, quiet) = (ran + last, last > 0 ? 0 : quiet + 1);
            }
            Console.WriteLine("External events run: " + ran);
            before.PrintChanges(document);

            Console.WriteLine("Raise ApplicationClosing");
            session.RaiseEvent("ApplicationClosing", session, new ApplicationClosingEventArgsProxy());
            if (document != null)
            {
                Console.WriteLine($"Close \"{document.Title}\"");
                document.Close(false);
            }
            addIns.Shutdown();
            return rc;
        }
    }
}

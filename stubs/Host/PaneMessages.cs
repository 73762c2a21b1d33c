// Stand-in for the CAD host's web panels: sends a message to an add-in's pane as its web page would, running pending external events until the answer comes.
using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.ADPDesktopSDK;
using Autodesk.Revit.UI;

namespace Host
{
    internal static class PaneMessages
    {
        /// <summary>
        /// Hands the message and its JSON arguments to the pane's message processor of a loaded add-in
        /// (a class MessageProcessor with PreprocessMessage and handleMessage) on a worker thread, as the
        /// panel does, and prints the answer.
        /// </summary>
        internal static int Send(UIApplication uiApp, string name, string json)
        {
            Console.WriteLine($"Pane message {name} {json}");
            Type type = AssemblyLoadContext.All.Where(c => c != AssemblyLoadContext.Default).SelectMany(c => c.Assemblies)
                .SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); } })
                .FirstOrDefault(t => t.Name == "MessageProcessor" && t.GetMethod("PreprocessMessage") != null && t.GetMethod("handleMessage") != null);
            if (type == null)
            {
                Console.WriteLine("  no loaded add-in has a pane that takes messages");
                return 1;
            }
            object processor = Activator.CreateInstance(type);
            var args = new JsonValue((object)JsonDocument.Parse(json).RootElement);
            if (!(bool)type.GetMethod("PreprocessMessage").Invoke(processor, new object[] { name, args }))
            {
                Console.WriteLine("  not handled");
                return 1;
            }
            Task<object> task = Task.Run(() => (Task<object>)type.GetMethod("handleMessage").Invoke(processor, null));
            int events = 0;
            var clock = Stopwatch.StartNew();
            while (!task.IsCompleted && clock.Elapsed < TimeSpan.FromSeconds(60))
            {
                events += ExternalEvent.RunPending(uiApp);
                Thread.Sleep(10);
            }
            Console.WriteLine($"  external events run while waiting: {events}");
            if (!task.IsCompleted)
            {
                Console.WriteLine("  no answer within 60 s");
                return 1;
            }
            if (task.IsFaulted)
            {
                Exception e = task.Exception.GetBaseException();
                Console.WriteLine($"  failed: {e.GetType().Name}: {e.Message}");
                return 1;
            }
            Console.WriteLine("  answer: " + (task.Result as string ?? new JsonValue(task.Result).ToString()));
            return 0;
        }
    }
}

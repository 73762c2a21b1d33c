// The steel-detailing host's stand-in: runs a .NET joint rule (IRule) on a model read from a JSON file: scripted picks, Query, CreateObjects, Save, then a Load of what was saved and a Save again, and prints what it made.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.AdvanceSteel.Modelling;

namespace SteelHost
{
    /// <summary>
    /// The model file as for connection rules ({"beams": [...], "picks": [beam ids]}) plus "points": [[x,y,z], ...],
    /// the points the rule asks for, in order. The picks are one selection.
    /// </summary>
    public static class NetRuleRunner
    {
        /// <summary>The outcome of one run: the joint, the parameters saved after Query and those saved again after a Load of them.</summary>
        public class Outcome
        {
            public Joint Joint;
            public RuleFiler Saved;
            public RuleFiler Reloaded;
            public RulePageRecorder Pages;
            public string Status;
            public Exception Exception;
        }

        public static Outcome Execute(Type ruleType, string modelFile)
        {
            JsonElement root = JsonDocument.Parse(File.ReadAllText(modelFile)).RootElement;
            Dictionary<string, FilerObject> byId = ModelLoader.Load(modelFile, TextWriter.Null);
            var ui = new ScriptedUI();
            ui.Selections.Enqueue(root.GetProperty("picks").EnumerateArray().Select(p => byId[p.GetString()]).ToArray());
            if (root.TryGetProperty("points", out JsonElement points))
                foreach (JsonElement p in points.EnumerateArray()) ui.Points.Enqueue(ModelLoader.Point(p));

            var rule = (IRule)Activator.CreateInstance(ruleType);
            var run = new Outcome { Joint = new Joint(rule), Saved = new RuleFiler(), Reloaded = new RuleFiler(), Pages = new RulePageRecorder() };
            run.Joint.WriteToDb();
            try
            {
                rule.Query(ui);
                rule.CreateObjects();
                rule.Save(run.Saved);
                rule.GetRulePages(run.Pages);
                var reloaded = (IRule)Activator.CreateInstance(ruleType);
                reloaded.JointId = run.Joint.GetObjectId();
                reloaded.Load(run.Saved);
                reloaded.Save(run.Reloaded);
                run.Status = "created";
            }
            catch (Exception e)
            {
                run.Exception = e;
                string where = new System.Diagnostics.StackTrace(e).GetFrames().Select(f => f.GetMethod()).FirstOrDefault(m => m?.DeclaringType?.Assembly == ruleType.Assembly)?.Name;
                run.Status = "failed: " + e.GetType().Name + ": " + e.Message + (where != null ? " (in " + where + ")" : "");
            }
            return run;
        }

        public static int Run(Type ruleType, string modelFile, TextWriter output)
        {
            output.WriteLine("Run rule " + ruleType.FullName);
            Outcome run = Execute(ruleType, modelFile);
            var created = run.Joint.CreatedObjects;
            output.WriteLine("  created (" + created.Count + "):");
            foreach (var group in created.GroupBy(c => Kind(c.CreatedObject)))
            {
                output.WriteLine("    " + group.Key + " (" + group.Count() + "):");
                foreach (CreatedObjectInformation c in group) output.WriteLine("      " + c.JointTransferId + "  " + c.CreatedObject);
            }
            bool same = run.Saved.Items.Count == run.Reloaded.Items.Count &&
                run.Saved.Items.Zip(run.Reloaded.Items, (a, b) => a.Key == b.Key && Equals(Convert.ToString(a.Value, System.Globalization.CultureInfo.InvariantCulture), Convert.ToString(b.Value, System.Globalization.CultureInfo.InvariantCulture))).All(x => x);
            foreach (var pair in run.Saved.Items.Zip(run.Reloaded.Items, (a, b) => (a, b)).Where(p => Convert.ToString(p.a.Value, System.Globalization.CultureInfo.InvariantCulture) != Convert.ToString(p.b.Value, System.Globalization.CultureInfo.InvariantCulture)).Take(5))
                output.WriteLine("    differs: " + pair.a.Key + " = " + pair.a.Value + " / " + pair.b.Key + " = " + pair.b.Value);
            output.WriteLine("  parameters saved: " + run.Saved.Items.Count + " (version " + run.Saved.Version + "), after load and save again: " + (same ? "the same" : "different"));
            output.WriteLine("  property pages: " + run.Pages.Pages.Count + " (" + run.Pages.Pages.Sum(p => p.Count) + " controls)");
            output.WriteLine("  status: " + run.Status);
            return run.Status == "created" ? 0 : 1;
        }

        /// <summary>Posts, rails, bends, welds and the rest, by the object's kind.</summary>
        public static string Kind(FilerObject o)
        {
            if (o is WeldPattern) return "welds";
            if (o is BentBeam) return "bends";
            if (o is AtomicElement a && a.Role == "HR_Fitting") return "bends";
            if (o is AtomicElement r && (r.Role == "HR_HandRail" || r.Role == "HR_MidRail")) return "rails";
            if (o is AtomicElement p && p.Role == "HR_Post") return "posts";
            if (o is BoltPattern) return "bolts";
            return "other";
        }
    }
}

// The steel-detailing host's stand-in: runs a connection rule on a model read from a JSON file and prints what it made.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using AstSTEELAUTOMATIONLib;
using DSCGEOMCOMLib;

namespace SteelHost
{
    /// <summary>
    /// The model file: {"beams": [{"id", "sectionClass", "sectionName", "material", "start": [x,y,z], "end": [x,y,z], "up": [x,y,z]}],
    /// "picks": [beam ids, in the order the rule asks for them]}.
    /// </summary>
    public static class RuleRunner
    {
        public static int Run(Assembly assembly, string ruleClass, string modelFile, TextWriter output)
        {
            Type netRule = PluginCommand.LoadableTypes(assembly).FirstOrDefault(t => (t.Name == ruleClass || t.FullName == ruleClass) && typeof(Autodesk.AdvanceSteel.ConstructionTypes.IRule).IsAssignableFrom(t));
            if (netRule != null) return NetRuleRunner.Run(netRule, modelFile, output);
            Type ruleType = PluginCommand.LoadableTypes(assembly).FirstOrDefault(t => (t.Name == ruleClass || t.FullName == ruleClass) && typeof(ASBaseLibrary.ASRuleBase).IsAssignableFrom(t));
            if (ruleType == null) { output.WriteLine("No connection rule " + ruleClass + " in " + assembly.GetName().Name); return 1; }

            var model = new AstModel();
            var byId = new Dictionary<string, StraightBeamClass>();
            JsonElement root = JsonDocument.Parse(File.ReadAllText(modelFile)).RootElement;
            foreach (JsonElement b in root.GetProperty("beams").EnumerateArray())
            {
                var beam = model.Add(new StraightBeamClass(new ProfTypeClass(b.GetProperty("sectionClass").GetString(), b.GetProperty("sectionName").GetString()),
                    Point(b.GetProperty("start")), Point(b.GetProperty("end")), b.TryGetProperty("up", out JsonElement up) ? Vector(up) : null));
                if (b.TryGetProperty("material", out JsonElement m)) beam.Material = m.GetString();
                byId[b.GetProperty("id").GetString()] = beam;
                output.WriteLine("  model: " + beam);
            }

            var rule = (ASBaseLibrary.ASRuleBase)Activator.CreateInstance(ruleType);
            var joint = new JointClass(model, rule);
            rule.Joint = joint;
            var ui = new AstUI();
            foreach (JsonElement pick in root.GetProperty("picks").EnumerateArray()) ui.Picks.Enqueue(byId[pick.GetString()]);

            output.WriteLine("Run rule " + ruleType.FullName);
            string status;
            try
            {
                rule.Query(ui);
                joint.SaveData(rule);
                joint.UpdateDrivenConstruction();
                status = "created";
            }
            catch (ASBaseLibrary.CancelRuleException) { status = "cancelled"; }
            catch (Exception e) { status = "failed: " + e.GetType().Name + ": " + e.Message; }

            if (joint.LastRun != null)
            {
                output.WriteLine("  created (" + joint.LastRun.AddedObjects.Count + "):");
                foreach (AstObject o in joint.LastRun.AddedObjects) output.WriteLine("    " + o + (o.Role != null ? "  role " + o.Role.Name : ""));
                foreach (StraightBeamClass b in joint.LastRun.ChangedBeams) output.WriteLine("  changed: " + b);
            }
            foreach (string message in joint.Messages) output.WriteLine("  message: " + message);
            output.WriteLine("  status: " + status);
            return status == "created" ? 0 : 1;
        }

        private static Point3d Point(JsonElement e)
        {
            Point3d p = new Point3dClass();
            p.Create(e[0].GetDouble(), e[1].GetDouble(), e[2].GetDouble());
            return p;
        }

        private static Vector3d Vector(JsonElement e)
        {
            Vector3d v = new Vector3dClass();
            v.Create(e[0].GetDouble(), e[1].GetDouble(), e[2].GetDouble());
            return v;
        }
    }
}

// The host's calls into the steel model callback that the steel connections add-in registers: when a model with steel
// connections is opened, when a connection's type changes, when elements are deleted and when the model is saved and
// synchronised; after each, what it changed (the elements' steel objects and the host's warnings).
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AdvanceSteel.CADAccess;
using DocumentManager = Autodesk.AdvanceSteel.DocumentManagement.DocumentManager;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Steel;
using Autodesk.Revit.DB.Structure;

namespace Host
{
    internal static class SteelCallbackRun
    {
        private static ISteelModelCallback Callback => SteelModelManager.GetInstance().GetSteelModelCallback();

        /// <summary>A model with steel connections opened: the framing and the connections get their steel objects.</summary>
        public static int Opened(Document doc)
        {
            if (Callback == null || doc == null || !new FilteredElementCollector(doc).OfClass(typeof(StructuralConnectionHandler)).Any())
                return 0;
            List<ElementId> ids = new FilteredElementCollector(doc).WhereElementIsNotElementType().ToElements()
                .Where(e => e is StructuralConnectionHandler || e is FamilyInstance fi && (fi.StructuralType == StructuralType.Beam || fi.StructuralType == StructuralType.Column))
                .Select(e => e.Id).ToList();
            Console.WriteLine("Steel model callback: add fabrication data to " + string.Join(", ", ids));
            IList<ElementId> failed;
            // The callback works in the host's transaction (its warnings are posted to the document in it).
            using (var t = new Transaction(doc, "Add fabrication data"))
            {
                t.Start();
                failed = Callback.AddFabricationData(doc, ids, true);
                t.Commit();
            }
            if (failed.Count > 0) Console.WriteLine("  no steel object for " + string.Join(", ", failed));
            Print(doc);
            return failed.Count > 0 ? 1 : 0;
        }

        /// <summary>The user gives the connection (ID:TYPE_ID) another type.</summary>
        public static int ChangeConnectionType(Document doc, string spec)
        {
            string[] parts = spec.Split(':');
            var id = new ElementId(long.Parse(parts[0]));
            using (var t = new Transaction(doc, "Change connection type"))
            {
                t.Start();
                doc.GetElement(id).ChangeTypeId(new ElementId(long.Parse(parts[1])));
                Console.WriteLine($"Steel model callback: connection {id} type changed to {parts[1]}: {Callback.ConnectionTypeOrInputChanged(doc, id, true)}");
                t.Commit();
            }
            Print(doc);
            return 0;
        }

        /// <summary>The unique id of the element's steel object, read before the element is deleted.</summary>
        public static Guid SteelUid(Document doc, string id) =>
            SteelElementProperties.GetSteelElementProperties(doc?.GetElement(new ElementId(long.Parse(id))))?.UniqueID ?? Guid.Empty;

        public static void Deleted(Document doc, string id, Guid uid)
        {
            if (Callback == null || uid == Guid.Empty) return;
            Console.WriteLine($"Steel model callback: element {id} deleted (steel object {uid})");
            Callback.ElementsDeleted(doc, new[] { new ElementId(long.Parse(id)) }, new[] { uid });
            Print(doc);
        }

        public static void Synchronizing(Document doc)
        {
            if (Callback == null) return;
            Console.WriteLine($"Steel model callback: prepare for check-in {Callback.PrepareForCheckin(doc)}, save model data {Callback.SaveModelData(doc)}");
        }

        public static void Synchronized(Document doc)
        {
            if (Callback == null) return;
            Callback.CheckinEnded(doc);
            Console.WriteLine("Steel model callback: check-in ended");
        }

        /// <summary>Each element's steel object, the steel model's other objects (joints, plates ...), and the warnings posted.</summary>
        private static void Print(Document doc)
        {
            var objects = DocumentManager.GetCurrentDocument().CurrentCADDatabase.Objects.Where(o => o.IsInDb).ToList();
            var linked = new HashSet<FilerObject>();
            foreach (Element e in new FilteredElementCollector(doc).WhereElementIsNotElementType().ToElements())
            {
                Guid uid = SteelElementProperties.GetSteelElementProperties(e)?.UniqueID ?? Guid.Empty;
                if (uid == Guid.Empty) continue;
                FilerObject steel = objects.FirstOrDefault(o => o.GetUniqueId() == uid);
                if (steel != null) linked.Add(steel);
                Console.WriteLine($"  {e.Id} {e.GetType().Name} \"{e.Name}\": {(steel == null ? "no steel object" : $"{steel}{Up(steel)} [handle {steel.Handle}]")}");
            }
            foreach (FilerObject o in objects.Where(o => !linked.Contains(o)))
                Console.WriteLine($"  steel {o} [handle {o.Handle}]");
            foreach (Autodesk.Revit.DB.FailureMessage f in doc.PostedFailures)
                Console.WriteLine($"  {f.GetSeverity()} \"{f.GetDescriptionText()}\" on {string.Join(", ", f.FailingElements)}");
        }

        /// <summary>Which way a steel beam's section is turned: its up direction.</summary>
        private static string Up(FilerObject o)
        {
            if (!(o is Autodesk.AdvanceSteel.Modelling.Beam beam)) return "";
            beam.GetCoordSystem().GetCoordSystem(out _, out _, out _, out Autodesk.AdvanceSteel.Geometry.Vector3d up);
            return " up " + up;
        }
    }
}

// Stand-in for the steel host's modelling API: the joint an element was created by.
namespace Autodesk.AdvanceSteel.ConstructionTypes
{
    public class UserAutoConstructionObject : AutoConstructionObject
    {
        /// <summary>The outcome of the joint's design calculation.</summary>
        public enum NodeStatus
        {
            NoIntact,
            Failed,
            Warning,
            OK,
            kError,
            kCheckAccepted
        }

        /// <summary>Set when the joint runs again once a driver's features change.</summary>
        public bool UpdateWhenDriverFeatChanged { get; set; }

        private readonly System.Collections.Generic.Dictionary<string, object> m_parameters = new System.Collections.Generic.Dictionary<string, object>();

        /// <summary>The joint's parameters, saved to a filer.</summary>
        public IFiler Save()
        {
            var filer = new ParameterFiler();
            foreach (var pair in m_parameters) filer.WriteItem(pair.Value, pair.Key);
            return filer;
        }

        /// <summary>Takes the parameters a filer holds.</summary>
        public void Load(IFiler filer)
        {
            if (filer is ParameterFiler stored)
                foreach (var pair in stored.Items) m_parameters[pair.Key] = pair.Value;
            else if (filer is Filer items)
                foreach (var pair in items.GetItems()) m_parameters[pair.Key] = pair.Value;
        }

        /// <summary>Runs the joint again (its parts are not rebuilt here).</summary>
        public void Update()
        {
        }

        private sealed class ParameterFiler : IFiler
        {
            public readonly System.Collections.Generic.Dictionary<string, object> Items = new System.Collections.Generic.Dictionary<string, object>();
            private int m_version;

            public void WriteVersion(int version) => m_version = version;

            public int ReadVersion() => m_version;

            public void WriteItem(object value, string name) => Items[name] = value;

            public object ReadItem(string name) => Items.TryGetValue(name, out object value) ? value : null;
        }

        /// <summary>The outcome of the joint's last design check.</summary>
        public NodeStatus CheckStatus { get; set; } = NodeStatus.NoIntact;

        public UserAutoConstructionObject()
        {
        }

        /// <summary>Makes the joint of the rule over the input objects (each picked at a point) with the parameters, known by the unique id, in the current drawing.</summary>
        public UserAutoConstructionObject(string ruleName, System.Collections.Generic.List<System.Tuple<CADAccess.FilerObject, Geometry.Point3d>> inputs, IFiler parameters, System.Guid uid)
        {
            RuleName = ruleName;
            SetUniqueId(uid);
            Load(parameters);
            foreach (var input in inputs)
            {
                DriverObjects.Add(input.Item1);
                InputPoints.Add(input.Item2);
            }
            WriteToDb();
            BeginUpdate?.Invoke(DocumentManagement.DocumentManager.GetCurrentDocument().CurrentDatabase, GetObjectId());
        }

        public string RuleName { get; set; }

        public System.Collections.Generic.IEnumerable<CADAccess.FilerObject> InputObjects => DriverObjects;

        public System.Collections.Generic.List<Geometry.Point3d> InputPoints { get; } = new System.Collections.Generic.List<Geometry.Point3d>();

        /// <summary>Raised when a joint starts, fails or cannot query its inputs, with the drawing and the joint.</summary>
        public static event System.Action<DocumentManagement.OpenDatabase, CADLink.Database.ObjectId> BeginUpdate;

        public static event System.Action<DocumentManagement.OpenDatabase, CADLink.Database.ObjectId> UpdateFailed;

        public static event System.Action<DocumentManagement.OpenDatabase, CADLink.Database.ObjectId> QueryFailed;

        /// <summary>The objects the joint created (its plates, bolts, welds ...).</summary>
        public System.Collections.Generic.IEnumerable<CADAccess.FilerObject> CreatedObjects => DrivenObjects;

        /// <summary>The joint's design check module: internal name, name and design standard.</summary>
        public string NSAModuleInternalName { get; set; } = "";

        public string NSAModuleName { get; set; } = "";

        public string NSAModuleStandard { get; set; } = "";

        public bool UseDetailedTorsors { get; set; }

        /// <summary>The design modules the joint's rule offers (name to internal name; none here) and the default one.</summary>
        public void GetAvailableDesignModules(ref System.Collections.Generic.Dictionary<string, string> modules, ref string defaultModuleName)
        {
            modules ??= new System.Collections.Generic.Dictionary<string, string>();
            defaultModuleName ??= NSAModuleName;
        }

        private readonly System.Collections.Generic.Dictionary<string, Filer> m_moduleFilers = new System.Collections.Generic.Dictionary<string, Filer>();

        /// <summary>The design module's parameters (by module name and standard).</summary>
        public Filer SaveNSAModuleFiler(string module) => m_moduleFilers.TryGetValue(module, out Filer f) ? f : new Filer();

        public void LoadNSAModuleFiler(string module, IFiler filer) => m_moduleFilers[module] = filer as Filer ?? new Filer();

        /// <summary>The loads the design module checks the joint for.</summary>
        public System.Collections.Generic.List<StructuralAnalysis.Effort> Efforts { get; } = new System.Collections.Generic.List<StructuralAnalysis.Effort>();

        public void AddNSAModuleEffort(string moduleName, string standard, StructuralAnalysis.Effort effort) => Efforts.Add(effort);

        public override string ToString() => $"joint \"{RuleName}\" over {DriverObjects.Count} objects, {InputPoints.Count} points";
    }
}

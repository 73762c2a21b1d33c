using Autodesk.Revit.DB;

namespace Autodesk.AnalyticalAutomationTools
{
    /// <summary>A graph carried in the add-in's assembly, written to a temporary file to run.</summary>
    internal class ResourceDynamoScriptInput : DynamoScriptInput
    {
        private readonly string _scriptName;

        public ResourceDynamoScriptInput(string scriptName, ISet<ElementId> selectedElements, Guid selectionNodeId, Dictionary<DynamoNodeType, object> nodesValues)
            : base(selectedElements?.ToList(), selectionNodeId, nodesValues)
        {
            _scriptName = scriptName;
        }

        /// <summary>The resource whose name ends with the script's name, copied out; null when the assembly has none.</summary>
        public override string GetScriptPath()
        {
            var assembly = typeof(ResourceDynamoScriptInput).Assembly;
            var resource = assembly.GetManifestResourceNames().FirstOrDefault(n => n.EndsWith(_scriptName, StringComparison.OrdinalIgnoreCase));
            if (resource == null)
                return null;
            var path = Path.Combine(Path.GetTempPath(), "AnalyticalAutomationTools", _scriptName);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (var stream = assembly.GetManifestResourceStream(resource))
            using (var file = File.Create(path))
                stream.CopyTo(file);
            return path;
        }
    }
}

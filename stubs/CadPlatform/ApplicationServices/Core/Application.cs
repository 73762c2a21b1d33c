// Stand-in for the CAD platform's core application API: documents and system variables.
using System;
using System.Collections.Generic;
using System.IO;

namespace Autodesk.AutoCAD.ApplicationServices.Core
{
    public static class Application
    {
        private static readonly Dictionary<string, object> s_variables = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public static DocumentCollection DocumentManager { get; } = new DocumentCollection();

        /// <summary>DWGTITLED and DBMOD follow the active document; other variables are stored values.</summary>
        public static object GetSystemVariable(string name)
        {
            Document doc = DocumentManager.MdiActiveDocument;
            if (string.Equals(name, "DWGTITLED", StringComparison.OrdinalIgnoreCase))
                return (short)(doc != null && File.Exists(doc.Name) ? 1 : 0);
            if (string.Equals(name, "DBMOD", StringComparison.OrdinalIgnoreCase))
                return (short)(doc != null ? doc.Database.Modified : 0);
            object value;
            return s_variables.TryGetValue(name, out value) ? value : null;
        }

        public static void SetSystemVariable(string name, object value)
        {
            s_variables[name] = value;
        }
    }
}

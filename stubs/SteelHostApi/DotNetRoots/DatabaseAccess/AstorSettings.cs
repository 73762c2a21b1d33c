// Stand-in for the steel host's database access: the settings database's default values by name.
using System;
using System.Globalization;

namespace Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess
{
    public class AstorSettings : DatabaseAccessBasis
    {
        public static AstorSettings Instance { get; } = new AstorSettings();

        public string GetDefaultString(string name) =>
            Convert.ToString(DSCODBCCOMLib.HostDatabase.Scalar("SELECT Value FROM Defaults WHERE Name = $n", ("$n", name)) ?? throw new ArgumentException("No default " + name), CultureInfo.InvariantCulture);

        public double GetDefaultDouble(string name) =>
            Convert.ToDouble(DSCODBCCOMLib.HostDatabase.Scalar("SELECT Value FROM Defaults WHERE Name = $n", ("$n", name)) ?? throw new ArgumentException("No default " + name), CultureInfo.InvariantCulture);

        /// <summary>The default of the class (a settings group, e.g. 800 for welds) by name.</summary>
        public int GetDefaultInt(int classId, string name) => Convert.ToInt32(GetDefault(classId, name), CultureInfo.InvariantCulture);

        public double GetDefaultDouble(int classId, string name) => Convert.ToDouble(GetDefault(classId, name), CultureInfo.InvariantCulture);

        private static object GetDefault(int classId, string name) =>
            DSCODBCCOMLib.HostDatabase.Scalar("SELECT Value FROM Defaults WHERE ClassId = $c AND Name = $n", ("$c", classId), ("$n", name)) ?? throw new ArgumentException("No default " + classId + "/" + name);
    }
}

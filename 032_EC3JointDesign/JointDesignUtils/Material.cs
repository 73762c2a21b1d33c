using System.Collections.Generic;
using System.Data;

namespace JointDesignUtils
{
    /// <summary>A material of the host's material table: yield and ultimate strength in N/mm².</summary>
    public class Material
    {
        public Material(string name)
        {
            MaterialName = name;
            Fy = HostTables.Double("SELECT Fy FROM JointMaterials WHERE Name = $n", "material " + name, ("$n", name));
            Fu = HostTables.Double("SELECT Fu FROM JointMaterials WHERE Name = $n", "material " + name, ("$n", name));
        }

        public string MaterialName { get; }
        public double Fy { get; }
        public double Fu { get; }

        public override string ToString() { return MaterialName; }

        /// <summary>Names of the materials of one kind (1 steel, 2 concrete), name to display text.</summary>
        public static Dictionary<string, string> getMatrialNameList(int kind)
        {
            var list = new Dictionary<string, string>();
            foreach (DataRow row in DSCODBCCOMLib.HostDatabase.Query("SELECT Name FROM JointMaterials WHERE Kind = $k ORDER BY Name", ("$k", kind)).Rows)
                list[(string)row[0]] = (string)row[0];
            return list;
        }
    }
}

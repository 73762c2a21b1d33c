// Stand-in for the steel host's database COM library: string tables and default values.
using System;
using System.Globalization;

namespace DSCODBCCOMLib
{
    public class OdbcUtils
    {
        /// <summary>The user-interface text with this id; empty when the table has none.</summary>
        public string GetGUIString(long id) => Convert.ToString(HostDatabase.Scalar("SELECT Text FROM GUIStrings WHERE Id = $id", ("$id", id))) ?? "";
        public string GetUPSString(long id) => Convert.ToString(HostDatabase.Scalar("SELECT Text FROM UPSStrings WHERE Id = $id", ("$id", id))) ?? "";

        private static string Default(int DefaultClass, string DefaultName) =>
            Convert.ToString(HostDatabase.Scalar("SELECT Value FROM Defaults WHERE ClassId = $c AND Name = $n", ("$c", DefaultClass), ("$n", DefaultName)), CultureInfo.InvariantCulture)
            ?? throw new ArgumentException("No default " + DefaultName + " for class " + DefaultClass);

        public double GetDefaultDouble(int DefaultClass, string DefaultName) => double.Parse(Default(DefaultClass, DefaultName), CultureInfo.InvariantCulture);
        public int GetDefaultInt(int DefaultClass, string DefaultName) => int.Parse(Default(DefaultClass, DefaultName), CultureInfo.InvariantCulture);
        public string GetDefaultString(int DefaultClass, string DefaultName) => Default(DefaultClass, DefaultName);
    }
}

/*
 * Runs one scalar query on the host database with named parameter pairs, and converts numeric
 * results with the invariant culture so the stored decimal format does not depend on the user's
 * locale.
 */
using System;
using System.Globalization;

namespace JointDesignUtils
{
    /// <summary>Reads the joint-design tables of the steel host's database.</summary>
    internal static class HostTables
    {
        public static object Value(string sql, params (string, object)[] args)
        {
            return DSCODBCCOMLib.HostDatabase.Scalar(sql, args);
        }

        public static double Double(string sql, string what, params (string, object)[] args)
        {
            object v = Value(sql, args);
            // A null result becomes an ArgumentException whose message names the missing lookup.
            if (v == null) throw new ArgumentException("No value for " + what);
            return Convert.ToDouble(v, CultureInfo.InvariantCulture);
        }
    }
}

// Stand-in for the steel host's database access: the add-in database's representation-mode profiles (tables ReprModeProfiles, ObjReprModes, AddInSettings).
using System;
using System.Data;

namespace Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess
{
    public class AstorCurrentAddIn : DatabaseAccessBasis
    {
        private const string DefaultProfileSetting = "DefaultReprModeProfile";

        public static AstorCurrentAddIn Instance { get; } = new AstorCurrentAddIn();

        /// <summary>The profiles, with the names of their key and display columns.</summary>
        public DataTable GetReprModeProfiles(out string keyColumn, out string valueColumn)
        {
            keyColumn = "Key";
            valueColumn = "Name";
            return DSCODBCCOMLib.HostDatabase.Query("SELECT [Key], Name FROM ReprModeProfiles ORDER BY [Key]");
        }

        /// <summary>The stored modes of all profiles, with the names of their profile, object-type and mode columns.</summary>
        public DataTable GetObjReprMode(out string keyColumn, out string objectColumn, out string valueColumn)
        {
            keyColumn = "ProfileKey";
            objectColumn = "ObjectType";
            valueColumn = "ReprMode";
            return DSCODBCCOMLib.HostDatabase.Query("SELECT ProfileKey, ObjectType, ReprMode FROM ObjReprModes");
        }

        /// <summary>Stores every row of the table, replacing the stored mode of the same profile and object type.</summary>
        public void ModifyObjReprMode(DataTable modes)
        {
            foreach (DataRow row in modes.Rows)
                if (row.RowState != DataRowState.Deleted)
                    DSCODBCCOMLib.HostDatabase.Query("INSERT OR REPLACE INTO ObjReprModes (ProfileKey, ObjectType, ReprMode) VALUES ($k, $o, $m)",
                        ("$k", row["ProfileKey"]), ("$o", row["ObjectType"]), ("$m", row["ReprMode"]));
        }

        /// <summary>Adds a profile and returns its key.</summary>
        public int AddReprModeProfile(string name) =>
            Convert.ToInt32(DSCODBCCOMLib.HostDatabase.Scalar("INSERT INTO ReprModeProfiles (Name) VALUES ($n) RETURNING [Key]", ("$n", name)));

        public void DeleteFromReprModeProfileTable(int key) => DSCODBCCOMLib.HostDatabase.Query("DELETE FROM ReprModeProfiles WHERE [Key] = $k", ("$k", key));

        public void DeleteFromObjReprModesTable(int key) => DSCODBCCOMLib.HostDatabase.Query("DELETE FROM ObjReprModes WHERE ProfileKey = $k", ("$k", key));

        /// <summary>The default profile's key; -1 when none is stored.</summary>
        public int GetDefaultReprModeProfileKey() =>
            Convert.ToInt32(DSCODBCCOMLib.HostDatabase.Scalar("SELECT Value FROM AddInSettings WHERE Name = $n", ("$n", DefaultProfileSetting)) ?? -1);

        public void SetDefaultReprModeProfileKey(int key) =>
            DSCODBCCOMLib.HostDatabase.Query("INSERT OR REPLACE INTO AddInSettings (Name, Value) VALUES ($n, $v)", ("$n", DefaultProfileSetting), ("$v", key));
    }
}

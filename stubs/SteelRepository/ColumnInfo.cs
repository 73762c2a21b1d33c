// Stand-in for the steel host's database repository library: a column of a table to create.
namespace ASRepository
{
    public class ColumnInfo
    {
        public string Name { get; set; }
        /// <summary>The .NET type name of the column's values ("System.Int32").</summary>
        public string DataType { get; set; }
        public int MaxLength { get; set; }
        public bool IsKey { get; set; }
        public bool Unique { get; set; }
        public bool AllowNull { get; set; }

        /// <summary>The column's definition in a CREATE TABLE; key columns get their uniqueness from the table's primary key.</summary>
        public string GetFormatedString(IDatabase db)
        {
            string type;
            switch (DataType)
            {
                case "System.Boolean": case "System.Byte": case "System.Int16": case "System.Int32": case "System.Int64": type = "INTEGER"; break;
                case "System.Single": case "System.Double": case "System.Decimal": type = "REAL"; break;
                case "System.Byte[]": type = "BLOB"; break;
                default: type = MaxLength > 0 ? "VARCHAR(" + MaxLength + ")" : "TEXT"; break;
            }
            return "[" + Name + "] " + type + (AllowNull ? "" : " NOT NULL") + (Unique && !IsKey ? " UNIQUE" : "");
        }
    }
}

// Stand-in for the CAD platform's data-model API: a drawing database (block table with model space; a side database reads a drawing saved as JSON).
using System.IO;
using System.Text.Json;

namespace Autodesk.AutoCAD.DatabaseServices
{
    public class Database : System.IDisposable
    {
        private readonly BlockTable m_blockTable = new BlockTable();

        public Database(string filename) : this(true, false) { Filename = filename; }

        public Database(bool buildDefaultDrawing, bool noDocument)
        {
            m_blockTable.Database = this;
            TransactionManager = new TransactionManager(this);
            m_blockTable.Add(new BlockTableRecord { Name = BlockTableRecord.ModelSpace });
        }

        public string Filename { get; private set; }

        /// <summary>Count of unsaved changes (the DBMOD system variable).</summary>
        public int Modified { get; set; }

        public TransactionManager TransactionManager { get; }

        public UnitsValue Insunits { get; set; } = UnitsValue.Millimeters;

        public ObjectId BlockTableId => m_blockTable.ObjectId;

        /// <summary>A copy of the drawing (a new database with its model space).</summary>
        public Database Wblock() => new Database(true, true) { Filename = Filename };

        /// <summary>The id of the object with the handle (a null id when the drawing has none).</summary>
        public ObjectId GetObjectId(bool createIfNotFound, Handle handle, int reserved) => new ObjectId(handle.Value);

        public void SaveAs(string fileName, DwgVersion version)
        {
            System.IO.File.WriteAllText(fileName, "");
            Filename = fileName;
            Modified = 0;
        }

        /// <summary>
        /// Reads a drawing saved as JSON: {"blocks": {"NAME": [{"TAG": "text", ...}, ...]}}, each
        /// block with the attribute values of its references in model space.
        /// </summary>
        public void ReadDwgFile(string fileName, FileOpenMode mode, bool allowCPConversion, string password)
        {
            Filename = fileName;
            BlockTableRecord modelSpace = (BlockTableRecord)m_blockTable[BlockTableRecord.ModelSpace].GetObject(OpenMode.ForWrite);
            using (JsonDocument json = JsonDocument.Parse(File.ReadAllText(fileName)))
            {
                if (!json.RootElement.TryGetProperty("blocks", out JsonElement blocks)) return;
                foreach (JsonProperty block in blocks.EnumerateObject())
                {
                    var definition = new BlockTableRecord { Name = block.Name };
                    m_blockTable.Add(definition);
                    foreach (JsonElement reference in block.Value.EnumerateArray())
                    {
                        var blockRef = new BlockReference(definition);
                        modelSpace.AppendEntity(blockRef);
                        foreach (JsonProperty attribute in reference.EnumerateObject())
                        {
                            var attRef = new AttributeReference { Tag = attribute.Name, TextString = attribute.Value.GetString(), Database = this };
                            blockRef.AttributeCollection.AppendAttribute(attRef);
                        }
                    }
                }
            }
        }

        public void ReadDwgFile(string fileName, FileShare share, bool allowCPConversion, string password) =>
            ReadDwgFile(fileName, FileOpenMode.OpenForReadAndAllShare, allowCPConversion, password);

        /// <summary>Copies the source drawing's model space into a new block of that name; its id.</summary>
        public ObjectId Insert(string blockName, Database source, bool preserveSourceDatabase)
        {
            var block = new BlockTableRecord { Name = blockName, Units = source.Insunits };
            ObjectId id = m_blockTable.Add(block);
            var sourceSpace = (BlockTableRecord)source.m_blockTable[BlockTableRecord.ModelSpace].GetObject(OpenMode.ForRead);
            var ids = new ObjectIdCollection();
            foreach (ObjectId e in sourceSpace) ids.Add(e);
            block.AssumeOwnershipOf(ids);
            return id;
        }

        public void CloseInput(bool closeFile)
        {
        }

        public void Dispose()
        {
        }
    }
}

// Stand-in for the scene file SDK: SPDFile, a scene file being written: blocks by name and binary data, saved as JSON (binary data in a folder beside it) when closed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Autodesk.Revit.DB.SPD
{
    public class SPDFile
    {
        private readonly string m_path;
        private readonly List<SPDBlock> m_blocks = new List<SPDBlock>();
        private readonly HashSet<string> m_names = new HashSet<string>();
        private readonly Dictionary<string, string> m_binaryNames = new Dictionary<string, string>();
        private bool m_closed;

        private SPDFile(string path) => m_path = path;

        /// <summary>Starts a scene file; the folder must exist. The message tells what was opened.</summary>
        public static SPDFile Create(string path, string sdkDirectory, ref string message)
        {
            string folder = Path.GetDirectoryName(Path.GetFullPath(path));
            if (!Directory.Exists(folder))
                throw new DirectoryNotFoundException("The folder of the scene file does not exist: " + folder);
            message = "Scene file " + path;
            return new SPDFile(path);
        }

        public string DataFolder => m_path + ".data";

        public bool BlockExists(string name) => m_names.Contains(name);

        /// <summary>A new block; names are unique in a file.</summary>
        public SPDBlock AddBlock(string type, string name)
        {
            if (m_closed)
                throw new InvalidOperationException("The scene file is closed.");
            if (!m_names.Add(name))
                throw new InvalidOperationException("A block named '" + name + "' exists already.");
            var block = new SPDBlock(this, type, name);
            m_blocks.Add(block);
            return block;
        }

        /// <summary>Copies the file into the data folder (once per source) and returns the name it is stored under.</summary>
        public string AddBinaryData(string sourcePath, string name)
        {
            if (m_binaryNames.TryGetValue(sourcePath, out string stored))
                return stored;
            return m_binaryNames[sourcePath] = AddBinaryBytes(File.ReadAllBytes(sourcePath), name);
        }

        internal string AddBinaryBytes(byte[] bytes, string name)
        {
            Directory.CreateDirectory(DataFolder);
            string stored = m_binaryNames.Count + "_" + Path.GetFileName(name);
            File.WriteAllBytes(Path.Combine(DataFolder, stored), bytes);
            m_binaryNames["bytes:" + stored] = stored;
            return stored;
        }

        public void CloseFile()
        {
            if (m_closed)
                return;
            var blocks = new JsonArray();
            foreach (SPDBlock block in m_blocks)
                blocks.Add(block.ToJson());
            File.WriteAllText(m_path, new JsonObject { ["format"] = "scene", ["blocks"] = blocks }.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
            m_closed = true;
        }
    }
}

// Stand-in for the scene file SDK: SPDBlock, one named, typed block of a scene file: parameters, links to other blocks and binary data.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text.Json.Nodes;

namespace Autodesk.Revit.DB.SPD
{
    public class SPDBlock
    {
        private readonly SPDFile m_file;
        private readonly JsonArray m_parameters = new JsonArray();
        private readonly JsonArray m_links = new JsonArray();
        private readonly JsonObject m_attributes = new JsonObject();

        internal SPDBlock(SPDFile file, string type, string name)
        {
            m_file = file;
            Type = type;
            Name = name;
        }

        public string Type { get; }

        public string Name { get; }

        public void AddExtraAttribute(string name, string value) => m_attributes[name] = value;

        public void AddParameter(string name, string type, string value, string unit) =>
            m_parameters.Add(new JsonObject { ["name"] = name, ["type"] = type, ["value"] = value, ["unit"] = unit });

        public void AddLink(string name, string target) => AddLink(name, target, null);

        /// <summary>A link to a block of this file, or of the named library.</summary>
        public void AddLink(string name, string target, string library) =>
            m_links.Add(new JsonObject { ["name"] = name, ["target"] = target, ["library"] = library });

        public void AddLinkWithTag(string name, string target, string tag) =>
            m_links.Add(new JsonObject { ["name"] = name, ["target"] = target, ["tag"] = tag });

        /// <summary>A link to binary data stored in this file (see SPDFile.AddBinaryData) or in the named library.</summary>
        public void AddBinaryLink(string name, string dataName, string library) =>
            m_links.Add(new JsonObject { ["name"] = name, ["binary"] = dataName, ["library"] = string.IsNullOrEmpty(library) ? null : library });

        /// <summary>Stores the file's data under the name and links to it.</summary>
        public void AddBinaryLinkWithData(string name, string dataName, string sourcePath) =>
            AddBinaryLink(name, m_file.AddBinaryData(sourcePath, dataName), null);

        /// <summary>Stores the bytes under the name and links to it.</summary>
        public void AddBinaryLinkWithData(string name, string dataName, IntPtr data, int byteSize)
        {
            var bytes = new byte[byteSize];
            Marshal.Copy(data, bytes, 0, byteSize);
            AddBinaryLink(name, m_file.AddBinaryBytes(bytes, dataName), null);
        }

        internal JsonObject ToJson() => new JsonObject
        {
            ["type"] = Type, ["name"] = Name, ["attributes"] = m_attributes.DeepClone(),
            ["parameters"] = m_parameters.DeepClone(), ["links"] = m_links.DeepClone()
        };
    }
}

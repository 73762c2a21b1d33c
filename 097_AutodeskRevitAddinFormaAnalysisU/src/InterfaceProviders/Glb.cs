/*
 * Encodes and decodes binary glTF holding bare triangle positions. FromTriangles joins float
 * arrays into one POSITION buffer and writes a header, a JSON chunk and a binary chunk, with
 * bounds. ReadTriangles checks the header, parses the JSON chunk and expands every primitive's
 * positions through its index accessor, or in order when it has none, into a flat x, y, z list.
 * ReadAccessor reads one accessor's values from the binary chunk.
 */
using System.IO;
using System.Text;
using System.Text.Json;

namespace Autodesk.Revit.Addin.FormaAnalysisUI.InterfaceProviders
{
    /// <summary>
    /// Writes triangles (flat arrays of x, y, z per corner) as a binary glTF with one mesh of positions.
    /// </summary>
    internal static class Glb
    {
        /// <summary>The triangles (x, y, z per corner) of every mesh primitive of a binary glTF; none when unreadable.</summary>
        public static List<float> ReadTriangles(byte[] glb)
        {
            var triangles = new List<float>();
            // Under 20 bytes there is no room for the 12-byte header plus the JSON chunk's length
            // and type, so such input or a wrong magic value gives an empty list.
            if (glb == null || glb.Length < 20 || BitConverter.ToUInt32(glb, 0) != 0x46546C67)
                return triangles;
            // The JSON chunk's length sits at byte 12, right after the header; its text starts at
            // byte 20.
            int jsonLength = BitConverter.ToInt32(glb, 12);
            using JsonDocument json = JsonDocument.Parse(glb.AsMemory(20, jsonLength));
            JsonElement root = json.RootElement;
            // Binary data starts after the JSON text and the binary chunk's own 8-byte length and
            // type.
            int binStart = 20 + jsonLength + 8;
            if (!root.TryGetProperty("meshes", out JsonElement meshes))
                return triangles;
            foreach (JsonElement primitive in meshes.EnumerateArray().SelectMany(mesh => mesh.GetProperty("primitives").EnumerateArray()))
            {
                List<double> positions = ReadAccessor(glb, binStart, root, primitive.GetProperty("attributes").GetProperty("POSITION").GetInt32());
                // Without an index accessor vertices are taken in order: 9 position values give
                // indices 0, 1, 2.
                IEnumerable<int> indices = primitive.TryGetProperty("indices", out JsonElement indexAccessor)
                    ? ReadAccessor(glb, binStart, root, indexAccessor.GetInt32()).Select(i => (int)i)
                    : Enumerable.Range(0, positions.Count / 3);
                foreach (int i in indices)
                    triangles.AddRange([(float)positions[3 * i], (float)positions[3 * i + 1], (float)positions[3 * i + 2]]);
            }
            return triangles;
        }

        private static List<double> ReadAccessor(byte[] glb, int binStart, JsonElement root, int accessorIndex)
        {
            JsonElement accessor = root.GetProperty("accessors")[accessorIndex];
            JsonElement view = root.GetProperty("bufferViews")[accessor.GetProperty("bufferView").GetInt32()];
            // The buffer view's and the accessor's byte offsets add up, each 0 when absent.
            int offset = binStart + (view.TryGetProperty("byteOffset", out JsonElement vo) ? vo.GetInt32() : 0)
                + (accessor.TryGetProperty("byteOffset", out JsonElement ao) ? ao.GetInt32() : 0);
            int components = accessor.GetProperty("type").GetString() switch { "VEC3" => 3, "VEC2" => 2, "VEC4" => 4, _ => 1 };
            // count is in elements, so a VEC3 accessor of 4 elements gives 12 values; unknown
            // types count as scalars.
            int count = accessor.GetProperty("count").GetInt32() * components;
            int componentType = accessor.GetProperty("componentType").GetInt32();
            var values = new List<double>(count);
            for (int i = 0; i < count; i++)
                values.Add(componentType switch
                {
                    5126 => BitConverter.ToSingle(glb, offset + i * 4),
                    5125 => BitConverter.ToUInt32(glb, offset + i * 4),
                    5123 => BitConverter.ToUInt16(glb, offset + i * 2),
                    _ => glb[offset + i],
                });
            return values;
        }

        public static byte[] FromTriangles(IEnumerable<float[]> content)
        {
            // Null arrays are skipped; count is whole vertices and only count*12 bytes are copied,
            // so of 10 floats the last is dropped.
            float[] positions = content.Where(array => array != null).SelectMany(array => array).ToArray();
            int count = positions.Length / 3;
            var binary = new byte[count * 12];
            Buffer.BlockCopy(positions, 0, binary, 0, binary.Length);
            float[] min = { float.MaxValue, float.MaxValue, float.MaxValue }, max = { float.MinValue, float.MinValue, float.MinValue };
            for (int i = 0; i < count * 3; i++)
            {
                min[i % 3] = Math.Min(min[i % 3], positions[i]);
                max[i % 3] = Math.Max(max[i % 3], positions[i]);
            }
            // Bounds are left out for an empty buffer, where min and max would still hold
            // float.MaxValue and float.MinValue.
            var json = new
            {
                asset = new { version = "2.0" },
                scene = 0,
                scenes = new[] { new { nodes = new[] { 0 } } },
                nodes = new[] { new { mesh = 0 } },
                meshes = new[] { new { primitives = new[] { new { attributes = new { POSITION = 0 } } } } },
                buffers = new[] { new { byteLength = binary.Length } },
                bufferViews = new[] { new { buffer = 0, byteOffset = 0, byteLength = binary.Length } },
                accessors = count == 0
                    ? new object[] { new { bufferView = 0, componentType = 5126, count, type = "VEC3" } }
                    : new object[] { new { bufferView = 0, componentType = 5126, count, type = "VEC3", min, max } },
            };
            byte[] jsonBytes = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(json));
            // The JSON length is rounded up to a multiple of 4 and padded with spaces: 101 bytes
            // become 104.
            int jsonLength = (jsonBytes.Length + 3) & ~3;
            using var stream = new MemoryStream();
            using var writer = new BinaryWriter(stream);
            writer.Write(0x46546C67u);
            writer.Write(2u);
            // Total = header 12 + JSON chunk header 8 + padded JSON + binary chunk header 8 +
            // binary; the binary is 12 bytes per vertex, so it needs no padding.
            writer.Write((uint)(12 + 8 + jsonLength + 8 + binary.Length));
            writer.Write((uint)jsonLength);
            writer.Write(0x4E4F534Au);
            writer.Write(jsonBytes);
            for (int i = jsonBytes.Length; i < jsonLength; i++)
                writer.Write((byte)' ');
            writer.Write((uint)binary.Length);
            writer.Write(0x004E4942u);
            writer.Write(binary);
            writer.Flush();
            return stream.ToArray();
        }
    }
}

// The steel-detailing host's stand-in: opens a JSON model into the current drawing (beams, plates, bolt groups) for plug-in commands.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.AdvanceSteel.Modelling;

namespace SteelHost
{
    public static class ModelLoader
    {
        /// <summary>
        /// Writes the model's objects to the drawing: "beams" (id, sectionClass, sectionName, material, start, end, up),
        /// "plates" (id, center, normal, length, width, thickness, material), "bolts" (id, origin, xAxis, normal, nx, ny,
        /// dx, dy, standard, assembly, grade, diameter, length, connects, shop: true for a group joined in the shop, whose first part
        /// heads the others; else on site); "select" lists ids put in the pick-first set.
        /// </summary>
        public static Dictionary<string, FilerObject> Load(string modelFile, TextWriter output)
        {
            JsonElement root = JsonDocument.Parse(File.ReadAllText(modelFile)).RootElement;
            var byId = new Dictionary<string, FilerObject>();
            if (root.TryGetProperty("beams", out JsonElement beams))
                foreach (JsonElement b in beams.EnumerateArray())
                {
                    var beam = new StraightBeam(b.GetProperty("sectionClass").GetString() + "#@§@#" + b.GetProperty("sectionName").GetString(),
                        Point(b.GetProperty("start")), Point(b.GetProperty("end")), b.TryGetProperty("up", out JsonElement up) ? Vector(up) : Vector3d.kZAxis);
                    Common(beam, b);
                    byId[b.GetProperty("id").GetString()] = beam;
                }
            if (root.TryGetProperty("plates", out JsonElement plates))
                foreach (JsonElement p in plates.EnumerateArray())
                {
                    var plate = new Plate(new Plane(Point(p.GetProperty("center")), Vector(p.GetProperty("normal"))), Point(p.GetProperty("center")),
                        p.GetProperty("length").GetDouble(), p.GetProperty("width").GetDouble());
                    if (p.TryGetProperty("thickness", out JsonElement t)) plate.Thickness = t.GetDouble();
                    Common(plate, p);
                    byId[p.GetProperty("id").GetString()] = plate;
                }
            if (root.TryGetProperty("bolts", out JsonElement bolts))
                foreach (JsonElement b in bolts.EnumerateArray())
                {
                    var bolt = new CountableScrewBoltPattern
                    {
                        Nx = b.TryGetProperty("nx", out JsonElement nx) ? nx.GetInt32() : 1,
                        Ny = b.TryGetProperty("ny", out JsonElement ny) ? ny.GetInt32() : 1,
                        Dx = b.TryGetProperty("dx", out JsonElement dx) ? dx.GetDouble() : 0,
                        Dy = b.TryGetProperty("dy", out JsonElement dy) ? dy.GetDouble() : 0,
                        Standard = b.GetProperty("standard").GetString(),
                        BoltAssembly = b.TryGetProperty("assembly", out JsonElement a) ? a.GetString() : "",
                        Grade = b.TryGetProperty("grade", out JsonElement g) ? g.GetString() : "",
                        ScrewDiameter = b.GetProperty("diameter").GetDouble(),
                        ScrewLength = b.GetProperty("length").GetDouble()
                    };
                    Vector3d z = Vector(b.GetProperty("normal")).Normalize();
                    Vector3d x = b.TryGetProperty("xAxis", out JsonElement xa) ? Vector(xa).Normalize() : z.GetPerpVector().Normalize();
                    bolt.CS = new Matrix3d().SetCoordSystem(Point(b.GetProperty("origin")), x, z.CrossProduct(x), z);
                    var parts = new List<FilerObject>();
                    if (b.TryGetProperty("connects", out JsonElement c))
                        foreach (JsonElement id in c.EnumerateArray()) parts.Add(byId[id.GetString()]);
                    bolt.Connect(parts.ToArray(), b.TryGetProperty("shop", out JsonElement shop) && shop.GetBoolean()
                        ? Autodesk.AdvanceSteel.ConstructionTypes.AtomicElement.eAssemblyLocation.kInShop : Autodesk.AdvanceSteel.ConstructionTypes.AtomicElement.eAssemblyLocation.kOnSite);
                    Common(bolt, b);
                    byId[b.GetProperty("id").GetString()] = bolt;
                }
            if (root.TryGetProperty("select", out JsonElement select))
                foreach (JsonElement id in select.EnumerateArray()) UserInteraction.PickFirstSet.Add(byId[id.GetString()].GetObjectId());
            output.WriteLine("Model " + Path.GetFileName(modelFile) + ": " + byId.Count + " objects");
            return byId;
        }

        private static void Common(Autodesk.AdvanceSteel.ConstructionTypes.AtomicElement element, JsonElement e)
        {
            if (e.TryGetProperty("material", out JsonElement m)) element.Material = m.GetString();
            if (e.TryGetProperty("role", out JsonElement r)) element.Role = r.GetString();
            if (e.TryGetProperty("mark", out JsonElement mark)) element.SinglePartNumber = element.MainPartNumber = mark.GetString();
            element.WriteToDb();
        }

        internal static Point3d Point(JsonElement e) => new Point3d(e[0].GetDouble(), e[1].GetDouble(), e[2].GetDouble());

        private static Vector3d Vector(JsonElement e) => new Vector3d(e[0].GetDouble(), e[1].GetDouble(), e[2].GetDouble());
    }
}

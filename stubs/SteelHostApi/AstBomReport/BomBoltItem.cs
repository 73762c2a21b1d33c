// Stand-in for the steel host's bill-of-materials extraction: an extracted bolt (shop or site).
namespace Autodesk.AdvanceSteel.AstBomReport
{
    public class BomBoltItem : BomItem
    {
        public string NameBolt { get; set; } = "";
        public string SetName { get; set; } = "";
        public string Standard { get; set; } = "";
        public double Diameter { get; set; }
        /// <summary>-1 when the bolt has no length.</summary>
        public double BoltLength { get; set; }
        public double Radius { get; set; }
        public string Annotation { get; set; } = "";
        public string Commodity { get; set; } = "";
        public string Denotation { get; set; } = "";
        public string ConnectedMainparts { get; set; } = "";
        public bool ShopBolt { get; set; } = true;
        public bool Explodable { get; set; }

        public bool isExplodable() => Explodable;
    }
}

// Stand-in for the steel host's bill-of-materials extraction: one extracted model item (the data a report item is built from).
namespace Autodesk.AdvanceSteel.AstBomReport
{
    public class BomItem
    {
        private readonly string[] m_UserAttrs = new string[10];

        public string Id { get; set; } = "";
        public string Name { get; set; } = "";
        public string Num { get; set; } = "";
        public string ItemClass { get; set; } = "";
        public string MaterialName { get; set; } = "";
        public string CoatingName { get; set; } = "";
        public int Quantity { get; set; } = 1;
        /// <summary>A quantity given on the object itself; 0 when none was given.</summary>
        public int ExplicitQuantity { get; set; }
        /// <summary>How many of the main part this item belongs to are in the model.</summary>
        public int MainPartQuantity { get; set; } = 1;
        public double Weight { get; set; }
        public double ExactWeight { get; set; }
        public bool IsMainPart { get; set; }
        /// <summary>Set when the item's main part is an immaterial object.</summary>
        public bool IsFromImmaterialMainpart { get; set; }
        public string JointName { get; set; } = "";
        public string NCFile { get; set; } = "";
        public string UpdReqUsedIds { get; set; } = "";
        public string[] External { get; } = { "", "", "", "" };

        /// <summary>User attribute 1..10.</summary>
        public string getUserAttrList(int index) => m_UserAttrs[index - 1] ?? "";

        public void setUserAttr(int index, string value) => m_UserAttrs[index - 1] = value;
    }
}

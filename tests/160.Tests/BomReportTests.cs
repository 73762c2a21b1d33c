/*
 * Builds Advance Steel bill-of-materials items for a beam, a plate and a shop bolt, calculates
 * each one, and writes it into its own Item element. The test then reads back quantities, weights,
 * dimensions and a user attribute, plus the summary's item count. The second test writes DSTV
 * records through a template and checks that equal bolts share one number and one S record. That
 * test relies on static state: the DstvTemplate flag and the global item tracker, which is reset
 * before use.
 */
using System.IO;
using System.Xml;
using Autodesk.AdvanceSteel.AstBomReport;
using Xunit;

namespace AstBomReport.Tests
{
    public class BomReportTests
    {
        [Fact]
        public void BomXmlHoldsBeamPlateAndBoltItems()
        {
            // Quantity 2 times MainPartQuantity 3 gives IGlobalQuantity 6. Weight 50.5 times
            // quantity 2 gives ITotalWeight 101.
            var beam = new BomBeamItem { Name = "Beam", Num = "1001", MaterialName = "S355", Quantity = 2, MainPartQuantity = 3, Weight = 50.5, IsMainPart = true, SysLength = 6000, SawLength = 5990, AngleX1 = 0.5 };
            var plate = new BomPlateItem { Name = "Plate", Num = "2001", Quantity = 4, Weight = 2.25, Thickness = 10, Width = 200, Area1 = 40000, ContourLength = 800 };
            // With BoltLength set to -1, the bolt's row is expected to have no ILength element.
            var bolt = new BomBoltItem { Name = "Bolt", Num = "B1", Quantity = 3, ExplicitQuantity = 4, MainPartQuantity = 2, Weight = 0.1, Diameter = 20, BoltLength = -1.0 };
            // User attribute slot 2 is written as IUserAttr2.
            bolt.setUserAttr(2, "galvanised");
            BomLogicItem[] items = { new BomLogicItemBeam(LogicItemType.kBeam, beam), new BomLogicItemPlate(LogicItemType.kPlate, plate), new BomLogicItemBoltShop(LogicItemType.kBoltShop, bolt) };

            var text = new StringWriter();
            var writer = new XmlTextWriter(text);
            var summary = new LogicSummaryInfo();
            writer.WriteStartElement("Bom");
            foreach (BomLogicItem item in items)
            {
                // calculate runs before writeXml for every item. The summary is passed by
                // reference and accumulates over all three items.
                item.calculate();
                writer.WriteStartElement("Item");
                item.writeXml(ref writer, ref summary);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            writer.Flush();

            var doc = new XmlDocument();
            doc.LoadXml(text.ToString());
            XmlNodeList rows = doc.SelectNodes("/Bom/Item");
            Assert.Equal(3, rows.Count);
            Assert.Equal("1001", rows[0]["INum"].InnerText);
            Assert.Equal("6", rows[0]["IGlobalQuantity"].InnerText);
            Assert.Equal("101", rows[0]["ITotalWeight"].InnerText);
            Assert.Equal("5990", rows[0]["ISawLength"].InnerText);
            Assert.Equal("1", rows[0]["IIsMP"].InnerText);
            Assert.Equal("10", rows[1]["IThickness"].InnerText);
            Assert.Equal("800", rows[1]["IContourLength"].InnerText);
            // Explicit quantity 4 times 3 counted, twice for the main parts.
            Assert.Equal("12", rows[2]["IQuantity"].InnerText);
            Assert.Equal("24", rows[2]["IGlobalQuantity"].InnerText);
            Assert.Null(rows[2]["ILength"]);
            Assert.Equal("galvanised", rows[2]["IUserAttr2"].InnerText);
            Assert.Equal(2, summary.ItemCount);
        }

        [Fact]
        public void EqualShopBoltsShareOneDstvNumberAndOneSRecord()
        {
            // The flag is static and turns on template mode for DSTV output, so it is set back to
            // false at the end of the test. The tracker reset makes bolt numbering start at 1.
            BomModelExtractRepr.DstvTemplate = true;
            BomDstvGlobalItemTracker.Reset();
            var template = new BomDstvTemplate { Separator = ";", PutSpaceForEmptyValues = true };
            // The width of 4 on IStandard cuts "ISO 4014" to "ISO ". The empty coating value
            // becomes a space because PutSpaceForEmptyValues is set.
            template.setDstvTags(eDstvTemplatePart.kDstvTagS_Bolt, new DstvTag("INum"), new DstvTag("IStandard", 4), new DstvTag("IDiameter"), new DstvTag("ICoating"));
            template.setDstvTags(eDstvTemplatePart.kDstvTagA_Bolt, new DstvTag("INum"), new DstvTag("IQuantity"));
            var units = new BomUnits();
            string dstv = "";
            // The two 20 mm bolts are equal and share number 1, with one S record and two A
            // records. The 16 mm bolt gets number 2.
            foreach (double diameter in new[] { 20.0, 20.0, 16.0 })
            {
                var bolt = new BomBoltItem { Id = "b" + diameter, Quantity = 2, Standard = "ISO 4014", SetName = "Nut", Diameter = diameter, BoltLength = 60 };
                var item = new BomLogicItemBoltShop(LogicItemType.kBoltShop, bolt);
                item.calculate();
                item.writeDstv(ref dstv, new BomLogicAttributeSet(), ref units, ref template);
            }
            Assert.Equal("\nS;1;ISO ;20; \nA;1;2\nA;1;2\nS;2;ISO ;16; \nA;2;2", dstv);
            // Used tokens are keyed by the bolt Id, which is "b20" because 20.0 formats as "20".
            Assert.Contains("IStandard", BomUpdReqUsedObjDataTracker.UsedTokens["b20"]);
            BomModelExtractRepr.DstvTemplate = false;
        }
    }
}

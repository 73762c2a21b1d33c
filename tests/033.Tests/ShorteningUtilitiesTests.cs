using System;
using System.IO;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.SteelConnectionsDB.Utils;
using Xunit;

[Collection("steel model")]
public class ShorteningUtilitiesTests
{
    [Fact]
    public void ASteelColumnIsLengthenedByHalfItsSectionSizeAtEndsWithASmallerOffset()
    {
        Document doc = new Application().OpenDocumentFile(Path.Combine(AppContext.BaseDirectory, "data", "framing.json"));
        var column = (FamilyInstance)doc.GetElement(new ElementId(22L));
        column.StructuralMaterialType = StructuralMaterialType.Steel;
        // the section's size is a type parameter: an HSS 6x6 is 0.5 ft deep and wide
        column.Symbol.AddParameter(new Parameter("Height", 0.5, BuiltInParameter.STRUCTURAL_SECTION_COMMON_HEIGHT));
        column.Symbol.AddParameter(new Parameter("Width", 0.5, BuiltInParameter.STRUCTURAL_SECTION_COMMON_WIDTH));

        ShorteningUtilities.ComputeLengthenNeeds(doc, column, out double start, out double end);

        // no "Base Offset" or "Top Offset" parameter: both offsets are 0, below half the section size
        Assert.Equal(0.25, start, 9);
        Assert.Equal(0.25, end, 9);
    }
}

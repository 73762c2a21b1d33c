/*
 * Shows that CodeCheckUtils reads its idling transaction name from the translations on every
 * access: it is empty until a table holding prompt 120631 is added, and that prompt's text
 * afterwards. It also checks that each calculation status maps to the code-checking status of the
 * same name.
 */
using System;
using System.IO;
using Advance.AdvTranslations;
using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.Revit.DB.Structure;
using Autodesk.SteelConnectionsDB.Utils;
using Xunit;

/// <summary>
/// xUnit does not run tests of one collection in parallel, so these tests do not overlap with
/// others in the "steel model" collection.
/// </summary>
[Collection("steel model")]
public class CodeCheckUtilsTests
{
    [Fact]
    public void TheIdlingTransactionNameIsReadAgainWhileTheSteelTextsDoNotHaveIt()
    {
        // Before the table is loaded, the translations have no prompt 120631 and the name is
        // empty.
        Assert.Equal("", CodeCheckUtils.IdlingTransactionName_UpdateParameters);

        string folder = Path.Combine(Path.GetTempPath(), "sc-texts-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        try
        {
            string table = Path.Combine(folder, "UPS_PRP.xml");
            File.WriteAllText(table, "<Prompts><Prompt Id=\"120631\" Value=\"Update connection parameters\" /></Prompts>");
            // The same property now gives the new text, so its value was not fixed at the first
            // read.
            Assert.True(Translations.AddResource(table));

            Assert.Equal("Update connection parameters", CodeCheckUtils.IdlingTransactionName_UpdateParameters);
        }
        finally
        {
            // The folder is removed even when an assertion fails.
            Directory.Delete(folder, true);
        }
    }

    [Fact]
    public void ACalculationStatusMapsToTheCodeCheckingStatusOfTheSameName()
    {
        Assert.Equal(StructuralConnectionCodeCheckingStatus.Failed, CodeCheckUtils.CalculationStatusMap[UserAutoConstructionObject.NodeStatus.Failed]);
        Assert.Equal(StructuralConnectionCodeCheckingStatus.Warning, CodeCheckUtils.CalculationStatusMap[UserAutoConstructionObject.NodeStatus.Warning]);
        Assert.Equal(StructuralConnectionCodeCheckingStatus.OK, CodeCheckUtils.CalculationStatusMap[UserAutoConstructionObject.NodeStatus.OK]);
    }
}

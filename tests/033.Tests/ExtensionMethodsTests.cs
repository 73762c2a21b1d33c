/*
 * Tests extension methods on host elements against the framing model: material and structural-type
 * classification of instances 20, 21 and 22, verticality, a connection handler's rule command,
 * copying an IFiler, and the language-dependent data path. The document is opened again for each
 * test instance through the field initializer, so changes made to instances stay within one test.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Autodesk.AdvanceSteel.ASSettings;
using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.AdvanceSteel.StructuralAnalysis;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.SteelConnectionsDB;
using BondsMigration;
using Xunit;

[Collection("steel model")]
public class ExtensionMethodsTests
{
    private readonly Document m_doc = new Application().OpenDocumentFile(Path.Combine(AppContext.BaseDirectory, "data", "framing.json"));

    /// <summary>
    /// Casts the element, so an id that is not a family instance throws InvalidCastException.
    /// </summary>
    private FamilyInstance Instance(long id) => (FamilyInstance)m_doc.GetElement(new ElementId(id));

    [Fact]
    public void SteelBeamsExcludeConcreteAndWoodWhileSteelColumnsAcceptAnUnsetMaterial()
    {
        FamilyInstance beam = Instance(20);
        // A Wood material makes IsConcreteBeam return true, and an Undefined material makes the
        // beam count as steel.
        beam.StructuralMaterialType = StructuralMaterialType.Wood;
        Assert.True(beam.IsConcreteBeam());
        Assert.False(beam.IsSteelBeam());
        beam.StructuralMaterialType = StructuralMaterialType.Undefined;
        Assert.True(beam.IsSteelBeam());

        FamilyInstance column = Instance(22);
        column.StructuralMaterialType = StructuralMaterialType.Undefined;
        Assert.True(column.IsSteelColumn());
        column.StructuralMaterialType = StructuralMaterialType.PrecastConcrete;
        Assert.False(column.IsSteelColumn());
        Assert.True(column.IsConcreteColumn());
    }

    [Fact]
    public void ANonStructuralInstanceCountsAsABeamByItsTypeNameButNotAsASteelBeam()
    {
        FamilyInstance beam = Instance(21);
        // As NonStructural the instance is not a beam until its type name is changed inside a
        // transaction. The changed name "Timber Beam" makes IsBeam true, while IsSteelBeam stays
        // false.
        beam.StructuralType = StructuralType.NonStructural;
        Assert.False(beam.IsBeam());
        using (var t = new Transaction(m_doc, "rename"))
        {
            t.Start();
            beam.Symbol.Name = "Timber Beam";
            t.Commit();
        }
        Assert.True(beam.IsBeam());
        Assert.False(beam.IsSteelBeam());
    }

    [Fact]
    public void AColumnPlacedByAPointIsVerticalAndABeamAlongXIsNot()
    {
        // Instance 22 is placed by a point and tests as vertical, while beam 20 lies along X.
        Assert.True(Instance(22).IsVertical(m_doc));
        Assert.False(Instance(20).IsVertical(m_doc));
    }

    [Fact]
    public void TheConnectionRuleIsTheCommandOfTheHandlersTypeAndEmptyForAnUnknownType()
    {
        var typeGuid = Guid.NewGuid();
        var type = new StructuralConnectionHandlerType { ConnectionGuid = typeGuid };
        m_doc.AddElement(type);
        var handler = new StructuralConnectionHandler();
        m_doc.AddElement(handler);
        // A handler with no type gives "". A type whose guid is not registered still gives "", and
        // only registering that guid with a palette item yields its Command.
        Assert.Equal("", handler.GetConnectionRule(m_doc));

        using (var t = new Transaction(m_doc, "type"))
        {
            t.Start();
            handler.ChangeTypeId(type.Id);
            t.Commit();
        }
        Assert.Equal("", handler.GetConnectionRule(m_doc));
        ConnectionTypesContainer.Instance.AddConnectionType(typeGuid, new PaletteItem { Command = "SC_ClipAngle" });
        Assert.Equal("SC_ClipAngle", handler.GetConnectionRule(m_doc));
    }

    [Fact]
    public void AFilerCopyHasTheVersionAndEveryItem()
    {
        var filer = new Filer();
        filer.WriteVersion(3);
        filer.WriteItem(2.5, "Thickness");
        filer.WriteItem("S355", "Material");

        // GetCopy is called through the interface and returns a separate object holding version 3
        // and both items keyed by name.
        IFiler copy = ((IFiler)filer).GetCopy();

        Assert.NotSame(filer, copy);
        Assert.Equal(3, copy.ReadVersion());
        Assert.Equal(new Dictionary<string, object> { ["Thickness"] = 2.5, ["Material"] = "S355" }, copy.GetItems());
    }

    [Fact]
    public void TheDataPathTakesTheLanguageFolderInPlaceOfAnOlderOne()
    {
        // The root gets a unique temporary name so it can be deleted in finally. DataPath ends in
        // de-DE and SteelConnectionsDataPath is empty. With French as the language,
        // SetLanguageDependentData swaps de-DE for fr-FR, creates that folder and writes it to
        // both settings, and the help URL ends in "-fra".
        string root = Path.Combine(Path.GetTempPath(), "sc-lang-" + Guid.NewGuid().ToString("N"));
        string env = ASSettingsUtils.ASSettingsPath_MachineEnvironment;
        ASSettingsHandler.Instance.SetValue(env, "DataPath", Path.Combine(root, "de-DE"));
        ASSettingsHandler.Instance.SetValue(env, "SteelConnectionsDataPath", "");
        var app = new ControlledApplication(new Application { Language = LanguageType.French });
        try
        {
            app.SetLanguageDependentData();

            string expected = Path.Combine(root, "fr-FR");
            Assert.Equal(expected, ASSettingsHandler.Instance.GetValue(env, "DataPath"));
            Assert.True(Directory.Exists(expected));
            Assert.Equal(expected, ASSettingsHandler.Instance.GetValue(env, "SteelConnectionsDataPath"));
            Assert.EndsWith("-fra", ExtensionMethods.ApplicationHelpURL);
        }
        finally
        {
            if (Directory.Exists(root)) Directory.Delete(root, true);
        }
    }
}

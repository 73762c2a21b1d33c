/*
 * Tests ConnectionSettings saving to and loading from an IFiler. The static constructor seeds host
 * defaults under settings class 800, which a new settings object reads. A full round trip keeps
 * the scalar fields and the efforts. A filer marked as version 1 loads without efforts.
 */
using System.Collections.Generic;
using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.AdvanceSteel.StructuralAnalysis;
using Autodesk.SteelConnectionsDB;
using Xunit;

[Collection("steel model")]
public class ConnectionSettingsTests
{
    static ConnectionSettingsTests()
    {
        // the host's weld defaults (settings class 800) that new connection settings start from
        DSCODBCCOMLib.HostDatabase.Query("INSERT INTO Defaults (ClassId, Name, Value) VALUES (800, 'UpperSeam', '3'), (800, 'Closed', '1'), (800, 'Thickness', '6.5')");
    }

    [Fact]
    public void SavedSettingsLoadBackWithTheirEffortsAndNewOnesStartFromTheHostsWeldDefaults()
    {
        var settings = new ConnectionSettings { BeamMaterial = "S355", ModuleName = "EC3", WeldLength = 120.0 };
        Assert.Equal(3, settings.WeldType);
        Assert.Equal(6.5, settings.WeldThickness);
        settings.Efforts.Add(new Effort { Fx = 10, Mz = -2.5, LoadCaseName = "ULS1" });
        settings.Efforts.Add(new Effort { Fy = 4, LoadCaseName = "ULS2" });

        var loaded = new ConnectionSettings();
        // Efforts come back in the order they were added, and components left unset read back as
        // 0.
        loaded.Load(settings.Save());

        Assert.Equal(("S355", "EC3", 120.0), (loaded.BeamMaterial, loaded.ModuleName, loaded.WeldLength));
        Assert.Equal(new[] { ("ULS1", 10.0, 0.0, -2.5), ("ULS2", 0.0, 4.0, 0.0) },
            loaded.Efforts.ConvertAll(e => (e.LoadCaseName, e.Fx, e.Fy, e.Mz)));
    }

    [Fact]
    public void EffortsInDataOfTheFirstVersionAreNotRead()
    {
        var settings = new ConnectionSettings();
        settings.Efforts.Add(new Effort { Fx = 10, LoadCaseName = "ULS1" });
        IFiler filer = settings.Save();
        // The version is overwritten on the filer Save returned, and that alone makes Load skip
        // the efforts.
        filer.WriteVersion(1);

        var loaded = new ConnectionSettings();
        loaded.Load(filer);

        Assert.Empty(loaded.Efforts);
    }
}

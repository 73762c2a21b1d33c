/*
 * Sends waypoints through an ADPDataCollector bound to a startup application that has an add-in
 * id, and reads back what the Application recorded. A blank name is expected to produce no record.
 * Entries with an empty key or a null value are expected to be left out of the component JSON.
 */
using System;
using System.Collections.Generic;
using Autodesk.ADPSharedComponents;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Xunit;

/// <summary>Waypoints an add-in reports through the host's analytics.</summary>
public class WaypointTests
{
    [Fact]
    public void WaypointIsSentWithoutEntriesThatHaveNoKeyOrValue()
    {
        var application = new Application();
        var startup = new UIControlledApplication(application);
        startup.ControlledApplication.ActiveAddInId = new AddInId(Guid.NewGuid());
        var collector = new ADPDataCollector();
        collector.SetApplication(startup);

        collector.CollectADPData("   ", new Dictionary<string, string> { ["step"] = "1" });
        collector.CollectADPData("Opened", new Dictionary<string, string> { ["step"] = "1", [""] = "x", ["note"] = null });

        // Assert.Single also shows that the whitespace-only name sent nothing.
        var (_, data) = Assert.Single(application.AdpData);
        Assert.Equal("{\"name\":\"Opened\",\"type\":\"waypoint\",\"attributes\":{\"step\":\"1\"}}", data.Data["component"].ToString());
    }
}

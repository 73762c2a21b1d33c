/*
 * Runs the coordination model data provider's commands on a document opened from
 * coordination-links.json. The add-in's startup runs on the same Application before that document
 * opens. Instances counts the DirectShape elements whose type id is 50, which is how the tests
 * measure the effect of placing and removing.
 */
using System;
using System.IO;
using System.Linq;
using Autodesk.CoordinationModelDB;
using Autodesk.CoordinationModelUI;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Xunit;
using static Autodesk.Revit.UI.ExternalDataManagerCommands;

/// <summary>The coordination-model server's commands on a model holding a cloud coordination model (type 50, two instances).</summary>
public class DataProviderTests
{
    private static Document Open()
    {
        var application = new Application();
        // Startup runs before OpenAndActivateDocument, so whatever it registers is in place when
        // the document loads.
        new CoordinationModelDBApplication().OnStartup(new ControlledApplication(application));
        return new UIApplication(application).OpenAndActivateDocument(Path.Combine(AppContext.BaseDirectory, "coordination-links.json")).Document;
    }

    private static int Instances(Document document) => new FilteredElementCollector(document).OfClass(typeof(DirectShape)).Count(e => e.GetTypeId() == new ElementId(50));

    [Fact]
    public void PlaceInstanceOriginToOriginAddsAnInstanceAtTheOrigin()
    {
        Document document = Open();
        var provider = new CoordinationModelDataProvider();
        var link = new[] { new ExternalDataManagerDataItemId(50) };

        provider.OnCommand(document, new ExternalDataManagerCommandId(CoordinationModelDataProvider.PlaceInstanceO2O), link);

        // The two instances already in the file plus the one just placed give 3.
        Assert.Equal(3, Instances(document));
        // Origin-to-origin placement leaves the type's initial transform as the identity.
        Assert.True(ExternalDataTypeManager.GetExternalDataType(document, new ElementId(50)).GetInitialTransform().IsIdentity);
    }

    [Fact]
    public void RemoveDeletesTheLinkAndItsInstancesAndShowIsThenOff()
    {
        Document document = Open();
        var provider = new CoordinationModelDataProvider();
        var link = new[] { new ExternalDataManagerDataItemId(50) };
        Assert.Single(provider.GetData(document)); // the manager lists the rows before it asks about commands
        Assert.True(provider.IsCommandEnabled(document, BuiltInExternalDataManagerCommands.Show, link));

        provider.OnCommand(document, BuiltInExternalDataManagerCommands.Remove, link);

        // Remove deletes the type element 50 and every instance of it, and the provider then lists
        // no rows.
        Assert.Null(document.GetElement(new ElementId(50)));
        Assert.Equal(0, Instances(document));
        Assert.Empty(provider.GetData(document));
    }
}

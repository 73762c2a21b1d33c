/*
 * Answer serves three repository calls: the dataset's element list, a batch get of those elements
 * and a batch get of the dataset's document. The load test points the add-in at the server, signs
 * in, starts and initializes the application, then loads a reference. It checks the container
 * name, region, parameter categories and values, and that every request carried a token. The
 * second test builds the resource server directly and checks that a project_id that is not a GUID
 * makes the reference malformed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.ExtendedProperties;
using Autodesk.ExtendedProperties.Model;
using Autodesk.Revit;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExternalData;
using Autodesk.Revit.DB.ExternalService;
using Xunit;

// The add-in registers its resource server when the session is initialized; a load reads a linked dataset's
// elements and document from the cloud repository (here a server on 127.0.0.1, named by the base-address setting)
// and hands the model the dataset's parameter schemas, bindings and values.
public class ExtendedPropertiesLoadTests
{
    /// <summary>
    /// It must parse as a GUID, in contrast with "not-a-guid" in the second test.
    /// </summary>
    private const string ProjectId = "3f2504e0-4f89-11d3-9a0c-0305e82c3301";
    private const string Lineage = "urn:adsk.wipprod:dm.lineage:dataset1";
    /// <summary>
    /// In the loaded data this parameter's type id gains the suffix "-1.0.0".
    /// </summary>
    private const string Width = "ext.param:width";

    /// <summary>
    /// Drops the last three characters so that Answer can append "0.0". For example, "ns:e-2.1.5"
    /// becomes "ns:e-2." and then "ns:e-2.0.0", which keeps the major version and zeroes the rest.
    /// </summary>
    private static string Stem(string schemaId) => schemaId.Substring(0, schemaId.Length - "0.0".Length);

    private static string Answer(string method, string path)
    {
        // The ids b, r and p match the keys of the batch-get results below.
        if (method == "GET" && path.EndsWith("/elements"))
            return "{\"results\":{\"elements\":[{\"id\":\"b\"},{\"id\":\"r\"},{\"id\":\"p\"}]}}";
        if (method == "POST" && path.EndsWith("/elements:batch-get"))
        {
            // The binding element ties Width to the walls category through a category object
            // filter.
            string binding = "{\"schemaId\":\"" + Stem(new PropertiesBindingElement().SchemaId) + "0.0\",\"components\":{\"bindings\":{\"schemaId\":\"b\",\"bindings\":{" +
                "\"" + Width + "\":{\"objectFilter\":{\"schemaId\":\"" + ObjectFilterRevitCategories.SchemaIdStem + "0.0\",\"revitCategories\":[\"autodesk.revit.category.family:walls-1.0.0\"]}}}}}}";
            string reference = "{\"schemaId\":\"" + Stem(new ItemReferenceElement().SchemaId) + "0.0\"}";
            // The properties element points to element 42 in the host model, with link instance
            // -1, and gives Width the value 2.5.
            string properties = "{\"schemaId\":\"" + Stem(new ExtendedPropertiesElement().SchemaId) + "0.0\",\"components\":{" +
                "\"elementRef\":{\"schemaId\":\"r\",\"reference\":{\"schemaId\":\"" + Stem(new RevitElementReference().SchemaId) + "0.0\",\"revitElementId\":\"42\",\"revitLinkInstanceId\":\"-1\"}}," +
                "\"properties\":{\"schemaId\":\"p\",\"properties\":{\"" + Width + "\":{\"value\":2.5}}}}}";
            return "{\"results\":{\"b\":{\"status\":200,\"body\":" + binding + "},\"r\":{\"status\":200,\"body\":" + reference + "},\"p\":{\"status\":200,\"body\":" + properties + "}}}";
        }
        if (method == "POST" && path.EndsWith("/documents:batch-get"))
            return "{\"results\":[{\"urn\":\"" + Lineage + "\",\"name\":\"Door data\",\"parentFolderUrn\":\"folder\"}]}";
        // Any other request gets no answer from this handler.
        return null;
    }

    [Fact]
    public void ALoadReadsTheDatasetFromTheRepository()
    {
        using var server = new LoopbackServer(Answer);
        // The variable is set before startup so the add-in sends its requests to the loopback
        // server.
        Environment.SetEnvironmentVariable("EXTENDED_PROPERTIES_BASE_ADDRESS", server.BaseUrl);
        // The sign-in lets every request carry a Bearer token, which is checked at the end.
        AdWebServicesBase.GetInstance().SignIn("tester", TimeSpan.FromHours(1));
        var application = new Application();
        IExternalDBApplication app = new ExternalServerRegister();
        // OnStartup has to succeed before Initialize for the resource server to be registered and
        // found by its id.
        Assert.Equal(ExternalDBApplicationResult.Succeeded, app.OnStartup(new ControlledApplication(application)));
        application.Initialize();
        var resourceServer = (IExternalResourceServer)ExternalServiceRegistry.GetService(ExternalServices.BuiltInExternalServices.ExternalResourceService)
            .GetServer(ExternalResourceServiceUtils.GetExtendedPropertiesServerId());
        var reference = new ExternalResourceReference(resourceServer.GetServerId(),
            new Dictionary<string, string> { ["dataset_lineageurn"] = Lineage, ["project_id"] = ProjectId, ["region"] = "US" }, "", "");
        var content = new ExtendedPropertiesLinkLoadContent();

        resourceServer.LoadResource(Guid.NewGuid(), ExternalResourceTypes.BuiltInExternalResourceTypes.ExtendedProperties, reference, new ExternalResourceLoadContext(), content);

        Assert.Equal(ExternalResourceLoadStatus.Success, content.LoadStatus);
        ExtendedPropertiesLinkData data = content.GetExtendedPropertiesLinkData();
        Assert.Equal(("Door data", "US"), (data.ContainerName, data.Region));
        // The binding's single category becomes the only category of the Width schema.
        Assert.Equal(new ForgeTypeId("autodesk.revit.category.family:walls-1.0.0"), data.GetParameterSchemas()[new ForgeTypeId(Width + "-1.0.0")].GetCategories().Single());
        // Values are keyed by the element id 42 taken from the element reference.
        Assert.Equal(2.5, data.GetValues()[new LinkElementId(new ElementId(42))].GetValues()[new ForgeTypeId(Width + "-1.0.0")]);
        Assert.All(server.Requests, r => Assert.Contains("Bearer ", r));
        Assert.True(resourceServer.SupportsExternalResourceType(ExternalResourceTypes.BuiltInExternalResourceTypes.ExtendedProperties));
    }

    [Fact]
    public void AReferenceWithoutAValidProjectIdIsNotWellFormed()
    {
        // The server is built directly, with no registration or sign-in, because only its checks
        // on a reference are exercised.
        IExternalResourceServer resourceServer = new Autodesk.ExtendedProperties.Server.ExtendedPropertiesResourceServer();
        var reference = new ExternalResourceReference(Guid.Empty,
            new Dictionary<string, string> { ["dataset_lineageurn"] = Lineage, ["project_id"] = "not-a-guid", ["region"] = "US" }, "", "");

        Assert.False(resourceServer.IsResourceWellFormed(reference));
        // The malformed reference yields an empty in-session path.
        Assert.Equal("", resourceServer.GetInSessionPath(reference, null));
    }
}

/*
 * Tests conversion of Revit elements to the axis representation component. Open loads the tower
 * JSON model, wraps it in a RevitProxy and builds a context whose identity provider and lineage
 * share one lineage URN. The factory then maps a component type id to a converter. The tests find
 * elements by id among the exported elements, check CanConvert, serialise the result and check for
 * a length in metres.
 */
using System;
using System.IO;
using System.Linq;
using Autodesk.AECDM;
using Autodesk.AECDM.ApsJsonSerializer;
using Autodesk.AECDM.DataConverter;
using Autodesk.AECDM.Revit.Conversion.Tools;
using Autodesk.AECDM.Revit.RevitAPIProxy;
using Autodesk.AECDM.RevitConversion;
using Autodesk.AECDM.RevitConversion.Interface;
using Autodesk.Revit.ApplicationServices;
using Microsoft.Extensions.Logging.Abstractions;
using Xunit;
using Xunit.Abstractions;

namespace Autodesk.AECDM.RevitConversion.Tests;

public class ConversionTests(ITestOutputHelper output)
{
    private const string Lineage = "urn:adsk.wipprod:dm.lineage:Tower01";
    private const string AxisTypeId = "autodesk.aec:component.representation.axis-1.0.0";

    /// <summary>
    /// Each test calls Open and gets its own document and context.
    /// </summary>
    private static (RevitProxy, AECDMContext) Open()
    {
        var document = new Application().OpenDocumentFile(Path.Combine(AppContext.BaseDirectory, "data", "tower.json"));
        var revitProxy = new RevitProxy(document);
        return (revitProxy, new AECDMContext(new StableIdentityProvider(Lineage), NullLogger.Instance, new DependencyCollector(revitProxy), AxisTypeId, Lineage));
    }

    [Fact]
    public void WallLocationLineBecomesAnAxisInMetres()
    {
        var (revitProxy, context) = Open();
        IConverter converter = new ConverterFactory().CreateConverter(AxisTypeId, context);
        // Single throws unless exactly one exported element has id 10.
        var wall = revitProxy.GetExportedElements(false).Single(e => e.GetId() == 10);

        Assert.True(converter.CanConvert(wall));
        var axis = ComponentSerializer.Serialize(converter.Convert(wall), null);

        output.WriteLine(axis.ToString());
        Assert.Equal(AxisTypeId, converter.GetTypeId());
        // Every float token anywhere in the serialised JSON is collected; one must equal 12.5 feet
        // at 0.3048 m per foot, which is 3.81, within 1e-9.
        var numbers = axis.SelectTokens("$..*").Where(t => t.Type == Newtonsoft.Json.Linq.JTokenType.Float).Select(t => (double)t).ToList();
        Assert.Contains(numbers, n => System.Math.Abs(n - 12.5 * 0.3048) < 1e-9);
    }

    [Fact]
    public void ElementWithoutLocationLineIsNotConverted()
    {
        var (revitProxy, context) = Open();
        IConverter converter = new ConverterFactory().CreateConverter(AxisTypeId, context);
        var wallType = revitProxy.GetExportedElements(false).Single(e => e.GetId() == 20);

        // For element 20 CanConvert is false, and Convert returns null instead of throwing.
        Assert.False(converter.CanConvert(wallType));
        Assert.Null(converter.Convert(wallType));
    }

    [Fact]
    public void UnknownComponentTypeHasNoConverter()
    {
        var (_, context) = Open();
        // The factory rejects an unknown component type id with an ArgumentException, not a null
        // converter.
        Assert.Throws<ArgumentException>(() => new ConverterFactory().CreateConverter("autodesk.aec:component.unknown-1.0.0", context));
    }
}

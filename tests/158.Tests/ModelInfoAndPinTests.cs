/*
 * Checks three helpers on their own: a model info map retried after a cancelled load, a push pin
 * JSON parser refusing a bad color, and a units provider given a null document.
 */
using Autodesk.Revit.Issues.Management.Caching;
using Autodesk.Revit.Issues.Management.Helpers;
using Autodesk.Revit.Issues.Management.ModelProvision;
using Autodesk.Revit.Issues.Management.PushPins;
using Xunit;

namespace Issues.Tests;

public class ModelInfoAndPinTests
{
    [Fact]
    public async Task A_model_info_load_cancelled_by_its_first_caller_is_loaded_again_by_the_next()
    {
        var map = new DocumentModelInfoMap(new Sequencer());

        // A token that is already cancelled makes the sequencer's Task.Delay throw, and the next
        // call must load anew instead of reusing the failed task.
        await Assert.ThrowsAnyAsync<OperationCanceledException>(() => map.GetInfo(7, new CancellationToken(true)));
        var props = await map.GetInfo(7, CancellationToken.None);

        Assert.Equal("urn:adsk.wipprod:dm.lineage:Issues158Model", props.PermanentId.ModelUrn);
    }

    [Fact]
    public void A_pin_whose_color_is_not_a_hex_color_is_refused()
    {
        // Every field is well formed except the color, whose G digits are not hex.
        const string pin = "{\"identifier\":\"6f1d3c2a-0001-4b8e-9c7d-000000000158\",\"location\":[1,2,3],\"eye\":[10,10,10],\"target\":[0,0,0]," +
                           "\"up\":[0,0,1],\"worldUpVector\":[0,0,1],\"isOrthographic\":false,\"fieldOfView\":45,\"color\":\"#GG0000\"}";

        Assert.False(new PushPinConverter().TryCreatePushPinFromJson(pin, out var pushPin));
        Assert.Null(pushPin);
    }

    [Fact]
    public void A_missing_document_is_not_metric()
    {
        Assert.False(new ModelUnitsProvider(null, null).IsMetric(null));
    }

    private sealed class Sequencer : IModelInfoLoadingSequencer
    {
        public async Task<IssueModelProps> LoadInfo(int documentHash, CancellationToken cancellationToken = default)
        {
            // The delay observes the token, so a cancelled caller fails before any props exist.
            await Task.Delay(10, cancellationToken);
            return new IssueModelProps(new PermanentId("b.7a1f0c52-3e4b-4c8d-9f21-158000000001", "urn:adsk.wipprod:dm.lineage:Issues158Model", "2c9e4d10-6b7a-4f3e-8a55-158000000002"));
        }
    }
}

/*
 * Checks the client interop's own rules. These cover mapping native data key kinds, whole-second
 * Unix time stamps, and building an element permission id. They also cover the GC handle slot
 * lifecycle, freeing a disposable channel only once, moving an event slot, and the text of a write
 * record.
 */
using System;
using System.Runtime.InteropServices;
using Autodesk.RevitServer.Enterprise.Common.ClientServer.DataContract.Model;
using DataStorageServices;
using Xunit;

// The client interop's own rules: kind mapping, ids, time stamps, handle slots and ownership.
public class InteropRulesTests
{
    /// <summary>
    /// Unmapped kinds give Unknown, whether they fall in a gap such as 13 or 16 or lie past the
    /// last mapped kind, as 18 does.
    /// </summary>
    [Theory]
    [InlineData(0, ModelDataResourceType.Unknown)]
    [InlineData(1, ModelDataResourceType.ModelHistory)]
    [InlineData(12, ModelDataResourceType.EpisodePermissions)]
    [InlineData(13, ModelDataResourceType.Unknown)]
    [InlineData(14, ModelDataResourceType.EpisodeData)]
    [InlineData(16, ModelDataResourceType.Unknown)]
    [InlineData(17, ModelDataResourceType.PermissionStack)]
    [InlineData(18, ModelDataResourceType.Unknown)]
    public unsafe void MapDataKeyType_MapsNativeKinds_AndUnmappedKindsAreUnknown(int kind, ModelDataResourceType expected)
    {
        // The int's address is passed directly as the native kind.
        Assert.Equal(expected, Module1.MapDataKeyType((DataKeyType*)&kind));
    }

    [Fact]
    public void ToUnixTimestamp_GivesWholeSecondsSinceTheEpoch()
    {
        // One day plus one second gives 86400 + 1 = 86401. The 900 ms are dropped, so fractions
        // are truncated rather than rounded.
        Assert.Equal(86401L, Module1.ToUnixTimestamp(new DateTime(1970, 1, 2, 0, 0, 1, 900, DateTimeKind.Utc)));
    }

    [Fact]
    public unsafe void ConvertNativeId_TakesTheElementNumberAndTheEpisodeGuid()
    {
        var episode = Guid.NewGuid();
        var native = new InvariantElementId { originalElementId = 42 };
        native.episode.value.guid.value = episode;

        // The numeric part comes from originalElementId, and the episode comes from the guid
        // nested inside the native id.
        ElementPermissionId id = Module1.ConvertNativeId(&native);

        Assert.Equal(42L, id.ElementId.Value);
        Assert.Equal(episode, id.Episode.Value);
    }

    [Fact]
    public unsafe void HandleSlot_StartsEmpty_TakesATarget_AndIsZeroedWhenFreed()
    {
        long slot = 0;
        // The 8-byte local serves as the handle record, so the test can read back whether it was
        // cleared.
        var record = (OpaqueRecord8B*)&slot;
        var version = new ModelVersion();

        Module1.AllocateModelVersionHandle(record);
        // A freshly allocated handle has no target yet.
        Assert.Null(Module1.GetModelVersion(record));
        Module1.SetModelVersion(record, version);
        Assert.Same(version, Module1.GetModelVersion(record));

        Module1.FreeModelVersionHandle(record);
        Assert.Equal(0L, slot);
    }

    [Fact]
    public unsafe void DisposePermissionsUpdates_FreesTheOwnedObjectOnce_AndClearsTheHandle()
    {
        long slot = (long)NativeMemory.Alloc(96);

        // The first call frees the 96-byte block and zeroes the slot. The second sees zero and
        // frees nothing.
        Module1.DisposePermissionsUpdates((ChannelHandle*)&slot);
        Assert.Equal(0L, slot);
        Module1.DisposePermissionsUpdates((ChannelHandle*)&slot);
        Assert.Equal(0L, slot);
    }

    [Fact]
    public unsafe void EventSlotMove_HandsTheEventToTheTarget_AndANullTargetKeepsIt()
    {
        long source = 0x1234, target = 0;

        // With a null target the source keeps its value.
        EventSlot.MoveFrom(null, (EventSlot*)&source);
        Assert.Equal(0x1234L, source);

        // A move hands the value to the target and zeroes the source.
        EventSlot.MoveFrom((EventSlot*)&target, (EventSlot*)&source);
        Assert.Equal(0L, source);
        Assert.Equal(0x1234L, target);
    }

    [Fact]
    public void WriteDataRecord_toString_NamesTheResourceAndItsFile()
    {
        var record = new ModelWriteDataRecord(new ModelDataResourceId("res-1"), ModelDataResourceWriteAction.Commit, "/tmp/a", "model.dat", 10);

        // Only the resource id and the file name appear; the path and the trailing number do not.
        Assert.Equal("res-1, Name(model.dat)", record.toString());
    }
}

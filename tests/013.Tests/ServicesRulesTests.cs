/*
 * Exercises the UI services module through public entry points only. The tests check the ClicUi
 * display queue, the counted start-up object behind Module1, and a one-word message slot read and
 * written through pointers.
 */
using System.Collections.Generic;
using UIFrameworkServices;
using Xunit;

// The UI services' own rules: the display queue and the module's start-up object count.
public class ServicesRulesTests
{
    [Fact]
    public void ClicUi_KeepsRequestsUntilSomeoneListens_ThenDeliversOneAtATimeOldestFirst()
    {
        var ui = ClicUi.Instance();
        var first = new ClicTemporalUi();
        var second = new ClicTemporalUi();
        ui.setClicUi(first, null);
        ui.setClicUi(second, null);

        // This fire happens before any handler is attached. It delivers nothing, and the later
        // assertions show it also drops nothing from the queue.
        ui.FireDisplayClicUi();
        var seen = new List<ClicTemporalUi>();
        ui.ClicUiDisplay += (sender, e) => seen.Add(e.TemporalUi);
        ui.FireDisplayClicUi();
        ui.FireDisplayClicUi();
        // Two queued requests and three fires: each fire hands out one request, oldest first, and
        // the third fire adds nothing.
        ui.FireDisplayClicUi();

        Assert.Equal(new[] { first, second }, seen);
    }

    [Fact]
    public void StartUpObject_LivesWhileCounted_AndGoesAtTheLastRelease()
    {
        Assert.True(Module1.cxu());
        Module1.cxo();
        // After cxu and then cxo, the counter bnk reads 2.
        Assert.Equal(2, Module1.bnk);

        Module1.cxp();
        Assert.NotNull(Module1.cxl());
        Module1.cxv();
        // After cxp the object from cxl still exists, and it is gone only after cxv.
        Assert.Null(Module1.cxl());
        Assert.False(Module1.cxs());
    }

    [Fact]
    public unsafe void MessageSlot_HoldsTheStoredText_AndIsZeroedWhenFreed()
    {
        // A stack long serves as the slot's storage, so the test can read its raw value after cwe;
        // that is why the method is unsafe.
        long slot = 0;
        Module1.cwf((oj*)&slot);
        Assert.Null(Module1.cwc((oj*)&slot));
        Module1.cwd((oj*)&slot, "phase");
        Assert.Equal("phase", Module1.cwc((oj*)&slot));

        Module1.cwe((oj*)&slot);
        // After cwe the whole eight-byte slot must read zero.
        Assert.Equal(0L, slot);
    }
}

/*
 * Each test builds native structs on the stack, passes their addresses to a wrapper and reads back
 * what the wrapper reports. The purge test instead calls a private helper by reflection on real
 * temporary folders.
 */
using System;
using System.IO;
using System.Reflection;
using UIFramework;
using Xunit;

// The interop classes' own rules over native stand-ins: PDF file name, calculation panel states, session folders.
public unsafe class InteropClassesTests
{
    [Fact]
    public void PdfImportModel_CopiesTheNativeFileName()
    {
        // fixed pins the string so its address can serve as the native file name; the trailing \0
        // ends the name.
        fixed (char* name = "plan.pdf\0")
        {
            var settings = new PdfImportSettings();
            settings.Filename.chars = name;
            var model = new PdfImportModel(&settings, null, null);

            string filename = model.Filename;
            // Changing the first character after reading proves Filename returned a copy, not a
            // view of the native buffer.
            name[0] = 'x';

            Assert.Equal("plan.pdf", filename);
        }
    }

    [Theory]
    [InlineData(0, UIFramework.CalculationsPanelItem.Status.Waiting)]
    [InlineData(1, UIFramework.CalculationsPanelItem.Status.WaitingForLaunch)]
    [InlineData(2, UIFramework.CalculationsPanelItem.Status.Running)]
    [InlineData(3, UIFramework.CalculationsPanelItem.Status.Complete)]
    [InlineData(9, UIFramework.CalculationsPanelItem.Status.Unknown)]
    public void SecondaryItem_MapsTheExecutionState(int state, UIFramework.CalculationsPanelItem.Status expected)
    {
        var calculation = new SecondaryDataCalculation();
        // The int is cast to the execution state; 9 matches no listed state and maps to Unknown.
        var execution = new BackgroundProcessTask.Execution { state = (BackgroundProcessTask.ExecutionState)state, calculation = &calculation };

        Assert.Equal(expected, new SecondaryDataCalculationItem(&execution).ItemStatus);
    }

    [Theory]
    [InlineData(false, 0, true)]
    [InlineData(false, 1, false)]
    [InlineData(true, 1, true)]
    public void SecondaryItem_OtherContainersAbortOnlyInDependencyUX(bool inDependencyUX, int container, bool expected)
    {
        var calculation = new SecondaryDataCalculation();
        *(long*)&calculation = 1;
        var execution = new BackgroundProcessTask.Execution { abortableInDependencyUX = inDependencyUX, calculation = &calculation };

        // Container 0 is abortable in either case; container 1 only when the execution is
        // abortable in dependency UX.
        Assert.Equal(expected, new SecondaryDataCalculationItem(&execution).isAbortable(container));
    }

    [Fact]
    public void SecondaryItems_AreEqualWhenTheyWrapTheSameExecution()
    {
        var calculation = new SecondaryDataCalculation();
        var one = new BackgroundProcessTask.Execution { calculation = &calculation };
        var other = new BackgroundProcessTask.Execution { calculation = &calculation };
        var item = new SecondaryDataCalculationItem(&one);

        // Equality compares the wrapped execution, not the item class: an export item over the
        // same execution is equal, another execution with the same calculation is not, and null is
        // not.
        Assert.True(item.Equals(new BackgroundExportCalculationItem(&one)));
        Assert.False(item.Equals(new SecondaryDataCalculationItem(&other)));
        Assert.False(item.Equals((UIFramework.CalculationsPanelItem)null));
    }

    [Theory]
    [InlineData(0, ParallelCalculationsPanelItem.Status.Running)]
    [InlineData(1, ParallelCalculationsPanelItem.Status.Completed)]
    [InlineData(2, ParallelCalculationsPanelItem.Status.Crashed)]
    public void ParallelItem_MapsTheCalculationState(int state, ParallelCalculationsPanelItem.Status expected)
    {
        // The long's address is passed as the calculation, so its value is what the item reads as
        // the state.
        long calculation = state;
        using var item = new global::CalculationsPanelItem((ParallelCalculation*)&calculation);

        Assert.Equal(expected, item.ItemStatus);
    }

    [Fact]
    public void PurgeOfInactiveSessions_DeletesOnlyNumberedFoldersOfEndedProcesses()
    {
        var root = Directory.CreateTempSubdirectory().FullName;
        // ended is named by a number the test expects to be no running process id, running by this
        // process's id, and other by a non-numeric name.
        string ended = Path.Combine(root, "2000000000"), running = Path.Combine(root, Environment.ProcessId.ToString()), other = Path.Combine(root, "shared");
        foreach (var folder in new[] { ended, running, other })
            Directory.CreateDirectory(folder);

        typeof(UDFHelper).GetMethod("deleteInactiveFolderSync", BindingFlags.NonPublic | BindingFlags.Static)
            .Invoke(null, new object[] { new[] { ended, running, other } });

        Assert.False(Directory.Exists(ended));
        Assert.True(Directory.Exists(running));
        Assert.True(Directory.Exists(other));
        Directory.Delete(root, true);
    }
}

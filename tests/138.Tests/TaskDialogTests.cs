/*
 * Tests of TaskDialog without a window: Show writes the dialog to the console and returns a result
 * chosen from the buttons on offer. Captured swaps Console.Out for a StringWriter around one call
 * and restores it in finally. A throwing dialog therefore cannot leave later tests writing into
 * the buffer.
 */
using System;
using System.IO;
using Autodesk.Revit.UI;
using Xunit;

public class TaskDialogTests
{
    private static string Captured(Func<TaskDialogResult> show, out TaskDialogResult result)
    {
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try { result = show(); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }

    [Fact]
    public void ShowWritesTheDialogAndClosesIt()
    {
        string shown = Captured(() => TaskDialog.Show("Tag by example", "No targets selected."), out TaskDialogResult result);
        var dialog = new TaskDialog("Loads") { TitleAutoPrefix = false, MainInstruction = "Create the model?", MainContent = "It takes a while." };
        string plain = Captured(dialog.Show, out _);

        Assert.Equal(TaskDialogResult.Close, result);
        // With TitleAutoPrefix left on, the title is prefixed with the test assembly name and a
        // dash. Only the text before the last "  ->" is compared.
        Assert.Equal("[TaskDialog] 138.Tests - Tag by example" + Environment.NewLine + "  No targets selected." + Environment.NewLine, shown.Substring(0, shown.LastIndexOf("  ->")));
        Assert.StartsWith("[TaskDialog] Loads" + Environment.NewLine + "  Create the model?" + Environment.NewLine + "  It takes a while." + Environment.NewLine, plain);
    }

    /// <summary>
    /// A requested default wins if that button or link is offered, otherwise the first common
    /// button, otherwise Close. For example, Close with two links and CommandLink3 requested gives
    /// Close, because only links 1 and 2 exist.
    /// </summary>
    [Theory]
    [InlineData(TaskDialogCommonButtons.Cancel, 1, TaskDialogResult.None, TaskDialogResult.Cancel)]
    [InlineData(TaskDialogCommonButtons.Ok | TaskDialogCommonButtons.Cancel, 0, TaskDialogResult.None, TaskDialogResult.Ok)]
    [InlineData(TaskDialogCommonButtons.Ok | TaskDialogCommonButtons.Cancel, 0, TaskDialogResult.Cancel, TaskDialogResult.Cancel)]
    [InlineData(TaskDialogCommonButtons.Cancel, 4, TaskDialogResult.CommandLink3, TaskDialogResult.CommandLink3)]
    [InlineData(TaskDialogCommonButtons.Close, 2, TaskDialogResult.CommandLink3, TaskDialogResult.Close)]
    [InlineData(TaskDialogCommonButtons.None, 2, TaskDialogResult.Ok, TaskDialogResult.Close)]
    public void ShowAnswersWithTheDefaultItOffersElseItsFirstButtonElseClose(TaskDialogCommonButtons buttons, int links, TaskDialogResult defaultButton, TaskDialogResult expected)
    {
        var dialog = new TaskDialog("Pick") { CommonButtons = buttons, DefaultButton = defaultButton };
        // CommandLink1 + link - 1 maps link numbers 1 to links onto consecutive link ids.
        for (int link = 1; link <= links; link++)
            dialog.AddCommandLink(TaskDialogCommandLinkId.CommandLink1 + link - 1, "Link " + link);

        Captured(dialog.Show, out TaskDialogResult result);

        Assert.Equal(expected, result);
    }
}

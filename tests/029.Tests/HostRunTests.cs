/*
 * Runs the host program in-process with three add-in manifests and checks its console transcript.
 * Root climbs from the test's output folder until it finds the solution file. Run puts the
 * manifest paths ahead of the given arguments and captures Console.Out while Main runs, so a test
 * can search everything the host printed.
 */
using System;
using System.IO;
using Xunit;

/// <summary>The association add-ins as the host stand-in starts them from their manifests.</summary>
public class HostRunTests
{
    private static string Root()
    {
        string dir = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(dir, "All.slnx")))
            dir = Path.GetDirectoryName(dir);
        return dir;
    }

    private static string Manifest(string part, string name) =>
        Path.Combine(Root(), part, "bin", "Debug", "net10.0-windows", name);

    private static string Run(params string[] args)
    {
        var output = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(output);
        try
        {
            // The manifests fill the first three slots and the caller's arguments follow from
            // index 3.
            string[] all = new string[args.Length + 3];
            all[0] = Manifest("015_AutodeskCoordinationModelDB", "CoordinationModelDB.addin");
            all[1] = Manifest("090_AutodeskLightboxDB", "LightboxDB.addin");
            all[2] = Manifest("029_AutodeskLightboxUI", "LightboxUI.addin");
            args.CopyTo(all, 3);
            Host.Program.Main(all);
        }
        finally
        {
            // The console is restored in finally, so a throwing Main does not leave output
            // redirected for other tests.
            Console.SetOut(console);
        }
        return output.ToString();
    }

    [Fact]
    public void AssociationAddedThroughTheBindingIsRemovedWhenItsElementIsDeleted()
    {
        // Selects element 31, picks element 30, runs the add-association command, then deletes 30.
        string output = Run("--model", "coordination.json", "--select", "31", "--pick", "30",
            "--run", "ID_COORDINATION_ADD_LOCAL_ASSOCIATION", "--delete", "30");

        Assert.Contains("Command binding ID_COORDINATION_ADD_LOCAL_ASSOCIATION", output);
        Assert.Contains("\"LocalId\":\"30\",\"ReferenceId\":0,\"ExternalId\":\"31\"", output);
        // Only output after the delete line is searched. If that line is missing, IndexOf gives -1
        // and Substring throws, failing the test.
        string afterDelete = output.Substring(output.IndexOf("Delete 30: Committed", StringComparison.Ordinal));
        // The storage line is followed directly by a line break, meaning no associations remain
        // after the delete.
        Assert.Contains("storage LB_Associations: " + Environment.NewLine, afterDelete);
    }
}

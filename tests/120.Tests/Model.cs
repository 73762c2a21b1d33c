using System;
using System.IO;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;

// The UI session keeps process-wide state (panes, pending external events), as the host does.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

internal static class Model
{
    /// <summary>Opens a small model (a wall 101, a door 102 and a plan view 200) through the host's own file reader.</summary>
    public static Document Open(Application application = null)
    {
        string path = Path.Combine(Path.GetTempPath(), $"120-tests-{Guid.NewGuid():N}.json");
        File.WriteAllText(path, "{\"title\": \"Adapters\", \"elements\": [" +
            "{\"id\": 101, \"category\": \"OST_Walls\", \"name\": \"Wall A\"}, {\"id\": 102, \"category\": \"OST_Doors\", \"name\": \"Door B\"}, {\"id\": 200, \"class\": \"ViewPlan\", \"name\": \"Level 1\"}]}");
        return (application ?? new Application()).OpenDocumentFile(path);
    }
}

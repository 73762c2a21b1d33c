/*
 * Carries one analysis result as plain settable properties, with two flags worked out from its
 * status text.
 */
namespace Autodesk.Revit.Addin.FormaAnalysisUI;

public class FormaResult
{
    /// <summary>
    /// Date, StoppedAt and Owner show "-" until they are assigned, while the two failure fields
    /// start empty; no setter checks its value.
    /// </summary>
    string _date = "-";
    string _stoppedat = "-";
    string _owner = "-";
    string _failerror = string.Empty;
    string _failcause = string.Empty;

    public int Order { get; set; }
    public string AnalysisId { get; set; }

    public string Status { get; set; }

    /// <summary>
    /// The match is exact and case-sensitive, so a status such as "succeeded", or a null status,
    /// makes both Succeeded and Failed false.
    /// </summary>
    public bool Succeeded => Status == "SUCCEEDED";
    public bool Failed => Status == "FAILED";
    
    public string Date
    {
        get { return _date; }
        set { _date = value; }
    }
    public string StoppedAt
    {
        get { return _stoppedat; }
        set { _stoppedat = value; }
    }
    public string Owner
    {
        get { return _owner; }
        set { _owner = value; }
    }
    public string FailError
    {
        get { return _failerror; }
        set { _failerror = value; }
    }
    public string FailCause
    {
        get { return _failcause; }
        set { _failcause = value; }
    }
}

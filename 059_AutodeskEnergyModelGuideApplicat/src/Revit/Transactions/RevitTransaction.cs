using Autodesk.EnergyModelGuide.Application.Revit.Transactions;

namespace Autodesk.EnergyModelGuide.Application.Revit.Transactions;

/// <summary>
/// Class to hold information about a transaction
/// </summary>
public class RevitTransaction
{
    public Delegates.TransactionDelegate Delegate { get; }
    public string Name { get; }

    /// <summary>
    /// Name is used both as the Revit transaction name and to decide which completion notification
    /// fires, so it must match the Global constants exactly.
    /// </summary>
    public RevitTransaction(string name, Delegates.TransactionDelegate del)
    {
        Name = name;
        Delegate = del;
    }
}

// Stand-in for the add-in manifest library: RevitAddInApplication, a UI-level application entry.
using System;

namespace Autodesk.RevitAddIns;

public class RevitAddInApplication : RevitAddInItem
{
    public RevitAddInApplication(string name, string assembly, Guid addInId, string fullClassName, string vendorId)
        : base(assembly, addInId, fullClassName, vendorId)
    {
        Name = name;
    }

    public string Name { get; set; }

    internal override string TypeName => "Application";
}

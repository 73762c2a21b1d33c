// Stand-in for the add-in manifest library: RevitAddInDBApplication, a database-level application entry.
using System;

namespace Autodesk.RevitAddIns;

public class RevitAddInDBApplication : RevitAddInItem
{
    public RevitAddInDBApplication(string name, string assembly, Guid addInId, string fullClassName, string vendorId)
        : base(assembly, addInId, fullClassName, vendorId)
    {
        Name = name;
    }

    public string Name { get; set; }

    internal override string TypeName => "DBApplication";
}

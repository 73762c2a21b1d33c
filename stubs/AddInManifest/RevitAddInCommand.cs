// Stand-in for the add-in manifest library: RevitAddInCommand, an external-command entry.
using System;

namespace Autodesk.RevitAddIns;

public class RevitAddInCommand : RevitAddInItem
{
    public RevitAddInCommand(string assembly, Guid addInId, string fullClassName, string vendorId)
        : base(assembly, addInId, fullClassName, vendorId)
    {
    }

    public string Text { get; set; }

    public string Description { get; set; }

    public string LongDescription { get; set; }

    public string AvailabilityClassName { get; set; }

    public string LargeImage { get; set; }

    public string SmallImage { get; set; }

    public string TooltipImage { get; set; }

    /// <summary>
    /// VisibilityMode, Discipline and LanguageType are plain strings in this stub, holding the
    /// manifest text as read, while the add-in utility library types all three as enums.
    /// </summary>
    public string VisibilityMode { get; set; }

    public string Discipline { get; set; }

    public string LanguageType { get; set; }

    internal override string TypeName => "Command";
}

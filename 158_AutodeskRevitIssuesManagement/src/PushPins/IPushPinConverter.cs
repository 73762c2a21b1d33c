/*
 * Declares parsing push pin JSON into an IPushPin, which is non-null whenever the result is true.
 */
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Revit.Issues.Management.PushPins;

public interface IPushPinConverter
{
    public bool TryCreatePushPinFromJson(string pushPinJson, [NotNullWhen(true)] out IPushPin? pushPin);
}

/*
 * Reports which RevitEnvironment value is current, plus a separate IsFedRamp flag.
 */
namespace Autodesk.Revit.Addin.Support
{
    public interface IRevitEnvironmentProvider
    {
        RevitEnvironment Current { get; }

        bool IsFedRamp { get; }
    }
}

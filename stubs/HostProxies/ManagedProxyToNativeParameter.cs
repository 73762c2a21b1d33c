// Stand-in for the CAD host's managed proxy layer: ManagedProxyToNativeParameter, the argument a proxy-to-native converter checks.
namespace Autodesk.Revit.Proxy;

public class ManagedProxyToNativeParameter
{
    public ManagedProxyToNativeParameter(string argName, ManagedProxyToNativeOption option = ManagedProxyToNativeOption.ThrowOnNull)
    {
        ArgName = argName;
        Option = option;
    }

    public string ArgName { get; }

    public ManagedProxyToNativeOption Option { get; }

    /// <summary>The message a converter puts in the exception it throws for a null argument.</summary>
    public override string ToString() => $"The input argument \"{ArgName}\" is null.";
}

namespace Autodesk.AECDM.RevitProducer;

/// <summary>
/// The producer namespace the publish command imports; the producers it uses live in Autodesk.AECDM.
/// </summary>
internal static class NamespaceAnchor
{
}

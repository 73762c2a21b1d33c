/*
 * Builds traceparent and baggage headers for outgoing requests. One trace id is shared by the
 * whole process until RefreshTraceId replaces it, and each header gets its own fresh span id.
 */
using System;

namespace Autodesk.ExtendedProperties.Server
{
  internal static class TraceContext
  {
    internal static string TraceId = string.Empty;
    private static Random RNG = new Random();

    static TraceContext()
    {
      RefreshTraceId();
    }
    internal static void RefreshTraceId()
    {
      // Lowercased because traceparent ids must be lowercase hex.
      TraceId = RNG.GetHexString(32).ToLower();
    }
    internal static string GetTraceparentHeader()
    {
      // an opentelemetry trace ID is a 128bit base 16 encoded string
      string traceID = TraceId;
      // an opentelemetry span ID is a 64bit base 16 encoded string
      string spanID = RNG.GetHexString(16).ToLower();

      // Version "00" followed by trace id, span id and flags "01", which marks the trace as
      // sampled.
      return $"{"00"}-{traceID}-{spanID}-{"01"}";
    }
  }

  internal static class BaggageHeaderBuilder
  {
    internal static string GetBaggageHeader()
    {
      return "workflow.name=aec.revit.extended.properties,workflow.id=" + TraceContext.TraceId + ",workflow.clientId=" + GetClientId();
    }
    private static string GetClientId()
    {
      if (ExternalServerRegister.Application == null)
        return "Revit";

      // Spaces in the version name become underscores, and the first four characters of the
      // sub-version number are dropped.
      return string.Concat(
        ExternalServerRegister.Application.VersionName.Replace(' ', '_').AsSpan(),
        ExternalServerRegister.Application.SubVersionNumber.AsSpan(4));
    }
  }
}

using System;
using System.Runtime.InteropServices;
using System.Text.Json;
using System.Windows.Threading;
using Autodesk.UI.Windows.WebOnDesktop.Controls;

namespace Autodesk.Revit.Addin.FormaAnalysisUI.Hosts;

/// <summary>
/// Moves large mesh data from add-in memory to the micro-app without copying through a JSON datastream.
///
/// Retention: only the values buffer is kept, until the next values buffer replaces it;
/// every other payload is released right after it is posted.
/// </summary>
internal sealed class SharedBufferChannel
{
  internal SharedBufferChannel(WebBrowserControl browser) => this.browser = browser;

  private readonly WebBrowserControl browser;
  private SharedBuffer values;
  private readonly object bufferLock = new();
  private nint valuesAddress;
  private long valuesSize;

  /// <summary>Reads the result currently retained by the channel without calling the micro-app again.</summary>
  internal bool TryReadValues(float[] destination, int count, out long bufferSize)
  {
    // Holds the same lock as the swap in Send and as Dispose, so the address cannot be replaced or
    // cleared halfway through the copy.
    lock (bufferLock)
    {
      bufferSize = valuesSize;
      // Length check in long so that count times four cannot overflow int; the copy only proceeds
      // when the retained buffer holds at least count floats.
      if (valuesAddress == nint.Zero || count * (long)sizeof(float) > valuesSize)
      {
        return false;
      }

      Marshal.Copy(valuesAddress, destination, 0, count);
      return true;
    }
  }


  /// <summary>Fills and posts one payload; the buffer is released once posted.</summary>
  internal void Post(string requestId, int size, Action<nint> fill)
  {
    Send(requestId, size, fill, SharedBufferAccess.ReadOnly, null, false);
  }

  /// <summary>Posts a writable values buffer that stays retained for <see cref="TryReadValues"/>.</summary>
  internal void PostValuesBuffer(string requestId, int size)
  {
    Send(requestId, size, null, SharedBufferAccess.ReadWrite, null, true);
  }

  /// <summary>Posts a shared buffer whose metadata identifies the failure.</summary>
  internal void PostFailure(string requestId, string reason)
  {
    // A one-byte buffer is posted only so the error can travel in its metadata; size zero would be
    // rejected in Send.
    Send(requestId, 1, null, SharedBufferAccess.ReadOnly,
      string.IsNullOrEmpty(reason) ? "unavailable" : reason, false);
  }

  /// <summary>Writes a line to the page console.</summary>
  internal void Log(string line)
  {
    if (browser is null || string.IsNullOrEmpty(line))
    {
      return;
    }

    try
    {
      // Queued at background priority and not waited for, so logging never blocks the caller;
      // every failure is swallowed.
      browser.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
      {
        try
        {
          // Serializing the line produces a quoted, escaped JS string literal.
          browser.ExecuteJavascript($"console.log({JsonSerializer.Serialize(line)});");
        }
        catch (Exception)
        {
        }
      }));
    }
    catch (Exception)
    {
    }
  }


  /// <summary>Clears the retained buffer references at shutdown.</summary>
  internal void Dispose()
  {
    SharedBuffer retained;
    // References are taken under the lock, and the buffer is disposed outside it.
    lock (bufferLock)
    {
      valuesAddress = nint.Zero;
      valuesSize = 0;
      retained = values;
      values = null;
    }
    try { retained?.Dispose(); } catch (Exception) { }
  }


  /// <summary>
  /// Creates, fills and posts the buffer on the browser's dispatcher and logs how long that took.
  /// </summary>
  private void Send(string requestId, int size, Action<nint> fill, SharedBufferAccess access,
    string error, bool retain)
  {
    if (string.IsNullOrEmpty(requestId))
    {
      return;
    }

    // Zero or negative sizes get an explicit rejection, so the page's pending request fails
    // instead of waiting.
    if (size <= 0)
    {
      Reject(requestId, "no payload to share");
      return;
    }

    if (browser is null)
    {
      return;
    }

    var queued = DaylightPerf.Start();

    double queuedMs = 0, fillMs = 0;

    // Invoke blocks until the buffer has been posted, which keeps the fill delegate's source data
    // alive for the whole copy.
    browser.Dispatcher.Invoke(() =>
    {
      queuedMs = DaylightPerf.Elapsed(queued);
      SharedBuffer buffer = null;
      try
      {
        buffer = browser.CreateSharedBuffer(size);
        if (buffer is null)
        {
          Reject(requestId, "the shared buffer channel is unavailable");
          return;
        }
        var fillWatch = DaylightPerf.Start();

        // A null fill leaves the buffer as created; the values buffer is meant to be written by
        // the page.
        fill?.Invoke(buffer.Buffer);

        fillMs = DaylightPerf.Elapsed(fillWatch);
        browser.PostSharedBufferToScript(buffer, access, Metadata(requestId, error));
      }
      catch (Exception e)
      {
        AddInJournalClient.JournalWriter.WriteError($"Failed to share {size} bytes with the daylight potential micro-app: {e.Message}");
        buffer?.Dispose();
        Reject(requestId, "the host could not share the payload");
        return;
      }

      // Once posted, a non-retained buffer is disposed straight away on the host side.
      if (!retain)
      {
        buffer.Dispose();
        return;
      }

      SharedBuffer stale;
      // The new values buffer replaces the old one under the lock; the old one is disposed after
      // the lock is released.
      lock (bufferLock)
      {
        stale = values;
        values = buffer;
        valuesAddress = buffer.Buffer;
        valuesSize = buffer.Size;
      }
      stale?.Dispose();
    });

    // A null stopwatch means perf tracing is off, so no timing line is written.
    if (queued != null)
    {
      DaylightPerf.Line($"share[{requestId}] {size / 1024}KB queued={DaylightPerf.Ms(queuedMs)} " +
        $"fill={DaylightPerf.Ms(fillMs)} total={DaylightPerf.Ms(DaylightPerf.Elapsed(queued))}");
    }
  }

  /// <summary>Rejects a specific request when shared memory cannot be prepared.</summary>
  private void Reject(string requestId, string reason)
  {
    try
    {
      // The guard on the global keeps the call from throwing when the page has not defined the
      // handler.
      browser?.ExecuteJavascript(
        $"window.revitDaylightPotentialV2 && window.revitDaylightPotentialV2.fail({JsonSerializer.Serialize(requestId)}, {JsonSerializer.Serialize(reason)});");
    }
    catch (Exception)
    {
    }
  }

  private static string Metadata(string requestId, string error)
  {
    var id = JsonSerializer.Serialize(requestId);
    // requestId is always present; the error key appears only on failure payloads.
    return error is null
      ? "{\"requestId\":" + id + "}"
      : $"{{\"requestId\":{id},\"error\":{JsonSerializer.Serialize(error)}}}";
  }
}

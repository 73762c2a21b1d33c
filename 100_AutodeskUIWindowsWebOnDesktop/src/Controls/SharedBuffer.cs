/*
 * Wraps a native buffer pointer, its size and a native handle. Dispose runs the supplied close
 * action at most once, because the Interlocked exchange turns repeated or concurrent calls into
 * no-ops.
 */
namespace Autodesk.UI.Windows.WebOnDesktop.Controls;

public sealed class SharedBuffer : IDisposable
{
    private readonly Action? close;
    private int disposed;

    internal SharedBuffer(nint buffer, long size, object nativeHandle, Action? close)
    {
        Buffer = buffer;
        Size = size;
        NativeHandle = nativeHandle;
        this.close = close;
    }

    public nint Buffer { get; }

    public long Size { get; }

    internal object NativeHandle { get; }

    public void Dispose()
    {
        if (Interlocked.Exchange(ref disposed, 1) != 0)
        {
            return;
        }

        close?.Invoke();
    }
}

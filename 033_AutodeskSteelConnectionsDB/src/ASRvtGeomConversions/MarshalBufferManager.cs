using System;
using System.Runtime.InteropServices;

namespace Autodesk.SteelConnections.ASRvtGeomConversions
{
  /// <summary>An unmanaged buffer that the host reads or fills, freed on dispose.</summary>
  public class MarshalBufferManager : IDisposable
  {
    public MarshalBufferManager(int size)
    {
      BufferSize = size;
      Buffer = Marshal.AllocHGlobal(size);
    }

    public MarshalBufferManager(byte[] bytes) : this(bytes.Length)
    {
      Marshal.Copy(bytes, 0, Buffer, bytes.Length);
    }

    public IntPtr Buffer { get; private set; }

    public int BufferSize { get; }

    public byte[] GetBytes()
    {
      byte[] bytes = new byte[BufferSize];
      Marshal.Copy(Buffer, bytes, 0, BufferSize);
      return bytes;
    }

    public void Dispose()
    {
      if (Buffer != IntPtr.Zero)
        Marshal.FreeHGlobal(Buffer);
      Buffer = IntPtr.Zero;
    }

    /// <summary>Frees a buffer the host allocated for the caller.</summary>
    public static void Free(IntPtr buffer) => Marshal.FreeHGlobal(buffer);

    /// <summary>A buffer the caller frees (Free) holding the bytes.</summary>
    public static IntPtr Bytes2Buffer(byte[] bytes)
    {
      IntPtr buffer = Marshal.AllocHGlobal(bytes.Length);
      Marshal.Copy(bytes, 0, buffer, bytes.Length);
      return buffer;
    }
  }
}

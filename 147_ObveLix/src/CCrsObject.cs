using System;
using System.Runtime.InteropServices;
using System.Text;
using ObveLix.Internal;

namespace ObveLix;

/// <summary>
/// Base class for Coordinate Reference System objects.
/// </summary>
public class CCrsObject : CBase
{
    /// <summary>
    /// Initializes a new instance of the CCrsObject class from a native handle.
    /// </summary>
    public CCrsObject(IntPtr NewHandle) : base(NewHandle)
    {
    }

    /// <summary>
    /// Gets the name of the CRS object.
    /// </summary>
    public string GetName()
    {
        // Passing size 0 with a null buffer asks only for the required size, including any
        // terminator.
        uint size = 0;
        
        // First call to get required size
        CheckError(ObveLixWrapper.CrsObject_GetName(Handle, size, out uint requiredSize, IntPtr.Zero));
        size = requiredSize;
        
        // Allocate array and get string
        byte[] buffer = new byte[size];
        // Pinned so the GC cannot move the array while native code writes into it.
        GCHandle gch = GCHandle.Alloc(buffer, GCHandleType.Pinned);
        try
        {
            CheckError(ObveLixWrapper.CrsObject_GetName(Handle, size, out requiredSize, gch.AddrOfPinnedObject()));
            // Trailing NUL padding from the native terminator is stripped. For example, a 6-byte
            // buffer holding "WGS84\0" gives "WGS84".
            return Encoding.UTF8.GetString(buffer).TrimEnd('\0');
        }
        finally
        {
            // Freed in finally so the pin is released even when CheckError throws.
            gch.Free();
        }
    }

    /// <summary>
    /// Gets the EPSG code of the CRS object.
    /// </summary>
    public uint GetEpsg()
    {
        uint result;
        CheckError(ObveLixWrapper.CrsObject_GetEpsg(Handle, out result));
        return result;
    }

    /// <summary>
    /// Gets the WKT representation of the CRS object.
    /// </summary>
    public string ToWKT()
    {
        // Same two-call pattern as GetName: the first call only measures the string.
        uint size = 0;
        
        // First call to get required size
        CheckError(ObveLixWrapper.CrsObject_ToWKT(Handle, size, out uint requiredSize, IntPtr.Zero));
        size = requiredSize;
        
        // Allocate array and get string
        byte[] buffer = new byte[size];
        // Pinned so the GC cannot move the array while native code writes into it.
        GCHandle gch = GCHandle.Alloc(buffer, GCHandleType.Pinned);
        try
        {
            CheckError(ObveLixWrapper.CrsObject_ToWKT(Handle, size, out requiredSize, gch.AddrOfPinnedObject()));
            // UTF-8 decode, then trailing NULs are removed.
            return Encoding.UTF8.GetString(buffer).TrimEnd('\0');
        }
        finally
        {
            gch.Free();
        }
    }

    /// <summary>
    /// Gets the WKT2 representation of the CRS object.
    /// </summary>
    public string ToWKT2()
    {
        // The first call with size 0 only reports the byte count needed for WKT2.
        uint size = 0;
        
        // First call to get required size
        CheckError(ObveLixWrapper.CrsObject_ToWKT2(Handle, size, out uint requiredSize, IntPtr.Zero));
        size = requiredSize;
        
        // Allocate array and get string
        byte[] buffer = new byte[size];
        // Pinned so the GC cannot move the array while native code writes into it.
        GCHandle gch = GCHandle.Alloc(buffer, GCHandleType.Pinned);
        try
        {
            CheckError(ObveLixWrapper.CrsObject_ToWKT2(Handle, size, out requiredSize, gch.AddrOfPinnedObject()));
            return Encoding.UTF8.GetString(buffer).TrimEnd('\0');
        }
        finally
        {
            gch.Free();
        }
    }

    /// <summary>
    /// Gets the XML representation of the CRS object.
    /// </summary>
    public string ToXML()
    {
        // The first call with size 0 only reports the byte count needed for the XML.
        uint size = 0;
        
        // First call to get required size
        CheckError(ObveLixWrapper.CrsObject_ToXML(Handle, size, out uint requiredSize, IntPtr.Zero));
        size = requiredSize;
        
        // Allocate array and get string
        byte[] buffer = new byte[size];
        // Pinned so the GC cannot move the array while native code writes into it.
        GCHandle gch = GCHandle.Alloc(buffer, GCHandleType.Pinned);
        try
        {
            CheckError(ObveLixWrapper.CrsObject_ToXML(Handle, size, out requiredSize, gch.AddrOfPinnedObject()));
            // UTF-8 decode, then trailing NULs are removed.
            return Encoding.UTF8.GetString(buffer).TrimEnd('\0');
        }
        finally
        {
            gch.Free();
        }
    }
}

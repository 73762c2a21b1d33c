/*
 * Layers a disposal chain over ElementProxy without wrapping any pointer of its own. Each branch
 * of Dispose runs the empty ReleaseUnmanagedResources hook inside try. The matching finally calls
 * base.Dispose with the literal true or false, which equals the incoming flag.
 */
using Autodesk.Revit.Proxy.Exceptions;
using Autodesk.Revit;
using System.Runtime.InteropServices;

#pragma warning disable 1591

namespace Autodesk.Revit.Proxy.DB.Electrical
{
    /// <summary>
    /// Member ConduitSizeSettingsProxy : wraps ConduitSizeSettings
    /// </summary>

    internal class ConduitSizeSettingsProxy : Autodesk.Revit.Proxy.DB.ElementProxy
    {

private   void dispose()
{
    ReleaseUnmanagedResources(true);
}


private   void   finalize()
{
    ReleaseUnmanagedResources(false);
}


    internal virtual   void ReleaseUnmanagedResources([MarshalAs(UnmanagedType.U1)] bool disposing)
{
}

/// <inheritdoc />

    protected  override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
{
    if (disposing)
{
try
{
    dispose();
}
finally
{
    base.Dispose(true);
}
}
    else
{
try
{
    finalize();
}
finally
{
    base.Dispose(false);
}
}
}
    }
}

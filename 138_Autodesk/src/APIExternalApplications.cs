using System;
using System.Collections;

/// <summary>
/// Contains static methods in which user can access data related to 
/// external applications.
/// </summary>
internal class APIExternalApplications
{
    public static ArrayList g_ExternalApplications = new ArrayList();

    public static void onShutdown()
    {
        if (g_ExternalApplications is not null)
        {
            try
            {
                // The list is cleared first, and the finally block sets the field to null even if
                // clearing throws. Later calls then find null and do nothing.
                g_ExternalApplications.Clear();
                if (g_ExternalApplications is IDisposable disposable)
                {
                    disposable.Dispose();
                }
            }
            finally
            {
                g_ExternalApplications = null;
            }
        }
    }
}

/// <summary>
/// Managed holder for the server's "central model locked" callback; native code keeps it alive
/// through a GCHandle slot (see Module1.AllocateCentralLockedCallbackHandle).
/// </summary>
internal class CentralLockedCallBackWrapper
{
}

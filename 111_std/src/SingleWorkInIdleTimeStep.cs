/// <summary>
/// Holds a native execution pointer and a heartbeat time limit in seconds, both fixed by its
/// internal constructor, behind the idle-time step interface.
/// </summary>
public unsafe class SingleWorkInIdleTimeStep : UIFramework.NOBLE.ISingleWorkInIdleTimeStep
{
	private BackgroundProcessTask.Execution* m_pExecution;
	private int m_maxHeartbeatTimeLimitInSeconds;

	internal SingleWorkInIdleTimeStep(BackgroundProcessTask.Execution* pExecution, int maxHeartbeatTimeLimitInSeconds)
	{
		m_pExecution = pExecution;
		m_maxHeartbeatTimeLimitInSeconds = maxHeartbeatTimeLimitInSeconds;
	}
}

// Stand-in for the CAD host's UI framework: NOBLE.ISingleWorkInIdleTimeStep, one step of work done while the session is idle.
namespace UIFramework.NOBLE;

public interface ISingleWorkInIdleTimeStep
{
}

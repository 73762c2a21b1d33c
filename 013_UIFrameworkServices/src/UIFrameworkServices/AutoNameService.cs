namespace UIFrameworkServices;

/// <summary>
/// Holds no state; construction has no side effects.
/// </summary>
public class AutoNameService
{
	public AutoNameService()
	{
	}
}

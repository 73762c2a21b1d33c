/*
 * Partial class; this part declares only an empty public constructor.
 */
namespace UIFrameworkServices;

public partial class AutoNameService
{
	public AutoNameService()
	{
	}
}

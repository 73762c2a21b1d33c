/*
 * Public theme service; it holds no state and has only an empty constructor.
 */
namespace UIFrameworkServices;

public class ApplicationThemeService
{
	public ApplicationThemeService()
	{
	}
}

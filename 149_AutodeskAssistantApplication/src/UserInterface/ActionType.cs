/*
 * Enums listing the kinds of action and the two processing outcomes.
 */
namespace Autodesk.Assistant.Application.UserInterface
{
	internal enum ActionType
	{
		code_execution,
		project_extractor,
		project_skeleton_extractor
	}

	internal enum ProcessingStatus
	{
		success,
		error
	}
}

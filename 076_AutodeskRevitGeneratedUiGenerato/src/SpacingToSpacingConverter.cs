/*
 * Maps the view-model Spacing enum to the same-named Weave Spacing member.
 */
namespace Autodesk.Revit.GeneratedUi.Generator.Wpf;

internal class SpacingToSpacingConverter
	: EnumToWeaveEnumConverter<Autodesk.Revit.GeneratedUi.Framework.ViewModel.Spacing, Autodesk.Weave.Wpf.ElementProperties.Spacing>
{
}

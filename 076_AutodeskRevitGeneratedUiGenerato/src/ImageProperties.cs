/*
 * Loads an Image control's picture through an attached integer resource index. When the index
 * changes, the callback goes from the control's data context to its dialog's window instance,
 * awaits that instance's image-source task at the index, and sets the control's Source.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace Autodesk.Revit.GeneratedUi.Generator.Wpf;

internal class ImageProperties
{
	/// <summary>
	/// The default of -1 lies outside any task array, so an unset index loads nothing.
	/// </summary>
	internal static readonly DependencyProperty ResourceIdProperty =
		DependencyProperty.RegisterAttached("ResourceId", typeof(int), typeof(ImageProperties),
			new FrameworkPropertyMetadata(-1, ResourceIdChangedCallbackAsync));

	public static int GetResourceId(Image target) => (int) target.GetValue(ResourceIdProperty);

	public static void SetResourceId(Image target, int value) => target.SetValue(ResourceIdProperty, value);

	private static async void ResourceIdChangedCallbackAsync(DependencyObject d,
		DependencyPropertyChangedEventArgs e)
	{
		// Validate the method arguments
		if (d is not Image imageControl || e.NewValue is not int resourceIndex)
		{
			return;
		}
		
		if (imageControl.DataContext is not Framework.ViewModel.Image viewModelImage)
		{
			return;
		}
		
		if (viewModelImage.ParentDialog?.WindowInstance is not DialogInstance dialogInstance)
		{
			return;
		}
		
		var imageSourceTasks = dialogInstance.ImageSourceTasks;
		if (imageSourceTasks == null || resourceIndex < 0 || resourceIndex >= imageSourceTasks.Length)
		{
			return;
		}
		
		// Load the image source and assign it to the image control
		var imageSource = await imageSourceTasks[resourceIndex].ConfigureAwait(true);
		// ConfigureAwait(true) resumes on the captured UI context, where the control's dependency
		// property must be set.
		imageControl.SetValue(Image.SourceProperty, imageSource);
	}
}

/*
 * Turns a bound value into a WPF ImageSource. Null stays null, a Uri or an ImageSource is used
 * directly, a byte array is decoded into a frozen bitmap, and any other type throws.
 */
using System;
using System.Globalization;
using System.IO;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Autodesk.Revit.GeneratedUi.Generator.Wpf;

internal class ObjectToImageSourceConverter : IValueConverter
{
	object? IValueConverter.Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
	{
		switch (value)
		{
			case null:
				return null;
			case Uri uri:
				return new BitmapImage(uri);
			case ImageSource image:
				return image;
			case byte[] bytes:
			{
				var image = new BitmapImage();
				using var stream = new MemoryStream(bytes);
				
				image.BeginInit();
				image.StreamSource = stream;
				// OnLoad decodes the whole stream during EndInit, so disposing the stream
				// afterwards is harmless and the frozen image can cross threads.
				image.CacheOption = BitmapCacheOption.OnLoad;
				image.EndInit();
				image.Freeze();
				
				return image;
			}
			default:
				throw new ArgumentException($"Cannot convert {value.GetType()} to {targetType}");
		}
	}

	object? IValueConverter.ConvertBack
		(object? value, Type targetType, object? parameter, CultureInfo culture) =>
		throw new NotImplementedException();
}

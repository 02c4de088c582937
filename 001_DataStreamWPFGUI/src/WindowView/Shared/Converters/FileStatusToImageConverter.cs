/*
 * Turns an ActionState Status into an image from the application resources, to show a file's
 * progress. Waiting and processing share the hourglass, and skipped and failed share the error
 * icon.
 */
namespace DataStream.WPFGUI.WindowView.Shared.Converters
{
	using System;
	using System.Globalization;
	using System.Windows;
	using System.Windows.Data;
	using System.Windows.Media;
	using static WelmeLio.Core.Architecture.AsyncWorker.ActionState;

	[ValueConversion(typeof(Status), typeof(string))]
	public class FileStatusToImageConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// The hourglass is also the result for a null value or for any status that no case
			// matches.
			string strResource = "hourglass-small";

			if (value != null)
			{
				// Switch
				switch ((Status)value)
				{
					case Status.Waiting:
					case Status.Processing:
						strResource = "hourglass-small";
						break;

					case Status.Succeeded:
						strResource = "action-play-filled-small";
						break;

					case Status.SucceededWithIssues:
						strResource = "button-ok-small";
						break;

					case Status.Skipped:
					case Status.Failed:
						strResource = "button-error-small";
						break;
				}
			}

			// FindResource throws if the key is not in the application resources, so each name
			// used here must be defined there.
			return (ImageSource)Application.Current.FindResource(strResource);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Only the one-way direction, from status to image, is supported.
			throw new NotSupportedException();
		}
	}
}

/*
 * WPF value converter that turns an asynchronous action status into an image resource for binding,
 * one way only.
 */
#pragma warning disable CA1707 // Identifiers should not contain underscores

using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using static WelmeLio.Core.Architecture.AsyncWorker.ActionState;

namespace DataTools.WPFGUI.Converters
{
  [ValueConversion(typeof(Status), typeof(String))]
  public class FileStatusToImageConverter : System.Windows.Data.IValueConverter
  {

    public object Convert(object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
    {
      // This default covers a null value and any status not listed below, so those show the same
      // hourglass as pending work.
      String imageKey = "hourglass-small";
      if (value != null)
      {
        // Unboxing cast: a non-null value of another type throws InvalidCastException instead of
        // falling back to the default key.
        switch (((WelmeLio.Core.Architecture.AsyncWorker.ActionState.Status)value))
        {
          case WelmeLio.Core.Architecture.AsyncWorker.ActionState.Status.PendingOnRun:
          case WelmeLio.Core.Architecture.AsyncWorker.ActionState.Status.Dispatching:
            imageKey = "hourglass-small";
            break;
          case WelmeLio.Core.Architecture.AsyncWorker.ActionState.Status.Running:
            imageKey = "action-play-filled-small";
            break;
          case WelmeLio.Core.Architecture.AsyncWorker.ActionState.Status.Successful:
            imageKey = "button-ok-small";
            break;
          case WelmeLio.Core.Architecture.AsyncWorker.ActionState.Status.Failed:
          case WelmeLio.Core.Architecture.AsyncWorker.ActionState.Status.Cancelled:
            imageKey = "button-error-small";
            break;
        }
      }
      // FindResource throws ResourceNotFoundException if the key is absent from application
      // resources.
      return (ImageSource)Application.Current.FindResource(imageKey);
    }
    public object ConvertBack(object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
    {
      // Any binding that writes back through this converter throws, so bindings must be one-way.
      throw new NotSupportedException();
    }
  }
}

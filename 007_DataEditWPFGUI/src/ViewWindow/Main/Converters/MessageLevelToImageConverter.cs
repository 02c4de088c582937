/*
 * Maps a MessageLevel to a small DrawingImage resource. The image is null for a null value, for
 * input of another type or for an unlisted level, and also when the found resource is not a
 * DrawingImage.
 */
using DataEdit.Engine.Actions.Constant.Execution;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace DataEdit.WPFGUI.ViewWindow.Main.Converters
{
    [ValueConversion(typeof(Nullable<MessageLevel>), typeof(ImageSource))]
    public class MessageLevelToImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            DrawingImage result = null;
            MessageLevel? action = value as MessageLevel?;

            // An empty name stands for "no image" and makes the method skip the resource lookup.
            string variableName = string.Empty;
            if (action.HasValue)
            {
                variableName = action.Value switch
                {
                    MessageLevel.Information => "button-info-small",
                    MessageLevel.Success => "button-ok-small",
                    MessageLevel.Warning => "warning-sign-small",
                    MessageLevel.Error => "button-error-small",
                    _ => string.Empty,
                };
            }

            if (!string.IsNullOrEmpty(variableName))
            {
                // FindResource is reached only with one of the four known names.
                result = Application.Current.FindResource(variableName) as DrawingImage;
            }

            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}

/*
 * Turns a nullable MessageLevel into a DrawingImage held in application resources, with one
 * resource key per level. A null result is returned when there is no usable level or the resource
 * is not a DrawingImage. ConvertBack throws, so the binding must be one-way.
 */
using DataTools.Engine.Actions.Constant;
using System.Windows;

namespace DataTools.WPFGUI.WindowView.Main.Converter
{
    [System.Windows.Data.ValueConversion(typeof(MessageLevel?), typeof(System.Windows.Media.ImageSource))]
    public class MessageLevelToImageConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Returned as null when no key is chosen, or when the resource found is of another
            // type and the as-cast below gives null.
            System.Windows.Media.DrawingImage ImageSource = null;

            MessageLevel? messageLevel = value as MessageLevel?;

            // Stays empty for a null value, a value of the wrong type or an unlisted level, which
            // skips the resource lookup.
            string resourceName = string.Empty;

            if (messageLevel.HasValue == true)
            {
                // Based on our message level determine appropriate message level
                switch (messageLevel.Value)
                {
                    case MessageLevel.Information:
                        resourceName = "button-info-small";
                        break;
                    case MessageLevel.Success:
                        resourceName = "button-ok-small";
                        break;
                    case MessageLevel.Warning:
                        resourceName = "warning-sign-small";
                        break;
                    case MessageLevel.Error:
                        resourceName = "button-error-small";
                        break;
                }
            }

            // FindResource throws when a key is not found in the resource tree, so every key above
            // must exist in application resources. The empty check avoids asking for a blank key.
            if (string.IsNullOrEmpty(resourceName) == false)
            {
                // Attempt to retrieve the resource
                ImageSource = Application.Current.FindResource(resourceName) as System.Windows.Media.DrawingImage;
            }

            return (ImageSource);
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // An image cannot be turned back into a level.
            throw new System.NotSupportedException();
        }
    }
}

/*
 * Turns a nullable MessageLevel from a binding into a SolidColorBrush. The brush is looked up in
 * application resources by a key chosen for each of the four levels. Conversion is one-way, and
 * ConvertBack throws NotSupportedException.
 */
using DataTools.Engine.Actions.Constant;
using WelmeLio.Core.WPFGUI.Extensions;
using System.Windows;
using System.Windows.Media;

namespace DataTools.WPFGUI.WindowView.Main.Converter
{
    [System.Windows.Data.ValueConversion(typeof(MessageLevel?), typeof(SolidColorBrush))]
    public class MessageLevelToBrushConverter : System.Windows.Data.IValueConverter
    {
        #region Convert

        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The as-cast gives null for anything that is not a boxed MessageLevel, so a value of
            // the wrong type falls through the HasValue test.
            MessageLevel? messageLevel = value as MessageLevel?;

            // This stays empty when the value is null, of the wrong type or outside the four
            // cases. The lookup below is then asked for an empty key, with Brushes.Transparent as
            // its fallback argument.
            string resourceName = string.Empty;

            if (messageLevel.HasValue == true)
            {
                // Based on our message level determine appropriate message level
                switch (messageLevel.Value)
                {
                    case MessageLevel.Information:
                        resourceName = "DataTools.Brushes.Message.Information";
                        break;
                    case MessageLevel.Success:
                        resourceName = "DataTools.Brushes.Message.Success";
                        break;
                    case MessageLevel.Warning:
                        resourceName = "DataTools.Brushes.Message.Warning";
                        break;
                    case MessageLevel.Error:
                        resourceName = "DataTools.Brushes.Message.Error";
                        break;
                }
            }

            // Attempt to retrieve the resource
            return (System.Windows.Application.Current.GetTypedResource<SolidColorBrush>(resourceName, Brushes.Transparent));
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Brushes map one way only, so binding back from the target is rejected.
            throw new System.NotSupportedException();
        }
        #endregion
    }
}

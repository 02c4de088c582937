/*
 * Maps a MessageLevel to a SolidColorBrush resource by key. A null value, a value of another type
 * or an unlisted level leaves the key empty, and the lookup is then made with Brushes.Transparent
 * as its default argument.
 */
using DataEdit.Engine.Actions.Constant.Execution;
using WelmeLio.Core.WPFGUI.Extensions;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace DataEdit.WPFGUI.ViewWindow.Main.Converters
{
    [ValueConversion(typeof(Nullable<MessageLevel>), typeof(SolidColorBrush))]
    public class MessageLevelToBrushConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The "as" cast yields null for a boxed null or for any value that is not a
            // MessageLevel.
            MessageLevel? action = value as MessageLevel?;

            string result = string.Empty;
            if (action.HasValue)
            {
                result = action.Value switch
                {
                    MessageLevel.Information => "DataEdit.Brushes.Message.Information",
                    MessageLevel.Success => "DataEdit.Brushes.Message.Success",
                    MessageLevel.Warning => "DataEdit.Brushes.Message.Warning",
                    MessageLevel.Error => "DataEdit.Brushes.Message.Error",
                    _ => string.Empty,
                };
            }

            // The empty key from the no-match cases goes to the lookup unchanged, with Transparent
            // supplied as the fallback.
            return Application.Current.GetTypedResource<SolidColorBrush>(result, Brushes.Transparent);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}

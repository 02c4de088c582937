// Replacement for the framework's command source text converter (WelmeLio.Core.WPFGUI); called members only.
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Input;

namespace WelmeLio.Core.WPFGUI.Command.Interface
{
    /// <summary>
    /// Gives the text that shows an item from its command source and its name (in that order):
    /// the name when it has one, else the text of the source's command.
    /// </summary>
    public class CommandSourceTextConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Length > 1 && values[1] is string name && name.Length > 0)
            {
                return name;
            }
            object source = values.Length > 0 ? values[0] : null;
            if (source is ICommandSource commandSource)
            {
                source = commandSource.Command;
            }
            return (source as RoutedUICommand)?.Text ?? string.Empty;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}

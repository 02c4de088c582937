using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using DataEdit.Extensions.WPFGUI.ViewWindow.Main.Model;

namespace DataEdit.Extensions.WPFGUI.Converter;

/// <summary>
/// UpdateAction to image converter
/// </summary>
[ValueConversion(typeof(UpdateAction), typeof(ImageSource))]
public class ActionToImageConverter : IValueConverter
{
    /// <summary>
    /// Convert the update action to the image resource that represents it.
    /// </summary>
    /// <param name="value">Update action to convert</param>
    /// <param name="targetType">The value of the data binding.</param>
    /// <param name="parameter">The converter parameter to use.</param>
    /// <param name="culture">The culture to use in the converter.</param>
    /// <returns>Converted value.</returns>
    public object? Convert(object? value, Type targetType, object parameter, CultureInfo culture)
    {
        DrawingImage? result = null;

        // The key stays empty, and null is returned, only when value is not an UpdateAction, for
        // example null.
        string? key = string.Empty;

        if(value is UpdateAction action)
        {
            switch (action)
            {
                case UpdateAction.Add:
                    key = "button-add-small";
                    break;
                case UpdateAction.Remove:
                    key = "button-remove-small";
                    break;
                // None, and any undefined numeric value of the enum, fall through to the ok image.
                default:
                    key = "button-ok-small";
                    break;
            }
        }

        if (!string.IsNullOrEmpty(key))
            result = Application.Current.FindResource(key) as DrawingImage;

        return result;
    }

    /// <summary>
    /// Back conversion is not required
    /// </summary>
    /// <param name="value">The object type to convert back.</param>
    /// <param name="targetType">The value of the data binding.</param>
    /// <param name="parameter">The converter parameter to use.</param>
    /// <param name="culture">The culture to use in the converter.</param>
    /// <returns>Not applicable</returns>
    /// <exception cref="NotSupportedException">Not supported</exception>
    public object? ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        throw new NotSupportedException();
    }
}

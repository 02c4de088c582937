/*
 * Maps a StorageState to a small status image. Saving shows the save icon and SaveFailed shows the
 * warning icon. None, any other state and non-StorageState input give null.
 */
using DataEdit.Engine.Document.Constant;
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace DataEdit.WPFGUI.ViewWindow.Main.Converters
{
    [ValueConversion(typeof(Nullable<StorageState>), typeof(ImageSource))]
    public class StorageStateToImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            DrawingImage result = null;
            StorageState? state = value as StorageState?;

            string variableName = string.Empty;
            if (state.HasValue)
            {
                variableName = state.Value switch
                {
                    StorageState.None => null,
                    StorageState.Saving => "save-filled-small",

                    StorageState.SaveFailed => "warning-sign-small",

                    _ => null,
                };
            }

            if (!string.IsNullOrEmpty(variableName))
            {
                // The result stays null when the resource found is not a DrawingImage.
                result = Application.Current.FindResource(variableName) as DrawingImage;
            }

            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
